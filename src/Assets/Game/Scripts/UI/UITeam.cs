/*
 * Shows the room lobby of a Photon multiplayer game: the room name and one slot per icon, each
 * with a player's selected role icon, nickname and master-client title, while empty slots get
 * placeholders. Init stores the instance in a static field so UpdateUITeamState can refresh it
 * from code that holds no reference. Only the master client sees the start button, and starting
 * needs more than one player. Starting plays a sound and shows the loading screen, whose callback
 * closes this panel before the team module starts the game. The back button asks the team module
 * to leave the room.
 */
using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.Model;
using Assets.Game.Scripts.Module;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UITeam")]
    public class UITeam : BaseUI
    {
        /// <summary>
        /// Set by Init; UpdateUITeamState does nothing while it is null.
        /// </summary>
        private static UITeam _Instance;

        public GameObject but_Back;
        public GameObject but_StartGame;
        public InputField input_RoomName;
        public Image[] image_RoleICONs;
        public Text[] text_RoleNames;
        public Text[] text_RoleTitles;

        public Sprite sprite_NullICON;
        public AudioClip sound_StartGame;

        public override void Init()
        {
            _Instance = this;
            UIEventListener.Get(but_Back).onPointerClick += onBackButtonClickHandler;
            UIEventListener.Get(but_StartGame).onPointerClick += onStartGameButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Back).onPointerClick -= onBackButtonClickHandler;
            UIEventListener.Get(but_StartGame).onPointerClick -= onStartGameButtonClickHandler;
        }

        public override void ResetUI()
        {
            UpdateState();
        }

        public void UpdateState()
        {
            input_RoomName.text = PhotonNetwork.room.Name;
            but_StartGame.SetActive(PhotonNetwork.isMasterClient);
            // Slots follow the order of PhotonNetwork.playerList. text_RoleNames and
            // text_RoleTitles are read with the same index, so they need at least as many entries
            // as image_RoleICONs. Players beyond the slot count are not shown.
            for (int i = 0; i < image_RoleICONs.Length; i++)
            {
                if (i < PhotonNetwork.playerList.Length)
                {
                    RoleModel model = GlobalRes.Instance.GetRoleModel(PhotonNetwork.playerList[i].GetSelectRoleID());
                    if (model != null)
                    {
                        image_RoleICONs[i].sprite = model.icon;
                    }
                    else
                    {
                        image_RoleICONs[i].sprite = sprite_NullICON;
                    }
                    // SetNativeSize resizes the image to fit the new sprite, since role icons and
                    // the placeholder may differ in size.
                    image_RoleICONs[i].SetNativeSize();
                        
                    text_RoleNames[i].text = PhotonNetwork.playerList[i].NickName;
                    // The local player's name is green so they can find their own slot.
                    text_RoleNames[i].color = PhotonNetwork.playerList[i].IsLocal ? Color.green : Color.white;
                    text_RoleTitles[i].text = PhotonNetwork.playerList[i].IsMasterClient ? "房主" : string.Empty;
                }
                else
                {
                    image_RoleICONs[i].sprite = sprite_NullICON;
                    image_RoleICONs[i].SetNativeSize();

                    text_RoleNames[i].text = "...";
                    text_RoleNames[i].color = Color.white;
                    text_RoleTitles[i].text = string.Empty;
                }
            }
        }

        public static void UpdateUITeamState()
        {
            if (_Instance == null)
            {
                return;
            }
             _Instance.UpdateState();
        }

        private void onBackButtonClickHandler(PointerEventData eventData)
        {
            ModuleManager.Instance.team.LeftRoom();
        }

        private void onStartGameButtonClickHandler(PointerEventData eventData)
        {
            if (PhotonNetwork.isMasterClient)
            {
                if (PhotonNetwork.playerList.Length > 1)
                {
                    ManagerHolder.GetSoundManager.PlayEffect(sound_StartGame);
                    ManagerHolder.GetUIManager.GetLoading().Show(0, () =>
                    {
                        ManagerHolder.GetUIManager.Close(this, true);
                        ModuleManager.Instance.team.StartGame();
                    });
                }
                else
                {
                    ManagerHolder.GetUIManager.GetAlert().Show("人数不足，无法开始游戏！", null);
                }
            }
        }
    }
}
