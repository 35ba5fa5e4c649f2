/*
 * Runs the game's Google Mobile Ads interstitial and rewarded video from one object that persists
 * across scene loads. Awake keeps the first copy and creates and loads an interstitial, and Start
 * takes the SDK's shared rewarded-video object, initializes the SDK and subscribes the rewarded
 * handlers. Callers show ads through ShowInterstitial and ShowRewardBasedVideo, and reload them
 * through CacheInterstitial. The REWARD_TYPE stored by ShowRewardBasedVideo is read later, when
 * the reward event arrives, to pick what the player gets. isRewardedVideoAvailable follows the
 * rewarded video's load, fail, close and reward events, and a closed interstitial either exits the
 * game or triggers the next load.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.UI;

/// <summary>
/// Scene-persistent ad controller; the static instance points at the first copy, the one kept.
/// </summary>
public class AdMob : MonoBehaviour {

    /// <summary>
    /// Set in Awake to the copy that is kept, so other scripts can reach the one live controller.
    /// </summary>
    public static AdMob instance;
    
    /// <summary>
    /// Picks the branch of HandleRewardBasedVideoRewarded that runs once a video is watched. NONE
    /// matches no case and NON_REWARDED_VIDEO_AD does nothing, so neither grants anything.
    /// </summary>
    public enum REWARD_TYPE
    {
        CASH,
        SKIP_CHALLENGE,
        SKIP_MISSION,
        BUY_SPRING_BAT,
        BUY_NO_WICKET,
        BUY_2X,
        NON_REWARDED_VIDEO_AD,
        FREE_REVIVE,
        FREE_WICKET,
        UNLOCK_PRO_MODE,
        EXIT_AD,
        NONE
    }

    private BannerView bannerView;
    private InterstitialAd interstitial;
    private RewardBasedVideoAd rewardBasedVideo;
    private float deltaTime = 0.0f;
    /// <summary>
    /// True only from a loaded event until the next failed-load, closed or rewarded event.
    /// ShowRewardBasedVideo and CacheInterstitial read this flag and never ask the SDK directly.
    /// </summary>
    private bool isRewardedVideoAvailable = false;

    private bool isThisForSkipChallenge = false;
    private bool isThisForSkipMission = false;
    private bool isThisForSpringBat = false;
    private bool isThisForNoWicket = false;
    private bool isThisfor2X = false;
    private bool isThisNonRewardedVideoAd = false;

    private static string outputMessage = string.Empty;

    public static string OutputMessage
    {
        set { outputMessage = value; }
    }

    /// <summary>
    /// Starts as NONE. Every ShowRewardBasedVideo call overwrites it before checking readiness, so
    /// it holds the last type requested even when nothing was shown.
    /// </summary>
    [HideInInspector]
    private REWARD_TYPE rewardType = REWARD_TYPE.NONE;

    void Awake()
    {
        // Keeps the ad objects and their event subscriptions alive across scene loads. A copy made
        // by loading the scene again is dropped, so Start subscribes the handlers only once.
        if (instance && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(this);
        instance = this;
        RequestInterstitial();
    }

    // Use this for initialization
    void Start()
    {
        // Assigned only here, so RequestRewardBasedVideo, and through it CacheInterstitial, need
        // Start to have run first.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");

        // The loaded and failed handlers keep isRewardedVideoAvailable in step with the SDK, and
        // the rewarded handler grants whatever rewardType holds at that moment.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Builds a banner at the top of the screen and loads it with the same request settings as the
    /// other ads. Its handlers only log.
    /// </summary>
    private void RequestBanner()
    {
        string adUnitId = string.Empty;
        adUnitId = "ca-app-pub-0000000000000000/0000000001";

        // Create a smart banner at the top of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

        // Register for ad events.
        bannerView.OnAdLoaded += HandleAdLoaded;
        bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        bannerView.OnAdLoaded += HandleAdOpened;
        bannerView.OnAdClosed += HandleAdClosed;
        bannerView.OnAdLeavingApplication += HandleAdLeftApplication;

        // Load a banner ad.
        bannerView.LoadAd(createAdRequest());
    }

    /// <summary>
    /// Reports the state of the current interstitial object, which Awake creates, so this needs
    /// Awake to have run.
    /// </summary>
    public bool IsLoaded()
    {
        return interstitial.IsLoaded();
    }

    /// <summary>
    /// Each call makes a fresh InterstitialAd with its own handlers and starts loading it. The
    /// previous object is destroyed first, so its handlers are not kept alongside the new ones.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = string.Empty;
        int adType = UnityEngine.Random.Range(1, 100);
        adUnitId = "ca-app-pub-0000000000000000/0000000002";


        // Clean up interstitial before using it
        if (interstitial != null)
        {
            interstitial.Destroy();
            interstitial = null;
        }

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(adUnitId);

        // Register for ad events.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
        interstitial.OnAdOpening += HandleInterstitialOpened;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdLeavingApplication += HandleInterstitialLeftApplication;

        // Load an interstitial ad.
        LoadAd();
    }

    /// <summary>
    /// Reloads whichever ad kind is not ready. The rewarded video loads when its flag is false, and
    /// the interstitial is rebuilt when it is not loaded.
    /// </summary>
    public void CacheInterstitial()
    {
        if (!isRewardedVideoAvailable)
            RequestRewardBasedVideo();

        // An interstitial is used once, so a new one is made and loaded.
        if (!interstitial.IsLoaded())
            RequestInterstitial();
    }

    public void LoadAd()
    {
        // Reloads the current interstitial object without rebuilding it or adding handlers.
        interstitial.LoadAd(createAdRequest());
    }

    private AdRequest createAdRequest()
    {
        // Each load gets a new request that registers the simulator as a test device, sets fixed
        // gender and birthday targeting, marks the request as not child-directed and adds a
        // background colour extra.
        return new AdRequest.Builder()
                .AddTestDevice(AdRequest.TestDeviceSimulator)
                .SetGender(Gender.Male)
                .SetBirthday(new DateTime(1985, 1, 1))
                .TagForChildDirectedTreatment(false)
                .AddExtra("color_bg", "9B30FF")
                .Build();
    }

    /// <summary>
    /// Starts a load into the shared rewarded-video object. Availability turns true only later,
    /// when HandleRewardBasedVideoLoaded fires.
    /// </summary>
    private void RequestRewardBasedVideo()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000003";
        rewardBasedVideo.LoadAd(createAdRequest(), adUnitId);
    }

    public bool IsRewardedVideoLoaded()
    {
        return isRewardedVideoAvailable;
    }

    /// <summary>
    /// When the interstitial is not ready, nothing is shown and a reload starts, so a later call
    /// can show it.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            CacheInterstitial();
        }
    }

    /// <summary>
    /// For example, calling this with BUY_2X while a video is ready stores BUY_2X and shows it, and
    /// the reward then adds one to POWER_UP_2X_COUNT. When no video is ready, it only logs and
    /// starts no reload.
    /// </summary>
    public void ShowRewardBasedVideo(REWARD_TYPE requestedRewardType = REWARD_TYPE.CASH)
    {
        rewardType = requestedRewardType;
        if (isRewardedVideoAvailable)
        {
            rewardBasedVideo.Show();
        }
        else
        {
            print("Reward based video ad is not ready yet.");
        }
    }

    #region Banner callback handlers

    /// <summary>
    /// The banner handlers only write to the log.
    /// </summary>
    public void HandleAdLoaded(object sender, EventArgs args)
    {
        print("HandleAdLoaded event received.");
    }

    public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleFailedToReceiveAd event received with message: " + args.Message);
    }

    public void HandleAdOpened(object sender, EventArgs args)
    {
        print("HandleAdOpened event received");
    }

    void HandleAdClosing(object sender, EventArgs args)
    {
        print("HandleAdClosing event received");
    }

    public void HandleAdClosed(object sender, EventArgs args)
    {
        print("HandleAdClosed event received");
    }

    public void HandleAdLeftApplication(object sender, EventArgs args)
    {
        print("HandleAdLeftApplication event received");
    }

    #endregion

    #region Interstitial callback handlers

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("HandleInterstitialLoaded event received.");
    }

    public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
    }

    /// <summary>
    /// Moves the game to its next state as soon as the interstitial opens, not when it closes.
    /// </summary>
    public void HandleInterstitialOpened(object sender, EventArgs args)
    {
        print("HandleInterstitialOpened event received");
        GeneralManager.instance.ShowNextStateAfterAd();
    }

    void HandleInterstitialClosing(object sender, EventArgs args)
    {
        print("HandleInterstitialClosing event received");
    }

    /// <summary>
    /// Exits when a quit is pending. Otherwise it loads the next ads, so the following
    /// ShowInterstitial has one ready.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        print("HandleInterstitialClosed event received");
        if (GeneralManager.instance.isQuitting)
        {
            GeneralManager.instance.ExitGame();
        }
        else
        {
            CacheInterstitial();
        }
    }

    public void HandleInterstitialLeftApplication(object sender, EventArgs args)
    {
        print("HandleInterstitialLeftApplication event received");
    }

    #endregion

    #region RewardBasedVideo callback handlers

    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoLoaded event received.");
        // Marks the video ready for ShowRewardBasedVideo and stops CacheInterstitial from loading
        // it again.
        isRewardedVideoAvailable = true;
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        print("HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
        // Keeps the flag false, so the next CacheInterstitial call retries the load.
        isRewardedVideoAvailable = false;
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        print("HandleRewardBasedVideoClosed event received");
        // A shown video cannot be shown again, so the flag is cleared and the next
        // CacheInterstitial call loads a new one.
        isRewardedVideoAvailable = false;
    }

    /// <summary>
    /// Clears availability, counts the view, and then grants the reward chosen by the last
    /// ShowRewardBasedVideo call.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        Debug.LogError("HandleRewardBasedVideoRewarded");
        isRewardedVideoAvailable = false;
        // The view counter is stored in PlayerPrefs and read back as 0 when missing. A counter of
        // 4 becomes 5, and "5" is sent to analytics.
        PlayerPrefs.SetInt("VideoAdWatchCounter", PlayerPrefs.GetInt("VideoAdWatchCounter", 0) + 1);
        GoogleAnalyticsV4.instance.LogEvent("VideoAdWatchCounter", PlayerPrefs.GetInt("VideoAdWatchCounter", 0).ToString(), string.Empty, 0);

        switch (rewardType)
        {
            case AdMob.REWARD_TYPE.UNLOCK_PRO_MODE:
                Debug.LogError("UNLOCK_PRO_MODE");
                DotsManager.instance.unlockProModePanel.GetComponent<UnlockProModePanel>().UnlockProModeOnWatchingAd();
                break;

            case AdMob.REWARD_TYPE.FREE_REVIVE:
                DotsManager.instance.revivePanel.GetComponent<RevivePanel>().FreeReviveOnWatchingAd();
                break;

            case AdMob.REWARD_TYPE.BUY_SPRING_BAT:
                Debug.LogError("HandleRewardBasedVideoRewarded isThisForSpringBat");
                // Power-up counts also default to 0, so the first reward sets this to 1.
                // InGamePanel is looked up by name on every reward and must be active in the scene
                // for the on-screen count to refresh.
                PlayerPrefs.SetInt("POWER_UP_SPRING_BAT_COUNT", PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0) + 1);
                GameManager.instance.ShowGenericNotification("Power up 'Spring Bat' added", 2.0f);
                GameObject.Find("InGamePanel").GetComponent<InGamePanel>().UpdatePowerUpsCountOnScreen();
                GoogleAnalyticsV4.instance.LogEvent("PowerUpBagged", "SpringBat", string.Empty, 0);
                break;

            case AdMob.REWARD_TYPE.BUY_NO_WICKET:
                PlayerPrefs.SetInt("POWER_UP_NO_WICKET_COUNT", PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0) + 1);
                GameManager.instance.ShowGenericNotification("Power up 'No Wicket' added", 2.0f);
                GameObject.Find("InGamePanel").GetComponent<InGamePanel>().UpdatePowerUpsCountOnScreen();
                GoogleAnalyticsV4.instance.LogEvent("PowerUpBagged", "NoWicket", string.Empty, 0);
                break;

            case AdMob.REWARD_TYPE.BUY_2X:
                PlayerPrefs.SetInt("POWER_UP_2X_COUNT", PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0) + 1);
                GameManager.instance.ShowGenericNotification("Power up '2X Multiplier' added", 2.0f);
                GameObject.Find("InGamePanel").GetComponent<InGamePanel>().UpdatePowerUpsCountOnScreen();
                GoogleAnalyticsV4.instance.LogEvent("PowerUpBagged", "2XMultiplier", string.Empty, 0);
                break;

            case AdMob.REWARD_TYPE.SKIP_CHALLENGE:
                isThisForSkipChallenge = false;
                // The flag is raised before ConfigureChallenge runs, so that the challenge screen
                // sets up a new challenge.
                ChallengeManager.instance.shouldUpdateChallenge = true;
                GameObject.Find("ChallengeScreenPanel").GetComponent<ChallengeScreenPanel>().ConfigureChallenge();
                GameManager.instance.ShowGenericNotification("Challenge updated", 2.0f);
                GoogleAnalyticsV4.instance.LogEvent("ChallengeSkipOptions", "SkippedByWatchingVideo", string.Empty, 0);
                break;

            case AdMob.REWARD_TYPE.SKIP_MISSION:
                isThisForSkipMission = false;
                // MissionScreenPanel is found by name and must be active when the reward arrives.
                GameObject.Find("MissionScreenPanel").GetComponent<MissionScreenPanel>().UpdateMission();
                break;

            case AdMob.REWARD_TYPE.NON_REWARDED_VIDEO_AD:
                isThisNonRewardedVideoAd = false;
                //Do nothing
                break;

            case AdMob.REWARD_TYPE.EXIT_AD:
                // The exit coroutine runs on this persistent object, so it keeps running across
                // scene changes.
                StartCoroutine(MainMenu.instance.ExitGameAfterAd());
                break;

            case AdMob.REWARD_TYPE.FREE_WICKET:
                DotsManager.instance.getOneFreeWicketPanel.GetComponent<GetOneFreeWicketPanel>().FreeWicketOnWatchingAd();
                break;

            case AdMob.REWARD_TYPE.CASH:
                string type = args.Type;
                double amount = args.Amount;
                // Credits a fixed 500 cash whatever the ad reports, so a total of 1200 becomes
                // 1700.
                GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + 500);
                GameManager.instance.ShowGenericNotification((500).ToString() + " cash credited", 2.0f);
                break;
        }
    }

    /// <summary>
    /// Leaving the app needs no action here.
    /// </summary>
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    #endregion
}
