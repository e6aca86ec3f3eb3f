// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines and message lookup by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this };
			co.stack.Push(routine);
			Life.coroutines.Add(co);
			co.Advance();
			return co;
		}
		public void StopAllCoroutines() { foreach (var co in Life.coroutines) if (co.owner == (object)this) co.done = true; }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wakeTime;
		internal Coroutine waitFor;
		internal int lastFrame;
		internal bool done;

		internal bool Ready => !done && lastFrame != Time.frameCount && Time.time >= wakeTime && (waitFor == null || waitFor.done);

		// Runs the routine up to its next yield; a yielded IEnumerator runs nested at once.
		internal void Advance()
		{
			lastFrame = Time.frameCount;
			waitFor = null;
			while (!done)
			{
				var top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Messages.Report(e); done = true; return; }
				if (!more)
				{
					stack.Pop();
					if (stack.Count == 0) done = true;
					continue;
				}
				switch (top.Current)
				{
					case IEnumerator inner: stack.Push(inner); continue;
					case WaitForSeconds w: wakeTime = Time.time + w.seconds; return;
					case Coroutine c: waitFor = c; return;
					default: return;
				}
			}
		}
	}

	// Message methods (Awake, Start, Update...) found by name, private too, cached per type.
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		// A message sent with an argument may take it or not; one sent without takes none.
		static MethodInfo Find(Type type, string name, bool arg)
		{
			if (cache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(Behaviour); t = t.BaseType)
				foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= (arg ? 1 : 0) && !mi.IsAbstract) { m = mi; break; }
			return cache[(type, name)] = m;
		}

		internal static void Call(Behaviour b, string name, object arg = null)
		{
			var m = Find(b.GetType(), name, arg != null);
			if (m == null) return;
			try
			{
				var r = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e) => Console.Error.WriteLine("Exception: " + e);
	}
}
