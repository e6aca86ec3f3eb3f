/*
 * Returns a random point inside the axis-aligned box spanned by corners a and b. It is used for
 * spawn positions.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.Scene {
	
	[AddComponentMenu("Game/GameLogic/Scene/MapManager")]
	public class MapManager : MonoBehaviour {

		public Vector3 a;
		public Vector3 b;

		public Vector3 GetRandomPosition () {
			return new Vector3 (Random.Range (a.x, b.x), Random.Range (a.y, b.y), Random.Range (a.z, b.z));
		}

	}
}
