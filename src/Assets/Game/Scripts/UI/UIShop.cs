/*
 * Lists buyable roles through its UIShopRole entries and resets them whenever PurchaseHelper
 * raises onUpdate; Init subscribes and Dispose unsubscribes. BuyRole starts a purchase by product
 * ID only for a role that is not owned and that GlobalRes knows. An owned role shows an alert, and
 * an unknown role does nothing.
 */
using Assets.Game.Scripts.Model;
using UnityEngine;
using ELROREL.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIShop")]
    public class UIShop : BaseUI
    {
        public GameObject but_Close;

        public UIShopRole[] shopRoles;

        public override void Init()
        {
            UIEventListener.Get(but_Close).onPointerClick += onCloseButtonClickHandler;
            // Resetting on onUpdate lets the entries reflect purchases or restores that finish
            // after the request was made.
            PurchaseHelper.Instance.onUpdate += onUpdateHandler; 
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPointerClick -= onCloseButtonClickHandler;
            PurchaseHelper.Instance.onUpdate -= onUpdateHandler;
        }

        public override void ResetUI()
        {
            for (int i = 0; i < shopRoles.Length; i++)
                shopRoles[i].ResetUI();
        }

        public void BuyRole(int roleID)
        {
            if (!LocalDataHelper.Instance.data.ownRoleIDList.Contains(roleID))
            {
                var roleModel = GlobalRes.Instance.GetRoleModel(roleID);
                if (roleModel != null)
                {
                    PurchaseHelper.Instance.Purchase(roleModel.productID);
                }
            }
            else
            {
                ManagerHolder.GetUIManager.GetAlert().Show("您已经拥有了这个英雄！");
            }
        }

        private void onUpdateHandler()
        {
            ResetUI();
        }

        private void onCloseButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            ManagerHolder.GetUIManager.Close(this);
        }
    }
}
