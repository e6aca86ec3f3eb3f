/*
 * First hit of the attack chain. Enter plays the "attack1" clip once on track 0 and fixes the
 * lunge vector. Execute runs only for the locally owned role or a master-client computer role;
 * other copies just play the animation. Interrupts are checked before completion, in the order
 * death, fall down, gethit. When the clip ends, the Attack transition fires if a follow-up was
 * latched; otherwise ActionComplete fires.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class AttackOneSegments : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		/// <summary>
		/// Follow-up latch. For a player it fills from input during the clip; for a computer role
		/// it is decided once on Enter.
		/// </summary>
		private bool _attack;
		private Vector3 _moveDirection;

		public AttackOneSegments (Role role) : base (role) {
			this.id = StateID.AttackOneSegments;
		}

		public override void Enter () {
			// The clip is created with loop set to false, so IsComplete eventually becomes true
			// and ends the state.
			this._trackEntry = mySkeletonAnimation.state.SetAnimation (0, "attack1", false);

			if (this.role.IsMine ()) {
				// 初始化一连击为普通攻击，既不会转换到二连击，也不变攻击
				this._attack = false;
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.attackOneSegmentsSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 初始化一连击为50%概率转换为攻击，50%概率进行二连击
				this._attack = Random.value < .5;
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.attackOneSegmentsSpeed;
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
					// The press could have come on any frame of the clip; the latch holds it until
					// the clip finishes.
					if (this._attack) {
						this.role.PerformTransition (TransitionID.Attack);
					}
					else {
						this.role.PerformTransition (TransitionID.ActionComplete);
					}
				}
				else {
					// input.attack is true for only one frame, so it is copied once and never
					// cleared here.
					if (!this._attack) {
						this._attack = this.role.input.attack;
					}
					if (this.role.isAnimationMove) {
						// The lunge vector is in units per second. Speed 4 at 0.02 s per frame
						// gives 0.08 per frame. It is fixed at Enter, so turning mid-swing does
						// not steer.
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
					// The coin flip alone is not enough. The target must also still be valid and
					// in range when the clip ends.
					if (this.role.IsEffectiveComputerTarget () && this.role.IsComputerTargetInAttakeRange () && this._attack) {
						this.role.PerformTransition (TransitionID.Attack);
					}
					else {
						this.role.PerformTransition (TransitionID.ActionComplete);
					}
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
