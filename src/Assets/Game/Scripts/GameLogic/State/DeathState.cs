/*
 * Death state. It plays the "death" clip once, faces the role toward the attack source and slides
 * it while isAnimationMove is on. No transitions are checked here, so nothing can interrupt death.
 * After the clip completes, Execute calls role.RoleDeath, and it does so on every frame that
 * Execute keeps running.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class DeathState : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private Vector3 _moveDirection;

		public DeathState (Role role) : base (role) {
			this.id = StateID.Death;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "death", false);

			// Only the local player's camera shakes. A computer role's death does not shake
			// anyone's screen.
			if (this.role.IsMine ()) {
				// 朝向由攻击源来定义
				this.role.isLeftFacing = this.role.IsInMineLeft (this.role.attackPosition);
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.deathSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
				// 相机震动位置
				this.role.CameraShake (1, 1);
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 朝向由攻击源来定义
				this.role.isLeftFacing = this.role.IsInMineLeft (this.role.attackPosition);
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.deathSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
			}
		}

		public override void Execute (float deltaTime) {
			if (this.role.IsMine () || this.role.IsMasterClientComputer ()) {
				if (this._trackEntry.IsComplete) {
					this.role.RoleDeath ();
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
