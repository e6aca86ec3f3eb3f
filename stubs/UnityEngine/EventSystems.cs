// Stand-in for the Unity engine (UnityEngine.EventSystems): pointer event data, the handler interfaces, and the
// host's pointer calls that dispatch them as Unity's event system would to the object under the finger.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class PointerEventData
	{
		public Vector2 position, delta, pressPosition;
	}
}

namespace UnityEngine
{
	public static partial class Host
	{
		static PointerEventData press;
		static bool dragging;

		/// A tap on go: enter, down, up and click, each bubbling to the nearest object that handles it.
		public static void Tap(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return;
			Vector2 p = go.transform.position;
			var e = new PointerEventData { position = p, pressPosition = p };
			Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(e));
			Send<IPointerDownHandler>(go, h => h.OnPointerDown(e));
			Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
			Send<IPointerClickHandler>(go, h => h.OnPointerClick(e));
		}

		public static void PointerDown(GameObject go, Vector2 screenPos)
		{
			press = new PointerEventData { position = screenPos, pressPosition = screenPos };
			dragging = false;
			Send<IPointerDownHandler>(go, h => h.OnPointerDown(press));
		}

		public static void PointerDrag(GameObject go, Vector2 screenPos)
		{
			if (press == null) PointerDown(go, screenPos);
			var e = press;
			e.delta = screenPos - e.position;
			e.position = screenPos;
			if (!dragging)
			{
				dragging = true;
				Send<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
			}
			Send<IDragHandler>(go, h => h.OnDrag(e));
		}

		public static void PointerUp(GameObject go, Vector2 screenPos)
		{
			var e = press ?? new PointerEventData { position = screenPos, pressPosition = screenPos };
			e.delta = screenPos - e.position;
			e.position = screenPos;
			press = null;
			Send<IPointerUpHandler>(go, h => h.OnPointerUp(e));
			if (dragging) Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
			dragging = false;
		}

		// Unity's bubbling: the handlers of go, or of its nearest ancestor that has one; active and enabled only.
		static void Send<T>(GameObject go, Action<T> call) where T : class
		{
			if (go == null || !go.activeInHierarchy) return;
			for (var t = go.transform; t != null; t = t.parent)
			{
				var found = new List<T>();
				foreach (var c in t.gameObject.GetComponents<Component>())
					if (c is T h && (!(c is Behaviour b) || b.enabled)) found.Add(h);
				if (found.Count == 0) continue;
				foreach (var h in found) call(h);
				return;
			}
		}
	}
}
