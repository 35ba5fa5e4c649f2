/*
 * Runs the panel that lets the player undo a lost wicket, either through a rewarded video or by
 * buying with cash, with share, invite and cancel options alongside. While the panel is enabled it
 * holds GameManager's pause flag, and OnDisable clears it, so every way of closing the panel
 * unpauses the game. Update redraws the cash total and the ad-ready indicator each frame.
 * FreeWicketOnWatchingAd grants the wicket back; cancelling instead closes the panel and hands
 * control to DotsManager.GameOver.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetOneFreeWicketPanel : MonoBehaviour {
	public Text notification;
	public Text totalLives;
	public GameObject getCashPanel;
	public GameObject indicator;

	void Start () {
	}


	void OnEnable()
	{
		// The store subpanel starts hidden each time this panel opens; only OnStoreButtonPressed
		// shows it again.
		getCashPanel.SetActive (false);
		GoogleAnalyticsV4.instance.LogScreen("GetOneFreeWicketPanel");
		// Pairs with OnDisable below: setting the panel inactive from any handler clears this flag
		// again.
		GameManager.instance.isGamePaused = true;
		// Hidden on open; only ShowNotification turns it back on.
		notification.enabled = false;
	}

	void OnDisable()
	{
		GameManager.instance.isGamePaused = false;
	}


	public void OnStoreButtonPressed()
	{
		getCashPanel.SetActive (true);
	}

	void Update ()
	{
		// Refreshed every frame, so cash spent or gained in the store subpanel shows without an
		// explicit update call.
		totalLives.text = GeneralManager.instance.GetTotalCash().ToString ();

		if(AdMob.instance.IsRewardedVideoLoaded())
		{
			indicator.SetActive(true);
		}
		else
		{
			indicator.SetActive(false);
		}
	}

	public void FreeWicketOnWatchingAd()
	{
		GoogleAnalyticsV4.instance.LogEvent ("GetOneFreeWicketMenu", "FreeWicketOnWatchingAd", string.Empty, 0);
		// Sets the stump's local rotation back to zero on every axis, restoring its upright pose.
		GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0)); 
		// Takes one wicket back off the challenge counter.
		ScoreManager.instance.wicketsDownSinceChallengeStarted--;
		// Deactivating runs OnDisable first, so the game is unpaused before the music switch and
		// scoreboard refresh.
		this.gameObject.SetActive (false);
		SoundManager.instance.StopMainMenuMusic ();
		SoundManager.instance.PlayInGameMusic ();
		ScoreManager.instance.UpdateOversOnScoreboard();

	}


	/// <summary>
	/// Has effect only when run through StartCoroutine; the text stays visible for 1.5 seconds,
	/// then hides.
	/// </summary>
	public IEnumerator ShowNotification(string message)
	{
		notification.enabled = true;
		notification.text = message;
		yield return new WaitForSeconds (1.5f); 
		notification.enabled = false;
	}


	public void WatchAndEarnPressed()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("GetOneFreeWicketMenu", "Watch&Earn", string.Empty, 0);
		// When no video is loaded, the analytics event records whether an internet connection was
		// reachable, and the player gets the same message either way.
		if (AdMob.instance.IsRewardedVideoLoaded()) 
		{
			AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.FREE_WICKET);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "GetOneWicketWatch", string.Empty, 0);
		}
		else 
		{
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetOneWicketWatch", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetOneWicketWatch", string.Empty, 0);
			}
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2);
		}
	}


	public void ShareOnFacebook()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		// Uses the stored TotalRuns value, which is 0 if nothing has been saved yet.
		string message="My total runs are " + PlayerPrefs.GetInt ("TotalRuns", 0).ToString () + ". Beat my score.";
		GeneralManager.instance.ShareOnFacebook (message, false, false, false);
		GoogleAnalyticsV4.instance.LogEvent ("GetOneFreeWicketMenu", "ShareFB", string.Empty, 0);
	}


	public void InvitePeople()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GeneralManager.instance.Invite ();
		GoogleAnalyticsV4.instance.LogEvent ("GetOneFreeWicketMenu", "InviteFB", string.Empty, 0);
	}

	public void GetOneFreeWicketCancelPressed()
	{
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("GetOneFreeWicketMenu", "Cancel", string.Empty, 0);
		// The panel closes, and through OnDisable unpauses, before GameOver is called.
		this.gameObject.SetActive (false);
		DotsManager.instance.GameOver ();
	}
}
