// Stand-in for the Google Mobile Ads SDK: requests fill at once (no fill when STUB_ADS_NO_FILL=1 or offline), shows raise the SDK's events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		/// <summary>
		/// The app ID is only logged.
		/// </summary>
		public static void Initialize(string appId) { Debug.Log("[Ads] initialize " + appId); }

		// Answers a load request at once: filled, or failed with the SDK's message when offline or with no fill.
		internal static bool Load(object ad, EventHandler<EventArgs> onLoaded, EventHandler<AdFailedToLoadEventArgs> onFailed)
		{
			string error = Application.internetReachability == NetworkReachability.NotReachable ? "Network Error"
				: Environment.GetEnvironmentVariable("STUB_ADS_NO_FILL") == "1" ? "No fill" : null;
			if (error == null) onLoaded?.Invoke(ad, EventArgs.Empty);
			else onFailed?.Invoke(ad, new AdFailedToLoadEventArgs { Message = error });
			return error == null;
		}
	}

	public class AdRequest
	{
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder
		{
			public Builder AddTestDevice(string deviceId) => this;
			public Builder SetGender(Gender gender) => this;
			public Builder SetBirthday(DateTime birthday) => this;
			public Builder TagForChildDirectedTreatment(bool tag) => this;
			public Builder AddExtra(string key, string value) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize
	{
		/// <summary>
		/// Both sizes are empty objects with no dimensions in this stub.
		/// </summary>
		public static readonly AdSize Banner = new AdSize(), SmartBanner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public enum Gender { Male }

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class Reward : EventArgs
	{
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public class InterstitialAd
	{
		public static int ShownCount;
		/// <summary>
		/// ShownCount has no counterpart in the real SDK.
		/// </summary>
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		bool loaded;

		public InterstitialAd(string adUnitId) { }

		public void LoadAd(AdRequest request) { loaded = MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad); }

		public bool IsLoaded() => loaded;

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			ShownCount++;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}

		public void Destroy() { loaded = false; }
	}

	public class RewardBasedVideoAd
	{
		public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;
		bool loaded;

		internal RewardBasedVideoAd() { }

		public void LoadAd(AdRequest request, string adUnitId) { loaded = MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad); }

		public void Show()
		{
			if (!loaded) return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			// The reward is fixed at one "coins"; the real reward comes from the ad unit's
			// settings.
			OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView
	{
		internal static readonly HashSet<BannerView> showing = new HashSet<BannerView>();
		public static bool AnyBannerShowing => showing.Count > 0;
		public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		readonly AdPosition position;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.position = position; }

		/// <summary>
		/// Loading never shows the banner here; the real SDK displays a banner as soon as it loads.
		/// </summary>
		public void LoadAd(AdRequest request) { MobileAds.Load(this, OnAdLoaded, OnAdFailedToLoad); }

		public void Show() => SetShowing(true);
		public void Hide() => SetShowing(false);
		/// <summary>
		/// Only hides here; the real Destroy releases the banner, which cannot be used again.
		/// </summary>
		public void Destroy() => SetShowing(false);

		void SetShowing(bool value)
		{
			if (value) showing.Add(this); else showing.Remove(this);
			Debug.Log("[Ads] banner " + position + " showing: " + value);
		}
	}
}
