/*
 * Dodge state. It plays "dodge" once and slides the role, and it restarts the dodge cooldown at
 * zero for GlobalState to count back up. Death, fall down and gethit are not checked here, so a
 * dodge cannot be interrupted by them. An attack can cancel the dodge early, but only after
 * isCanCombos has been switched on during the clip, which Enter turns off. A player needs a
 * latched press; a computer role needs its coin flip plus a valid target in range.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic.State {
	
	public class DodgeState : BaseState {
		
		private Spine.TrackEntry _trackEntry;
		private bool _attack;
		private Vector3 _moveDirection;

		public DodgeState (Role role) : base (role) {
			this.id = StateID.Dodge;
		}

		public override void Enter () {
			this._trackEntry = this.mySkeletonAnimation.state.SetAnimation (0, "dodge", false);

			if (this.role.IsMine ()) {
				// 初始化闪避攻击为普通攻击，既不会转换到三连击，也不变攻击
				this._attack = false;
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.dodgeSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
				// 是否可以转换为下一次攻击
				this.role.isCanCombos = false;
				// 释放技能，使得技能CD从0秒开始
				this.role.currentDodgeCD = 0;
			}
			else if (this.role.IsMasterClientComputer ()) {
				// 初始化闪避攻击为50%概率转换为攻击，50%概率闪避
				this._attack = Random.value < .5;
				// 初始化移动方向信息
				this._moveDirection = this.role.GetRoleDirection () * this.role.model.dodgeSpeed;
				// windup位移阶段
				this.role.isAnimationMove = false;
				// 是否可以转换为下一次攻击
				this.role.isCanCombos = false;
				// 释放技能，使得技能CD从0秒开始
				this.role.currentDodgeCD = 0;
			}
		}

		public override void Execute (float deltaTime) {
			if (this.role.IsMine ()) {
				if (this._trackEntry.IsComplete) {
					this.role.PerformTransition (TransitionID.ActionComplete);
				}
				else {
					// The press is latched first, so a press made before the combo window opens
					// still triggers the attack once the window opens.
					if (!this._attack) {
						this._attack = this.role.input.attack;
					}
					if (this.role.isAnimationMove) {
						this.role.Move (this._moveDirection * deltaTime);
					}
					// This check comes after the move step, so the final movement frame is still
					// applied before the transition.
					if (this.role.isCanCombos && this._attack) {
						this.role.PerformTransition (TransitionID.Attack);
					}
				}
			}
			else if (this.role.IsMasterClientComputer ()) {
				if (this._trackEntry.IsComplete) {
					this.role.PerformTransition (TransitionID.ActionComplete);
				}
				else {
					if (this.role.isAnimationMove) {
						this.role.Move (this._moveDirection * deltaTime);
					}
					if (this.role.isCanCombos && this.role.IsEffectiveComputerTarget () && this.role.IsComputerTargetInAttakeRange () && this._attack) {
						this.role.PerformTransition (TransitionID.Attack);
					}
				}
			}
		}

		public override void Exit () {
			
		}
		
		public override bool MessageHandler (ELROREL.Core.Tool.FSMMessage message) {
			return false;
		}
	}
}
