/*
 * Shows a notice panel that plays a scale tween each time it is shown and hides itself when its
 * close button is clicked. The close handler is added in Init and removed in Dispose.
 */
using UnityEngine;
using ELROREL.UI;
using ELROREL.UI.Tween;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UINotice")]
    public class UINotice : BaseUI
    {
        public GameObject but_Close;

        public TweenScale tween_Scale;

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

        public override void Show()
        {
            base.Show();
            // The tween replays on every Show, not only the first.
            tween_Scale.Play();
        }

        private void onCloseButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            Hide();
        }
    }
}
