/*
 * Default resting state. It loops the "idle" clip and checks for transitions each tick. For the
 * local player the order is death, fall down, gethit, attack, dodge (only if IsCanDodge), then
 * move, so an attack press wins over dodge and move on the same frame. A master-client computer
 * role attacks when its target is valid and in range, and moves when the target is valid but out
 * of range. Without a valid target it stays idle until GlobalState picks one.
 */
namespace Assets.Game.Scripts.GameLogic.State {

	public class IdleState : BaseState {

		public IdleState (Role role) : base (role) {
			this.id = StateID.Idle;
		}

		public override void Enter () {
			// The clip loops, so no track entry is kept; only the checks in Execute end this
			// state.
			this.mySkeletonAnimation.state.SetAnimation (0, "idle", true);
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
				else if (this.role.input.attack) {
					this.role.PerformTransition (TransitionID.Attack);
				}
				else if (this.role.input.dodge && this.role.IsCanDodge ()) {
					this.role.PerformTransition (TransitionID.Dodge);
				}
				else if (this.role.input.move) {
					this.role.PerformTransition (TransitionID.Move);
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
					if (this.role.IsComputerTargetInAttakeRange ()) {
						this.role.PerformTransition (TransitionID.Attack);
					}
					else {
						this.role.PerformTransition (TransitionID.Move);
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
