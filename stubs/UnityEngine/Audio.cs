// Stand-in for the Unity engine (UnityEngine): audio objects that play nothing but keep their state.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// A placeholder holds no samples; it stands for one second of sound.
		public float length => 1f;
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		bool on;
		float end, shotEnd = -1f;

		/// While the clip would sound: to its end, or until stopped when looping.
		public bool isPlaying => on && (loop || Time.time < end) || Time.time < shotEnd;

		public void Play()
		{
			on = clip != null;
			if (on) end = Time.time + clip.length / Math.Abs(pitch);
		}

		public void Stop()
		{
			on = false;
			shotEnd = -1f;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) shotEnd = Math.Max(shotEnd, Time.time + clip.length / Math.Abs(pitch));
		}
	}
}
