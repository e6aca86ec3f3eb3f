/*
 * Gets a room name from the player and forwards it through two callbacks set by the caller.
 * onEndEdit receives the text when editing of the input field ends. onJoin receives the field's
 * current text when the join button is pressed. Both are skipped when unset. Closing only
 * deactivates the GameObject, and nothing is disposed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIJoin")]
    public class UIJoin : BaseUI
    {
        public InputField input_RoomName;
        public GameObject but_Join;
        public GameObject but_Close;

        public System.Action<string> onEndEdit;
        public System.Action<string> onJoin;

        public override void Init()
        {
            UIEventListener.Get(but_Join).onPointerClick += onJoinButtonClickHandler;
            UIEventListener.Get(but_Close).onPointerClick += onCloseButtonClickHandler;
            input_RoomName.onEndEdit.AddListener(setRoomName);
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Join).onPointerClick -= onJoinButtonClickHandler;
            UIEventListener.Get(but_Close).onPointerClick -= onCloseButtonClickHandler;
            input_RoomName.onEndEdit.RemoveListener(setRoomName);
        }

        public override void ResetUI()
        {
        }

        void setRoomName(string roomName)
        {
            if (onEndEdit != null)
            {
                onEndEdit(roomName);
            }
        }

        /// <summary>
        /// Reads the input field at click time, so the text is passed even if onEndEdit was never
        /// raised.
        /// </summary>
        void onJoinButtonClickHandler(PointerEventData eventData)
        {
            if (onJoin != null)
            {
                onJoin(input_RoomName.text);
            }
        }

        public void onCloseButtonClickHandler(PointerEventData eventData)
        {
            myGameObject.SetActive(false);
        }
    }
}
