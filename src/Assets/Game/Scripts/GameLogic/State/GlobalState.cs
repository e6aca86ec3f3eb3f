/*
 * Global role state. It restores the dodge cooldown each tick, and for master-client computer
 * roles it runs target selection. A computer role without a valid target waits a random 1 to 4 s
 * and then picks a random target. It then keeps that target for a random 2 to 12 s before dropping
 * it, and the wait starts again.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {

	public class GlobalState : BaseState {
		
		/// <summary>
		/// Seconds waited since the last target check. Compared against _computerCheckInterval.
		/// </summary>
		private float _computerCheckTimer;
		private float _computerCheckInterval;
		/// <summary>
		/// Seconds spent on the current target. Compared against _computerAttackDuration.
		/// </summary>
		private float _computerAttackTimer;
		private float _computerAttackDuration;

		public GlobalState (Role role) : base (role) {
			this.id = StateID.Global;
		}

		public override void Enter () {
			if (this.role.IsMine ()) {
				// Starting at full cooldown means a dodge is available right after spawning.
				this.role.currentDodgeCD = this.role.model.dodgeCD;
			}
			else if (this.role.IsMasterClientComputer ()) {
				this.role.currentDodgeCD = this.role.model.dodgeCD;
				this.resetComputerCheckTimer ();
			}
		}

		public override void Execute (float deltaTime) {
			if (this.role.IsMine ()) {
				this.runDodgeCD (deltaTime);
			}
			else if (this.role.IsMasterClientComputer ()) {
				this.runDodgeCD (deltaTime);
				this.runComputerTarget (deltaTime);
			}
		}

		public override void Exit () {
			
		}
		
		public override bool MessageHandler (ELROREL.Core.Tool.FSMMessage message) {
			return false;
		}

		private void runDodgeCD (float deltaTime) {
			// The value stops growing once it reaches dodgeCD but can overshoot by one frame: with
			// dodgeCD 3, a value of 2.99 plus 0.02 becomes 3.01.
			if (this.role.currentDodgeCD < this.role.model.dodgeCD) {
				this.role.currentDodgeCD += deltaTime;
			}
		}

		private void runComputerTarget (float deltaTime) {
			if (this.role.IsEffectiveComputerTarget ()) {
				if (this._computerAttackTimer >= this._computerAttackDuration) {
					// Dropping the target sends the role back to the check branch on the next
					// tick, where a new wait interval has already been drawn.
					this.role.computerTarget = null;
				}
				else {
					this._computerAttackTimer += deltaTime;
				}
			}
			else {
				if (this._computerCheckTimer >= this._computerCheckInterval) {
					// If no valid target is returned, the timers have still been reset, so the
					// next attempt comes after a fresh 1 to 4 s wait.
					this.role.computerTarget = this.role.GetRamdomTarget ();
					this.resetComputerCheckTimer ();
					this.resetComputerAttackTimer ();
				}
				else {
					this._computerCheckTimer += deltaTime;
				}
			}
		}

		private void resetComputerCheckTimer () {
			this._computerCheckTimer = 0;
			// The float Random.Range includes both ends, so the interval lies between 1 and 4 s.
			this._computerCheckInterval = Random.Range(1f, 4f);
		}

		private void resetComputerAttackTimer () {
			this._computerAttackTimer = 0;
			this._computerAttackDuration = Random.Range (2f, 12f);
		}
	}
}
