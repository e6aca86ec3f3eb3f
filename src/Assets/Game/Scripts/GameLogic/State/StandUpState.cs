namespace Assets.Game.Scripts.GameLogic.State {
	
	/// <summary>
	/// Getting up after a knockdown; returns to ActionComplete when done.
	/// </summary>
	public class StandUpState : BaseState {
		
		private Spine.TrackEntry _trackEntry;

		public StandUpState (Role role) : base (role) {
			this.id = StateID.StandUp;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "standup", false);
		}

		/// <summary>
		/// No interrupt checks; the role cannot be damaged while standing up.
		/// </summary>
		public override void Execute (float deltaTime) {
			if (this.role.IsMine () || this.role.IsMasterClientComputer ()) {
				if (this._trackEntry.IsComplete) {
					this.role.PerformTransition (TransitionID.ActionComplete);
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
