/*
 * Snaps the object to `from` and tweens it to `to`, using anchoredPosition3D when a RectTransform
 * exists and localPosition otherwise.
 */
using DG.Tweening;
using UnityEngine;

namespace ELROREL.UI.Tween
{
	/// <summary>
	/// localPosition移动效果
	/// </summary>
	[AddComponentMenu ("ELROREL/UI/Tween/TweenPosition")]
	public class TweenPosition : BaseTween {
		public Vector3 from = new Vector3(0,0,0);
		public Vector3 to = new Vector3(0,0,0);

		public override void Play(){
			// For UI objects the values are anchored positions relative to the anchors, so the
			// same numbers land elsewhere if the anchors change.
			if (myRectTransform != null) {
				myRectTransform.anchoredPosition3D = from;
				InitTween(DOTween.To(()=> myRectTransform.anchoredPosition3D, v => myRectTransform.anchoredPosition3D = v, to, duration) ).Play();
			} else {
				myTransform.localPosition = from;
				InitTween(myTransform.DOLocalMove(to, duration) ).Play();
			}
		}
	}
}
