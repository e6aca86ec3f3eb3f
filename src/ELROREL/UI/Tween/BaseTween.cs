/*
 * Base for components that drive one DOTween tween from Inspector settings. A subclass's Play
 * builds a tween and hands it to InitTween. InitTween kills any earlier tween and applies the
 * loops, ease curve, start delay, update mode and completion callback. Disabling or destroying the
 * component kills the tween, and with autoPlay each enable starts it over.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace ELROREL.UI.Tween
{
    public abstract class BaseTween : MonoBehaviour
    {

        public float startDelay;
        public int tweenGroup;
        public Action<BaseTween> onFinished;
        [HideInInspector]
        public Transform myTransform;
        [HideInInspector]
        public RectTransform myRectTransform;

        protected DG.Tweening.Tween tween;

        public bool autoPlay = true;
        public LoopType loopType = LoopType.Incremental;
        public int loops = 1;
        /// <summary>
        /// Starts at slope 1 and ends at slope 0, so by default the motion slows toward the end.
        /// </summary>
        public AnimationCurve curve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0));
        public float duration = 1f;
        /// <summary>
        /// True makes the tween run on unscaled time, so it keeps going while Time.timeScale is 0.
        /// </summary>
        public bool ignoreTimeScale = true;

        private void Awake()
        {
            myTransform = GetComponent<Transform>();
            myRectTransform = GetComponent<RectTransform>();
        }

        private void OnEnable()
        {
            if (autoPlay) 
            {
                Play();
            }
        }

        private void OnDisable()
        {
            Kill();
        }

        private void OnDestroy()
        {
            Kill();
        }

        public DG.Tweening.Tween InitTween(DG.Tweening.Tween tween)
        {
            // Killing first means a repeated Play never leaves two tweens driving the same
            // property.
            Kill();
            this.tween = tween;
            this.tween.SetAutoKill(true);
            // A loops value of -1 repeats forever in DOTween, and OnComplete then never fires;
            // Incremental makes each loop continue from where the last one ended.
            this.tween.SetLoops(loops, loopType);
            this.tween.SetEase(curve);
            this.tween.SetDelay(this.startDelay);
            this.tween.SetUpdate(ignoreTimeScale);
            this.tween.OnComplete(delegate ()
            {
                // onFinished is read at completion, so a handler set after Play is still called
                // once every loop is done.
                if (onFinished != null)
                    onFinished(this);
            });
            return this.tween;
        }

        public virtual void Play()
        {

        }

        public void Pause()
        {
            if (tween != null)
                tween.Pause();
        }

        public void Kill()
        {
            if (tween != null) {
                // Passing false stops the tween without jumping to its end value, so the target
                // keeps its current value.
                this.tween.Kill(false);
                this.tween = null;
            }
        }
    }
}
