/*
 * Sets up and runs the pause menu. On enable it shows or hides the promotion buttons according to
 * network reachability, logs the screen, starts the menu music and applies GeneralManager's icon
 * texture when one is set. Every frame it refreshes the cash total and the ad-availability
 * indicators. Its non-empty handlers open store links, show a rewarded video for cash, or share
 * and invite through GeneralManager, and each logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenuPanelInit : MonoBehaviour {

	public GameObject myGameButton, moreGamesButton;
	public Text totalCashText;
	public GameObject indicator;
	public GameObject indicatorMoreGames;
	void OnEnable () {
		// Offline hides both link buttons; online both are shown again.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			myGameButton.SetActive (false);
			moreGamesButton.SetActive (false);
		} else {
			myGameButton.SetActive (true);
			moreGamesButton.SetActive (true);
		}
		GoogleAnalyticsV4.instance.LogScreen ("Pause Menu");
		SoundManager.instance.PlayMainMenuMusic ();
		if (GeneralManager.instance.textureForIcon != null) {
			
			// The sprite rect covers 1024 by 1024 pixels from the origin, so the texture must be
			// at least that large.
			Sprite sprite = Sprite.Create (GeneralManager.instance.textureForIcon, 
				new Rect (0, 0, 1024, 1024), Vector2.zero);
			myGameButton.GetComponent<Image>().sprite = sprite;
		}
	}
	public void CancelPauseMenuPanelPressed () {
		
	}
	public void MyGameOnPauseMenu () {
		SoundManager.instance.PlayButtonClickSFX();
		GoogleAnalyticsV4.instance.LogEvent ("PauseMenu", "MyGame", string.Empty, 0);
		// The promoted link is read from PlayerPrefs, with a fixed fallback when the key is
		// absent.
		Application.OpenURL (PlayerPrefs.GetString ("LinkOfGameToPromote", "https://play.google.com/store/apps/details?id=air.SpeedCarRacing"));
	}
	void Start () {
	
	}
	/// <summary>
	/// Does the same as MyGameOnPauseMenu, but logs under a different category and plays the click
	/// after opening the link.
	/// </summary>
	public void ShowMyGame () {
		
		GoogleAnalyticsV4.instance.LogEvent ("PauseMenuScreen", "MyGame", string.Empty, 0);
		Application.OpenURL(PlayerPrefs.GetString("LinkOfGameToPromote", "https://play.google.com/store/apps/details?id=air.SpeedCarRacing"));

		SoundManager.instance.PlayButtonClickSFX();
	}

	public void MoreGamesButtonPressed () {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=ElvirixGames");
		
		GoogleAnalyticsV4.instance.LogEvent ("PauseMenuScreen", "MoreGames", string.Empty, 0);
	}
	void Update () {
        totalCashText.text = GeneralManager.instance.GetTotalCash ().ToString ();
        // Polled every frame. indicator follows the rewarded video alone, while indicatorMoreGames
        // shows when either an interstitial or a rewarded video is ready.
        if (AdMob.instance.IsRewardedVideoLoaded ()) {
			indicator.SetActive (true);
		} else {
			indicator.SetActive (false);
		}
		if (GeneralManager.instance.IsInterstitialAdLoaded() || AdMob.instance.IsRewardedVideoLoaded ()) {
			indicatorMoreGames.SetActive (true);
		} else {
			indicatorMoreGames.SetActive (false);
		}
	}
	/// <summary>
	/// When no video is loaded, the analytics event records whether internet was available, and a
	/// two-second notice follows. The click sound and the WatchAndEarn event fire in both cases.
	/// </summary>
	public void WatchAndEarnPressed () {
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.CASH);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "PauseMenuScreen", string.Empty, 0);
		} else {
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "PauseMenuScreen", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "PauseMenuScreen", string.Empty, 0);
			}
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2f);
		}
        SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("PauseMenuScreen", "WatchAndEarn", string.Empty, 0);
	}
	public void ShareOnFacebook() {
		GoogleAnalyticsV4.instance.LogEvent ("PauseMenuScreen", "ShareOnFacebook", string.Empty, 0);
		// The posted score is read from the "TotalRuns" PlayerPrefs key, or 0 if that key is
		// unset.
		string textToPost = "My total runs are " + PlayerPrefs.GetInt ("TotalRuns", 0) +". Beat my score.";
		GeneralManager.instance.ShareOnFacebook (textToPost, false, false, false);
		SoundManager.instance.PlayButtonClickSFX ();
	}
	public void InvitePeople() {
		GoogleAnalyticsV4.instance.LogEvent ("PauseMenuScreen", "Invite", string.Empty, 0);
		GeneralManager.instance.Invite();
		SoundManager.instance.PlayButtonClickSFX ();
	}
}
