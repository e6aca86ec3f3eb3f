/*
 * A role's component hub, assigned in the inspector: the Spine skeleton, four attack triggers and
 * three anchor transforms. The CharacterController is fetched once on first access and then
 * cached; RequireComponent makes sure the GameObject has one to fetch.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic {

	[AddComponentMenu("Game/GameLogic/RoleController")]
	[RequireComponent(typeof(CharacterController))]
	public class RoleController : ExtensionBehaviour {

		private CharacterController _characterController;
		public CharacterController characterController {
			get {
				if (_characterController == null) {
					_characterController = GetComponent<CharacterController> ();
				}
				return _characterController;
			}
		}

		public Spine.Unity.SkeletonAnimation mySkeletonAnimation;

		public AttackTrigger AttackOneSegmentsTrigger;
		public AttackTrigger AttackTwoSegmentsTrigger;
		public AttackTrigger AttackThreeSegmentsTrigger;
		public AttackTrigger BashTrigger;

		public Transform rootPoint;
		public Transform uiPoint;
		public Transform effectPoint;
	}
}
