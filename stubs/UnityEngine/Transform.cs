// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform hierarchy with world/local math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, this stub gives no way to reorder root objects, because SetSiblingIndex on a
	/// transform with no parent returns without doing anything.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		internal virtual void CopyValues(Transform o)
		{
			localPosition = o.localPosition; localRotation = o.localRotation; localScale = o.localScale;
		}

		// Takes the place of o in the hierarchy (a Transform turned into a RectTransform).
		internal void Replace(Transform o)
		{
			CopyValues(o);
			parentValue = o.parentValue;
			if (parentValue is not null) parentValue.children[parentValue.children.IndexOf(o)] = this;
			children.AddRange(o.children);
			foreach (var c in children) c.parentValue = this;
		}

		public Transform parent { get => parentValue; set => SetParent(value, true); }
		public Transform root => parentValue is null ? this : parentValue.root;
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == (object)parentValue) return;
			Vector3 pos = position, scale = lossyScale; var rot = rotation;
			bool was = gameObject.activeInHierarchy;
			SetParentRaw(p);
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				var ps = p is null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy && !gameObject.isAsset) Life.HierarchyActiveChanged(gameObject, !was);
		}
		internal void SetParentRaw(Transform p)
		{
			parentValue?.children.Remove(this);
			parentValue = p;
			p?.children.Add(this);
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == part);
				if (t is null) return null;
			}
			return t;
		}

		public void SetSiblingIndex(int i)
		{
			if (parentValue is null) return;
			var l = parentValue.children;
			l.Remove(this);
			l.Insert(Mathf.Clamp(i, 0, l.Count), this);
		}

		Vector3 LocalToParent(Vector3 p) => localPosition + localRotation * Vector3.Scale(localScale, p);
		Vector3 ParentToLocal(Vector3 p)
		{
			var v = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		public Vector3 TransformPoint(Vector3 p) => parentValue is null ? LocalToParent(p) : parentValue.TransformPoint(LocalToParent(p));
		public Vector3 InverseTransformPoint(Vector3 p) => ParentToLocal(parentValue is null ? p : parentValue.InverseTransformPoint(p));

		public Vector3 position
		{
			get => parentValue is null ? localPosition : parentValue.TransformPoint(localPosition);
			set => localPosition = parentValue is null ? value : parentValue.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentValue is null ? localRotation : parentValue.rotation * localRotation;
			set => localRotation = parentValue is null ? value : Quaternion.Inverse(parentValue.rotation) * value;
		}
		public Vector3 lossyScale => parentValue is null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
	}

	// The anchored position is taken as the local position (anchors meeting at the parent's pivot).
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }

		internal override void CopyValues(Transform o)
		{
			base.CopyValues(o);
			if (o is RectTransform r) { sizeDelta = r.sizeDelta; pivot = r.pivot; anchorMin = r.anchorMin; anchorMax = r.anchorMax; }
		}
	}
}
