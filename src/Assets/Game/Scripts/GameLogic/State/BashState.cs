/*
 * Bash attack state. It plays the same "attack3" clip as the third chain segment but lunges at
 * model.bashSpeed and reports its own StateID. It has no follow-up latch: the end of the clip
 * gives ActionComplete, unless death, fall down or gethit came first, checked in that order. Only
 * the owning client or a master-client computer role moves it and issues transitions. Other copies
 * only show the animation.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class BashState : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private Vector3 _moveDirection;

		public BashState (Role role) : base (role) {
			this.id = StateID.Bash;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "attack3", false);

			if (this.role.IsMine ()) {
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.bashSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.bashSpeed;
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
					// A finished clip returns control through ActionComplete; no chaining is
					// possible from a bash.
					this.role.PerformTransition (TransitionID.ActionComplete);
				}
				else {
					if (this.role.isAnimationMove) {
						// No movement happens until isAnimationMove is switched on, since Enter
						// clears it.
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
