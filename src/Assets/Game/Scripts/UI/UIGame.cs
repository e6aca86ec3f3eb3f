/*
 * Drives the in-match HUD. Buttons, the joystick and the dodge skill button are wired in Init and
 * unwired in Dispose. Their input is written into the local role's input flags. Each frame, Update
 * advances a timer manager and refreshes the dodge cooldown, the expression button, the off-screen
 * leader arrow and the draw order of the floating role panels. Once a second, the timer runs
 * generalCheck to refresh the text widgets. Other game code reaches the HUD through static methods
 * that route through _Instance. Those methods do nothing, return null or report failure when no
 * instance has been initialised.
 */
using Assets.Game.Scripts.GameLogic;
using Assets.Game.Scripts.GameLogic.Scene;
using Assets.Game.Scripts.Module;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.UI;
using ELROREL.UI.Tween;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGame")]
    public class UIGame : BaseUI
    {
        public GameObject prefab_UIGameRoleInfo;
        public GameObject prefab_UIDamageValueNormal;
        public GameObject prefab_UIDamageValueCrit;
        public GameObject prefab_UIPropTypeTips;
        public GameObject prefab_EffectAttackButton;

        public Text text_LifeTime;
        public Text text_Kill;
        public Text text_Ping;
        public Text[] text_LeaderBoardNames;
        public Text[] text_LeaderBoardKills;
        public Text text_JoinGame;
        public Text text_TipsKill;

        public Image image_Wifi;
        public Sprite[] sprite_Wifis;

        public GameObject but_Settings;
        public GameObject but_Continue;
        public GameObject but_Exit;
        public GameObject but_Expression;
        public GameObject but_CloseExpressionPanel;
        public GameObject but_Attack;
        public RectTransform rectTransform_AttackButton;
        public UISkillButton but_Dodge;
        public UIJoystick joystick;

        public UITweenGroup tweenGroup_JoinGame;
        public UITweenGroup tweenGroup_TipsKill;

        public GameObject panel_Settings;
        public GameObject panel_Expression;

        public GameObject tips_Kill;
        public GameObject arrow;
        public RectTransform rectTransform_Arrow;
        public RectTransform rectTransform_Direction;
        public RectTransform rectTransform_King;

        public RectTransform rectTransform_UIGameRoleInfos;
        public RectTransform rectTransform_UIDamageValues;
        public RectTransform rectTransform_UIPropTypeTips;

        public UIRewardVideo rewardVideo;

        /// <summary>
        /// Created in Init, where generalCheck is registered on it with a 1-second interval. It
        /// only fires because Update feeds it Time.deltaTime every frame.
        /// </summary>
        public TimerManager timerManager;

        /// <summary>
        /// Time.time value before which the expression button stays hidden. It starts at zero, so
        /// an inactive button is shown again on the first frame.
        /// </summary>
        float _showExpressionButtonTimer;

        /// <summary>
        /// Set in Init, so every static helper below works against the most recently initialised
        /// HUD.
        /// </summary>
        static UIGame _Instance;
        /// <summary>
        /// Static registry of the floating role panels, filled and emptied by UIGameRoleInfo
        /// through AddUIGameRoleInfo and RemoveUIGameRoleInfo, and reordered every frame by
        /// SortUIGameRoleInfos.
        /// </summary>
        static List<UIGameRoleInfo> _UIGameRoleInfos;

        public override void Init()
        {
            _Instance = this;
            UIEventListener.Get(but_Settings).onPointerClick += onSettingsButtonClickHandler;
            UIEventListener.Get(but_Continue).onPointerClick += onContinueButtonClickHandler;
            UIEventListener.Get(but_Exit).onPointerClick += onExitButtonClickHandler;
            UIEventListener.Get(but_Expression).onPointerClick += onExpressionButtonClickHandler;
            UIEventListener.Get(but_CloseExpressionPanel).onPointerClick += onCloseExpressionPanelButtonClickHandler;
            UIEventListener.Get(but_Attack).onPointerClick += onAttackButtonClickHandler;
            but_Dodge.onClick += onDodgeButtonClickHandler;
            joystick.onControlJoystick += onControlJoystickHandler;
            timerManager = new TimerManager();
            timerManager.Regist(generalCheck, 1f, -1, TimerStateType.Normal);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Settings).onPointerClick -= onSettingsButtonClickHandler;
            UIEventListener.Get(but_Continue).onPointerClick -= onContinueButtonClickHandler;
            UIEventListener.Get(but_Exit).onPointerClick -= onExitButtonClickHandler;
            UIEventListener.Get(but_Expression).onPointerClick -= onExpressionButtonClickHandler;
            UIEventListener.Get(but_CloseExpressionPanel).onPointerClick -= onCloseExpressionPanelButtonClickHandler;
            UIEventListener.Get(but_Attack).onPointerClick -= onAttackButtonClickHandler;
            but_Dodge.onClick -= onDodgeButtonClickHandler;
            joystick.onControlJoystick -= onControlJoystickHandler;
        }

        /// <summary>
        /// Empties the panel registry without destroying the panels, hides every popup panel and
        /// the arrow, resets the child widgets, and blanks the leaderboard and counters.
        /// </summary>
        public override void ResetUI()
        {
            if (_UIGameRoleInfos != null)
            {
                _UIGameRoleInfos.Clear();
            }
            panel_Expression.SetActive(false);
            panel_Settings.SetActive(false);
            tips_Kill.SetActive(false);
            arrow.SetActive(false);
            but_Dodge.ResetUI();
            joystick.ResetUI();
            rewardVideo.ResetUI();
            clearLeaderBoard();
            text_LifeTime.text = "0";
            text_Kill.text = "0";
        }

        /// <summary>
        /// SortUIGameRoleInfos runs after the other steps, so panel draw order always reflects this
        /// frame's positions.
        /// </summary>
        void Update()
        {
            timerManager.Update(Time.deltaTime);
            runShowExpressionButton();
            runDodgeButtonCD(Time.deltaTime);
            runArrow();
            SortUIGameRoleInfos();
        }

        void generalCheck(Timer timer)
        {
            checkLifeTime();
            checkKill();
            checkWifi();
            checkLeaderBoard();
        }

        /// <summary>
        /// Casting truncates toward zero, so a lifeTimer of 12.9 is shown as "12".
        /// </summary>
        void checkLifeTime()
        {
            if (GameManager.Instance != null)
            {
                text_LifeTime.text = ((int)GameManager.Instance.lifeTimer).ToString();
            }
        }

        void checkKill()
        {
            if (Role.LocalRole != null)
            {
                text_Kill.text = Role.LocalRole.kill.ToString();
            }
        }

        /// <summary>
        /// The ping text is written first and then overwritten with "???ms" when not connected.
        /// Otherwise thresholds pick the colour and sprite: 80 ms is green with sprite 1, 150 ms is
        /// yellow with sprite 2, and 250 ms is red with sprite 3.
        /// </summary>
        void checkWifi()
        {
            var ping = PhotonNetwork.GetPing();
            text_Ping.text = ping + "ms";
            if (!PhotonNetwork.connectedAndReady)
            {
                text_Ping.text = "???ms";
                text_Ping.color = Color.white;
                image_Wifi.sprite = sprite_Wifis[0];
            }
            else if (ping <= 100)
            {
                text_Ping.color = Color.green;
                image_Wifi.sprite = sprite_Wifis[1];
            }
            else if (ping <= 200)
            {
                text_Ping.color = Color.yellow;
                image_Wifi.sprite = sprite_Wifis[2];
            }
            else
            {
                text_Ping.color = Color.red;
                image_Wifi.sprite = sprite_Wifis[3];
            }
        }

        /// <summary>
        /// Clearing first resets every row to blank white text. Rows beyond the number of roles
        /// stay empty, and a row that previously held the local role loses its green. Roles are
        /// shown in RoleList order, and only as many as there are name rows.
        /// </summary>
        void checkLeaderBoard()
        {
            clearLeaderBoard();
            if (Role.RoleList != null && Role.RoleList.Count > 0)
            {
                for (int i = 0; i < text_LeaderBoardNames.Length; i++)
                {
                    if (i < Role.RoleList.Count)
                    {
                        text_LeaderBoardNames[i].text = GetLimitLengthNickname(Role.RoleList[i].nickname);
                        text_LeaderBoardKills[i].text = Role.RoleList[i].kill.ToString();
                        if (Role.RoleList[i] == Role.LocalRole)
                        {
                            text_LeaderBoardNames[i].color = Color.green;
                            text_LeaderBoardKills[i].color = Color.green;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restores the expression button once the 5-second delay set by ShowExpression has passed.
        /// The activeSelf check avoids calling SetActive every frame.
        /// </summary>
        void runShowExpressionButton()
        {
            if (!but_Expression.activeSelf && Time.time >= _showExpressionButtonTimer)
            {
                but_Expression.SetActive(true);
            }
        }

        /// <summary>
        /// Without a local role, or when dodging is allowed, the button state is only written when
        /// it changes, using fixed arguments. While dodging is blocked, the role's cooldown values
        /// are pushed to the button every frame.
        /// </summary>
        void runDodgeButtonCD(float deltaTime)
        {
            if (Role.LocalRole == null)
            {
                if (but_Dodge.interactable)
                {
                    but_Dodge.SetInteractable(false, 99f, 0f);
                }
                return;
            }
            if (Role.LocalRole.IsCanDodge())
            {
                if (!but_Dodge.interactable)
                {
                    but_Dodge.SetInteractable(true, 99f, 0f);
                }
                return;
            }
            but_Dodge.SetInteractable(false, Role.LocalRole.model.dodgeCD, Role.LocalRole.currentDodgeCD);
        }

        /// <summary>
        /// Points at the first role in RoleList, the same role UIGameRoleInfo marks with the king
        /// icon, whenever its UI point projects outside the screen.
        /// </summary>
        void runArrow()
        {
            if (Role.RoleList == null || Role.RoleList.Count < 1)
            {
                arrow.SetActive(false);
                return;
            }
            var position = GameManager.Instance.cameraManager.myCamera.WorldToScreenPoint(Role.RoleList[0].controller.uiPoint.position);
            // The target point is clamped onto the screen edge, and the angle runs from that
            // clamped point toward the real position. On a 1920x1080 screen, a position of (-100,
            // 300) clamps to (0, 300). That gives a vector of (-100, 0) and an angle of 180
            // degrees.
            if (position.x < 0 || position.x > Screen.width || position.y < 0 || position.y > Screen.height)
            {
                arrow.SetActive(true);
                var target = position;
                target.x = target.x < 0 ? 0 : target.x;
                target.x = target.x > Screen.width ? Screen.width : target.x;
                target.y = target.y < 0 ? 0 : target.y;
                target.y = target.y > Screen.height ? Screen.height : target.y;
                var vector = position - target;
                var angle = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;
                var arrowPosition = Vector3.zero;
                // The clamped screen point is converted into this HUD's rectangle through the UI
                // camera, so the arrow sits on the screen edge in UI space.
                RectTransformUtility.ScreenPointToWorldPointInRectangle(myRectTransform, target, ManagerHolder.GetUIManager.GetUICamera(), out arrowPosition);
                rectTransform_Arrow.position = arrowPosition;
                rectTransform_Direction.rotation = Quaternion.Euler(0f, 0f, angle);
                // Setting the world rotation back to zero keeps the king icon upright while its
                // direction parent rotates.
                rectTransform_King.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else
            {
                arrow.SetActive(false);
            }
        }

        void clearLeaderBoard()
        {
            for (int i = 0; i < text_LeaderBoardNames.Length; i++)
            {
                text_LeaderBoardNames[i].text = string.Empty;
                text_LeaderBoardKills[i].text = string.Empty;
                text_LeaderBoardNames[i].color = Color.white;
                text_LeaderBoardKills[i].color = Color.white;
            }
        }

        /// <summary>
        /// The index is narrowed to a byte for the role. The panel and button are then hidden, and
        /// the button stays hidden for 5 seconds, until runShowExpressionButton restores it.
        /// </summary>
        public void ShowExpression(int index)
        {
            if (Role.LocalRole != null)
            {
                Role.LocalRole.ShowExpression((byte)index);
            }
            panel_Expression.SetActive(false);
            but_Expression.SetActive(false);
            _showExpressionButtonTimer = Time.time + 5f;
        }

        public static void ShowJoinGame(string nickname)
        {
            if (_Instance == null)
            {
                return;
            }
            // The nickname is trimmed by GetLimitLengthNickname, wrapped in a red rich-text colour
            // tag and followed by a fixed suffix. The tween group then plays the notice.
            _Instance.text_JoinGame.text = string.Format("<color=#ff0000>{0}</color>加入战斗", GetLimitLengthNickname(nickname));
            _Instance.tweenGroup_JoinGame.Play();
        }

        public static void ShowTipsKill(string nickname)
        {
            if (_Instance == null)
            {
                return;
            }
            _Instance.tips_Kill.SetActive(true);
            _Instance.text_TipsKill.text = nickname;
            _Instance.tweenGroup_TipsKill.Play();
        }

        /// <summary>
        /// Converts the world position into a point inside the damage container using the game
        /// camera. It then spawns either the crit or the normal prefab and resets its size,
        /// rotation and scale under that container. Damage and direction are passed straight
        /// through to the spawned widget.
        /// </summary>
        public static void ShowDamage(Vector3 position, int damage, bool crit, int direction)
        {
            if (_Instance == null)
            {
                return;
            }
            var uiPosition = ManagerHolder.GetUIManager.WorldPositionToWorldPointInRectangle(_Instance.rectTransform_UIDamageValues, position, GameManager.Instance.cameraManager.myCamera);
            if (crit)
            {
                var ui = UnityEngine.Object.Instantiate(_Instance.prefab_UIDamageValueCrit).GetComponent<UIDamageValueCrit>();
                ui.myRectTransform.SetParent(_Instance.rectTransform_UIDamageValues);
                ui.myRectTransform.sizeDelta = Vector2.zero;
                ui.myRectTransform.localRotation = Quaternion.identity;
                ui.myRectTransform.localScale = Vector3.one;
                ui.myRectTransform.position = uiPosition;
                ui.SetUIDamageValueCrit(damage, direction);
            }
            else
            {
                var ui = UnityEngine.Object.Instantiate(_Instance.prefab_UIDamageValueNormal).GetComponent<UIDamageValueNormal>();
                ui.myRectTransform.SetParent(_Instance.rectTransform_UIDamageValues);
                ui.myRectTransform.sizeDelta = Vector2.zero;
                ui.myRectTransform.localRotation = Quaternion.identity;
                ui.myRectTransform.localScale = Vector3.one;
                ui.myRectTransform.position = uiPosition;
                ui.SetUIDamageValueNormal(damage, direction);
            }
        }

        /// <summary>
        /// Follows the same spawn-and-place steps as ShowDamage, but uses the prop tips container
        /// and prefab and passes the text to the widget's ResetUI.
        /// </summary>
        public static void ShowPropTypeTips(Vector3 position, string text)
        {
            if (_Instance == null)
            {
                return;
            }
            var uiPosition = ManagerHolder.GetUIManager.WorldPositionToWorldPointInRectangle(_Instance.rectTransform_UIPropTypeTips, position, GameManager.Instance.cameraManager.myCamera);
            var ui = UnityEngine.Object.Instantiate(_Instance.prefab_UIPropTypeTips).GetComponent<UIPropTypeTips>();
            ui.myRectTransform.SetParent(_Instance.rectTransform_UIPropTypeTips);
            ui.myRectTransform.sizeDelta = Vector2.zero;
            ui.myRectTransform.localRotation = Quaternion.identity;
            ui.myRectTransform.localScale = Vector3.one;
            ui.myRectTransform.position = uiPosition;
            ui.ResetUI(text);
        }

        /// <summary>
        /// Names up to 6 characters are returned as they are. Longer names keep their first 6
        /// characters plus "...", so "abcdefghi" becomes "abcdef...".
        /// </summary>
        public static string GetLimitLengthNickname(string nickname)
        {
            if (nickname.Length <= 6)
            {
                return nickname;
            }
            return nickname.Substring(0, 6) + "...";
        }

        /// <summary>
        /// Returns null when there is no HUD. The spawned panel is parented to the role-info
        /// container and bound to the role, which sets role.ui. Registration in _UIGameRoleInfos is
        /// left to the panel's own Init.
        /// </summary>
        public static UIGameRoleInfo RequestUIGameRoleInfo(Role role)
        {
            if (_Instance == null)
            {
                return null;
            }
            var ui = UnityEngine.Object.Instantiate(_Instance.prefab_UIGameRoleInfo).GetComponent<UIGameRoleInfo>();
            if (ui != null)
            {
                ui.myRectTransform.SetParent(_Instance.rectTransform_UIGameRoleInfos);
                ui.myRectTransform.sizeDelta = Vector2.zero;
                ui.myRectTransform.localRotation = Quaternion.identity;
                ui.myRectTransform.localScale = Vector3.one;
                ui.SetUIGameRoleInfo(_Instance.rectTransform_UIGameRoleInfos, role);
            }
            return ui;
        }

        /// <summary>
        /// When no HUD exists, the failure callback is invoked at once, so callers always get a
        /// response. Otherwise both callbacks are handed to the reward video widget.
        /// </summary>
        public static void ShowUIRewardVideo(System.Action successCallback, System.Action failCallback)
        {
            if (_Instance == null)
            {
                if (failCallback != null)
                {
                    failCallback();
                }
                return;
            }
            _Instance.rewardVideo.Show(successCallback, failCallback);
        }

        /// <summary>
        /// Creates the registry on first use and ignores duplicates, so a panel appears in the sort
        /// order at most once.
        /// </summary>
        public static void AddUIGameRoleInfo(UIGameRoleInfo ui)
        {
            if (_UIGameRoleInfos == null)
            {
                _UIGameRoleInfos = new List<UIGameRoleInfo>();
            }
            if (!_UIGameRoleInfos.Contains(ui))
            {
                _UIGameRoleInfos.Add(ui);
            }
        }

        public static void RemoveUIGameRoleInfo(UIGameRoleInfo ui)
        {
            if (_UIGameRoleInfos == null)
            {
                _UIGameRoleInfos = new List<UIGameRoleInfo>();
            }
            if (_UIGameRoleInfos.Contains(ui))
            {
                _UIGameRoleInfos.Remove(ui);
            }
        }

        /// <summary>
        /// Sorts by UIGameRoleInfo.CompareDepth, which puts larger z values first. Sibling index
        /// then follows list order, so panels with smaller z are drawn later, on top.
        /// </summary>
        public static void SortUIGameRoleInfos()
        {
            if (_UIGameRoleInfos != null)
            {
                _UIGameRoleInfos.Sort(UIGameRoleInfo.CompareDepth);
                var count = _UIGameRoleInfos.Count;
                for (int i = 0; i < count; i++)
                {
                    _UIGameRoleInfos[i].myRectTransform.SetSiblingIndex(i);
                }
            }
        }

        void onSettingsButtonClickHandler(PointerEventData eventData)
        {
            panel_Settings.SetActive(true);
        }

        void onContinueButtonClickHandler(PointerEventData eventData)
        {
            panel_Settings.SetActive(false);
        }

        void onExitButtonClickHandler(PointerEventData eventData)
        {
            ModuleManager.Instance.game.LeftGame(true);
        }

        void onExpressionButtonClickHandler(PointerEventData eventData)
        {
            panel_Expression.SetActive(true);
        }

        void onCloseExpressionPanelButtonClickHandler(PointerEventData eventData)
        {
            panel_Expression.SetActive(false);
        }

        /// <summary>
        /// The click effect is spawned under the attack button even without a local role. Only the
        /// attack input flag depends on the role existing.
        /// </summary>
        void onAttackButtonClickHandler(PointerEventData eventData)
        {
            var effect = UnityEngine.Object.Instantiate(prefab_EffectAttackButton).GetComponent<Transform>();
            effect.SetParent(rectTransform_AttackButton);
            effect.localPosition = Vector3.zero;
            effect.localScale = Vector3.one;
            if (Role.LocalRole != null)
            {
                Role.LocalRole.input.attack = true;
            }
        }

        /// <summary>
        /// The button is disabled right after the dodge flag is set, so a second tap in the same
        /// frame cannot queue another dodge before runDodgeButtonCD updates it.
        /// </summary>
        void onDodgeButtonClickHandler()
        {
            if (Role.LocalRole != null && Role.LocalRole.IsCanDodge())
            {
                Role.LocalRole.input.dodge = true;
                but_Dodge.SetInteractable(false, Role.LocalRole.model.dodgeCD, Role.LocalRole.currentDodgeCD);
            }
        }

        /// <summary>
        /// The joystick's 2D x and y become the world x and z of the orientation, with y set to
        /// zero. The move flag is set on every joystick callback.
        /// </summary>
        void onControlJoystickHandler(Vector3 direction, float intensity)
        {
            if (Role.LocalRole != null)
            {
                Role.LocalRole.input.move = true;
                Role.LocalRole.input.orientation = new Vector3(direction.x, 0f, direction.y);
            }
        }
    }
}
