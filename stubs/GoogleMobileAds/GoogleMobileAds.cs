// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): banner, interstitial and rewarded video that load
// at once and, when shown, raise opening, started, rewarded and closed in order. No ad network is reached.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		// Test-only switches.
		public static bool failToLoadForTest, closeBeforeRewardForTest;
		public static void Initialize(string appId) { }
	}

	public class AdRequest
	{
		public List<string> TestDevices { get; } = new List<string>();

		public class Builder
		{
			private readonly AdRequest request = new AdRequest();
			public Builder AddTestDevice(string deviceId) { this.request.TestDevices.Add(deviceId); return this; }
			public AdRequest Build() { return this.request; }
		}
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class CustomNativeTemplateAd { }

	// What the three kinds of ad share: loading and the events of a full-screen show.
	public abstract class Ad
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		private bool loaded;

		protected void Load()
		{
			this.loaded = !MobileAds.failToLoadForTest;
			if (this.loaded)
				this.OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else
				this.OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public bool IsLoaded() { return this.loaded; }

		// A shown ad is used up; the next show needs a new load.
		protected void ShowAd()
		{
			if (!this.loaded)
				return;
			this.loaded = false;
			this.OnAdOpening?.Invoke(this, EventArgs.Empty);
			this.Play();
			this.OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		protected virtual void Play() { }
	}

	public class BannerView : Ad
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd(AdRequest request) { this.Load(); }
		public void Destroy() { }
	}

	public class InterstitialAd : Ad
	{
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest request) { this.Load(); }
		public void Show() { this.ShowAd(); }
		public void Destroy() { }
	}

	public class RewardBasedVideoAd : Ad
	{
		public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		private RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId) { this.Load(); }
		public void Show() { this.ShowAd(); }

		protected override void Play()
		{
			this.OnAdStarted?.Invoke(this, EventArgs.Empty);
			if (!MobileAds.closeBeforeRewardForTest)
				this.OnAdRewarded?.Invoke(this, new Reward { Type = "resurrection", Amount = 1 });
		}
	}
}
