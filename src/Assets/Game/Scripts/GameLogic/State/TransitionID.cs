namespace Assets.Game.Scripts.GameLogic.State {

	/// <summary>
	/// Transitions between role states.
	/// </summary>
	public enum TransitionID : byte {
		ActionComplete,
		Death,
		FallDown,
		Gethit,
		Attack,
		Dodge,
		Move,
		Idle
	}
}
