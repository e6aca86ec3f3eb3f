/*
 * Shows one purchasable role in the shop. ResetUI fills the name and price from the store product
 * linked to the role's model, and swaps the buy button for the owned marker when the local save
 * data already lists roleID. A click passes roleID to the owning UIShop's BuyRole. Init and
 * Dispose add and remove the same click handler, so they should be called in pairs.
 */
using Assets.Game.Scripts.Model;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIShopRole")]
    public class UIShopRole : BaseUI
    {
        public UIShop shop;

        public GameObject but_Buy;
        public Text text_RoleName;
        public Text text_RolePrice;

        public int roleID;

        public GameObject image_Get;

        public override void Init()
        {
            UIEventListener.Get(but_Buy).onPointerClick += onBuyButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Buy).onPointerClick -= onBuyButtonClickHandler;
        }

        public override void ResetUI()
        {
            RoleModel model = GlobalRes.Instance.GetRoleModel(roleID);
            if (model != null)
            {
                // The name and price come from the store's localized metadata; if the model or
                // product is missing, the texts keep whatever they showed before.
                Product product = PurchaseHelper.Instance.GetProduct(model.productID);
                if (product != null)
                {
                    text_RoleName.text = product.metadata.localizedTitle;
                    text_RolePrice.text = product.metadata.localizedPriceString;
                }
            }

            if (LocalDataHelper.Instance.data.ownRoleIDList.Contains(roleID))
            {
                but_Buy.SetActive(false);
                image_Get.SetActive(true);
            }
            else
            {
                but_Buy.SetActive(true);
                image_Get.SetActive(false);
            }
        }

        private void onBuyButtonClickHandler(PointerEventData eventData)
        {
            shop.BuyRole(roleID);
        }
    }
}
