/*
 * Hit-reaction state. It plays "gethit" once and faces the attack source. Unlike the other states
 * it turns isAnimationMove on at entry, so the knockback slide starts on the first frame. The end
 * of the clip gives ActionComplete, and nothing else is checked.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class GethitState : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private Vector3 _moveDirection;

		public GethitState (Role role) : base (role) {
			this.id = StateID.Gethit;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "gethit", false);

			if (this.role.IsMine ()) {
				// 朝向由攻击源来定义
				this.role.isLeftFacing = this.role.IsInMineLeft (this.role.attackPosition);
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.gethitSpeed;
				// windup位移阶段
				this.role.isAnimationMove = true;
				// 当前角色已进行受击动作，为了复用受击代码，当前状态会转换为下一个状态gethitSpeed等
				this.role.isGethit = false;

				// Half the duration of the fall-down and death shakes, at the same strength.
				this.role.CameraShake (.5f, 1);
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 朝向由攻击源来定义
				this.role.isLeftFacing = this.role.IsInMineLeft (this.role.attackPosition);
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.gethitSpeed;
				// windup位移阶段
				this.role.isAnimationMove = true;
				// 当前角色已进行受击动作，为了复用受击代码，当前状态会转换为下一个状态gethitSpeed等
				this.role.isGethit = false;
			}
		}

		/// <summary>
		/// Both owner and computer roles take the same path once the entry setup is done.
		/// </summary>
		public override void Execute (float deltaTime) {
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
