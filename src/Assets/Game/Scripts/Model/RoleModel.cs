using System;
using UnityEngine;
using Assets.Game.Scripts.GameLogic;

namespace Assets.Game.Scripts.Model {

	/// <summary>
	/// A hero's data, set on GlobalRes and on the hero's prefab.
	/// </summary>
	[Serializable]
	public class RoleModel {
		public int id;
		/// <summary>
		/// 内购商品ID
		/// </summary>
		public string productID;
		/// <summary>
		/// 战斗预制体名（Resources）
		/// </summary>
		public string resourceName;
		public string roleName;
		public string roleDescription;
		/// <summary>
		/// 选择界面展示的预制体
		/// </summary>
		public GameObject showSelectUI;
		public Sprite icon;
		/// <summary>
		/// 口头禅
		/// </summary>
		public AudioClip[] petPhrase;

		public int healthPoint;
		public HitEffect hitEffect;
		public float criticalChance;
		/// <summary>
		/// 0.5秒内连续受伤超过此值则倒地
		/// </summary>
		public int continuousInjuryThreshold;
		public float dodgeCD;
		/// <summary>
		/// 攻击距离的平方
		/// </summary>
		public float sqrMinDamageDistance;

		// 各状态的移动速度
		public float moveSpeed;
		public float attackOneSegmentsSpeed;
		public float attackTwoSegmentsSpeed;
		public float attackThreeSegmentsSpeed;
		public float bashSpeed;
		public float dodgeSpeed;
		public float gethitSpeed;
		public float fallDownSpeed;
		public float deathSpeed;
	}
}
