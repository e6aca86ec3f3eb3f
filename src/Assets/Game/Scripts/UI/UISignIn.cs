/*
 * Runs a daily sign-in that grants roles one at a time, in the order of getRoleIDs. ResetUI marks
 * which of those roles the local save already owns and picks the first unowned one as
 * nextGetRoleID. It shows the sign-in button only when such a role exists and the saved
 * nextSignInTime has passed; otherwise it shows a countdown or a completion message. Update calls
 * ResetUI about once a second so the countdown ticks. A successful sign-in saves the role and a
 * time 24 hours ahead, then opens UIGetRole for that role.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UISignIn")]
    public class UISignIn : BaseUI
    {
        public GameObject but_Close;
        public GameObject but_SignIn;
        public Text text_SignInTips;

        public int nextGetRoleID;
        /// <summary>
        /// getRoleIDs and image_Gets are paired by index, so image_Gets needs at least as many
        /// entries.
        /// </summary>
        public int[] getRoleIDs;
        public GameObject[] image_Gets;

        public override void Init()
        {
            UIEventListener.Get(but_Close).onPointerClick += onCloseButtonClickHandler;
            UIEventListener.Get(but_SignIn).onPointerClick += onSignInButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPointerClick -= onCloseButtonClickHandler;
            UIEventListener.Get(but_SignIn).onPointerClick -= onSignInButtonClickHandler;
        }

        public override void ResetUI()
        {
            // -1 means every listed role is owned. For example, with getRoleIDs {3,5,7} and only 3
            // owned, nextGetRoleID becomes 5.
            nextGetRoleID = -1;
            for (int i = 0; i < getRoleIDs.Length; i++)
            {
                if (LocalDataHelper.Instance.data.ownRoleIDList.Contains(getRoleIDs[i]))
                {
                    image_Gets[i].SetActive(true);
                }
                else
                {
                    image_Gets[i].SetActive(false);
                    if (nextGetRoleID < 0)
                    {
                        nextGetRoleID = getRoleIDs[i];
                    } 
                }
            }

            if (nextGetRoleID < 0)
            {
                but_SignIn.SetActive(false);
                text_SignInTips.text = "恭喜您已获得所有签到英雄！";
            }
            else if (DateTime.Now.Ticks >= LocalDataHelper.Instance.data.nextSignInTime)
            {
                but_SignIn.SetActive(true);
                text_SignInTips.text = string.Empty;
            }
            else
            {
                but_SignIn.SetActive(false);
                // nextSignInTime holds DateTime ticks, so it converts straight back into a
                // DateTime to get the remaining span.
                TimeSpan ts = new DateTime(LocalDataHelper.Instance.data.nextSignInTime) - DateTime.Now;
                text_SignInTips.text = "距离下次签到还有 " + ts.Hours + ":" + ts.Minutes + ":" + ts.Seconds;
            }
        }

        private float _timer = 0.0f;
        private void Update()
        {
            if (_timer >= 1.0f)
            {
                _timer = 0.0f;
                ResetUI();
            }
            else
            {
                // Unscaled time keeps the countdown refreshing even when the game's time scale is
                // set to 0.
                _timer += Time.unscaledDeltaTime;
            }
        }

        private void onCloseButtonClickHandler(PointerEventData eventData)
        {
            myGameObject.SetActive(false);
        }

        private void onSignInButtonClickHandler(PointerEventData eventData)
        {
            if (nextGetRoleID >= 0)
            {
                if (DateTime.Now.Ticks >= LocalDataHelper.Instance.data.nextSignInTime)
                {
                    if (!LocalDataHelper.Instance.data.ownRoleIDList.Contains(nextGetRoleID))
                    {
                        LocalDataHelper.Instance.data.ownRoleIDList.Add(nextGetRoleID);
                    }
                    // The next sign-in is measured from the moment of this click, not from the
                    // previous deadline.
                    LocalDataHelper.Instance.data.nextSignInTime = DateTime.Now.Ticks + new TimeSpan(24, 0, 0).Ticks;
                    LocalDataHelper.Instance.WriteData();

                    ManagerHolder.GetUIManager.Open<UIGetRole>("UIGetRole", null).SetShowRole(nextGetRoleID);
                    ResetUI();
                }
            }
        }
    }
}
