// Stand-in for the Unity engine (UnityEngine): the object lifecycle (Awake, OnEnable, Start, OnDisable, OnDestroy, destroys).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Life
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Object obj, float time)> pending = new List<(Object, float)>();

		internal static void Awaken(Component c)
		{
			if (!(c is Behaviour b) || b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken) { b.awoken = true; Messages.Call(b, "Awake"); }
			if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				b.onEnabled = true;
				Messages.Call(b, "OnEnable");
			}
		}

		static void Disable(Component c)
		{
			if (c is Behaviour b && b.onEnabled)
			{
				b.onEnabled = false;
				Messages.Call(b, "OnDisable");
			}
		}

		internal static void SetEnabledState(Behaviour b, bool on)
		{
			if (on) Awaken(b); else Disable(b);
		}

		// go's activeInHierarchy just turned to `on`: tell its subtree, parents first.
		internal static void HierarchyActiveChanged(GameObject go, bool on)
		{
			if (go.activeInHierarchy != on) return;
			foreach (var c in go.components.ToArray())
			{
				if (on) Awaken(c);
				else
				{
					Disable(c);
					foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
				}
			}
			foreach (var t in go.transform.children.ToArray())
				if (t.gameObject.activeSelf) HierarchyActiveChanged(t.gameObject, on);
		}

		internal static void ScheduleDestroy(Object o, float t) => pending.Add((o, Time.time + t));

		/// <summary>
		/// Destroying a Transform does nothing here and gives no message. Unity refuses it with an
		/// error.
		/// </summary>
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var all = go.GetComponentsInChildren<Component>(true);
				foreach (var c in all) Disable(c);
				foreach (var c in all) if (c is Behaviour b && b.awoken && !b.destroyed) { b.awoken = false; Messages.Call(b, "OnDestroy"); }
				go.transform.parent?.children.Remove(go.transform);
				foreach (var t in go.GetComponentsInChildren<Transform>(true)) { Kill(t.gameObject); foreach (var c in t.gameObject.components) c.destroyed = true; }
			}
			else if (o is Transform) return;
			else if (o is Component c)
			{
				Disable(c);
				if (c is Behaviour b && b.awoken) Messages.Call(b, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			go.destroyed = true;
			scene.Remove(go);
		}

		internal static void RunDestroys()
		{
			var due = pending.Where(p => p.time <= Time.time).ToList();
			pending.RemoveAll(p => p.time <= Time.time);
			foreach (var p in due) DestroyNow(p.obj);
		}

		// Behaviours of scene objects, in creation order.
		internal static List<Behaviour> Behaviours()
		{
			var r = new List<Behaviour>();
			foreach (var go in scene.ToArray())
				if (go.activeInHierarchy) foreach (var c in go.components) if (c is Behaviour b) r.Add(b);
			return r;
		}

		internal static void Frame(string message)
		{
			foreach (var b in Behaviours())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Messages.Call(b, message);
		}

		internal static void Starts()
		{
			foreach (var b in Behaviours())
				if (b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Messages.Call(b, "Start");
				}
		}

		internal static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				if (co.Ready) co.Advance();
			}
			coroutines.RemoveAll(co => co.done);
		}

		internal static void Clear()
		{
			// OnDestroy may make new objects (a manager looked up again): those go too.
			for (int i = 0; i < 4 && scene.Count > 0; i++)
				foreach (var go in scene.ToArray()) if (go && go.transform.parent is null) DestroyNow(go);
			foreach (var go in scene) go.destroyed = true;
			scene.Clear();
			coroutines.Clear();
			pending.Clear();
		}
	}
}
