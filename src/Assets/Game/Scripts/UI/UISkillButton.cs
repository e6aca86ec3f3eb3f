using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELROREL.UI;

namespace Assets.Game.Scripts.UI
{
    /// <summary>
    /// Skill button with a cool-down mask; a tap raises onClick only while interactable.
    /// </summary>
    [AddComponentMenu("Game/UI/UISkillButton")]
    public class UISkillButton : BaseUI
    {
        public Image image_CD;
        public Text text_CD;

        public bool interactable = true;

        public System.Action onClick;

        public override void Init()
        {
            UIEventListener.Get(myGameObject).onPointerClick += onButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(myGameObject).onPointerClick -= onButtonClickHandler;
        }

        public override void ResetUI()
        {
            SetInteractable(true, 0f, 0f);
        }

        /// <summary>
        /// While off, the mask fills with the share of the cool-down left and the text shows the
        /// whole seconds left; on clears both.
        /// </summary>
        public void SetInteractable(bool interactable, float cd, float currentCD)
        {
            this.interactable = interactable;
            if (interactable)
            {
                image_CD.fillAmount = 0f;
                text_CD.text = string.Empty;
            }
            else
            {
                image_CD.fillAmount = 1f - Mathf.Clamp01(currentCD / cd);
                text_CD.text = Mathf.CeilToInt(cd - currentCD).ToString();
            }
        }

        void onButtonClickHandler(PointerEventData eventData)
        {
            if (interactable && onClick != null)
            {
                onClick();
            }
        }
    }
}
