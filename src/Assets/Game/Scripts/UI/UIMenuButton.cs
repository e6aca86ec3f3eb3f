/*
 * Menu button that opens and closes a panel of child items. Init hooks a click handler onto the
 * button's own GameObject and one onto each item through UIEventListener. Dispose removes exactly
 * those delegates, which is why the item handlers are stored. A click on the button toggles
 * panel_Items; a click on an item forwards its name and leaves the panel as it is.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Button that opens or closes a list of child items; a tap on an item raises
    /// onClickChildItem with the item's name.
    /// </summary>
    [AddComponentMenu("Game/UI/UIMenuButton")]
    public class UIMenuButton : BaseUI
    {
        public GameObject panel_Items;
        public GameObject[] items;

        public System.Action<string> onClickChildItem;

        private System.Action<PointerEventData>[] _itemHandlers;

        public override void Init()
        {
            UIEventListener.Get(myGameObject).onPointerClick += onMenuButtonClickHandler;
            // Kept parallel to items so Dispose can remove the same delegate instances; newly made
            // lambdas would not match. Dispose relies on items being unchanged since Init.
            _itemHandlers = new System.Action<PointerEventData>[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                // Each handler keeps its item's name, read once here.
                var itemName = items[i].name;
                _itemHandlers[i] = eventData => onChildItemClick(itemName);
                UIEventListener.Get(items[i]).onPointerClick += _itemHandlers[i];
            }
        }

        public override void Dispose()
        {
            UIEventListener.Get(myGameObject).onPointerClick -= onMenuButtonClickHandler;
            for (int i = 0; i < items.Length; i++)
            {
                UIEventListener.Get(items[i]).onPointerClick -= _itemHandlers[i];
            }
        }

        public override void ResetUI()
        {
            Close();
        }

        public void Close()
        {
            panel_Items.SetActive(false);
        }

        void onMenuButtonClickHandler(PointerEventData eventData)
        {
            // Toggles on activeSelf, so each click flips the panel whatever its parents' state.
            panel_Items.SetActive(!panel_Items.activeSelf);
        }

        void onChildItemClick(string itemName)
        {
            if (onClickChildItem != null)
            {
                onClickChildItem(itemName);
            }
        }
    }
}
