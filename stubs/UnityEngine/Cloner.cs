// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a hierarchy with Unity's serialization rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src is null)
			{
				// Any other Object is copied field by field here, keeping its name and sharing its
				// reference-type fields with the original; Unity copies such an object through
				// serialization and adds (Clone) to its name.
				var o = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				return o;
			}
			var map = new Dictionary<Object, Object>();
			var copy = CopyTree(src, map);
			copy.name = src.name + "(Clone)";
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			var t = copy.transform;
			if (parent) t.SetParent(parent, worldStays);
			if (at.HasValue) { t.position = at.Value.pos; t.rotation = at.Value.rot; }
			if (copy.activeInHierarchy) Life.HierarchyActiveChanged(copy, true);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
			map[src] = go;
			if (src.transform is RectTransform) go.MakeRect();
			go.transform.CopyValues(src.transform);
			foreach (var c in src.components)
			{
				if (c is Transform) { map[c] = go.transform; continue; }
				var n = go.AddRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)n).SetEnabledRaw(b.enabled);
				map[c] = n;
			}
			foreach (var ch in src.transform.children)
				CopyTree(ch.gameObject, map).transform.SetParentRaw(go.transform);
			return go;
		}

		internal static bool Serialized(FieldInfo f) =>
			(f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && Serializable(f.FieldType);

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map)
		{
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
		}

		static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
		{
			// A null field stays null in the copy; Unity's serializer gives a null field of a
			// serializable class, array or List type a new empty value when it copies.
			if (v == null || v is string || type.IsPrimitive || type.IsEnum) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : v;
			if (v is Array a)
			{
				var et = type.GetElementType();
				var r = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), et, map), i);
				return r;
			}
			if (v is IList l)
			{
				var et = type.GetGenericArguments()[0];
				var r = (IList)Activator.CreateInstance(type);
				foreach (var e in l) r.Add(CopyValue(e, et, map));
				return r;
			}
			var rt = v.GetType();
			if (rt.IsValueType && rt.Namespace == "UnityEngine") return v;
			var copy = rt.IsValueType ? v : New(rt);
			CopyFields(v, copy, rt, map);
			return copy;
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}
	}
}
