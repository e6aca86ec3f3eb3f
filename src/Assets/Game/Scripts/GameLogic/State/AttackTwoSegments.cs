/*
 * Second hit of the attack chain. It mirrors the first segment but plays "attack2" and uses
 * attackTwoSegmentsSpeed. A player's attack press during the clip is latched. A computer role
 * decides by a coin flip on Enter and then needs a valid target in range at the end. When the clip
 * completes, the state issues Attack if a follow-up is pending and ActionComplete otherwise.
 * Death, fall down and gethit preempt everything, in that order.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class AttackTwoSegments : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private bool _attack;
		private Vector3 _moveDirection;

		public AttackTwoSegments (Role role) : base (role) {
			this.id = StateID.AttackTwoSegments;
		}

		public override void Enter () {
			// The clip plays once on track 0, and its IsComplete flag is the exit condition.
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "attack2", false);

			if (this.role.IsMine ()) {
				// 初始化二连击为普通攻击，既不会转换到三连击，也不变攻击
				this._attack = false;
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.attackTwoSegmentsSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 初始化二连击为50%概率转换为攻击，50%概率进行三连击
				this._attack = Random.value < .5;
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.attackTwoSegmentsSpeed;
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
					// On completion the latched press decides between chaining on and returning to
					// the normal flow.
					if (this._attack) {
						this.role.PerformTransition (TransitionID.Attack);
					}
					else {
						this.role.PerformTransition (TransitionID.ActionComplete);
					}
				}
				else {
					// Once true, the latch stays true for the rest of the clip. Another press
					// cannot undo it, and a missing press leaves it false.
					if (!this._attack) {
						this._attack = this.role.input.attack;
					}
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
					// All three conditions must hold at the moment the clip ends. A target that
					// was lost or moved away cancels the chain.
					if (this.role.IsEffectiveComputerTarget () && this.role.IsComputerTargetInAttakeRange () && this._attack) {
						this.role.PerformTransition (TransitionID.Attack);
					}
					else {
						this.role.PerformTransition (TransitionID.ActionComplete);
					}
				}
				else {
					// Moves by velocity times deltaTime, so the distance does not depend on frame
					// rate.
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
