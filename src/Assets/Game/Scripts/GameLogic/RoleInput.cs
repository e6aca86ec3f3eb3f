/*
 * Polls the keyboard into a small input snapshot. InputKey only ever sets the move, attack and
 * dodge flags to true, and InputRestore is the only thing that clears them. Without a call to
 * InputRestore between frames, a single key press would stay latched.
 */
using UnityEngine;

namespace Assets.Game.Scripts.GameLogic {
	
	public class RoleInput {
		public Vector3 orientation;
		public bool move;
		public bool attack;
		public bool dodge;

		public RoleInput () {
			this.orientation = Vector3.zero;
			this.InputRestore ();
		}

		/// <summary>
		/// Resets the three flags but keeps orientation, so the last facing direction survives
		/// frames with no key held.
		/// </summary>
		public void InputRestore () {
			this.move = false;
			this.attack = false;
			this.dodge = false;
		}

		/// <summary>
		/// The else-if chain takes one direction per call, checked in the order W, S, A, D. With W
		/// and D held, the role moves forward.
		/// </summary>
		public void InputKey () {
			if (Input.GetKey (KeyCode.W)) {
				this.orientation = Vector3.forward;
				this.move = true;
			}
			else if (Input.GetKey (KeyCode.S)) {
				this.orientation = Vector3.back;
				this.move = true;
			}
			else if (Input.GetKey (KeyCode.A)) {
				this.orientation = Vector3.left;
				this.move = true;
			}
			else if (Input.GetKey (KeyCode.D)) {
				this.orientation = Vector3.right;
				this.move = true;
			}

			// GetKeyDown is true only on the frame the key goes down, so holding J or K does not
			// repeat the action.
			if (Input.GetKeyDown (KeyCode.J)) {
				this.attack = true;
			}
			if (Input.GetKeyDown (KeyCode.K)) {
				this.dodge = true;
			}
		}

	}
}
