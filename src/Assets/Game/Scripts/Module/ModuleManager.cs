namespace Assets.Game.Scripts.Module
{
	/// <summary>
	/// Holds the modules of the loaded scenes; each module sets itself here while it lives.
	/// </summary>
	public class ModuleManager
	{
		private static ModuleManager _Instance;
		public LoginModule login;
		public TeamModule team;
		public GameModule game;
		public static ModuleManager Instance
		{
			get
			{
				if (ModuleManager._Instance == null)
				{
					ModuleManager._Instance = new ModuleManager();
				}
				return ModuleManager._Instance;
			}
		}
		private ModuleManager()
		{
		}
	}
}
