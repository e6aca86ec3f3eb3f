namespace Assets.Game.Scripts.GameLogic {

	/// <summary>
	/// Effect shown on the victim when this role hits.
	/// </summary>
	public enum HitEffect {
		Hit,
		Blood
	}
}
