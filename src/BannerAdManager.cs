/*
 * Shows or hides a single bottom smart banner. ShowBannerAd creates and loads it on first use,
 * then reuses it. Once ads are removed, ShowBannerAd destroys it instead. isShowingBannerAds
 * reflects the last call made.
 */
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The banner at the bottom of the menus; none once ads are removed.
/// </summary>
public class BannerAdManager : MonoBehaviour {

	public static BannerAdManager instance = null;

	[HideInInspector]
	public bool isShowingBannerAds;

	private const string BANNER_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000001";
	private BannerView bannerView;

	void Awake () {
		instance = this;
	}

	public void ShowBannerAd () {
		if (GeneralManager.instance.GetIsAdsRemoved ()) {
			if (bannerView != null) {
				bannerView.Destroy ();
				bannerView = null;
			}
			isShowingBannerAds = false;
			return;
		}
		// The banner is built and loaded only on the first show after creation or destruction;
		// later calls just show the same view again.
		if (bannerView == null) {
			bannerView = new BannerView (BANNER_AD_UNIT_ID, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.LoadAd (new AdRequest.Builder ().Build ());
		}
		bannerView.Show ();
		isShowingBannerAds = true;
	}

	public void HideBannerAd () {
		if (bannerView != null) {
			bannerView.Hide ();
		}
		isShowingBannerAds = false;
	}
}
