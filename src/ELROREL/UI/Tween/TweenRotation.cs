/*
 * Snaps world rotation to the Euler angles `from`, then turns to `to`; RotateMode.Fast takes the
 * shortest path, so spins past 360 degrees are lost.
 */
using DG.Tweening;
using UnityEngine;

namespace ELROREL.UI.Tween
{
	/// <summary>
	/// rotation旋转效果
	/// </summary>
	[AddComponentMenu ("ELROREL/UI/Tween/TweenRotation")]
	public class TweenRotation : BaseTween {
		public Vector3 from = new Vector3(0,0,0);
		public Vector3 to = new Vector3(0,0,0);

		public override void Play(){
			myTransform.rotation = Quaternion.Euler(from);
			InitTween(myTransform.DORotate(to, duration,RotateMode.Fast) ).Play();
		}
	}
}
