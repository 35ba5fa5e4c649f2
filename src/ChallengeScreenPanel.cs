/*
 * Sets up and drives the challenge screen. Each time the panel is enabled, it picks a random
 * opponent other than the player's team and asks ChallengeManager for a challenge and its
 * description. It then shows both teams' flags, a generated scoreboard and the cash balance. The
 * flag Image fields serve as a sprite lookup table through GetTeamImageSprite. The player can pay
 * cash or watch a rewarded video to re-roll the challenge, or leave with Continue or Back; both of
 * these deactivate the panel, so OnEnable configures a fresh challenge on the next visit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeScreenPanel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until a panel has awoken; a later panel replaces an earlier
    /// one.
    /// </summary>
    public static ChallengeScreenPanel instance = null;

    public Text challengeDes;
    public GameObject gameModeSelectionPanel;
    public GameObject loadingPanel;

    public Image currentTeamImage1;
    public Image currentTeamImage2;

    public Image opponentTeam1Image;
    /// <summary>
    /// The flagTeam* Images act as a sprite source. GetTeamImageSprite and ConfigureChallenge read
    /// their sprite, so each must be assigned for its team's flag to appear.
    /// </summary>
    public Image flagTeamIndia;
    public Image flagTeamPakistan;
    public Image flagTeamAustralia;
    public Image flagTeamEngland;
    public Image flagTeamWestindies;
    public Image flagTeamSrilanka;
    public Image flagTeamBangladesh;
    public Image flagTeamNewzealand;
    public Image flagTeamSouthafrica;
    public Image flagTeamIreland;
    public Image flagTeamZimbabwe;
    public Image flagTeamOman;
    public Image flagTeamHongkong;
    public Image flagTeamAfghanistan;
    public Image flagTeamNetherlands;
    public Image flagTeamScotland;
    public Text team1ScoreText;
    public Text team2ScoreText;
    /// <summary>
    /// Opponent total set by ConfigureChallenge: the player's base runs plus
    /// ChallengeManager.currentChallengeRuns.
    /// </summary>
    [HideInInspector]
    public int runsByOpponentTeam = 0;
    [HideInInspector]
    public int baseRunsByCurrentTeam = 0;
    [HideInInspector]
    public int baseWicketsByCurrentTeam = 0;
    public GameObject indicator;
    public Text totalCashText;
    /// <summary>
    /// Frames counted since Update last refreshed the cash text.
    /// </summary>
    int counter = 0;
    void Awake()
    {
        instance = this;
    }
    void Start()
    {

    }

    /// <summary>
    /// Draws teams at random from the sixteen-entry list until one differs from
    /// TeamSelectionManager's currentTeam. It stores that team as ChallengeManager's opponentTeam
    /// and returns its flag sprite. At most one of sixteen entries can be rejected, so each draw
    /// succeeds with a probability of at least 15/16.
    /// </summary>
    public Sprite GetRandomOpponentteamSprite()
    {
        List<TeamSelectionManager.TEAM> teams = new List<TeamSelectionManager.TEAM>();
        teams.Add(TeamSelectionManager.TEAM.INDIA);
        teams.Add(TeamSelectionManager.TEAM.PAKISTAN);
        teams.Add(TeamSelectionManager.TEAM.AUSTRALIA);
        teams.Add(TeamSelectionManager.TEAM.ENGLAND);
        teams.Add(TeamSelectionManager.TEAM.WESTINDIES);
        teams.Add(TeamSelectionManager.TEAM.SRILANKA);
        teams.Add(TeamSelectionManager.TEAM.BANGLADESH);
        teams.Add(TeamSelectionManager.TEAM.NEWZEALAND);
        teams.Add(TeamSelectionManager.TEAM.SOUTHAFRICA);
        teams.Add(TeamSelectionManager.TEAM.IRELAND);
        teams.Add(TeamSelectionManager.TEAM.ZIMBABWE);
        teams.Add(TeamSelectionManager.TEAM.OMAN);
        teams.Add(TeamSelectionManager.TEAM.HONGKONG);
        teams.Add(TeamSelectionManager.TEAM.AFGHANISTAN);
        teams.Add(TeamSelectionManager.TEAM.NETHERLANDS);
        teams.Add(TeamSelectionManager.TEAM.SCOTLAND);

        while (true)
        {
            // The int overload of Random.Range excludes the upper bound, so ran is 1..9999. The
            // modulo maps it onto a list index: for example, 9999 % 16 = 15, which picks SCOTLAND.
            int ran = Random.Range(1, 10000);
            int index = ran % teams.Count;
            if (teams[index] != TeamSelectionManager.instance.currentTeam)
            {
                // The opponent is written to ChallengeManager before the sprite is returned, so it
                // is already set when ConfigureChallenge calls SetChallenge next.
                ChallengeManager.instance.opponentTeam = teams[index];
                return GetTeamImageSprite(ChallengeManager.instance.opponentTeam);
            }

        }
    }
    /// <summary>
    /// Only shows a rewarded video tagged SKIP_CHALLENGE; this method does not change the challenge
    /// itself. With no video loaded, it notifies the player and logs one of two events, depending
    /// on whether an internet connection is reported. The press event is logged on both paths.
    /// </summary>
    public void SkipChallengeByVideo()
    {
        if (AdMob.instance.IsRewardedVideoLoaded())
        {
            AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.SKIP_CHALLENGE);
            GoogleAnalyticsV4.instance.LogEvent("RewardedVideoShownPlacement", "SkipChallenge", "", 0);
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No video available, check internet connectiion", 2);
            if (GeneralManager.instance.IsInternetConnectionAvailable())
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetYes", "SkipChallenge", "", 0);
            }
            else
            {
                GoogleAnalyticsV4.instance.LogEvent("RewardedVideoNotAvailableAtPlacement_InternetNo", "SkipChallenge", "", 0);
            }
        }
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "SkipByVideoPressed", "", 0);
    }
    /// <summary>
    /// Maps a team to its flag Image's sprite through an if-chain. A team with no branch logs an
    /// error and returns null, and callers assign that null as the sprite.
    /// </summary>
    public Sprite GetTeamImageSprite(TeamSelectionManager.TEAM team)
    {
        if (team == TeamSelectionManager.TEAM.INDIA)
        {
            return flagTeamIndia.sprite;
        }
        else if (team == TeamSelectionManager.TEAM.PAKISTAN)
        {
            return flagTeamPakistan.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.AUSTRALIA)
        {
            return flagTeamAustralia.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.ENGLAND)
        {
            return flagTeamEngland.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.WESTINDIES)
        {
            return flagTeamWestindies.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.SRILANKA)
        {
            return flagTeamSrilanka.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.BANGLADESH)
        {
            return flagTeamBangladesh.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.SOUTHAFRICA)
        {
            return flagTeamSouthafrica.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.IRELAND)
        {
            return flagTeamIreland.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.ZIMBABWE)
        {
            return flagTeamZimbabwe.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.OMAN)
        {
            return flagTeamOman.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.HONGKONG)
        {
            return flagTeamHongkong.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.AFGHANISTAN)
        {
            return flagTeamAfghanistan.sprite;

        }
        else if (team == TeamSelectionManager.TEAM.NETHERLANDS)
        {
            return flagTeamNetherlands.sprite;
        }
        else if (team == TeamSelectionManager.TEAM.SCOTLAND)
        {
            return flagTeamScotland.sprite;
        }
        else if (team == TeamSelectionManager.TEAM.NEWZEALAND)
        {
            return flagTeamNewzealand.sprite;

        }
        Debug.LogError("teamNull:" + team);
        return null;
    }
    /// <summary>
    /// Rebuilds the whole challenge view; it is called from OnEnable and after a cash skip. The
    /// opponent is chosen and stored first, then SetChallenge runs. Only after that are the
    /// description, currentChallengeRuns and currentChallengeWickets read, so they reflect whatever
    /// SetChallenge set.
    /// </summary>
    public void ConfigureChallenge()
    {
        opponentTeam1Image.sprite = GetRandomOpponentteamSprite();
        ChallengeManager.instance.SetChallenge();
        challengeDes.text = ChallengeManager.instance.GetChallengeDes();
        // Puts the player's flag on both current-team images. A team outside this chain leaves the
        // previous sprites in place.
        if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.INDIA)
        {
            currentTeamImage1.sprite = flagTeamIndia.sprite;
            currentTeamImage2.sprite = flagTeamIndia.sprite;

        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.PAKISTAN)
        {
            currentTeamImage1.sprite = flagTeamPakistan.sprite;
            currentTeamImage2.sprite = flagTeamPakistan.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.AUSTRALIA)
        {
            currentTeamImage1.sprite = flagTeamAustralia.sprite;
            currentTeamImage2.sprite = flagTeamAustralia.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.ENGLAND)
        {
            currentTeamImage1.sprite = flagTeamEngland.sprite;
            currentTeamImage2.sprite = flagTeamEngland.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.WESTINDIES)
        {
            currentTeamImage1.sprite = flagTeamWestindies.sprite;
            currentTeamImage2.sprite = flagTeamWestindies.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.SRILANKA)
        {
            currentTeamImage1.sprite = flagTeamSrilanka.sprite;
            currentTeamImage2.sprite = flagTeamSrilanka.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.BANGLADESH)
        {
            currentTeamImage1.sprite = flagTeamBangladesh.sprite;
            currentTeamImage2.sprite = flagTeamBangladesh.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.NEWZEALAND)
        {
            currentTeamImage1.sprite = flagTeamNewzealand.sprite;
            currentTeamImage2.sprite = flagTeamNewzealand.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.SOUTHAFRICA)
        {
            currentTeamImage1.sprite = flagTeamSouthafrica.sprite;
            currentTeamImage2.sprite = flagTeamSouthafrica.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.IRELAND)
        {
            currentTeamImage1.sprite = flagTeamIreland.sprite;
            currentTeamImage2.sprite = flagTeamIreland.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.ZIMBABWE)
        {
            currentTeamImage1.sprite = flagTeamZimbabwe.sprite;
            currentTeamImage2.sprite = flagTeamZimbabwe.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.OMAN)
        {
            currentTeamImage1.sprite = flagTeamOman.sprite;
            currentTeamImage2.sprite = flagTeamOman.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.HONGKONG)
        {
            currentTeamImage1.sprite = flagTeamHongkong.sprite;
            currentTeamImage2.sprite = flagTeamHongkong.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.AFGHANISTAN)
        {
            currentTeamImage1.sprite = flagTeamAfghanistan.sprite;
            currentTeamImage2.sprite = flagTeamAfghanistan.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.NETHERLANDS)
        {
            currentTeamImage1.sprite = flagTeamNetherlands.sprite;
            currentTeamImage2.sprite = flagTeamNetherlands.sprite;
        }
        else if (TeamSelectionManager.instance.currentTeam == TeamSelectionManager.TEAM.SCOTLAND)
        {
            currentTeamImage1.sprite = flagTeamScotland.sprite;
            currentTeamImage2.sprite = flagTeamScotland.sprite;
        }
        // Random.Range(50, 150) yields 50..149. For example, a roll of 100 with
        // currentChallengeRuns 30 gives the opponent 130 and the player 100, so the player always
        // starts exactly the challenge runs behind.
        runsByOpponentTeam = Random.Range(50, 150) + ChallengeManager.instance.currentChallengeRuns;
        baseRunsByCurrentTeam = runsByOpponentTeam - ChallengeManager.instance.currentChallengeRuns;
        // For example, currentChallengeWickets 3 gives 7, shown with the runs as "100/7".
        baseWicketsByCurrentTeam = 10 - ChallengeManager.instance.currentChallengeWickets;
        team1ScoreText.text = baseRunsByCurrentTeam.ToString() + "/" + baseWicketsByCurrentTeam;
        // The opponent's wicket figure is a separate display-only roll of 5..9 and is not stored.
        team2ScoreText.text = runsByOpponentTeam.ToString() + "/" + Random.Range(5, 10).ToString();
    }
    void OnEnable()
    {
        // Runs on every activation, so each return to this panel draws a new opponent and
        // scoreboard.
        ConfigureChallenge();
        totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
    }

    // Update is called once per frame
    void Update()
    {
        // The cash text refreshes once every 21 frames: when counter reaches 21 it exceeds 20, so
        // the text updates and counter resets to 0.
        counter++;
        if (counter > 20)
        {
            totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
            counter = 0;
        }
        // The indicator follows rewarded-video availability every frame, independent of the
        // counter.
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
    /// Costs 500 cash; a balance of exactly 500 is enough and leaves 0. shouldUpdateChallenge is
    /// raised before ConfigureChallenge, so SetChallenge runs with it set.
    /// </summary>
    public void SkipChallengeByCash()
    {
        if (GeneralManager.instance.GetTotalCash() >= 500)
        {
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() - 500);
            ChallengeManager.instance.shouldUpdateChallenge = true;
            ConfigureChallenge();
            GoogleAnalyticsV4.instance.LogEvent("ChallengeSkipOptions", "SkippedByCash", "", 0);
            GameManager.instance.ShowGenericNotification("Challenge updated", 2);
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No enough cash", 2);
        }
        // Logged on every press, whether or not the skip happened.
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "SkipByCashPressed", "", 0);
    }
    /// <summary>
    /// Shows the loading panel and hides this one, leaving the challenge in ChallengeManager as
    /// configured.
    /// </summary>
    public void ChallengeScreenContinuePressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        Debug.Log("ChallengeScreenContinuePressed");
        loadingPanel.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "Continue", "", 0);
    }
    /// <summary>
    /// Returns to game mode selection; a new challenge is configured when this panel is enabled
    /// again.
    /// </summary>
    public void ChallengeScreenBackPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        Debug.Log("ChallengeScreenBackPressed");
        gameModeSelectionPanel.SetActive(true);
        gameObject.SetActive(false);
        GoogleAnalyticsV4.instance.LogEvent("ChallengeDisplayPanel", "Back", "", 0);
    }
}
