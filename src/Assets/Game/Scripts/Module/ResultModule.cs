namespace Assets.Game.Scripts.Module
{
	/// <summary>
	/// The last match's result, read by UIResult.
	/// </summary>
	public static class ResultModule
	{
		public static int Kill;
		public static int LifeTime;
		public static int Rank;
		// Best kill before this match
		public static int HistoryKill;
		public static bool IsBestKill;
	}
}
