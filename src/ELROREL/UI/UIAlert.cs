using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI.Tween;

namespace ELROREL.UI
{
	/// <summary>
	/// 提示框
	/// </summary>
    [AddComponentMenu ("ELROREL/UI/UIAlert")]
    public class UIAlert : BaseUI
    {
        public Text tex_Content;
        public GameObject but_Confirm;

        public TweenScale tween_Scale;

        private System.Action _callback;

        public override void Init()
        {
            // Subscribed here and removed in Dispose, which pair with BaseUI's Awake and
            // OnDestroy.
            UIEventListener.Get(but_Confirm).onPointerClick += onConfirmButtonClickHandler;
        }
        public override void Dispose()
        {
            UIEventListener.Get(but_Confirm).onPointerClick -= onConfirmButtonClickHandler;
        }
        public override void ResetUI()
        {

        }


        #region 显示一个弹出框
        /// <summary>
        /// 显示一个弹出框
        /// </summary>
        /// <param name="text">提示语句.</param>
        /// <param name="callback">点击确定按钮后的回调.</param>
        public void Show(string text, System.Action callback = null)
        {
            tex_Content.text = text;
            // Replaces any callback left by an earlier Show that was never confirmed.
            _callback = callback;
            myGameObject.SetActive(true);
            // The scale tween restarts from its start value on every Show.
            tween_Scale.Play();
        }

        private void onConfirmButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            // Cleared and hidden before the call, so a second click cannot run the same callback
            // again and an alert that the callback shows stays up with its own callback.
            var callback = _callback;
            _callback = null;
            myGameObject.SetActive(false);
            if (callback != null)
            {
                callback();
            }
        }
        #endregion
    }
}
