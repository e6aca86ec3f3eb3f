/*
 * A role icon. When its Button is clicked, it plays a sound and asks the linked UISelectRole to
 * show its roleID. Init looks for the Button on the same GameObject; if there is none, no listener
 * is added and Dispose skips removal.
 */
using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;
using ELROREL.Core;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UISelectRoleICON")]
    public class UISelectRoleICON : BaseUI
    {
        public UISelectRole uiSelectRole;
        public int roleID;

        public GameObject frame_Light;

        public AudioClip sound_SelectICON;

        private Button but_ICON;

        public override void Init()
        {
            but_ICON = GetComponent<Button>();
            if (but_ICON != null)
                but_ICON.onClick.AddListener(onClickHandler);
        }

        public override void Dispose()
        {
            if (but_ICON != null)
                but_ICON.onClick.RemoveListener(onClickHandler);
        }

        public override void ResetUI()
        {
        }

        private void onClickHandler()
        {
            ManagerHolder.GetSoundManager.PlayEffect(sound_SelectICON);
            uiSelectRole.SelectShowRole(roleID);
        }
    }
}
