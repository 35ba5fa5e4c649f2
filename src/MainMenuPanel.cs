/*
 * Runs while the main menu panel is active. On enable it hides the banner ad, shows the
 * leaderboard, achievement and rate buttons, shows the daily-bonus button unless the bonus limit
 * is over, applies a promo icon texture if one exists, starts menu music, and opens the
 * daily-bonus screen when ShouldDailyBonusShown allows it. A coroutine hides the banner again
 * every 5 seconds while the panel stays active, and OnDisable shows it once the menu is left. Each
 * frame, Update lights the ad indicators from AdMob and GeneralManager readiness and keeps
 * BannerAdManager's isShowingBannerAds false.
 */
using UnityEngine;
using System.Collections;

using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using System;


public class MainMenuPanel : MonoBehaviour
{
    public Image inPlayAd;
    public GameObject leaderboardGO;
    public GameObject achievementGO;

    public GameObject dailyBonusButton;
    public GameObject rateUsButton;
    public GameObject dailyBonusScreen;

    public GameObject moreGamesButton;
    public GameObject indicator;
    public GameObject indicatorMoreGames;

    void Start()
    {
    }

    void OnDisable()
    {
        // Unity stops this behaviour's coroutines when its GameObject is deactivated. The banner
        // is shown again for the screens that follow the menu.
        StopCoroutine(HideBannerAds());
        BannerAdManager.instance.ShowBannerAd();
    }

    /// <summary>
    /// Plays a rewarded video that grants cash. If none is loaded, the player gets a 2 s notice,
    /// and the failure event name records whether the device was online.
    /// </summary>
    public void ShowVideoAd()
    {
        GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "VideoAd", string.Empty, 0);
        if (AdMob.instance.IsRewardedVideoLoaded() == false)
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2.0F);

            if (GeneralManager.instance.IsInternetConnectionAvailable() == true)
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "MainMenuScreen", string.Empty, 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "MainMenuScreen", string.Empty, 0);
            }    
        }
        else
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.CASH);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "MainMenuScreen", string.Empty, 0);
        }
    }

    /// <summary>
    /// Returns true on first launch, with no stored launch time, or whenever at least
    /// LAST_BONUS_REWARDED_DAY_NUMBER whole days have passed since the stored launch. For example,
    /// a launch 3 days ago with a stored value of 2 gives true. A smaller day count, or the bonus
    /// limit being over (IS_DAILY_BONUS_LIMIT_OVER), gives false.
    /// </summary>
    public bool ShouldDailyBonusShown()
    {
        if (PlayerPrefs.HasKey("LaunchDateAndTime") == false)
        {
            return true;
        }

        if (PlayerPrefs.GetInt("IS_DAILY_BONUS_LIMIT_OVER", 0) == 1)
        {
            return false;
        }

        DateTime cTime = DateTime.Now;
        // The stored string is written and read in the invariant culture, so a change of the
        // device's locale does not misread it.
        DateTime lTime = Convert.ToDateTime(PlayerPrefs.GetString("LaunchDateAndTime"), System.Globalization.CultureInfo.InvariantCulture);
        TimeSpan dayDiff = cTime - lTime;

        if (dayDiff.Days < PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0))
        {
        }
        else if (dayDiff.Days == PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0))
        {
            return true;
        }
        else if (dayDiff.Days > PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0))
        {
            return true;
        }

        if (PlayerPrefs.GetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 0) == PlayerPrefs.GetInt("DAY_NUM", 0))
        {
            return false;
        }

        return false;
    }

    void OnEnable()
    {
        rateUsButton.SetActive(true);

        BannerAdManager.instance.HideBannerAd();
        GoogleAnalyticsV4.instance.LogScreen("MainMenu");
        leaderboardGO.SetActive(true);
        achievementGO.SetActive(true);

        Debug.Log("asdasd:" + PlayerPrefs.GetInt("IS_DAILY_BONUS_LIMIT_OVER", 0));
        if (PlayerPrefs.GetInt("IS_DAILY_BONUS_LIMIT_OVER", 0) == 0)
        {
            dailyBonusButton.SetActive(true);
        }
        else
        {
            dailyBonusButton.SetActive(false);
        }

        if (GeneralManager.instance.textureForIcon != null)
        {
            // The fixed 0 to 1024 rectangle requires the texture to be at least 1024 pixels on
            // each side, or Sprite.Create rejects it.
            Sprite croppedImage = Sprite.Create(GeneralManager.instance.textureForIcon, new Rect(0, 0, 1024, 1024), Vector2.zero);
            inPlayAd.GetComponent<Image>().sprite = croppedImage;
        }

        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlayMainMenuMusic();
        }

        // The banner is already hidden above; this loop repeats the hide every 5 s.
        StartCoroutine(HideBannerAds());
        if (ShouldDailyBonusShown() == true)
        {
            dailyBonusScreen.SetActive(true);
        }
    }

    IEnumerator HideBannerAds()
    {
        // The loop ends once the GameObject is inactive, and deactivation stops the coroutine in
        // any case.
        while (this.gameObject.activeSelf)
        {
            yield return  new WaitForSeconds(5.0F);
            BannerAdManager.instance.HideBannerAd();
        }
    }

    void Update()
    {
        // Set every frame, so the flag reads false for as long as the menu is active.
        BannerAdManager.instance.isShowingBannerAds = false;

        if (AdMob.instance.IsRewardedVideoLoaded() == true)
        {
            indicator.SetActive(true);
        }
        else
        {
            indicator.SetActive(false);
        }

        // The more-games indicator lights when either an interstitial or a rewarded video is
        // ready.
        if (GeneralManager.instance.IsInterstitialAdLoaded() == true || AdMob.instance.IsRewardedVideoLoaded() == true)
        {
            indicatorMoreGames.SetActive(true);
        }
        else
        {
            indicatorMoreGames.SetActive(false);
        }
    }
}
