/*
 * Fades a CanvasGroup, or else a CanvasRenderer, from one alpha to another. The start alpha is set
 * at once, so each Play restarts from `from`. With neither component present, Play does nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace ELROREL.UI.Tween
{
	[AddComponentMenu ("ELROREL/UI/Tween/TweenAlpha")]
	public class TweenAlpha : BaseTween {
		/// <summary>
		/// 播放前目标的起始透明度
		/// </summary>
		[Range(0,1)]
		public float from = 1;
		/// <summary>
		/// 播放后目标的结束透明度
		/// </summary>
		[Range(0,1)]
		public float to;

		private CanvasGroup _canvasGroup;
		private CanvasRenderer _canvasRenderer;

		public override void Play(){
			// The lookup runs on every Play, and the CanvasGroup wins when both components exist,
			// fading all children together.
			_canvasGroup =  GetComponent<CanvasGroup> ();
			if (_canvasGroup != null) {
				_canvasGroup.alpha = from;
				InitTween (ShortcutExtensions46.DOFade(_canvasGroup ,to, duration)).Play ();
			} else {
				_canvasRenderer =  GetComponent<CanvasRenderer> ();
				if (_canvasRenderer != null) {
					_canvasRenderer.SetAlpha (from);
					// A CanvasRenderer has no DOTween shortcut, so a generic float tween reads and
					// writes its alpha through delegates.
					InitTween (
                        DOTween.To(
                            ()=> {return _canvasRenderer.GetAlpha ();},
                            (float a)=> { _canvasRenderer.SetAlpha (a); }, 
                            to, duration)).Play ();
				}
			}
		}
	}
}
