/*
 * Offers a rewarded video behind a five-step countdown. Show stores the success and fail callbacks
 * and starts the countdown, and Update ticks it on unscaled time. When the countdown reaches zero
 * or the close button is clicked, the panel hides and failCallback runs. The play button hides the
 * panel, mutes audio and shows the ad, and the ad's result decides which callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using ELROREL.UI;
using ELROREL.Core.Helper;

namespace Assets.Game.Scripts.UI
{
    [AddComponentMenu("Game/UI/UIRewardVideo")]
    public class UIRewardVideo : BaseUI
    {
        public GameObject but_Close;
        public GameObject but_Play;
        public Text text_Countdown;

        public System.Action successCallback;
        public System.Action failCallback;

        /// <summary>
        /// _isStart gates Update. Every path that hides the panel clears it, so the countdown
        /// cannot also call failCallback afterwards.
        /// </summary>
        private bool _isStart;
        private int _countdown;
        private float _timer;

        public override void Init()
        {
            UIEventListener.Get(but_Close).onPointerClick += onCloseButtonClickHandler;
            UIEventListener.Get(but_Play).onPointerClick += onPlayButtonClickHandler;
        }

        public override void Dispose()
        {
            UIEventListener.Get(but_Close).onPointerClick -= onCloseButtonClickHandler;
            UIEventListener.Get(but_Play).onPointerClick -= onPlayButtonClickHandler;
        }

        public override void ResetUI()
        {
            _isStart = false;
            myGameObject.SetActive(false);
        }

        public void Show(System.Action successCallback, System.Action failCallback)
        {
            myGameObject.SetActive(true);
            this.successCallback = successCallback;
            this.failCallback = failCallback;

            _isStart = true;
            _countdown = 5;
            _timer = 0;
            text_Countdown.text = _countdown.ToString();
        }

        /// <summary>
        /// Uses unscaled delta time, so the countdown keeps running when Time.timeScale is 0. Time
        /// accumulates until _timer reaches 1; then the timer resets to 0 and the countdown drops
        /// by one, and any fraction above 1 is lost. Starting from 5, the text shows 4, 3, 2, 1, 0.
        /// On the frame after 0 appears, the panel closes and failCallback runs.
        /// </summary>
        private void Update()
        {
            if (_isStart)
            {
                if (_countdown > 0)
                {
                    if (_timer >= 1)
                    {
                        _timer = 0;
                        _countdown--;
                        text_Countdown.text = _countdown.ToString();
                    }
                    else
                        _timer += Time.unscaledDeltaTime;
                }
                else
                {
                    _isStart = false;
                    myGameObject.SetActive(false);
                    if (failCallback != null)
                        failCallback();
                }
            }
        }

        private void onCloseButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            myGameObject.SetActive(false);
            _isStart = false;
            if (failCallback != null)
                failCallback();
        }

        private void onPlayButtonClickHandler(UnityEngine.EventSystems.PointerEventData eventData)
        {
            myGameObject.SetActive(false);
            _isStart = false;

            // Audio is muted while the ad plays. The ad callback restores volume from the saved
            // sound setting, not from the volume before muting.
            AudioListener.volume = 0;
            AdsHelper.Instance.ShowRewardBasedVideoAd((result, msg) =>
            {
                AudioListener.volume = LocalDataHelper.Instance.data.isEnableListener ? 1 : 0;
                if (result)
                {
                    if (successCallback != null)
                        successCallback();
                }
                else
                {
                    if (failCallback != null)
                        failCallback();
                }
            });
        }
    }
}
