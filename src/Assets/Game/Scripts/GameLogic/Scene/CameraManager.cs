/*
 * Drives a top-down follow camera. Awake fixes the viewing rotation. Each Update then eases the
 * rig toward the target's position plus positionOffset. Shake moves the separate myCameraTransform
 * so that it does not fight the rig's follow movement.
 */
using UnityEngine;
using DG.Tweening;

namespace Assets.Game.Scripts.GameLogic.Scene {

	[AddComponentMenu("Game/GameLogic/Scene/CameraManager")]
	public class CameraManager : ExtensionBehaviour {

		public Vector3 positionOffset = new Vector3 (0, 8f, -7f);
		public Vector3 visualAngle = new Vector3 (45f, 0f, 0f);
		public float smooth = 5f;

		public Camera myCamera;
		public Transform myCameraTransform;
		private Transform _target;
		private Vector3 _targetPosition;
		private float _t;
		private Quaternion _visualRotation;

		/// <summary>
		/// The rotation is computed once here. Later edits to visualAngle at runtime have no effect
		/// until Awake runs again.
		/// </summary>
		private void Awake () {
			_visualRotation = Quaternion.Euler (visualAngle);
			myTransform.rotation = _visualRotation;
		}

		private void Update () {
			followTarget ();
		}

		private void followTarget () {
			if (_target != null) {
				_targetPosition = _target.position + positionOffset;
				// With smooth 5 and a 0.02 s frame, t is 0.1, so the camera closes 10% of the
				// remaining gap each frame. Lerp clamps t at 1, so on very long frames it snaps to
				// the target.
				_t = smooth * Time.deltaTime;
				myTransform.position = Vector3.Lerp (myTransform.position, _targetPosition, _t);

				if (myTransform.rotation != _visualRotation) {
					myTransform.rotation = _visualRotation;
				}
			}
		}

		/// <summary>
		/// Snaps the camera without setting a target. If a target is set, followTarget pulls the
		/// camera back toward it on the next Update.
		/// </summary>
		public void SetPosition (Vector3 position) {
			myTransform.position = position + positionOffset;
		}

		/// <summary>
		/// Precondition: target must not be null, because its position is read right away. The
		/// camera also snaps so that following does not start with a long glide.
		/// </summary>
		public void SetTarget (Transform target) {
			_target = target;
			myTransform.position = _target.position + positionOffset;
		}

		/// <summary>
		/// A shake requested while another tween is running on the camera transform is dropped. On
		/// completion the camera's local offset is reset to zero so that shake drift does not build
		/// up.
		/// </summary>
		public void Shake (float duration, float strength) {
			if (!DOTween.IsTweening (myCameraTransform)) {
				myCameraTransform.DOShakePosition (duration, strength).OnComplete(() => {
					myCameraTransform.localPosition = Vector3.zero;
				});
			}
		}

	}
}
