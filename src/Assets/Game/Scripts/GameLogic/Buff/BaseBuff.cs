namespace Assets.Game.Scripts.GameLogic.Buff {

	/// <summary>
	/// Shared base for role buffs; the role runs Execute every frame while the buff is set.
	/// </summary>
	public abstract class BaseBuff {
		public Role role;

		public BaseBuff (Role role) {
			this.role = role;
		}

		public abstract BuffType Type ();
		public abstract void Enter ();
		public abstract void Execute (float deltaTime);
		public abstract void Exit ();
	}
}
