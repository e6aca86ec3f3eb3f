/*
 * Runs a role's running state. Only the owning client or the host running a computer role makes
 * decisions here; on any other client Execute does nothing while the state is current. The owner
 * checks death, knockdown, hit, attack, dodge and move input in that order and falls back to Idle.
 * The computer runs the same three interrupt checks, then faces its target and attacks when in
 * range, dodges if it rolled to, or moves toward the target. All movement goes through move, which
 * sets facing and scales by moveSpeed.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {

	/// <summary>
	/// Running; the owner follows the move input, a host computer chases its target.
	/// </summary>
	public class MovementState : BaseState {

		/// <summary>
		/// Rolled once per Enter, so a computer keeps the same dodge choice for the whole run;
		/// owner roles never read it.
		/// </summary>
		private bool _dodge;

		public MovementState (Role role) : base (role) {
			this.id = StateID.Movement;
		}

		public override void Enter () {
			this.mySkeletonAnimation.state.SetAnimation (0, "run", true);

			// Only the host-side computer rolls; a player's dodge comes from input instead.
			if (this.role.IsMasterClientComputer ()) {
				// 50%概率在接近目标的途中闪避
				this._dodge = Random.value < .5f;
			}
		}

		/// <summary>
		/// Same priorities as IdleState; without move input this frame the owner goes back to Idle.
		/// </summary>
		public override void Execute (float deltaTime) {
			// The first matching branch wins, so death outranks knockdown, knockdown outranks a
			// hit, and any of these blocks attack or movement that frame.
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
				else if (this.role.input.attack) {
					this.role.PerformTransition (TransitionID.Attack);
				}
				else if (this.role.input.dodge && this.role.IsCanDodge ()) {
					this.role.PerformTransition (TransitionID.Dodge);
				}
				else if (this.role.input.move) {
					this.move (this.role.input.orientation, deltaTime);
				}
				else {
					this.role.PerformTransition (TransitionID.Idle);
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
				else if (this.role.IsEffectiveComputerTarget ()) {
					// World-space vector from this role to its target; its x sign sets facing, and
					// the whole vector becomes the move direction.
					var offset = this.role.computerTarget.controller.myTransform.position - this.role.controller.myTransform.position;
					// 面向目标，与IsFacingComputerTarget一致
					this.role.isLeftFacing = offset.x < 0;
					if (this.role.IsComputerTargetInAttakeRange ()) {
						this.role.PerformTransition (TransitionID.Attack);
					}
					else if (this._dodge && this.role.IsCanDodge ()) {
						this.role.PerformTransition (TransitionID.Dodge);
					}
					else {
						this.move (offset, deltaTime);
					}
				}
				else {
					this.role.PerformTransition (TransitionID.Idle);
				}
			}
		}

		public override void Exit () {
			
		}
		
		public override bool MessageHandler (ELROREL.Core.Tool.FSMMessage message) {
			return false;
		}

		private void move (Vector3 direction, float deltaTime) {
			// y is dropped before normalizing, so speed comes from x and z only: (3, 5, 4) becomes
			// (3, 0, 4), then (0.6, 0, 0.8) times moveSpeed times deltaTime.
			direction.y = 0;
			// 左右朝向由移动方向的x决定，纯上下移动保持原朝向
			if (direction.x < 0) {
				this.role.isLeftFacing = true;
			}
			else if (direction.x > 0) {
				this.role.isLeftFacing = false;
			}
			// After normalizing, a short and a long direction move the same distance; a zero
			// vector stays zero and the role does not move.
			this.role.Move (direction.normalized * this.role.model.moveSpeed * deltaTime);
		}
	}
}
