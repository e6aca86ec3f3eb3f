/*
 * Entry state that plays "debut" once and the pet phrase on every copy. Owners and master-client
 * computer roles pick a random facing and return via ActionComplete. On leaving, they get the
 * Invincible buff.
 */
using UnityEngine;
using Assets.Game.Scripts.GameLogic.Buff;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class DebutState : BaseState {
		
		private Spine.TrackEntry _trackEntry;

		public DebutState (Role role) : base (role) {
			this.id = StateID.Debut;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "debut", false);

			this.role.PlayPetPhrase ();
			
			if (this.role.IsMine () || this.role.IsMasterClientComputer ()) {
				// A fair coin: a value above 0.5 faces the role left.
				this.role.isLeftFacing = Random.value > .5f;
			}
		}

		public override void Execute (float deltaTime) {
			if (this.role.IsMine () || this.role.IsMasterClientComputer ()) {
				if (this._trackEntry.IsComplete) {
					this.role.PerformTransition (TransitionID.ActionComplete);
				}
			}
		}

		public override void Exit () {
			if (this.role.IsMine () || this.role.IsMasterClientComputer ()) {
				// The buff is applied on leaving the state, so protection starts when the debut
				// ends, not when it begins.
				this.role.SetBuffType (BuffType.Invincible);
			}
		}
		
		public override bool MessageHandler (ELROREL.Core.Tool.FSMMessage message) {
			return false;
		}
	}
}
