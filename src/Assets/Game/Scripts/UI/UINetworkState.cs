/*
 * Holds a static network-status banner. Init stores the component in a static field, and the
 * static show and hide methods toggle its GameObject and set its text.
 */
using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UINetworkState")]
    public class UINetworkState : BaseUI
    {
        private static UINetworkState _Instance;

        public Text text_State;

        public override void Init()
        {
            _Instance = this;
        }

        public override void Dispose()
        {
        }

        public override void ResetUI()
        {
        }

        public static void ShowUINetworkState(string tips)
        {
            // Calls made before any instance has run Init do nothing.
            if (_Instance == null)
                return;
            _Instance.myGameObject.SetActive(true);
            _Instance.text_State.text = tips;
        }

        public static void HideUINetworkState()
        {
            if (_Instance == null)
                return;
            _Instance.myGameObject.SetActive(false);
        }
    }
}
