using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;
using ELROREL.UI.Tween;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Floating damage number: drifts up and toward direction (1 right, -1 left) with its tween
    /// group, then destroys itself when the group finishes.
    /// </summary>
    [AddComponentMenu("Game/UI/UIDamageValueNormal")]
    public class UIDamageValueNormal : BaseUI
    {
        public Text text_Damage;
        public TweenPosition tween_Position;
        public UITweenGroup tweenGroup;
        /// <summary>
        /// Drift from the start point; x is mirrored by direction.
        /// </summary>
        public Vector3 drift = new Vector3(60f, 80f, 0f);

        public override void Init()
        {
            tweenGroup.onFinished = onTweenGroupFinishedHandler;
        }

        public override void Dispose()
        {
            tweenGroup.onFinished = null;
        }

        public override void ResetUI()
        {
        }

        public void SetUIDamageValueNormal(int damage, int direction)
        {
            play(damage.ToString(), direction);
        }

        /// <summary>
        /// Starts from where the caller placed it, so the position must be set first.
        /// </summary>
        protected void play(string text, int direction)
        {
            text_Damage.text = text;
            tween_Position.from = myRectTransform.anchoredPosition3D;
            tween_Position.to = tween_Position.from + new Vector3(drift.x * direction, drift.y, drift.z);
            tweenGroup.Play();
        }

        void onTweenGroupFinishedHandler(UITweenGroup group)
        {
            Destroy(myGameObject);
        }
    }
}
