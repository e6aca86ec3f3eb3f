/*
 * Snaps localScale to `from` and tweens it to `to`; the defaults grow the object by a fifth, from
 * 1 to 1.2 on each axis.
 */
using DG.Tweening;
using UnityEngine;

namespace ELROREL.UI.Tween
{
	/// <summary>
	/// localScale缩放效果
	/// </summary>
	[AddComponentMenu ("ELROREL/UI/Tween/TweenScale")]
	public class TweenScale : BaseTween {
		public Vector3 from = new Vector3(1,1,1);
		public Vector3 to = new Vector3(1.2f,1.2f,1.2f);

		public override void Play(){
			myTransform.localScale = from;
			InitTween(myTransform.DOScale(to, duration) ).Play();
		}
	}
}
