using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.GameLogic.Buff {

	/// <summary>
	/// Shield that blocks damage for a fixed time; the role's authority ends it.
	/// </summary>
	public class InvincibleBuff : BaseBuff {

		public const float DURATION = 3f;

		private float _timer;
		private GameObject _shield;

		public InvincibleBuff (Role role) : base (role) {
		}

		public override BuffType Type () {
			return BuffType.Invincible;
		}

		public override void Enter () {
			this._timer = 0;
			// 护盾挂在角色的特效点上，随角色移动
			var point = this.role.controller.effectPoint;
			this._shield = Object.Instantiate (GlobalRes.Instance.Buff_Invincible, point.position, Quaternion.identity);
			this._shield.transform.SetParent (point);
		}

		public override void Execute (float deltaTime) {
			this._timer += deltaTime;
			// Other clients keep the shield until the synced buff type clears it.
			if (this._timer >= DURATION && (this.role.IsMine () || this.role.IsMasterClientComputer ())) {
				this.role.SetBuffType (BuffType.None);
			}
		}

		public override void Exit () {
			if (this._shield != null) {
				Object.Destroy (this._shield);
			}
		}
	}
}
