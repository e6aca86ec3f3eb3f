// Stand-in for DOTween (DG.Tweening): tweens that move a value over the engine stand-in's frames
// (ticked from Host.OnFrame), with only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast }

	public class Tween
	{
		internal object target;
		internal Action startup;
		internal Action<float, int> apply; // (eased progress in the loop, loops to add for Incremental)
		float duration, delay, elapsed;
		int loops = 1;
		LoopType loopType;
		AnimationCurve curve;
		bool unscaled, autoKill = true, playing = true, started, done;
		TweenCallback onComplete;

		internal Tween(object target, float duration)
		{
			this.target = target;
			this.duration = duration;
			DOTween.tweens.Add(this);
		}

		public Tween SetAutoKill(bool autoKillOnCompletion) { autoKill = autoKillOnCompletion; return this; }
		// -1 loops forever; 0 plays once
		public Tween SetLoops(int loops, LoopType loopType) { this.loops = loops == 0 ? 1 : Math.Max(loops, -1); this.loopType = loopType; return this; }
		public Tween SetEase(AnimationCurve animCurve) { curve = animCurve; return this; }
		public Tween SetDelay(float delay) { this.delay = delay; return this; }
		public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
		public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
		public Tween Play() { playing = !done; return this; }
		public Tween Pause() { playing = false; return this; }

		public void Kill(bool complete = false)
		{
			if (complete && loops >= 0 && !done) { playing = true; Tick(float.MaxValue); }
			playing = false;
			DOTween.tweens.Remove(this);
		}

		internal void Tick()
		{
			Tick(unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
		}

		void Tick(float dt)
		{
			if (!playing) return;
			// like DOTween's safe mode: a tween whose target was destroyed dies quietly
			if (target is UnityEngine.Object o && o == null) { Kill(); return; }
			if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
			if (!started) { started = true; startup(); }
			elapsed += dt;
			bool end = loops >= 0 && elapsed >= duration * loops;
			int k = end ? loops - 1 : duration > 0 ? (int)(elapsed / duration) : 0;
			float p = end || duration <= 0 ? 1 : elapsed / duration - k;
			if (loopType == LoopType.Yoyo && k % 2 == 1) p = 1 - p;
			// default ease is DOTween's OutQuad
			apply(curve != null ? curve.Evaluate(p) : 1 - (1 - p) * (1 - p), loopType == LoopType.Incremental ? k : 0);
			if (!end) return;
			playing = false;
			done = true;
			if (onComplete != null) onComplete();
			if (autoKill) Kill();
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tween> tweens = new List<Tween>();

		static DOTween()
		{
			Host.OnFrame += () => { foreach (var t in tweens.ToArray()) if (tweens.Contains(t)) t.Tick(); };
		}

		public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
		{
			return Make(null, () => new Vector3(getter(), 0, 0), v => setter(v.x), s => new Vector3(endValue, 0, 0), duration);
		}

		public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return Make(null, getter, setter, s => endValue, duration);
		}

		// True while a tween on this target is alive (not killed, not auto-killed on completion).
		public static bool IsTweening(object targetOrId)
		{
			return tweens.Exists(t => t.target == targetOrId);
		}

		// The start value is read when the tween starts (after its delay); end may depend on it.
		internal static Tween Make(object target, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end, float duration)
		{
			var t = new Tween(target, duration);
			Vector3 s = default, e = default;
			t.startup = () => { s = get(); e = end(s); };
			t.apply = (p, k) => set(s + (e - s) * (k + p));
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		static readonly System.Random random = new System.Random();

		public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, () => target.localScale, v => target.localScale = v, s => endValue, duration);
		}

		public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, s => endValue, duration);
		}

		// Fast: each axis turns the short way round (0 to 270 turns by -90).
		public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, s => s + Wrap(endValue - s), duration);
		}

		static Vector3 Wrap(Vector3 d)
		{
			return new Vector3(((d.x % 360) + 540) % 360 - 180, ((d.y % 360) + 540) % 360 - 180, ((d.z % 360) + 540) % 360 - 180);
		}

		// Jumps to a new random offset (x, y) ten times over the shake, fading out; ends where it began.
		public static Tween DOShakePosition(this Transform target, float duration, float strength = 1)
		{
			var t = new Tween(target, duration);
			Vector3 s = default, d = default;
			int n = -1;
			t.startup = () => s = target.localPosition;
			t.apply = (p, k) => {
				if ((int)(p * 10) != n) {
					n = (int)(p * 10);
					d = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, 0) * strength;
				}
				target.localPosition = p >= 1 ? s : s + d * (1 - p);
			};
			return t;
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTween.Make(target, () => new Vector3(target.alpha, 0, 0), v => target.alpha = v.x, s => new Vector3(endValue, 0, 0), duration);
		}
	}
}
