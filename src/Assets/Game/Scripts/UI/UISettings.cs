/*
 * Runs the settings screen, which switches between a settings panel and a help panel. The sound
 * button flips the saved isEnableListener flag, applies it to AudioListener.volume at once and
 * swaps the icon. The flag is written to storage only when leaving through the back button.
 * Restore purchase is passed to PurchaseHelper, and ResetUI returns to the settings panel and
 * shows the game version.
 */
using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;
using ELROREL.Core;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UISettings")]
    public class UISettings : BaseUI
    {
        public Sprite[] sprite_Sounds;
        public Image image_Sound;

        public GameObject but_Back;
        public GameObject but_Sound;
        public GameObject but_Help;
        public GameObject but_RestorePurchase;
        public Text text_Version;

        public GameObject panel_Settings;
        public GameObject panel_Help;

        public override void Init()
        {
            UIEventListener.Get(but_Back).onPointerClick += onBackButtonClickHandler;
            UIEventListener.Get(but_Sound).onPointerClick += onSoundButtonClickHandler;
            UIEventListener.Get(but_Help).onPointerClick += onHelpButtonClickHandler;
            UIEventListener.Get(but_RestorePurchase).onPointerClick += onRestorePurchaseButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Back).onPointerClick -= onBackButtonClickHandler;
            UIEventListener.Get(but_Sound).onPointerClick -= onSoundButtonClickHandler;
            UIEventListener.Get(but_Help).onPointerClick -= onHelpButtonClickHandler;
            UIEventListener.Get(but_RestorePurchase).onPointerClick -= onRestorePurchaseButtonClickHandler;
        }

        public override void ResetUI()
        {
            panel_Settings.SetActive(true);
            panel_Help.SetActive(false);
            resetSoundButton();
            text_Version.text = "版本" + GlobalRes.Instance.GameVersion;
        }

        private void resetSoundButton()
        {
            // sprite_Sounds needs at least two entries: index 0 for sound on and index 1 for off.
            // SetNativeSize resizes the image to whichever sprite is chosen.
            image_Sound.sprite = LocalDataHelper.Instance.data.isEnableListener ? sprite_Sounds[0] : sprite_Sounds[1];
            image_Sound.SetNativeSize();
        }

        /// <summary>
        /// Back works in two steps. From help it returns to the settings panel. From settings it
        /// saves local data, reopens the login UI and closes this one with false.
        /// </summary>
        private void onBackButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            if (panel_Help.activeSelf)
            {
                panel_Settings.SetActive(true);
                panel_Help.SetActive(false);
            }
            else
            {
                LocalDataHelper.Instance.WriteData();
                ManagerHolder.GetUIManager.Open<UILogin>("UILogin").ResetUI();
                ManagerHolder.GetUIManager.Close(this, false);
            }
        }

        private void onSoundButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // The toggle changes only the in-memory value; the back handler's WriteData persists
            // it.
            LocalDataHelper.Instance.data.isEnableListener = !LocalDataHelper.Instance.data.isEnableListener;
            AudioListener.volume = LocalDataHelper.Instance.data.isEnableListener ? 1 : 0;
            resetSoundButton();
        }

        private void onHelpButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            panel_Settings.SetActive(false);
            panel_Help.SetActive(true);
        }

        private void onRestorePurchaseButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            PurchaseHelper.Instance.RestorePurchase();
        }
    }
}
