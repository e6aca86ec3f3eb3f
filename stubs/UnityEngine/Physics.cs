// Stand-in for the Unity engine (UnityEngine): colliders as world axis-aligned boxes, trigger messages when a
// trigger starts to overlap another collider, and a CharacterController whose Move moves its transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.one;

		// The box turned by the transform's rotation and scale, then bounded along the world axes.
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			var t = transform;
			var s = t.lossyScale;
			var q = t.rotation;
			var c = t.position + q * Vector3.Scale(LocalCenter, s);
			var h = Vector3.Scale(LocalSize, s) * 0.5f;
			Vector3 ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
			var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
				Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	public class CharacterController : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2);

		// No walls to slide along: the motion is taken whole.
		public void Move(Vector3 motion) => transform.position += motion;
	}

	public static class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// Once a frame: OnTriggerEnter to both objects when a trigger starts to overlap another collider.
		internal static void Step()
		{
			var all = new List<Collider>();
			foreach (var c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && c.gameObject.activeInHierarchy) all.Add(c);
			var boxes = new (Vector3 min, Vector3 max)[all.Count];
			for (int i = 0; i < all.Count; i++) all[i].WorldBox(out boxes[i].min, out boxes[i].max);
			var now = new HashSet<(Collider, Collider)>();
			var enter = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
					var (p, q) = (boxes[i], boxes[j]);
					if (p.min.x > q.max.x || q.min.x > p.max.x || p.min.y > q.max.y || q.min.y > p.max.y
						|| p.min.z > q.max.z || q.min.z > p.max.z) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enter.Add((a, b));
				}
			touching = now;
			foreach (var (a, b) in enter)
			{
				Send(a.gameObject, b);
				Send(b.gameObject, a);
			}
		}

		// Unity sends trigger messages to every script of the object, enabled or not.
		static void Send(GameObject go, Collider other)
		{
			if (go) foreach (var m in go.GetComponents<MonoBehaviour>()) Messages.Call(m, "OnTriggerEnter", other);
		}
	}
}
