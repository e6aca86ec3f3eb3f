/*
 * Last hit of the attack chain. It plays the "attack3" clip once and lunges along the direction
 * fixed on Enter while isAnimationMove is on. Unlike the earlier segments it latches no follow-up,
 * so finishing always yields ActionComplete. Death, fall down and gethit still interrupt it, in
 * that order. Only the owner or a master-client computer role drives transitions; other copies
 * just animate.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class AttackThreeSegments : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private Vector3 _moveDirection;

		public AttackThreeSegments (Role role) : base (role) {
			this.id = StateID.AttackThreeSegments;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "attack3", false);

			if (this.role.IsMine ()) {
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.attackThreeSegmentsSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.attackThreeSegmentsSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
			}
		}

		public override void Execute (float deltaTime) {
			if (this.role.IsMine ()) {
				if (this.role.IsRoleDeath ()) {
					this.role.PerformTransition (TransitionID.Death);
				}
				else if (this.role.isFallDown) {
					this.role.PerformTransition (TransitionID.FallDown);
				}
				else if (this.role.isGethit) {
					this.role.PerformTransition (TransitionID.Gethit);
				}
				else if (this._trackEntry.IsComplete) {
					// No Attack branch exists here, so repeated presses during this clip are
					// ignored.
					this.role.PerformTransition (TransitionID.ActionComplete);
				}
				else {
					// Stays still until something else sets isAnimationMove, because Enter cleared
					// it.
					if (this.role.isAnimationMove) {
						this.role.Move (this._moveDirection * deltaTime);
					}
				}
			}
			else if (this.role.IsMasterClientComputer ()) {
				if (this.role.IsRoleDeath ()) {
					this.role.PerformTransition (TransitionID.Death);
				}
				else if (this.role.isFallDown) {
					this.role.PerformTransition (TransitionID.FallDown);
				}
				else if (this.role.isGethit) {
					this.role.PerformTransition (TransitionID.Gethit);
				}
				else if (this._trackEntry.IsComplete) {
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
