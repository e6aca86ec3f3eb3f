// Stand-in for the Spine runtime (Spine): an animation state that plays the placeholder skeleton's
// named animations over time and raises their events; the skeleton's colour and flip.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
	public class EventData
	{
		public string Name { get; internal set; }
	}

	public class Event
	{
		public EventData Data { get; internal set; }
		public int intValue;
		public string stringValue;
		internal float time;
	}

	public class TrackEntry
	{
		internal float duration, time;
		internal bool loop;
		internal List<Event> events;

		// true once the animation's length has played (for a looping one, its first loop)
		public bool IsComplete { get { return time >= duration; } }
	}

	public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

	public class AnimationState
	{
		// skeleton data: {"animations": {"name": {"length": s, "events": [{"time", "name", "int", "string"}]}}}
		readonly Dictionary<string, TrackEntry> animations = new Dictionary<string, TrackEntry>();
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public event TrackEntryEventDelegate Event;

		internal AnimationState(string json)
		{
			foreach (var a in JsonDocument.Parse(json).RootElement.GetProperty("animations").EnumerateObject()) {
				var d = new TrackEntry { duration = a.Value.GetProperty("length").GetSingle(), events = new List<Event>() };
				if (a.Value.TryGetProperty("events", out var evs))
					foreach (var e in evs.EnumerateArray())
						d.events.Add(new Event {
							Data = new EventData { Name = e.GetProperty("name").GetString() },
							time = e.GetProperty("time").GetSingle(),
							intValue = e.TryGetProperty("int", out var i) ? i.GetInt32() : 0,
							stringValue = e.TryGetProperty("string", out var s) ? s.GetString() : null
						});
				animations[a.Name] = d;
			}
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			if (!animations.TryGetValue(animationName, out var d))
				throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
			return tracks[trackIndex] = new TrackEntry { duration = d.duration, events = d.events, loop = loop };
		}

		// Raises each event whose time the playback crosses in [before, after); a loop crosses them once per loop.
		internal void Update(float delta)
		{
			foreach (var t in new List<TrackEntry>(tracks.Values)) {
				float t0 = t.time, t1 = t.time += delta, len = t.duration;
				bool loops = t.loop && len > 0;
				for (int k = loops ? (int)(t0 / len) : 0, last = loops ? (int)(t1 / len) : 0; k <= last; k++)
					foreach (var e in t.events) {
						float at = k * len + e.time;
						if (t0 <= at && at < t1 && tracks.ContainsValue(t) && Event != null)
							Event(t, e);
					}
			}
		}
	}

	public class Skeleton
	{
		public float R = 1, G = 1, B = 1, A = 1;
		public bool FlipX;
	}
}
