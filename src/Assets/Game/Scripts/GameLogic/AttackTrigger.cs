using UnityEngine;

namespace Assets.Game.Scripts.GameLogic {

	/// <summary>
	/// Trigger collider of one attack (tag "AttackTrigger"); opened by the "hit" animation event
	/// on the side its owner faces, it closes by itself after a short window.
	/// </summary>
	[AddComponentMenu("Game/GameLogic/AttackTrigger")]
	[RequireComponent(typeof(Collider))]
	public class AttackTrigger : ExtensionBehaviour {

		public Role owner;
		/// <summary>
		/// 基础伤害，暴击时翻倍
		/// </summary>
		public int damage;
		/// <summary>
		/// 判定持续时间（秒）
		/// </summary>
		public float duration = .1f;

		private Collider _collider;
		private float _offsetX;
		private float _timer;

		void Awake () {
			this._collider = GetComponent<Collider> ();
			this._collider.enabled = false;
			// The prefab places the trigger on the right; a left-facing owner mirrors it.
			this._offsetX = Mathf.Abs (this.myTransform.localPosition.x);
		}

		void Update () {
			if (this._collider.enabled) {
				this._timer -= Time.deltaTime;
				if (this._timer <= 0) {
					this.SetEnable (false);
				}
			}
		}

		public void SetEnable (bool enable) {
			if (enable) {
				var position = this.myTransform.localPosition;
				position.x = this.owner.isLeftFacing ? -this._offsetX : this._offsetX;
				this.myTransform.localPosition = position;
				this._timer = this.duration;
			}
			this._collider.enabled = enable;
		}

		public int GetBaseDamageValue () {
			return this.damage;
		}
	}
}
