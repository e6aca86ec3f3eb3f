/*
 * Wraps Google Mobile Ads in a lazily created singleton covering banner, interstitial and rewarded
 * video ads. Init must run first: it initializes the SDK, subscribes handlers on the shared
 * rewarded-video object, and preloads an interstitial and a rewarded video. An interstitial is
 * reloaded after each close, or when a show request finds none ready. The banner is created on
 * demand. For rewarded video, the caller's callback is held until the ad closes and is then told
 * whether the reward event arrived in between.
 */
using GoogleMobileAds.Api;
using System;
using UnityEngine;

namespace ELROREL.Core.Helper
{
	public class AdsHelper
	{
		private static AdsHelper _Instance;
		/// <summary>
		/// Read by createAdRequest on every request, so it applies to every ad loaded after Init.
		/// </summary>
		private bool _enableTestMode;
		private BannerView _bannerView;
		private InterstitialAd _interstitialAd;
		private RewardBasedVideoAd _rewardBasedVideoAd;
		/// <summary>
		/// Cleared when a rewarded video opens, set by its reward event, and read when it closes.
		/// </summary>
		private bool _isVideoComplete;
		/// <summary>
		/// Delegates are combined here: every callback added since the last close is invoked on the
		/// next close, and then the field is reset to null.
		/// </summary>
		private Action<bool, string> _rewardedCallback;
		public static AdsHelper Instance
		{
			get
			{
				if (AdsHelper._Instance == null)
				{
					AdsHelper._Instance = new AdsHelper();
				}
				return AdsHelper._Instance;
			}
		}
		private AdsHelper()
		{
		}
		private AdRequest createAdRequest()
		{
			if (this._enableTestMode)
			{
				// In test mode the request registers the listed test devices; otherwise a plain
				// request is built.
				return new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
			}
			return new AdRequest.Builder().Build();
		}
		private void requestBannerView()
		{
			string adUnitId = "none";
			// Each call builds a new bottom-anchored smart banner. RequestBannerView destroys any
			// previous banner first, and ShowBannerView skips the call when a banner already
			// exists.
			this._bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
			this._bannerView.OnAdLoaded += new EventHandler<EventArgs>(this.handleBannerViewAdLoaded);
			this._bannerView.OnAdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>(this.handleBannerViewAdFailedToLoad);
			this._bannerView.OnAdOpening += new EventHandler<EventArgs>(this.handleBannerViewAdOpening);
			this._bannerView.OnAdClosed += new EventHandler<EventArgs>(this.handleBannerViewAdClosed);
			this._bannerView.OnAdLeavingApplication += new EventHandler<EventArgs>(this.handleBannerViewAdLeavingApplication);
			this._bannerView.LoadAd(this.createAdRequest());
		}
		private void requestInterstitialAd()
		{
			string adUnitId = "none";
			if (this._interstitialAd != null)
			{
				// An interstitial is not reloaded in place. The old object is destroyed, and a
				// fresh one with new handlers is created and loaded.
				this._interstitialAd.Destroy();
			}
			this._interstitialAd = new InterstitialAd(adUnitId);
			this._interstitialAd.OnAdLoaded += new EventHandler<EventArgs>(this.handleInterstitialAdLoaded);
			this._interstitialAd.OnAdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>(this.handleInterstitialAdFailedToLoad);
			this._interstitialAd.OnAdOpening += new EventHandler<EventArgs>(this.handleInterstitialAdOpening);
			this._interstitialAd.OnAdClosed += new EventHandler<EventArgs>(this.handleInterstitialAdClosed);
			this._interstitialAd.OnAdLeavingApplication += new EventHandler<EventArgs>(this.handleInterstitialAdLeavingApplication);
			this._interstitialAd.LoadAd(this.createAdRequest());
		}
		private void requestRewardBasedVideoAd()
		{
			string adUnitId = "none";
			// Reuses the shared rewarded-video object, so Init must have set _rewardBasedVideoAd
			// before this runs.
			this._rewardBasedVideoAd.LoadAd(this.createAdRequest(), adUnitId);
		}
		public void Init(bool enableTestMode)
		{
			string appId = "none";
			MobileAds.Initialize(appId);
			this._enableTestMode = enableTestMode;
			// RewardBasedVideoAd.Instance is one shared object. Each Init call subscribes another
			// set of handlers to it, and each handler runs once per subscription.
			this._rewardBasedVideoAd = RewardBasedVideoAd.Instance;
			this._rewardBasedVideoAd.OnAdLoaded += new EventHandler<EventArgs>(this.handleRewardBasedVideoAdLoaded);
			this._rewardBasedVideoAd.OnAdFailedToLoad += new EventHandler<AdFailedToLoadEventArgs>(this.handleRewardBasedVideoAdFailedToLoad);
			this._rewardBasedVideoAd.OnAdOpening += new EventHandler<EventArgs>(this.handleRewardBasedVideoAdOpening);
			this._rewardBasedVideoAd.OnAdStarted += new EventHandler<EventArgs>(this.handleRewardBasedVideoAdStarted);
			this._rewardBasedVideoAd.OnAdClosed += new EventHandler<EventArgs>(this.handleRewardBasedVideoAdClosed);
			this._rewardBasedVideoAd.OnAdRewarded += new EventHandler<Reward>(this.handleRewardBasedVideoAdRewarded);
			this._rewardBasedVideoAd.OnAdLeavingApplication += new EventHandler<EventArgs>(this.handleRewardBasedVideoAdLeavingApplication);
			this.requestInterstitialAd();
			this.requestRewardBasedVideoAd();
		}
		public void RequestBannerView()
		{
			if (this._bannerView != null)
			{
				this._bannerView.Destroy();
				this._bannerView = null;
			}
			this.requestBannerView();
		}
		public void DestroyBannerView()
		{
			if (this._bannerView != null)
			{
				this._bannerView.Destroy();
				this._bannerView = null;
			}
		}
		public void ShowBannerView()
		{
			// A banner is requested only when none exists; an existing banner is left as it is.
			if (this._bannerView == null)
			{
				this.requestBannerView();
			}
		}
		public void ShowInterstitialAd()
		{
			// A null _interstitialAd before Init makes this throw. When no ad is loaded, nothing
			// is shown on this call and a new load is started.
			if (this._interstitialAd.IsLoaded())
			{
				this._interstitialAd.Show();
			}
			else
			{
				this.requestInterstitialAd();
			}
		}
		public void ShowRewardBasedVideoAd(Action<bool, string> callback)
		{
			if (this._rewardBasedVideoAd.IsLoaded())
			{
				// Uses += rather than =, so a second call before the ad closes makes both
				// callbacks fire on close.
				this._rewardedCallback += callback;
				this._rewardBasedVideoAd.Show();
			}
			else
			{
				if (callback != null)
				{
					// When no video is ready, the callback is invoked immediately with this
					// message, and a new load is started afterwards.
					callback(true, "Video load failed");
				}
				Debug.Log("[AdsHelper]:Video load failed");
				this.requestRewardBasedVideoAd();
			}
		}
		public bool IsRewardBasedVideoAdLoaded()
		{
			// The null check makes this usable before Init, when it returns false.
			return this._rewardBasedVideoAd != null && this._rewardBasedVideoAd.IsLoaded();
		}
		private void handleBannerViewAdLoaded(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:BannerView AdLoaded");
		}
		private void handleBannerViewAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.Log("[AdsHelper]:BannerView AdFailedToLoad : " + args.Message);
		}
		private void handleBannerViewAdOpening(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:BannerView AdOpening");
		}
		private void handleBannerViewAdClosed(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:BannerView AdClosed");
		}
		private void handleBannerViewAdLeavingApplication(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:BannerView AdLeavingApplication");
		}
		private void handleInterstitialAdLoaded(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:Interstitial AdLoaded");
		}
		private void handleInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.Log("[AdsHelper]:Interstitial AdFailedToLoad : " + args.Message);
		}
		private void handleInterstitialAdOpening(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:Interstitial AdOpening");
		}
		private void handleInterstitialAdClosed(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:Interstitial AdClosed");
			this.requestInterstitialAd();
		}
		private void handleInterstitialAdLeavingApplication(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:Interstitial AdLeavingApplication");
		}
		private void handleRewardBasedVideoAdLoaded(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdLoaded");
		}
		private void handleRewardBasedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdFailedToLoad : " + args.Message);
		}
		private void handleRewardBasedVideoAdOpening(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdOpening");
			this._isVideoComplete = false;
		}
		private void handleRewardBasedVideoAdStarted(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdStarted");
		}
		private void handleRewardBasedVideoAdClosed(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdClosed");
			// A new video is requested first. The callback then gets true only if the reward event
			// fired after the last opening, and it is cleared so it runs only once.
			this.requestRewardBasedVideoAd();
			if (this._rewardedCallback != null)
			{
				if (this._isVideoComplete)
				{
					this._rewardedCallback(true, "Video Complete");
				}
				else
				{
					this._rewardedCallback(false, "Not Complete Video");
				}
				this._rewardedCallback = null;
			}
		}
		private void handleRewardBasedVideoAdRewarded(object sender, Reward args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdRewarded");
			this._isVideoComplete = true;
		}
		private void handleRewardBasedVideoAdLeavingApplication(object sender, EventArgs args)
		{
			Debug.Log("[AdsHelper]:RewardBasedVideo AdLeavingApplication");
		}
	}
}
