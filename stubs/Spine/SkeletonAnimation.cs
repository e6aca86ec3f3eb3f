// Stand-in for the Spine runtime (Spine.Unity): the skeleton components; each loads the placeholder
// skeleton data from Resources (skeletonDataName) and advances its animation state every frame.
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public string skeletonDataName = "skeleton";
		AnimationState _state;
		Skeleton _skeleton;

		public AnimationState state { get { Load(); return _state; } }
		public Skeleton skeleton { get { Load(); return _skeleton; } }
		public Skeleton Skeleton { get { return skeleton; } }

		void Awake() { Load(); }
		void Update() { state.Update(Time.deltaTime); }

		void Load()
		{
			if (_state != null) return;
			_state = new AnimationState(Resources.Load<TextAsset>(skeletonDataName).text);
			_skeleton = new Skeleton();
		}
	}

	public class SkeletonGraphic : MonoBehaviour
	{
		public string skeletonDataName = "skeleton";
		AnimationState _state;

		public AnimationState AnimationState { get { return _state ?? (_state = new AnimationState(Resources.Load<TextAsset>(skeletonDataName).text)); } }

		void Awake() { _state = AnimationState; }
		void Update() { AnimationState.Update(Time.deltaTime); }
	}
}
