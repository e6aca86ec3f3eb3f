/*
 * Gives a GameObject a single click listener, found or added by Get. Clicks from the event system
 * go to every delegate added to onPointerClick; with none, the click is dropped.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELROREL.UI
{
	/// <summary>
	/// UI事件监听
	/// </summary>
	[AddComponentMenu("ELROREL/UI/UIEventListener")]
	public class UIEventListener : MonoBehaviour, IPointerClickHandler
	{
		public Action<PointerEventData> onPointerClick;

		/// <summary>
		/// 获取物体上的监听，没有时添加一个
		/// </summary>
		public static UIEventListener Get(GameObject go)
		{
			// Reusing the existing component means all callers share one delegate, so they add and
			// remove with += and -=.
			UIEventListener listener = go.GetComponent<UIEventListener>();
			if (listener == null)
			{
				listener = go.AddComponent<UIEventListener>();
			}
			return listener;
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (this.onPointerClick != null)
			{
				this.onPointerClick(eventData);
			}
		}
	}
}
