namespace Assets.Game.Scripts.GameLogic.State {

	/// <summary>
	/// Role states; sent over the network as a byte.
	/// </summary>
	public enum StateID : byte {
		NullStateID,
		Global,
		Debut,
		Idle,
		Movement,
		AttackOneSegments,
		AttackTwoSegments,
		AttackThreeSegments,
		Bash,
		Dodge,
		Gethit,
		FallDown,
		StandUp,
		Death
	}
}
