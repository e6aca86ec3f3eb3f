/*
 * Scales a UI element on pointer events: to hover on enter, to pressed on press, and back to its
 * Awake scale on exit. Release has no handler, so the pressed scale holds until the pointer
 * leaves.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELROREL.UI.Tween
{
	[AddComponentMenu ("ELROREL/UI/Tween/UITweenButtonScale")]
	public class UITweenButtonScale : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler {

		public RectTransform myRectTransform;
		private Vector3 _normal;
		public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
		public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
		public float duration = 0.2f;

		/// <summary>
		/// Reset runs only in the Editor, when the component is added or reset, so at runtime the
		/// field must already be set before Awake reads it.
		/// </summary>
		void Reset () {
			myRectTransform = GetComponent<RectTransform> ();
		}

		void Awake () {
			// The rest scale is captured once, so later changes to localScale do not become the
			// new normal.
			_normal = myRectTransform.localScale;
		}

		/// <summary>
		/// Restores the rest scale, so a button disabled mid-hover comes back unscaled.
		/// </summary>
		void OnEnable () { myRectTransform.localScale = _normal; }

		public void OnPointerEnter (PointerEventData eventData)
		{
			myRectTransform.DOScale(hover, duration);
		}

		public void OnPointerExit (PointerEventData eventData)
		{
			myRectTransform.DOScale(_normal, duration);
		}

		public void OnPointerDown (PointerEventData eventData)
		{
			myRectTransform.DOScale(pressed, duration);
		}
	}
}
