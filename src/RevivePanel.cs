/*
 * Offers a second chance after the player is out. While the panel is active the game is paused:
 * OnEnable sets the flag and OnDisable clears it, so every path that hides the panel also unpauses
 * play. The player can revive by paying 5000 cash or through the free-revive path, while
 * cancelling ends the game through DotsManager. Update refreshes the cash text and the video-ready
 * indicator every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class RevivePanel : MonoBehaviour {
    public Text notification;
    public Text totalLives;
    public GameObject getCashPanel;
    public GameObject indicator;
	
	void Start () {
	}

    void OnEnable()
    {
        // Each opening starts with the store sub-panel hidden and the notification text off.
        getCashPanel.SetActive(false);

        GoogleAnalyticsV4.instance.LogScreen("Revive");

        GameManager.instance.isGamePaused = true;
        notification.enabled = false;
    }

    /// <summary>
    /// Pairs with the pause in OnEnable, so play resumes whenever the panel is hidden for any
    /// reason.
    /// </summary>
    void OnDisable()
    {
        GameManager.instance.isGamePaused = false;
    }

    public void OnStoreButtonPressed()
    {
        getCashPanel.SetActive(true);
    }
	
	// Update is called once per frame
	void Update () {
        totalLives.text = GeneralManager.instance.GetTotalCash().ToString();
        // Polled every frame, so the indicator appears as soon as a rewarded video finishes
        // loading.
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            indicator.SetActive(true);
        }
        else
        {
            indicator.SetActive(false);
        }
	}

    /// <summary>
    /// Charges no cash. It closes the panel, which unpauses play through OnDisable, and then
    /// switches to the in-game music.
    /// </summary>
    public void FreeReviveOnWatchingAd()
    {
        GoogleAnalyticsV4.instance.LogEvent("ReviveMenu", "FreeRevive", string.Empty, 0);

        // Sets the stumps' local rotation back to zero before play resumes.
        GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        gameObject.SetActive(false);
        SoundManager.instance.StopMainMenuMusic();
        SoundManager.instance.PlayInGameMusic();
    }

    public void RevivePressed()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("ReviveMenu", "Revive", string.Empty, 0);

        GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // The cost is 5000: with 7200 cash, reviving leaves 2200. With 4999 cash, only the
        // notification is shown, and the panel stays open with the game still paused.
        if (GeneralManager.instance.GetTotalCash() >= 5000)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 5000);
            this.gameObject.SetActive(false);
            SoundManager.instance.StopMainMenuMusic();
            SoundManager.instance.PlayInGameMusic();
        }
        else
        {
            StartCoroutine(ShowNotification("No cash, please earn first"));
        }
    }

    /// <summary>
    /// Shows the message for 1.5 seconds, then hides it again.
    /// </summary>
    public IEnumerator ShowNotification(string message)
    {
        notification.enabled = true;
        notification.text = message;
        yield return new WaitForSeconds(1.5f);
        notification.enabled = false;
    }

    public void WatchAndEarnPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("ReviveMenu", "Watch&Earn", string.Empty, 0);

        // A video is shown only when one is loaded. Otherwise the miss is logged, split by whether
        // the internet is reachable, and a two-second notification is shown. This method never
        // closes the panel itself.
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.FREE_REVIVE);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "RevivePanelWatchAndEarn", string.Empty, 0);
        }
        else
        {
            if (GeneralManager.instance.IsInternetConnectionAvailable())
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "RevivePanelWatchAndEarn", string.Empty, 0);
            else
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "RevivePanelWatchAndEarn", string.Empty, 0);
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2.0f);
        }
    }

    public void ShareOnFacebook()
    {
        SoundManager.instance.PlayButtonClickSFX();

        // Uses the lifetime TotalRuns value that ScoreManager.UpdateLevelRuns adds to, not the
        // runs of the current game.
        string message = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0) + ". Beat my score.";
        GeneralManager.instance.ShareOnFacebook(message, false, false, false);

        GoogleAnalyticsV4.instance.LogEvent("ReviveMenu", "ShareFB", string.Empty, 0);
    }

    public void InvitePeople()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GeneralManager.instance.Invite();

        GoogleAnalyticsV4.instance.LogEvent("ReviveMenu", "InviteFB", string.Empty, 0);
    }

    public void ReviveCancelPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();

        GoogleAnalyticsV4.instance.LogEvent("ReviveMenu", "Cancel", string.Empty, 0);
        // The panel is hidden before GameOver, so OnDisable clears the pause first.
        this.gameObject.SetActive(false);
        DotsManager.instance.GameOver();
    }
}
