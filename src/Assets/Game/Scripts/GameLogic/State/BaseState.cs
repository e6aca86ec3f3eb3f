/*
 * Base for every role state. It stores the role and caches the skeleton from its controller, so
 * mySkeletonAnimation must be assigned before any state is built.
 */
namespace Assets.Game.Scripts.GameLogic.State {
	
	public abstract class BaseState : ELROREL.Core.Tool.FSMState<TransitionID, StateID> {
		public Role role;
		public Spine.Unity.SkeletonAnimation mySkeletonAnimation;

		public BaseState (Role role) {
			this.role = role;
			this.mySkeletonAnimation = role.controller.mySkeletonAnimation;
		}
	}
}
