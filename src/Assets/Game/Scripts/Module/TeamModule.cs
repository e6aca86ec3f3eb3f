using Assets.Game.Scripts.UI;
using UnityEngine;
using ELROREL.Core;

namespace Assets.Game.Scripts.Module
{
	/// <summary>
	/// Team room: keeps UITeam current, leaves it or starts the match.
	/// </summary>
	[AddComponentMenu("Game/Module/TeamModule")]
	public class TeamModule : Photon.PunBehaviour
	{
		private void Awake()
		{
			ModuleManager.Instance.team = this;
		}

		private void OnDestroy()
		{
			if (ModuleManager.Instance.team == this)
			{
				ModuleManager.Instance.team = null;
			}
			// A player taken along by the master's LoadLevel still has the lobby open
			if (ManagerHolder.GetUIManager != null)
			{
				ManagerHolder.GetUIManager.Close("UITeam");
			}
		}

		public void LeftRoom()
		{
			PhotonNetwork.LeaveRoom();
			ManagerHolder.GetUIManager.Close("UITeam");
			ManagerHolder.GetUIManager.Open<UILogin>("UILogin").ResetUI();
		}

		/// <summary>
		/// Master only: no one else may join, and everyone goes to the game scene.
		/// </summary>
		public void StartGame()
		{
			PhotonNetwork.room.IsOpen = false;
			PhotonNetwork.room.IsVisible = false;
			PhotonNetwork.LoadLevel("game");
		}

		private void refresh()
		{
			if (PhotonNetwork.inRoom)
			{
				UITeam.UpdateUITeamState();
			}
		}

		public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
		{
			this.refresh();
		}

		public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
		{
			this.refresh();
		}

		public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
		{
			this.refresh();
		}

		public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
		{
			this.refresh();
		}
	}
}
