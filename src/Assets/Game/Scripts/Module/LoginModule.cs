/*
 * Login-scene controller. It registers itself, turns on scene sync and subscribes to purchase
 * events, which OnDestroy removes again. Start makes sure a nickname exists, applies the sound
 * setting, opens UILogin and shows the selected hero. Each way into a room goes through connect,
 * which runs the room request at once when the client is ready, or parks it in _onReady until
 * OnJoinedLobby runs it. The room callbacks then load the game scene for a random match, open
 * UITeam for a team room, or return to the menu on failure.
 */
using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.Module
{
	/// <summary>
	/// Login scene: the menu, the shown hero, purchases and the way into a room.
	/// </summary>
	[AddComponentMenu("Game/Module/LoginModule")]
	public class LoginModule : Photon.PunBehaviour
	{
		/// <summary>
		/// Used as the limit for both random-match and team rooms.
		/// </summary>
		public const byte MaxPlayers = 9;
		/// <summary>
		/// 36 characters; four picks give 36^4 = 1,679,616 possible room ids.
		/// </summary>
		private const string RoomIDChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

		public Transform showRolePoint;
		public AudioClip music;

		private Transform _showRole;
		/// <summary>
		/// Set before each connect and read later by OnCreatedRoom and OnJoinedRoom to choose the
		/// random-match or team path.
		/// </summary>
		private bool _isTeamRoom;
		// Runs once the client is ready on the master server
		private System.Action _onReady;

		private void Awake()
		{
			ModuleManager.Instance.login = this;
			// The master's LoadLevel takes every player of the room along
			PhotonNetwork.automaticallySyncScene = true;
			PurchaseHelper.Instance.onProcessPurchase += this.onProcessPurchaseHandler;
			PurchaseHelper.Instance.onLog += this.onLogHandler;
		}

		private void Start()
		{
			ManagerHolder.GetUIManager.GetLoading().Hide();
			UINetworkState.HideUINetworkState();
			LocalData data = LocalDataHelper.Instance.data;
			// First start: a random nickname
			if (string.IsNullOrEmpty(data.nickname))
			{
				data.nickname = NicknameHelper.Instance.GetRandomNickname();
				LocalDataHelper.Instance.WriteData();
			}
			PhotonNetwork.playerName = data.nickname;
			AudioListener.volume = data.isEnableListener ? 1 : 0;
			ManagerHolder.GetSoundManager.PlayBackground(this.music);
			ManagerHolder.GetUIManager.Open<UILogin>("UILogin").ResetUI();
			this.ResetShowRole();
			AdsHelper.Instance.ShowBannerView();
		}

		private void OnDestroy()
		{
			if (ModuleManager.Instance.login == this)
			{
				ModuleManager.Instance.login = null;
			}
			PurchaseHelper.Instance.onProcessPurchase -= this.onProcessPurchaseHandler;
			PurchaseHelper.Instance.onLog -= this.onLogHandler;
		}

		/// <summary>
		/// Shows the selected hero at showRolePoint.
		/// </summary>
		public void ResetShowRole()
		{
			// The previous display is destroyed first, so only one hero stands at the point.
			if (this._showRole != null)
			{
				Destroy(this._showRole.gameObject);
			}
			var model = GlobalRes.Instance.GetRoleModel(LocalDataHelper.Instance.data.selectRoleID);
			// An unknown selectRoleID leaves the point empty.
			if (model != null)
			{
				this._showRole = Instantiate(model.showSelectUI).GetComponent<Transform>();
				this._showRole.SetParent(this.showRolePoint);
				// The local transform is reset after parenting, so the hero sits exactly at the
				// point whatever the world pose was.
				this._showRole.localPosition = Vector3.zero;
				this._showRole.localRotation = Quaternion.identity;
				this._showRole.localScale = Vector3.one;
			}
		}

		public void StartGame()
		{
			this._isTeamRoom = false;
			this.connect(() =>
			{
				PhotonNetwork.JoinRandomRoom();
			});
		}

		public void CreateTeamRoom()
		{
			this._isTeamRoom = true;
			this.connect(() =>
			{
				string id = string.Empty;
				for (int i = 0; i < 4; i++)
				{
					// The integer Random.Range excludes its maximum, so the index runs from 0 to
					// 35.
					id += RoomIDChars[Random.Range(0, RoomIDChars.Length)];
				}
				// Hidden from random joins
				RoomOptions options = new RoomOptions();
				options.MaxPlayers = MaxPlayers;
				options.IsVisible = false;
				PhotonNetwork.CreateRoom(id, options, null);
			});
		}

		public void JoinTeamRoom(string id)
		{
			this._isTeamRoom = true;
			this.connect(() =>
			{
				PhotonNetwork.JoinRoom(id);
			});
		}

		private void connect(System.Action action)
		{
			// Already ready and not in a room: the request runs now. Otherwise it is stored and
			// waits for the next lobby join.
			if (PhotonNetwork.connectedAndReady && !PhotonNetwork.inRoom)
			{
				action();
				return;
			}
			// A new request replaces any pending one, so only the latest call runs.
			this._onReady = action;
			// A client that is connected but not yet ready is not reconnected; the stored action
			// simply waits for OnJoinedLobby.
			if (!PhotonNetwork.connected)
			{
				PhotonNetwork.ConnectUsingSettings(GlobalRes.Instance.GameVersion);
			}
		}

		private void runReady()
		{
			if (this._onReady != null)
			{
				// Cleared before invoking, so a later lobby join does not repeat the request.
				var action = this._onReady;
				this._onReady = null;
				action();
			}
		}

		/// <summary>
		/// Back to the menu with an alert.
		/// </summary>
		private void backToMenu(string tips)
		{
			ManagerHolder.GetUIManager.GetLoading().Hide();
			UINetworkState.HideUINetworkState();
			ManagerHolder.GetUIManager.GetAlert().Show(tips);
			ManagerHolder.GetUIManager.Open<UILogin>("UILogin").ResetUI();
		}

		public override void OnJoinedLobby()
		{
			this.runReady();
		}

		public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
		{
			// No open room: make one that fills up with computers
			RoomOptions options = new RoomOptions();
			options.MaxPlayers = MaxPlayers;
			// A null name lets the server pick one; the room stays visible, so later random joins
			// can land in it.
			PhotonNetwork.CreateRoom(null, options, null);
		}

		public override void OnCreatedRoom()
		{
			// Reached both from CreateTeamRoom and from the random-join fallback; the property is
			// true only for random-match rooms.
			PhotonNetwork.room.SetIsMakeUpComputerProp(!this._isTeamRoom);
		}

		public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
		{
			this.backToMenu("创建房间失败！");
		}

		public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
		{
			this.backToMenu("房间不存在或已满！");
		}

		public override void OnJoinedRoom()
		{
			// The chosen hero is put on the player's properties before the team lobby opens or the
			// scene changes.
			PhotonNetwork.player.SetSelectRoleID(LocalDataHelper.Instance.data.selectRoleID);
			if (this._isTeamRoom)
			{
				ManagerHolder.GetUIManager.GetLoading().Hide();
				UINetworkState.HideUINetworkState();
				ManagerHolder.GetUIManager.Open<UITeam>("UITeam").ResetUI();
			}
			else
			{
				PhotonNetwork.LoadLevel("game");
			}
		}

		/// <summary>
		/// A paid product grants its hero.
		/// </summary>
		private void onProcessPurchaseHandler(PurchaseEventArgs args)
		{
			var model = GlobalRes.Instance.GetRoleModel(args.purchasedProduct.definition.id);
			// Unknown products and heroes already owned are ignored, so a repeated purchase event
			// adds the id only once.
			if (model != null && !LocalDataHelper.Instance.data.ownRoleIDList.Contains(model.id))
			{
				LocalDataHelper.Instance.data.ownRoleIDList.Add(model.id);
				LocalDataHelper.Instance.WriteData();
			}
		}

		private void onLogHandler(string content)
		{
			ManagerHolder.GetUIManager.GetAlert().Show(content);
		}
	}
}
