/*
 * Drives the login screen. Init wires the buttons, the nickname field, the drop-down menu and the
 * join dialog to handlers, and Dispose unwires the same set, so the two lists must stay in step.
 * ResetUI closes the menu, hides the notice, sign-in and join panels, and refills the nickname
 * from local data. Start game, create room and join room follow one sequence: close this UI, show
 * the network-state banner, then open a loading screen whose callback hands off to the login
 * module. If that module is null, the callback reloads the "login" scene and shows an error alert.
 * Role select and settings swap this screen for another UI.
 */
using Assets.Game.Scripts.Module;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ELROREL.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UILogin")]
    public class UILogin : BaseUI
    {
        public InputField input_Nickname;

        public GameObject but_StartGame;
        public GameObject but_LeaderBoard;
        public GameObject but_SelectRole;
        public GameObject but_Settings;
        public GameObject but_Notice;
        public GameObject but_SignIn;
        public UIMenuButton but_Menu;

        public UINotice ui_Notice;
        public UISignIn ui_SignIn;
        public UIJoin ui_Join;

        public AudioClip sound_StartGame;

        public override void Init()
        {
            UIEventListener.Get(but_StartGame).onPointerClick += onStartGameButtonClickHandler;
            UIEventListener.Get(but_LeaderBoard).onPointerClick += onLeaderBoardButtonClickHandler;
            UIEventListener.Get(but_SelectRole).onPointerClick += onSelectRoleButtonClickHandler;
            UIEventListener.Get(but_Settings).onPointerClick += onSettingsButtonClickHandler;
            UIEventListener.Get(but_Notice).onPointerClick += onNoticeButtonClickHandler;
            UIEventListener.Get(but_SignIn).onPointerClick += onSignInButtonClickHandler;
            but_Menu.onClickChildItem += onMenuButtonChildItemClickHandler;
            // onEndEdit fires when editing finishes, so the nickname is checked once per edit
            // rather than on every keystroke.
            input_Nickname.onEndEdit.AddListener(setNickname);
            ui_Join.onJoin += onJoinButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_StartGame).onPointerClick -= onStartGameButtonClickHandler;
            UIEventListener.Get(but_LeaderBoard).onPointerClick -= onLeaderBoardButtonClickHandler;
            UIEventListener.Get(but_SelectRole).onPointerClick -= onSelectRoleButtonClickHandler;
            UIEventListener.Get(but_Settings).onPointerClick -= onSettingsButtonClickHandler;
            UIEventListener.Get(but_Notice).onPointerClick -= onNoticeButtonClickHandler;
            UIEventListener.Get(but_SignIn).onPointerClick -= onSignInButtonClickHandler;
            but_Menu.onClickChildItem -= onMenuButtonChildItemClickHandler;
            input_Nickname.onEndEdit.RemoveListener(setNickname);
            ui_Join.onJoin -= onJoinButtonClickHandler;
        }

        public override void ResetUI()
        {
            but_Menu.Close();
            input_Nickname.text = LocalDataHelper.Instance.data.nickname;
            ui_Notice.Hide();
            ui_SignIn.Hide();
            ui_Join.Hide();
        }

        /// <summary>
        /// Checks an edited nickname in this order: empty, contains a space, contains a word
        /// flagged by the bad-word filter. The first failed check shows an alert and saves nothing.
        /// A valid name is stored in local data, persisted with WriteData and set as the Photon
        /// player name.
        /// </summary>
        private void setNickname(string nickname)
        {
            if (string.IsNullOrEmpty(nickname))
            {
                ManagerHolder.GetUIManager.GetAlert().Show("昵称不能为空！");
            }
            else if (nickname.Contains(" "))
            {
                ManagerHolder.GetUIManager.GetAlert().Show("昵称不能包含空格！");
            }
            else if (BadWordFilterHelper.Instance.IsContainsBadWord(nickname))
            {
                ManagerHolder.GetUIManager.GetAlert().Show("昵称不能包含非法词语！");
            }
            else
            {
                LocalDataHelper.Instance.data.nickname = nickname;
                LocalDataHelper.Instance.WriteData();
                PhotonNetwork.playerName = nickname;
            }
            // Runs on every path. After a rejection it puts the last saved nickname back in the
            // field, so typing "a b" reverts to the stored name. After a success it shows the
            // accepted value.
            input_Nickname.text = LocalDataHelper.Instance.data.nickname;
        }

        private void onStartGameButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            ManagerHolder.GetSoundManager.StopBackground();
            ManagerHolder.GetSoundManager.PlayEffect(sound_StartGame);

            ManagerHolder.GetUIManager.Close(this);
            UINetworkState.ShowUINetworkState("连接服务器中...");
            // The hand-off to the login module happens inside the loading callback, after this UI
            // has already been closed. If the module is null, the player is sent back to the
            // "login" scene with an error alert.
            ManagerHolder.GetUIManager.GetLoading().Show(0, () =>
            {
                if (ModuleManager.Instance.login != null)
                    ModuleManager.Instance.login.StartGame();
                else
                {
                    SceneManager.LoadScene("login");
                    ManagerHolder.GetUIManager.GetAlert().Show("LoginModule null Error");
                }
            });
        }

        private void onLeaderBoardButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            SocialHelper.Instance.ShowLeaderBoard();
        }

        private void onSelectRoleButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Opens and resets the role-select UI before closing this one with false, as the
            // settings handler also does.
            ManagerHolder.GetUIManager.Open<UISelectRole>("UISelectRole").ResetUI();
            ManagerHolder.GetUIManager.Close(this, false);
        }

        private void onSettingsButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            ManagerHolder.GetUIManager.Open<UISettings>("UISettings").ResetUI();
            ManagerHolder.GetUIManager.Close(this, false);
        }

        private void onNoticeButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            ui_Notice.Show();
        }

        private void onSignInButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            ui_SignIn.ResetUI();
            ui_SignIn.Show();
        }

        /// <summary>
        /// Menu items are identified by name strings. "0" creates a team room through the same
        /// close, banner and loading sequence as start game. "1" closes the menu and shows the join
        /// dialog. Any other name is ignored.
        /// </summary>
        private void onMenuButtonChildItemClickHandler(string name)
        {
            if (name.Equals("0"))
            {
                ManagerHolder.GetUIManager.Close(this);
                UINetworkState.ShowUINetworkState("连接服务器中...");
                ManagerHolder.GetUIManager.GetLoading().Show(0, () =>
                {
                    if (ModuleManager.Instance.login != null)
                        ModuleManager.Instance.login.CreateTeamRoom();
                    else
                    {
                        SceneManager.LoadScene("login");
                        ManagerHolder.GetUIManager.GetAlert().Show("LoginModule null Error");
                    }
                });
            }
            else if (name.Equals("1"))
            {
                but_Menu.Close();
                ui_Join.Show();
            }
        }

        /// <summary>
        /// Checks the room ID typed in the join dialog. An empty ID or one containing a space shows
        /// an alert and leaves this screen open.
        /// </summary>
        private void onJoinButtonClickHandler(string roomName)
        {
            if (string.IsNullOrEmpty(roomName))
            {
                ManagerHolder.GetUIManager.GetAlert().Show("房间ID不能为空！");
            }
            else if (roomName.Contains(" "))
            {
                ManagerHolder.GetUIManager.GetAlert().Show("房间ID不能包含空格！");
            }
            else
            {
                // The ID is upper-cased before use, so "ab12" and "AB12" both reach JoinTeamRoom
                // as "AB12". The loading callback captures this upper-cased value.
                roomName = roomName.ToUpper();
                ManagerHolder.GetUIManager.Close(this);
                UINetworkState.ShowUINetworkState("连接服务器中...");
                ManagerHolder.GetUIManager.GetLoading().Show(0, () =>
                {
                    if (ModuleManager.Instance.login != null)
                        ModuleManager.Instance.login.JoinTeamRoom(roomName);
                    else
                    {
                        SceneManager.LoadScene("login");
                        ManagerHolder.GetUIManager.GetAlert().Show("LoginModule null Error");
                    }
                });
            }
        }
    }
}
