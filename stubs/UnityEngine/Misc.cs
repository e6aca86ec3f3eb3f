// Stand-in for the Unity engine (UnityEngine): placeholder sprites, and ParticleSystem / Animator that draw
// nothing but record what they were told to play.
namespace UnityEngine
{
	public class Sprite : Object { }

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
	}

	public class Animator : Behaviour
	{
		/// Stand-in only: the state last asked for by Play.
		public string playedState { get; private set; }
		public void Play(string stateName) => playedState = stateName;
	}
}
