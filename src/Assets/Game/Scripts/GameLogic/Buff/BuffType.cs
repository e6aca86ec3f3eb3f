namespace Assets.Game.Scripts.GameLogic.Buff {

	/// <summary>
	/// Buff on a role; sent over the network as a byte.
	/// </summary>
	public enum BuffType : byte {
		None,
		Invincible
	}
}
