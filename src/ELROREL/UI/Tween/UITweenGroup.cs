/*
 * Plays every BaseTween on this object, or also on its children, whose tweenGroup matches, and
 * fires onFinished once all of them have completed.
 */
using System;
using UnityEngine;

namespace ELROREL.UI.Tween
{
  [AddComponentMenu ("ELROREL/UI/Tween/UITweenGroup")]
	public class UITweenGroup : MonoBehaviour {

		public int tweenGroup;
		public bool cludeChild;
		public Action<UITweenGroup> onFinished;
		[HideInInspector]
		public BaseTween[] tweens;
		[HideInInspector]
		public BaseTween tween;

		private int _mActive = 0;

		public void Play(){
      _mActive = 0;
			// Collected again on each Play; with cludeChild this object's own tweens are included
			// as well.
			tweens = cludeChild ? GetComponentsInChildren<BaseTween> () : GetComponents<BaseTween> ();

			for (int i = 0; i < tweens.Length; i++) {
				tween = tweens [i];
				if (tween.tweenGroup == this.tweenGroup) {
					_mActive++;
					// Overwrites each tween's own onFinished, so a handler that was set on the
					// tween directly is lost.
					tween.onFinished = onTweenFinishedHandler;
					tween.Play ();
				}
			}
		}

		public void Play(int tweenGroup){
			this.tweenGroup = tweenGroup;
			Play ();
		}

		private void onTweenFinishedHandler(BaseTween bt){
			_mActive--;
			// Reaches zero only after every started tween completes, so onFinished never fires if
			// no tween matches, or if one loops forever or is killed.
			if (_mActive == 0 && onFinished != null)
				onFinished (this);
		}
	}
}
