// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, CanvasGroup, CanvasRenderer): the uGUI
// components the game touches, holding their state (nothing is drawn), and UnityEvent.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Run-time listeners are not copied with the object, as in Unity; the Inspector's (persistent) calls are:
	// prefab JSON "onClick": {"persistentCalls": [{"target": {"ref": ""}, "method": "ShowExpression", "intArgument": 0}]}.
	[Serializable]
	public class UnityEvent
	{
		List<UnityAction> calls;
		public PersistentCall[] persistentCalls;
		public void AddListener(UnityAction call) => (calls ??= new List<UnityAction>()).Add(call);
		public void RemoveListener(UnityAction call) => calls?.Remove(call);
		public void Invoke()
		{
			if (persistentCalls != null) foreach (var p in persistentCalls) p.Invoke();
			if (calls != null) foreach (var c in calls.ToArray()) c();
		}
	}

	// A call set in the Inspector: the target's method (on the object or one of its components), with no or one int argument.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string method;
		public int intArgument;
		internal void Invoke()
		{
			var go = target as GameObject;
			foreach (object o in go ? go.GetComponents<Component>() : new object[] { target })
			{
				var m = o.GetType().GetMethod(method);
				if (m != null) { m.Invoke(o, m.GetParameters().Length == 1 ? new object[] { intArgument } : null); return; }
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls;
		public void AddListener(UnityAction<T0> call) => (calls ??= new List<UnityAction<T0>>()).Add(call);
		public void RemoveListener(UnityAction<T0> call) => calls?.Remove(call);
		public void Invoke(T0 arg0) { if (calls != null) foreach (var c in calls.ToArray()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
		// Placeholder sprites have no pixel size, so the rect keeps the size it has.
		public void SetNativeSize() { }
	}

	public class Button : MonoBehaviour, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public bool IsInteractable() => interactable;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (IsInteractable()) onClick.Invoke();
		}
	}

	public class InputField : MonoBehaviour
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}

namespace UnityEngine
{
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}

	public class CanvasRenderer : Component
	{
		float alpha = 1f;
		public void SetAlpha(float alpha) => this.alpha = alpha;
		public float GetAlpha() => alpha;
	}
}
