/*
 * Knock-down state. It plays "falldown" once, faces the attack source and slides while
 * isAnimationMove is on. Nothing but the end of the clip leaves this state, through
 * ActionComplete, so hits during the fall are not acted on here.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class FallDownState : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private Vector3 _moveDirection;

		public FallDownState (Role role) : base (role) {
			this.id = StateID.FallDown;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "falldown", false);

			if (this.role.IsMine ()) {
				// 朝向由攻击源来定义
				this.role.isLeftFacing = this.role.IsInMineLeft (this.role.attackPosition);
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.fallDownSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
				// 表示当前已经执行完倒地动作，如果复用gethit需要用到这一状态
				this.role.isFallDown = false;

				// A full-strength shake for the local player only. Gethit uses half the duration.
				this.role.CameraShake (1, 1);
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 朝向由攻击源来定义
				this.role.isLeftFacing = this.role.IsInMineLeft (this.role.attackPosition);
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.fallDownSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
				// 表示当前已经执行完倒地动作，如果复用gethit需要用到这一状态
				this.role.isFallDown = false;
			}
		}

		public override void Execute (float deltaTime) {
			// Remote copies only play the clip, and their state is driven from elsewhere.
			if (this.role.IsMine () || this.role.IsMasterClientComputer ()) {
				if (this._trackEntry.IsComplete) {
					this.role.PerformTransition (TransitionID.ActionComplete);
				}
				else {
					if (this.role.isAnimationMove) {
						this.role.Move (this._moveDirection * deltaTime);
					}
				}
			}
		}

		public override void Exit () {
			
		}
		
		public override bool MessageHandler (ELROREL.Core.Tool.FSMMessage message) {
			return false;
		}
	}
}
