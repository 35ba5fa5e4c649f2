/*
 * Modal panel for unlocking pro mode by watching a rewarded video, pausing the game while shown.
 * Enabling it hides the cash sub-panel, logs the screen and sets the shared GameManager pause
 * flag. Disabling it clears that flag, so every path that hides the panel also resumes play. Each
 * button handler plays a click, logs an analytics event and hands off to the ad, sharing or invite
 * services.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UnlockProModePanel : MonoBehaviour {
	public Text notification;
	public GameObject getCashPanel;
	public GameObject indicator;

	void Start () {
	
	}

	void OnEnable(){
		getCashPanel.SetActive (false);
		GoogleAnalyticsV4.instance.LogScreen ("UnlockProModePanel");
		GameManager.instance.isGamePaused = true;
		notification.enabled = false;
	}

	void OnDisable(){
		GameManager.instance.isGamePaused = false;
	}

    public void OnStoreButtonPressed() {
        getCashPanel.SetActive(true);
    }

	void Update(){
		// Polled every frame, so the indicator follows rewarded-video loading without any
		// callback.
		if (AdMob.instance.IsRewardedVideoLoaded() == true) {
			indicator.SetActive (true);
		} else {
			indicator.SetActive (false);
		}
	}

	/// <summary>
	/// Stores 1 under the pro-mode key in PlayerPrefs, then hides the panel, which unpauses through
	/// OnDisable, before swapping menu music for in-game music and refreshing the overs on the
	/// scoreboard.
	/// </summary>
	public void UnlockProModeOnWatchingAd(){
        Debug.LogError("UnlockProModeOnWatchingAd");
        PlayerPrefs.SetInt ("IsProModeLocked", 1);
		GoogleAnalyticsV4.instance.LogEvent ("UnlockProModeMenu", "FreeWicketOnWatchingAd", string.Empty, 0);
		gameObject.SetActive (false);
		SoundManager.instance.StopMainMenuMusic ();
		SoundManager.instance.PlayInGameMusic ();
		ScoreManager.instance.UpdateOversOnScoreboard ();	
	}

	/// <summary>
	/// Must be started with StartCoroutine; shows the message for 1.5 seconds, then hides the text
	/// again.
	/// </summary>
	public IEnumerator ShowNotification(string message){
		notification.enabled = true;
		notification.text = message;
		yield return new WaitForSeconds (1.5f);
		notification.enabled = false;
	}

	public void WatchAndEarnPressed(){
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("UnlockProModeMenu", "Watch&Earn", string.Empty, 0);
		if (AdMob.instance.IsRewardedVideoLoaded () == true) {
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.UNLOCK_PRO_MODE);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "UnlockProMode", string.Empty, 0);
		} else {
			// Connectivity only picks which analytics event is logged; the user sees the same
			// notification either way.
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "UnlockProMode", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "UnlockProMode", string.Empty, 0);
			}
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2f);
		}
	}

	public void ShareOnFacebook(){
		SoundManager.instance.PlayButtonClickSFX ();
		string exhortation = "Enjoying this Cricket T20 - Multiplayer Game, come join with me.";
		GeneralManager.instance.ShareOnFacebook (exhortation, false, false, false);
		GoogleAnalyticsV4.instance.LogEvent ("UnlockProModeMenu", "ShareFB", string.Empty, 0);
	}

	public void InvitePeople(){
		SoundManager.instance.PlayButtonClickSFX ();
		GeneralManager.instance.Invite ();
		GoogleAnalyticsV4.instance.LogEvent ("UnlockProModeMenu", "InviteFB", string.Empty, 0);
	}

	public void UnlockProModeCancelPressed(){
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("UnlockProModeMenu", "Cancel", string.Empty, 0);
		// Hiding the panel triggers OnDisable, which lifts the pause.
		gameObject.SetActive (false);
	}
}
