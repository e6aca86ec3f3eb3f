using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI.Tween;

namespace ELROREL.UI
{
  /// <summary>
  /// 确认弹出框
  /// </summary>
  [AddComponentMenu ("ELROREL/UI/UIConfirm")]
  public class UIConfirm : BaseUI
  {
    public Text tex_Content;
    public GameObject but_Confirm;
    public GameObject but_Cancel;

    public TweenScale tween_Scale;

    private System.Action _confirmCallback;
    private System.Action _cancelCallback;

    public override void Init()
    {
      // Subscribed here and removed in Dispose, which pair with BaseUI's Awake and OnDestroy.
      UIEventListener.Get(but_Confirm).onPointerClick += onConfirmButtonClickHandler;
      UIEventListener.Get(but_Cancel).onPointerClick += onCancelButtonClickHandler;
    }
    public override void Dispose()
    {
      UIEventListener.Get(but_Confirm).onPointerClick -= onConfirmButtonClickHandler;
      UIEventListener.Get(but_Cancel).onPointerClick -= onCancelButtonClickHandler;
    }

    public override void ResetUI()
    {
    }

    #region 显示一个弹出框
    /// <summary>
    /// 显示一个弹出框
    /// </summary>
    /// <param name="text">提示语句.</param>
    /// <param name="confirmCallback">点击确定按钮后的回调.</param>
    /// <param name="cancelCallback">点击关闭按钮后的回调.</param>
    public void Show(string text, System.Action confirmCallback = null, System.Action cancelCallback = null)
    {
      tex_Content.text = text;
      _confirmCallback = confirmCallback;
      // Both callbacks are replaced together, so a handler from an earlier Show cannot fire for
      // this one.
      _cancelCallback = cancelCallback;
      myGameObject.SetActive(true);
      tween_Scale.Play();
    }

    private void onConfirmButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
    {
      // Only the pressed button's callback is cleared. The other stays set until the next Show
      // replaces it. Either button hides the dialog, even when no callback was given, and does so
      // before the call, so a dialog that the callback shows stays up with its own callbacks.
      var confirmCallback = _confirmCallback;
      _confirmCallback = null;
      myGameObject.SetActive(false);
      if (confirmCallback != null)
      {
        confirmCallback();
      }
    }
    private void onCancelButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
    {
      // Cleared and hidden before the call, so a second click cannot run the same cancel callback
      // again and a dialog that the callback shows stays up.
      var cancelCallback = _cancelCallback;
      _cancelCallback = null;
      myGameObject.SetActive(false);
      if (cancelCallback != null)
      {
        cancelCallback();
      }
    }
    #endregion
  }
}
