/*
 * Persistent singleton that gathers the app's shared services: Facebook sharing and invites, Play
 * Games leaderboards and achievements, pacing of interstitial ads, local Android notifications,
 * and values kept in PlayerPrefs such as cash and ad removal. Awake publishes the static instance,
 * keeps the object across scene loads and starts a download of a remote XML file; its values are
 * cached in PlayerPrefs and its image links are fetched into textures. Start initialises Facebook,
 * begins a loop that caches ads every 10 seconds, and replaces any scheduled notifications. Update
 * grows a timer that ShowInterstitial uses to keep unforced ads at least 30 seconds apart. Other
 * managers are reached through their static instances, so they must exist before these methods
 * run.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using System;
using Facebook.Unity;
using System.Collections.Generic;
using System.Xml;

public class GeneralManager : MonoBehaviour
{

    /// <summary>
    /// Records which ad is on screen. ShowNextStateAfterAd reads it to decide what follows the ad,
    /// and only LAUNCH_AD and EXIT_AD lead anywhere.
    /// </summary>
    public enum AD_PLACEMENT
    {
        LAUNCH_AD, GAMEOVER_AD, PAUSEMENU_AD, EXIT_AD, NONE
    }

    public enum GameMode
    {
        GAMEMODE_ENDLESS, GAMEMODE_MISSIONS, GAMEMODE_CHALLENGES, GAMEMODE_MULTIPLAYER, NONE
    }

    /// <summary>
    /// Images for ShareOnFacebook. Plain shares pick ICON_1 or ICON_2 at random, and shares from a
    /// mission, challenge or multiplayer result use the matching completion image.
    /// </summary>
    public const string ICON_1 = "https://cdn.example/icons/CricketChallenge1024x500.jpg";
    public const string ICON_2 = "https://cdn.example/icons/CricketChallenge1024.png";
    public const string MISSION_COMPLETION_ICON = "https://cdn.example/icons/CricketMissionCompleted.png";
    public const string CHALLENGE_COMPLETION_ICON = "https://cdn.example/icons/CricketChallengeCompleted.png";
    public const string MULTIPLAYER_COMPLETION_ICON = "https://cdn.example/icons/MultiplayerResult.png";

    /// <summary>
    /// Set in Awake, and other scripts reach this manager only through it, so any call made before
    /// Awake runs finds it null.
    /// </summary>
    public static GeneralManager instance;
    /// <summary>
    /// Remote settings file fetched by LoadXML.
    /// </summary>
    private const string XML_PATH = "https://cdn.example/xmls/CricketChallenge_Android.xml";
	[HideInInspector]
	public const string ANDROID_ID = "com.zenlato.CricketChallenge";

    //GPGS ACHIEVEMENTS AND LEADERBOARDS
    private const string ACHIEVEMENT_FIRST_FIFTY = "YOUR_ACHIEVEMENT_FIRST_FIFTY_ID";
    private const string ACHIEVEMENT_FIRST_CENTURY = "YOUR_ACHIEVEMENT_FIRST_CENTURY_ID";
    private const string ACHIEVEMENT_FIRST_DOUBLE_CENTURY = "YOUR_ACHIEVEMENT_FIRST_DOUBLE_CENTURY_ID";
    private const string ACHIEVEMENT_NEWBIE_CHALLENGER = "YOUR_ACHIEVEMENT_NEWBIE_CHALLENGER_ID";
    private const string ACHIEVEMENT_NEWBIE_ONMISSION = "YOUR_ACHIEVEMENT_NEWBIE_ONMISSION_ID";
    //GPGS ACHIEVEMENTS AND LEADERBOARDS
    public const string LEADERBOARD_MAX_RUNS_IN_ENDLESSMODE = "YOUR_LEADERBOARD_MAX_RUNS_IN_ENDLESSMODE_ID";
    private const string LEADERBOARD_TOTAL_SCORE = "YOUR_LEADERBOARD_TOTAL_SCORE_ID";
    private const string LEADERBOARD_TOTAL_SIXES = "YOUR_LEADERBOARD_TOTAL_SIXES_ID";
    private const string LEADERBOARD_TOTAL_FOURS = "YOUR_LEADERBOARD_TOTAL_FOURS_ID";
    private const string LEADERBOARD_TOTAL_RUNS = "YOUR_LEADERBOARD_TOTAL_RUNS_ID";
    private const string LEADERBOARD_MISSIONS_COMPLETED = "YOUR_LEADERBOARD_MISSIONS_COMPLETED_ID";
    private const string LEADERBOARD_CHALLENGES_COMPLETED = "YOUR_LEADERBOARD_CHALLENGES_COMPLETED_ID";

    //SCREENSHOT
    public Texture2D scrTexture;
    public static string screenshotFilename = "someScreenshot.png";

    public const string BUNLDE_VERSION = "1.0.0";
    public const string FB_APP_ID = "YOUR_FACEBOOK_APP_ID";
    public const string IOS_ID = "YOUR_IOS_APP_ID";

    public const string GOOGLE_PLAY_APP_URL = "https://www.facebook.com/appcenter/YOUR_FACEBOOK_APP_ID";
    public const string IOS_APP_URL = "http://itunes.apple.com/app/idYOUR_IOS_APP_ID";


    public bool isTwitterSharePending;
    public bool isTwitterPhotoPostPending;
    public bool isQuitting = false;
    [HideInInspector]
    public bool isOneGameOver = false;

    /// <summary>
    /// ShowNextStateAfterAd resets this to NONE after acting on it.
    /// </summary>
    public AD_PLACEMENT adPlacement;
    [HideInInspector]
    public GameMode currentGameMode = GameMode.NONE;

    public Image bottomLeftCorner;
    public Image topRightCorner;

    /// <summary>
    /// Seconds since the last interstitial. Update adds to it and ShowInterstitial sets it back to
    /// zero whenever it shows or falls back to an ad.
    /// </summary>
    public float lastAdTime;

    public Texture2D textureForIcon; // texture to be received through website
    public Texture2D myAdDownloadedImage; // texture to be downlaoded and shown in my ad

    /// <summary>
    /// Stopping by a fresh IEnumerator does not stop an exit coroutine already running, so each
    /// call starts another one.
    /// </summary>
    public void ExitGame()
    {
        StopCoroutine(ExitGameNow());
        StartCoroutine(ExitGameNow());
    }

    /// <summary>
    /// Start calls this before ScheduleLocalNotifcations, so each launch drops earlier
    /// notifications before scheduling a new set.
    /// </summary>
    public void CancelAllNotifications()
    {
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }

    /// <summary>
    /// When several flags are true, the first in the order mission, challenge, multiplayer picks
    /// the image. HandleResult receives the outcome.
    /// </summary>
    public void ShareOnFacebook(string message, bool isThisFromMission = false, bool isThisFromChallenges = false, bool isThisFromMultiplayer = false)
    {
        GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", "Initiated", string.Empty, 0);

        string iconToBeUsed = ICON_1;
        if (isThisFromMission == false && isThisFromChallenges == false && isThisFromMultiplayer == false)
        {
            // The int overload returns 1 to 999, stored here as a float. Values 1–499 pick ICON_1
            // and 500–999 pick ICON_2, so ICON_2 comes up 500 times in 999.
            float rand = UnityEngine.Random.Range(1, 1000);
            if (rand < 500)
            {
                iconToBeUsed = ICON_1;
            }
            else
            {
                iconToBeUsed = ICON_2;
            }
        }
        else if (isThisFromMission == true)
        {
            iconToBeUsed = MISSION_COMPLETION_ICON;
        }
        else if (isThisFromChallenges == true)
        {
            iconToBeUsed = CHALLENGE_COMPLETION_ICON;
        }
        else if (isThisFromMultiplayer == true)
        {
            iconToBeUsed = MULTIPLAYER_COMPLETION_ICON;
        }

        // The link is the FB_STORY_CLICK_LINK value cached by LoadXML, with the store page as the
        // default until an XML has been loaded. new Uri throws if the stored text is not an
        // absolute URI.
        string appLinkToPost = PlayerPrefs.GetString("FB_STORY_CLICK_LINK", "https://play.google.com/store/apps/details?id=com.zenlato.CricketChallenge");
        FB.ShareLink(
            new System.Uri(appLinkToPost),
            message,
            "'Cricket Challenge T20 - Multiplayer' - Get it on iOS and Google play",
            new System.Uri(iconToBeUsed),
            HandleResult);
    }

    /// <summary>
    /// Shared callback for ShareLink and AppRequest. It only logs analytics, so an error result
    /// passes through with no action.
    /// </summary>
    protected void HandleResult(IResult result)
    {
        if (result == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(result.Error))
        {
        }
        else if (result.Cancelled)
        {
            GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", "Cancelled", string.Empty, 0);
        }
        else if (!string.IsNullOrEmpty(result.RawResult))
        {
            // "to" holds the recipient ids separated by commas, so "11,22,33" splits into 3 and
            // logs 3 invites.
            if (result.ResultDictionary.ContainsKey("to"))
            {
                int invitesSent = (result.ResultDictionary["to"].ToString().Split(','))
                    .Length;
                GoogleAnalyticsV4.instance.LogEvent("FacebookInvitesSent", invitesSent.ToString(), string.Empty, 0);
            }

            // The value is compared lower-cased, so both "True" and "true" count as a successful
            // post.
            if (result.ResultDictionary.ContainsKey("posted") && result.ResultDictionary["posted"].ToString().ToLower().Equals("true"))
            {
                GoogleAnalyticsV4.instance.LogEvent("ShareOnFacebook", "Success", string.Empty, 0);
            }
        }
        else
        {
        }
    }

    /// <summary>
    /// Reachability only says whether a carrier or local network route exists, not whether any
    /// server answers.
    /// </summary>
    public bool IsInternetConnectionAvailable()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Cash lives only in PlayerPrefs under TotalCash and reads as 0 when it was never set.
    /// SetTotalCash overwrites the value, so callers do the adding and subtracting themselves.
    /// </summary>
    public int GetTotalCash()
    {
        return PlayerPrefs.GetInt("TotalCash", 0);
    }

    public void SetTotalCash(int cash)
    {
        PlayerPrefs.SetInt("TotalCash", cash);
    }

    /// <summary>
    /// Each value goes to its Play Games leaderboard only when MultiplayerManager reports GPGS
    /// ready and the value is nonzero. Callbacks ignore the success flag, so a failed report is not
    /// retried.
    /// </summary>
    public void PostUpdatedScore()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse() == true)
        {
            if (ScoreManager.instance.levelRuns > 0)
            {
                Social.ReportScore((long)ScoreManager.instance.levelRuns, LEADERBOARD_MAX_RUNS_IN_ENDLESSMODE, (bool success) =>
                {
                    return;
                });
            }

            // TotalScore must be above zero, while the other totals only need to be nonzero, so a
            // negative total score is skipped but negative totals of other kinds would be sent.
            if (PlayerPrefs.GetInt("TotalScore", 0) > 0)
            {
                Social.ReportScore((long)PlayerPrefs.GetInt("TotalScore", 0), LEADERBOARD_TOTAL_SCORE, (bool success) =>
                {
                    return;
                });
            }
            if (PlayerPrefs.GetInt("TotalRuns", 0) != 0)
            {
                Social.ReportScore((long)PlayerPrefs.GetInt("TotalRuns", 0), LEADERBOARD_TOTAL_RUNS, (bool success) =>
                {
                    return;
                });
            }
            if (PlayerPrefs.GetInt("TotalFours", 0) != 0)
            {
                Social.ReportScore((long)PlayerPrefs.GetInt("TotalFours", 0), LEADERBOARD_TOTAL_FOURS, (bool success) =>
                {
                    return;
                });
            }
            if (PlayerPrefs.GetInt("TotalSixes", 0) != 0)
            {
                Social.ReportScore((long)PlayerPrefs.GetInt("TotalSixes", 0), LEADERBOARD_TOTAL_SIXES, (bool success) =>
                {
                    return;
                });
            }
            // Sends the current mission number as the missions-completed value.
            if (MissionManager.instance.GetCurrentMissionNumber() != 0)
            {
                Social.ReportScore((long)MissionManager.instance.GetCurrentMissionNumber(), LEADERBOARD_MISSIONS_COMPLETED, (bool success) =>
                {
                    return;
                });
            }
            if (PlayerPrefs.GetInt("ChallengeCompleteCounter", 0) != 0)
            {
                Social.ReportScore((long)PlayerPrefs.GetInt("ChallengeCompleteCounter", 0), LEADERBOARD_CHALLENGES_COMPLETED, (bool success) =>
                {
                    return;
                });
            }
        }
    }

    /// <summary>
    /// Sends the same mission number to a separate leaderboard, and sends it even when it is zero.
    /// </summary>
    public void PostCompletedMissionsCount()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse() == true)
        {
            Social.ReportScore((long)MissionManager.instance.GetCurrentMissionNumber(), "YOUR_LEADERBOARD_MISSIONS_COUNT_ID", (bool success) =>
            {
                return;
            });
        }
    }

    /// <summary>
    /// Sends even when the stored total is zero.
    /// </summary>
    public void PostUpdatedPerfectHits()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse() == true)
        {
            Social.ReportScore((long)PlayerPrefs.GetInt("PERFECT_HITS_TOTAL", 0), "YOUR_LEADERBOARD_PERFECT_HITS_ID", (bool success) =>
            {
                return;
            });
        }
    }

    /// <summary>
    /// Unlocks achievements by reporting 100 percent progress. The run ranges do not overlap, so
    /// one call unlocks at most one run achievement: 150 runs reports only the century, and 250
    /// reports only the double century.
    /// </summary>
    public void UpdateAchievements()
    {
        if (MultiplayerManager.instance.IsGPGSReadyToUse() == false)
        {
            return;
        }
        if (ScoreManager.instance.levelRuns >= 50 && ScoreManager.instance.levelRuns < 100)
        {
            PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_FIRST_FIFTY, 100.0f, (bool success) =>
            {
                return;
            });
        }
        if (ScoreManager.instance.levelRuns >= 100 && ScoreManager.instance.levelRuns < 200)
        {
            PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_FIRST_CENTURY, 100.0f, (bool success) =>
            {
                return;
            });
        }
        if (ScoreManager.instance.levelRuns >= 200)
        {
            PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_FIRST_DOUBLE_CENTURY, 100.0f, (bool success) =>
            {
                return;
            });
        }
        // The mission and challenge achievements depend on flags owned by MissionManager and
        // ChallengeManager, read at the moment of the call.
        if (MissionManager.instance.isActiveMissionCompleted == true)
        {
            PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_NEWBIE_ONMISSION, 100.0f, (bool success) =>
            {
                return;
            });
        }
        if (ChallengeManager.instance.isChallengeDone == true)
        {
            PlayGamesPlatform.Instance.ReportProgress(ACHIEVEMENT_NEWBIE_CHALLENGER, 100.0f, (bool success) =>
            {
                return;
            });
        }
    }

    /// <summary>
    /// Resets the placement to NONE after acting on it, so a second call does nothing.
    /// </summary>
    public void ShowNextStateAfterAd()
    {
        switch (adPlacement)
        {
            case AD_PLACEMENT.LAUNCH_AD:
                Application.LoadLevel("MainScene");
                break;
            // MainMenu's coroutine finishes the exit, so MainMenu.instance must exist at this
            // point.
            case AD_PLACEMENT.EXIT_AD:
                StartCoroutine(MainMenu.instance.ExitGameAfterAd());
                break;
        }

        adPlacement = AD_PLACEMENT.NONE;
    }

    /// <summary>
    /// Waits two seconds and then quits. Application.Quit does nothing in the editor.
    /// </summary>
    private IEnumerator ExitGameNow()
    {
        Debug.Log("ExitGameNow");
        yield return new WaitForSeconds(2.0f);
        Application.Quit();
    }

    /// <summary>
    /// Any nonzero stored value counts as removed. SetIsAdsRemoved writes only 1 or 0.
    /// </summary>
    public bool GetIsAdsRemoved()
    {
        if (PlayerPrefs.GetInt("IsAdsRemoved", 0) == 0)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void SetIsAdsRemoved(bool isAdsRemoved)
    {
        if (isAdsRemoved == true)
        {
            PlayerPrefs.SetInt("IsAdsRemoved", 1);
        }
        else
        {
            PlayerPrefs.SetInt("IsAdsRemoved", 0);
        }
    }

    /// <summary>
    /// The market scheme opens the store app directly rather than a browser page.
    /// </summary>
    public void RateUsNow()
    {
        Application.OpenURL("market://details?id=com.zenlato.CricketChallenge");
    }

    /// <summary>
    /// DontDestroyOnLoad keeps this object and its running coroutines alive across scene loads. The
    /// XML download starts here, so it is already under way when Start runs.
    /// </summary>
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this);

        StartCoroutine(LoadXML());
    }

    /// <summary>
    /// Sends a Facebook app request with no filters or recipient limit, and HandleResult receives
    /// the outcome.
    /// </summary>
    public void Invite()
    {
        FB.AppRequest(
                message: "Come join and play with me.",
                filters: null,
                excludeIds: null,
                maxRecipients: null,
                data: string.Empty,
                title: string.Empty,
                callback: HandleResult
            );
        SoundManager.instance.PlayButtonClickSFX();
    }

    private void OnInitComplete()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {

    }

    /// <summary>
    /// Facebook is initialised first, then the ad-caching loop starts, then old notifications are
    /// cancelled before new ones are scheduled.
    /// </summary>
    void Start()
    {
        FB.Init(OnInitComplete, OnHideUnity);
        StartCoroutine(CacheInterstitialAds());
        CancelAllNotifications();
        ScheduleLocalNotifcations();
    }

    /// <summary>
    /// Schedules 41 notifications. The first is 3–19 minutes out and the second at 2 hours. Then
    /// one is scheduled per day for days 1 to 39, each shifted by −20 to +19 minutes; for i = 3 the
    /// delay is 4320 minutes plus that shift. Each has a random id and a random title and message.
    /// </summary>
    public void ScheduleLocalNotifcations()
    {
        Assets.SimpleAndroidNotifications.NotificationParams np;

        //1ST
        np = new Assets.SimpleAndroidNotifications.NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromMinutes(UnityEngine.Random.Range(3, 20)),
            Title = GetTitle(),
            Message = GetMessage(),
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };
        Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(np);

        //2ND
        np = new Assets.SimpleAndroidNotifications.NotificationParams
        {
            Id = UnityEngine.Random.Range(0, int.MaxValue),
            Delay = TimeSpan.FromMinutes(2 * 60),
            Title = GetTitle(),
            Message = GetMessage(),
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Bell,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon"
        };
        Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(np);

        //REST
        for (int i = 1; i < 40; i++)
        {
            np = new Assets.SimpleAndroidNotifications.NotificationParams
            {
                Id = UnityEngine.Random.Range(0, int.MaxValue),
                Delay = TimeSpan.FromMinutes((i * 1440) + UnityEngine.Random.Range(-20, 20)),
                Title = GetTitle(),
                Message = GetMessage(),
                Ticker = "Ticker",
                Sound = true,
                Vibrate = true,
                Light = true,
                SmallIcon = Assets.SimpleAndroidNotifications.NotificationIcon.Bell,
                SmallIconColor = new Color(0, 0.5f, 0),
                LargeIcon = "app_icon"
            };
            Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(np);
        }
    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so rolls run 0 to 12. A roll of 3 has no
    /// case and returns the default line.
    /// </summary>
    private string GetTitle()
    {
        switch (UnityEngine.Random.Range(0, 13))
        {
            case 0:
                return "Batsman is fully energised, lets hit sixes";
            case 1:
                return "Get ready for Cricket Challenge Multiplayer";
            case 2:
                return "Challenges are waiting for you..";
            case 4:
                return "Get back to Missions";
            case 5:
                return "Face challenges to earn cash";
            case 6:
                return "Play multiplayer Cricket.";
            case 7:
                return "Play multiplayer with Friends.";
            case 8:
                return "Friends are waiting...";
            case 9:
                return "Earn PowerUps and hit sixes";
            case 10:
                return "Get Spring Bat and hit shots";
            case 11:
                return "Play Pro mode and earn more cash";
            case 12:
                return "Invite friends and beat them";
            case 13:
            default:
                return "Challenge your friends and play against them";
        }
    }

    /// <summary>
    /// Rolls run 0 to 6, and each value has its own line.
    /// </summary>
    private string GetMessage()
    {
        // Case 0 and default share the same message.
        switch (UnityEngine.Random.Range(0, 7))
        {
            case 0:
            default:
                return "Cricket-T20";
            case 1:
                return "Cricket Challenge Multiplayer";
            case 2:
                return "Cricket Fever";
            case 3:
                return "Batting Fever";
            case 4:
                return "Cricket T20 - Multiplayer";
            case 5:
                return "Multiplayer Cricket";
            case 6:
                return "20-20 Cricket";
        }
    }
    /// <summary>
    /// Every 10 seconds asks AdMob to cache an interstitial. There is no exit condition, and the
    /// object survives scene loads, so the loop runs for the whole session.
    /// </summary>
    private IEnumerator CacheInterstitialAds()
    {
        while (true)
        {
            yield return new WaitForSeconds(10.0f);
            AdMob.instance.CacheInterstitial();
        }
    }

    /// <summary>
    /// Stores the value under its own PlayerPrefs key. Nothing in this class reads these keys back.
    /// </summary>
    public static void Set_MyAds(int val)
    {
        PlayerPrefs.SetInt("MyAds", val);
    }
    public static void Set_LetangAds(int val)
    {
        PlayerPrefs.SetInt("LetangAds", val);
    }

    /// <summary>
    /// True when either the custom ad or the AdMob interstitial is ready.
    /// </summary>
    public bool IsInterstitialAdLoaded()
    {
        return (MyCustomAdManager.instance.IsMyAdReady() == true || AdMob.instance.IsLoaded());
    }

    /// <summary>
    /// Time.deltaTime is scaled, so while Time.timeScale is 0 the timer does not advance.
    /// </summary>
    void Update()
    {
        lastAdTime += Time.deltaTime;
    }

    /// <summary>
    /// Ad removal blocks every interstitial, including forced ones.
    /// </summary>
    public void ShowInterstitial(bool isForceFul = false)
    {
        if (GetIsAdsRemoved() == true)
        {
            return;
        }
        // With the timer at 31 an ad shows and the timer resets. At 12 nothing happens unless
        // isForceFul is true.
        if (lastAdTime > 30.0f || isForceFul == true)
        {
            if (AdMob.instance.IsLoaded() == true)
            {
                AdMob.instance.ShowInterstitial();
                lastAdTime = 0.0f;
            }
            else
            {
                // Falls back to the custom ad when AdMob has none loaded. The timer resets whether
                // or not that ad actually shows.
                MyCustomAdManager.instance.ShowMyAd();
                lastAdTime = 0.0f;
            }
        }

    }

    /// <summary>
    /// Fetches the remote XML, caches its known nodes in PlayerPrefs, then downloads the
    /// promoted-game icon and the custom ad image into textures.
    /// </summary>
    private IEnumerator LoadXML()
    {
        // The request starts here, so the three-second wait overlaps the download.
        WWW www = new WWW(XML_PATH);
        yield return new WaitForSeconds(3.0f);
        Debug.Log("b4 www:https://cdn.example/xmls/CricketChallenge_Android.xml");
        yield return www;
        Debug.Log("afrter www");
        if (www.error == null)
        {
            Debug.Log("Loaded following XML " + www.data);
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities named in
            // the downloaded text.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.data);
            XmlNode rootNode = xmlDoc.SelectSingleNode("Data");

            // Each node is optional. A missing node leaves any value cached in an earlier session
            // in place.
            if (rootNode.SelectSingleNode("MyAdImageLink") != null)
            {
                PlayerPrefs.SetString("MyAdImageLink", rootNode.SelectSingleNode("MyAdImageLink").InnerText);
            }
            if (rootNode.SelectSingleNode("MyAdNavigateLink") != null)
            {
                PlayerPrefs.SetString("MyAdNavigateLink", rootNode.SelectSingleNode("MyAdNavigateLink").InnerText);
            }
            if (rootNode.SelectSingleNode("LinkOfGameToPromote") != null)
            {
                PlayerPrefs.SetString("LinkOfGameToPromote", rootNode.SelectSingleNode("LinkOfGameToPromote").InnerText);
            }
            if (rootNode.SelectSingleNode("IconOfGameToPromote") != null)
            {
                PlayerPrefs.SetString("IconOfGameToPromote", rootNode.SelectSingleNode("IconOfGameToPromote").InnerText);
            }
            if (rootNode.SelectSingleNode("FB_STORY_CLICK_LINK") != null)
            {
                PlayerPrefs.SetString("FB_STORY_CLICK_LINK", rootNode.SelectSingleNode("FB_STORY_CLICK_LINK").InnerText);
            }

            // HasKey is also true for links saved in earlier sessions, so images download even
            // when this XML lacks those nodes. The two downloads run one after the other.
            if (PlayerPrefs.HasKey("IconOfGameToPromote") == true)
            {
                WWW wwwForIcon = new WWW(PlayerPrefs.GetString("IconOfGameToPromote"));
                yield return wwwForIcon;
                textureForIcon = wwwForIcon.texture;
                Debug.Log("Texture received");
            }
            if (PlayerPrefs.HasKey("MyAdImageLink") == true)
            {
                WWW myAdImage = new WWW(PlayerPrefs.GetString("MyAdImageLink"));
                yield return myAdImage;
                myAdDownloadedImage = myAdImage.texture;
                Debug.Log("Texture received");
            }
        }
        else
        {
            // On a failed download nothing is updated, so cached PlayerPrefs values and textures
            // stay as they were.
            Debug.Log("ERROR: " + www.error);
        }
    }
}
