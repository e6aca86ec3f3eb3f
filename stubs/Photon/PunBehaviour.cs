// Stand-in for Photon PUN (classic API): Photon.MonoBehaviour (photonView) and Photon.PunBehaviour,
// which declares the callbacks as virtual; PhotonNetwork calls them on every active behaviour.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView view;
		public PhotonView photonView => view ? view : (view = GetComponent<PhotonView>());
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnJoinedLobby() { }
		public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg) { }
		public virtual void OnCreatedRoom() { }
		public virtual void OnJoinedRoom() { }
		public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg) { }
		public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer) { }
		public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer) { }
		public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps) { }
		public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient) { }
	}
}
