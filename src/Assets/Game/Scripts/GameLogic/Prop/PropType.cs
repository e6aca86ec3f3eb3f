namespace Assets.Game.Scripts.GameLogic.Prop {

	/// <summary>
	/// What a picked-up prop gives; RandomProp draws 0 or 1.
	/// </summary>
	public enum PropType : byte {
		Invincible = 0,
		Recovery = 1
	}
}
