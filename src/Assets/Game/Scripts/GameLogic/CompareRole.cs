namespace Assets.Game.Scripts.GameLogic {

	/// <summary>
	/// Sort helpers: roles by distance (nearest first) and by kills (most first).
	/// </summary>
	public class CompareRole {
		public Role role;
		/// <summary>
		/// 与自己的距离（平方）
		/// </summary>
		public float distance;

		public static int CompareDistance (CompareRole a, CompareRole b) {
			return a.distance.CompareTo (b.distance);
		}

		public static int CompareKill (Role a, Role b) {
			return b.kill.CompareTo (a.kill);
		}
	}
}
