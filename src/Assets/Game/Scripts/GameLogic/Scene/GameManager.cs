/*
 * Runs one match scene. Awake sets the static instance, warms the effect pool and creates a
 * TimerManager. Every delayed action then goes through RegistTimer and fires from this component's
 * Update, so timers stop if the object is disabled. Start spawns the local networked role after 2
 * s. It also registers a repeating check that lets the master client add computer roles, and a 1 s
 * role-list sort. Death leads to RequestResurrection, which either respawns after a rewarded ad or
 * calls GameOver. GameOver records results once and leaves the game after 2 s.
 */
using UnityEngine;
using DG.Tweening;
using ELROREL.Core;
using ELROREL.Core.Helper;
using Assets.Game.Scripts.GameLogic.Effect;
using UnityEngine.UI;
using Assets.Game.Scripts.UI;
using Assets.Game.Scripts.Module;
using Assets.Game.Scripts.Model;

namespace Assets.Game.Scripts.GameLogic.Scene {
	[RequireComponent(typeof(PhotonView))]
	[AddComponentMenu("Game/GameLogic/Scene/GameManager")]
	public class GameManager : Photon.PunBehaviour {

		/// <summary>
		/// Set in Awake with no duplicate check, so the last GameManager to wake wins.
		/// </summary>
		private static GameManager _Instance;
		public static GameManager Instance {
			get {
				return _Instance;
			}
		}

		public CameraManager cameraManager;
		public MapManager mapManager;
		public TimerManager gameTimerManager;

		public AudioClip music;

		public int kill;
		public int rank;

		[SerializeField]
		private float _lifeTimer;
		public float lifeTimer {
			get {
				return _lifeTimer;
			}
		}

		/// <summary>
		/// Starts at 2 in Awake and is decremented in RequestResurrection.
		/// </summary>
		private int _allowedResurrectionNumber;
		public int allowedResurrectionNumber {
			get {
				return _allowedResurrectionNumber;
			}
		}

		public bool isGameOver;

		private void Awake () {
			// Runs before any Start, so other components can use Instance from their own Start.
			_Instance = this;

			EffectObjectPool.Instance.PreInstantiate ();

			gameTimerManager = new TimerManager ();

			_lifeTimer = 0;
			_allowedResurrectionNumber = 2;
			isGameOver = false;
		}

		private void Start () {
			this.RegistTimer (t => {
				createLocalRole ();
			}, 2);

			// Uses a times count of -1 instead of the default of 1, so the check keeps being
			// registered every 8 s.
			this.RegistTimer (makeUpComputerRole, 8, -1);
			this.RegistTimer (t => {
				Role.RoleListSort ();
			}, 1, -1);

			ManagerHolder.GetSoundManager.PlayBackground (music, .5f, 1f);
		}

		private void Update () {
			// Life time grows only while Role.LocalRole is set.
			if (Role.LocalRole != null) {
				_lifeTimer += Time.deltaTime;
			}
			// Every callback registered through RegistTimer is driven from here with the frame's
			// deltaTime.
			gameTimerManager.Update (Time.deltaTime);
		}

		private void OnDestroy () {
			EffectObjectPool.Instance.Clear ();
		}

		/// <summary>
		/// Looks up the selected role model. If it is not found, nothing is spawned and the camera
		/// keeps its target. The nickname travels as Photon instantiation data so that every client
		/// can read it.
		/// </summary>
		private void createLocalRole () {
			RoleModel roleModel = GlobalRes.Instance.GetRoleModel (LocalDataHelper.Instance.data.selectRoleID);
			if (roleModel != null) {
				Role role = PhotonNetwork.Instantiate (roleModel.resourceName, mapManager.GetRandomPosition (), Quaternion.identity, 0, new object[]{LocalDataHelper.Instance.data.nickname}).GetComponent<Role> ();
				cameraManager.SetTarget (role.controller.myTransform);
			}
		}

		/// <summary>
		/// Random.Range with int arguments excludes the maximum, so the index falls in 0 to
		/// Length-1. The current nicknames are passed to GetRandomNickname. InstantiateSceneObject
		/// makes the role belong to the room, not to this player.
		/// </summary>
		private void createMasterClientComputer () {
			RoleModel roleModel = GlobalRes.Instance.RoleModelList[Random.Range(0, GlobalRes.Instance.RoleModelList.Length)];
			if (roleModel != null) {
				Vector3 position = mapManager.GetRandomPosition ();
				string[] nicknames = new string[Role.RoleList.Count];
				for (int i = 0; i < nicknames.Length; i++) {
					nicknames [i] = Role.RoleList [i].nickname;
				}
				PhotonNetwork.InstantiateSceneObject (roleModel.resourceName, position, Quaternion.identity, 0, new object[]{ NicknameHelper.Instance.GetRandomNickname (nicknames) });
			}
		}

		private void makeUpComputerRole (Timer timer) {
			// Adds at most one computer role per call. It does so only on the master client, only
			// while fewer than 9 roles exist, and only if the room property allows it.
			if (PhotonNetwork.isMasterClient && Role.RoleList.Count < 9 && PhotonNetwork.room.GetIsMakeUpComputerProp ()) {
				createMasterClientComputer ();
			}
		}

		public void RegistTimer (System.Action<Timer> callback, float interval, int times = 1) {
			gameTimerManager.Regist (callback, interval, times, TimerStateType.Normal);
		}

		/// <summary>
		/// Waits 2 s, then offers a respawn. The count is decremented before the video is shown, so
		/// a failed or closed video still uses up a try and ends in GameOver. With 2 tries, the
		/// third request goes straight to GameOver.
		/// </summary>
		public void RequestResurrection () {
			this.RegistTimer (t => {
				if (_allowedResurrectionNumber > 0 && AdsHelper.Instance.IsRewardBasedVideoAdLoaded ()) {
					_allowedResurrectionNumber--;
					UIGame.ShowUIRewardVideo (() => {
						this.RegistTimer (timer => {
							createLocalRole ();
						}, 1);
					}, GameOver);
				}
				else {
					GameOver ();
				}
			}, 2);
		}

		public void GameOver () {
			// The flag makes repeat calls no-ops, so the results are written and the exit is
			// scheduled only once.
			if (!isGameOver) {
				isGameOver = true;
				ResultModule.Kill = kill;
				// Seconds are rounded up, so 12.3 s is reported as 13.
				ResultModule.LifeTime = Mathf.CeilToInt (lifeTimer);
				ResultModule.Rank = rank;

				ManagerHolder.GetSoundManager.StopBackground ();
				ManagerHolder.GetUIManager.Close ("UIGame", true);

				this.RegistTimer (t => {
					ModuleManager.Instance.game.LeftGame (false);
				}, 2);
			}
		}


		/// <summary>
		/// Runs on each client that receives the RPC. The tombstone is created with a local
		/// Instantiate, so each client makes its own copy, while the death effect appears only
		/// inside the show radius.
		/// </summary>
		[PunRPC]
		public void PunRPC_GameManager_RoleDeath (Vector3 position) {
			//死亡特效
			if (Role.IsInShowEffectRadius (position)) {
				EffectObjectPool.Instance.GetEffectObject ("effect-death01", position + new Vector3 (0, 1, 0), Quaternion.identity);
			}
			//墓碑特效
			Instantiate (GlobalRes.Instance.Tombstone, position, Quaternion.identity);
		}

	}
}
