/*
 * Presents a newly obtained role. SetShowRole replaces any previously shown preview with a fresh
 * copy of the role model's selection prefab, centred under showPoint. It then plays a scale tween
 * and a sound. The close button asks the UI manager to close this window.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ELROREL.Core;
using ELROREL.UI;
using ELROREL.UI.Tween;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIGetRole")]
    public class UIGetRole : BaseUI
    {
        public AudioSource audioSource;

        public GameObject but_Close;
        public Text text_RoleName;
        public RectTransform showPoint;
        public RectTransform showRole;

        public TweenScale tween_ScaleRole;

        public override void Init()
        {
            UIEventListener.Get(but_Close).onPointerClick += onCloseButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPointerClick -= onCloseButtonClickHandler;
        }

        public override void ResetUI()
        {
        }

        /// <summary>
        /// The old preview is destroyed before the lookup, so an unknown id leaves no preview and
        /// shows "???" as the name. The tween and audio still play in that case.
        /// </summary>
        public void SetShowRole(int id)
        {
            if (showRole != null)
            {
                Destroy(showRole.gameObject);
            }
            var role = GlobalRes.Instance.GetRoleModel(id);
            if (role != null)
            {
                text_RoleName.text = role.roleName;
                showRole = Instantiate(role.showSelectUI).GetComponent<RectTransform>();
                showRole.SetParent(showPoint);
                // The size, anchored position, rotation and scale are reset after reparenting, so
                // the preview sits centred at showPoint's own scale.
                showRole.sizeDelta = Vector2.zero;
                showRole.anchoredPosition3D = Vector3.zero;
                showRole.localRotation = Quaternion.identity;
                showRole.localScale = Vector3.one;
            }
            else
            {
                text_RoleName.text = "???";
            }
            tween_ScaleRole.Play();
            audioSource.Play();
        }

        void onCloseButtonClickHandler(PointerEventData eventData)
        {
            ManagerHolder.GetUIManager.Close(this, true);
        }
    }
}
