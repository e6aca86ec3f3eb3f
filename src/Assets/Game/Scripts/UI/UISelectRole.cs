/*
 * Lets the player browse and choose a role. The shown role's ID is kept in currentShowRoleID, the
 * icon with that ID is highlighted, and a preview prefab from GlobalRes is instantiated under
 * showPoint. ResetUI starts from the saved selected role. The select button's label and
 * interactivity show whether the role is selected, owned or not owned. A confirmed pick is saved,
 * the login module refreshes its shown role, and the login UI reopens.
 */
using Assets.Game.Scripts.Module;
using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UISelectRole")]
    public class UISelectRole : BaseUI
    {
        public int currentShowRoleID;

        public GameObject but_Back;
        public GameObject but_Select;
        public GameObject but_Shop;

        public Text text_SelectButton;
        public Text text_Name;
        public Text text_Description;

        public Button selectButton;

        public RectTransform showPoint;
        public RectTransform showRole;

        public AudioClip sound_SelectRole;

        public UISelectRoleICON[] icons;

        public override void Init()
        {
            UIEventListener.Get(but_Back).onPointerClick += onBackButtonClickHandler;
            UIEventListener.Get(but_Select).onPointerClick += onSelectButtonClickHandler;
            UIEventListener.Get(but_Shop).onPointerClick += onShopButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Back).onPointerClick -= onBackButtonClickHandler;
            UIEventListener.Get(but_Select).onPointerClick -= onSelectButtonClickHandler;
            UIEventListener.Get(but_Shop).onPointerClick -= onShopButtonClickHandler;
        }

        public override void ResetUI()
        {
            SelectShowRole(LocalDataHelper.Instance.data.selectRoleID);
        }

        /// <summary>
        /// State codes: 0 means owned but not selected, and the button can be clicked; 1 means
        /// currently selected; 2 means not owned. Any other value leaves the button unchanged.
        /// </summary>
        private void setSelectButton(int state)
        {
            if (state == 0)
            {
                selectButton.interactable = true;
                text_SelectButton.text = "选择";
            }
            else if (state == 1)
            {
                selectButton.interactable = false;
                text_SelectButton.text = "已选择";
            }
            else if (state == 2)
            {
                selectButton.interactable = false;
                text_SelectButton.text = "未获得";
            }
        }

        public void SelectShowRole(int roleID)
        {
            currentShowRoleID = roleID;
            // Every icon whose roleID matches lights up, so duplicate IDs light several and an
            // unknown ID lights none.
            for (int i = 0; i < icons.Length; i++)
            {
                icons[i].frame_Light.SetActive(icons[i].roleID == roleID);
            }
            ResetCurrentShowRole();
        }

        public void ResetCurrentShowRole()
        {
            // The previous preview is destroyed before a new one is created, keeping a single
            // preview under showPoint. An object assigned to showRole in the inspector is also
            // destroyed on the first call.
            if (showRole != null)
                Destroy(showRole.gameObject);
            var roleModel = GlobalRes.Instance.GetRoleModel(currentShowRoleID);
            if (roleModel != null)
            {
                // After reparenting, the preview's size delta, anchored position, rotation and
                // scale are reset. It then sits on showPoint's anchors with no offset or extra
                // size, whatever the prefab's own transform was.
                showRole = Instantiate(roleModel.showSelectUI).GetComponent<RectTransform>();
                showRole.SetParent(showPoint);
                showRole.sizeDelta = Vector2.zero;
                showRole.anchoredPosition3D = Vector3.zero;
                showRole.localRotation = Quaternion.identity;
                showRole.localScale = Vector3.one;

                text_Name.text = roleModel.roleName;
                text_Description.text = roleModel.roleDescription;
            }
            else
            {
                // A role ID unknown to GlobalRes gets placeholder text and no preview.
                text_Name.text = "???";
                text_Description.text = "??????";
            }

            // Selection is checked before ownership, so the selected role shows state 1 even if it
            // is absent from ownRoleIDList.
            if (currentShowRoleID == LocalDataHelper.Instance.data.selectRoleID)// 已选择
                setSelectButton(1);
            else if (LocalDataHelper.Instance.data.ownRoleIDList.Contains(currentShowRoleID))// 已获得
                setSelectButton(0);
            else
                setSelectButton(2);// 未获得
        }

        private void onBackButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            ManagerHolder.GetUIManager.Open<UILogin>("UILogin").ResetUI();
            ManagerHolder.GetUIManager.Close(this);
        }

        private void onSelectButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Only state 0, owned but not selected, passes this check and leads to a save.
            if (selectButton.IsInteractable())
            {
                ManagerHolder.GetSoundManager.PlayEffect(sound_SelectRole);
                LocalDataHelper.Instance.data.selectRoleID = currentShowRoleID;
                LocalDataHelper.Instance.WriteData();
                ModuleManager.Instance.login.ResetShowRole();
                ManagerHolder.GetUIManager.Open<UILogin>("UILogin").ResetUI();
                ManagerHolder.GetUIManager.Close(this);
            }
        }

        private void onShopButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The shop opens on top of this screen, which stays open.
            ManagerHolder.GetUIManager.Open<UIShop>("UIShop").ResetUI();
        }
    }
}
