/*
 * Keeps the current game's runs, balls played, fours and sixes, and writes them to the text fields
 * of the active mode. Endless and Multiplayer share one set of fields, while Missions and
 * Challenges each have their own. ScoreBoard calls UpdateLevelRuns for each scoring hit,
 * UpdateOversOnScoreboard refreshes the overs line and ends a challenge when its balls run out,
 * and Reset clears everything for a new game. ShowApplauseAnimations runs the crowd effects for
 * fours and sixes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager instance = null;

    public Text Endless_levelRunsText;
    public Text Endless_oversNumberText;
    public Text Endless_foursNumberText;
    public Text Endless_sixesNumberText;

    public Text Missions_levelRunsText;
    public Text Missions_oversNumberText;
    public Text Missions_foursNumberText;
    public Text Missions_sixesNumberText;
    public Slider missionProgressSlider;
    public Slider challengeProgressSlider;
    public Text missionTextOnScoreBoard;

    public Text Challenge_myTeamTitleText;
    public Text Challenge_myTeamScoreText;
    public Text Challenge_opponentTeamTitleText;
    public Text Challenge_opponentTeamScoreText;
    public Text Challenge_ballsNumText;
    public Text Challenge_foursNumberText;
    public Text Challenge_sixesNumberText;
    
    [HideInInspector]
    public int numOfBallPlayedinSession;
    [HideInInspector]
    public int levelRuns;
    [HideInInspector]
    public float angle;
    [HideInInspector]
    public int crushedDot;
    [HideInInspector]
    public int numOfFours;
    [HideInInspector]
    public int numOfSixes;
    [HideInInspector]
    public int wicketsDownSinceChallengeStarted;

    public GameObject stadiumLight1;
    public GameObject stadiumLight2;

    public Image[] cameraFlashes;
    public Image[] applausePosters;

    void Awake()
    {
        instance = this;

        levelRuns = 0;
    }

    /// <summary>
    /// Also zeroes MissionManager's total time used. The challenge texts hold the placeholder
    /// "NULL" until UpdateOversOnScoreboard fills them in. The balls-played and wickets counts are
    /// not touched here.
    /// </summary>
    public void Reset()
    {
        numOfFours = 0;
        numOfSixes = 0;
        MissionManager.instance.totalTimeUsed = 0;

        levelRuns = 0;
        Endless_levelRunsText.text = levelRuns.ToString();
        Endless_oversNumberText.text = "0";
        Endless_foursNumberText.text = "0";
        Endless_sixesNumberText.text = "0";

        Missions_levelRunsText.text = levelRuns.ToString();
        Missions_oversNumberText.text = "0";
        Missions_foursNumberText.text = "0";
        Missions_sixesNumberText.text = "0";

        Challenge_myTeamTitleText.text = "NULL";
        Challenge_myTeamScoreText.text = "NULL";
        Challenge_opponentTeamTitleText.text = "NULL";
        Challenge_opponentTeamScoreText.text = "NULL";
        Challenge_ballsNumText.text = "NULL";
        Challenge_foursNumberText.text = "0";
        Challenge_sixesNumberText.text = "0";

        challengeProgressSlider.value = 0;
    }

    public void UpdateOversOnScoreboard()
    {
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS
            || GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            // Uses cricket notation: 14 balls gives 14 / 6 = 2 and 14 % 6 = 2, shown as "2.2",
            // while 12 balls shows as "2".
            int numOfOvers = numOfBallPlayedinSession / 6;
            int numOfBalls = numOfBallPlayedinSession % 6;
            if (numOfBalls == 0)
                Endless_oversNumberText.text = numOfOvers.ToString();
            else
                Endless_oversNumberText.text = numOfOvers.ToString() + "." + numOfBalls.ToString();
        }

        else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
        {
            int numOfOvers = numOfBallPlayedinSession / 6;
            int numOfBalls = numOfBallPlayedinSession % 6;
            if (numOfBalls == 0)
                Missions_oversNumberText.text = numOfOvers.ToString();
            else
                Missions_oversNumberText.text = numOfOvers.ToString() + "." + numOfBalls.ToString();


            // The mission line is rebuilt on every update, so it changes to "Mission Completed" as
            // soon as the flag is set.
            if (!MissionManager.instance.isActiveMissionCompleted)
            {
                missionTextOnScoreBoard.text = "Mission: " + MissionManager.instance.activeMission.GetMissionDescription();
            }
            else
            {
                missionTextOnScoreBoard.text = "Mission Completed: " + MissionManager.instance.activeMission.GetMissionDescription();
            }

        }

        else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
        {
            Challenge_myTeamTitleText.text = ChallengeManager.instance.GetTeamName(TeamSelectionManager.instance.currentTeam);
            Challenge_opponentTeamTitleText.text = ChallengeManager.instance.GetTeamName(ChallengeManager.instance.opponentTeam);

            // Shows balls remaining; the game ends when it reaches 0.
            Challenge_ballsNumText.text = (ChallengeManager.instance.currentChallengeBalls - numOfBallPlayedinSession).ToString();

            // Shows "runs/wickets", adding this session to the base values: a base of 120/3 plus
            // 15 runs and 1 wicket shows "135/4".
            Challenge_myTeamScoreText.text = (ChallengeScreenPanel.instance.baseRunsByCurrentTeam + levelRuns) + "/" + (ChallengeScreenPanel.instance.baseWicketsByCurrentTeam + wicketsDownSinceChallengeStarted);
            Challenge_opponentTeamScoreText.text = ChallengeScreenPanel.instance.team2ScoreText.text;

            // Shows the fraction of the target scored: 30 runs of 60 gives 0.5. Slider clamps the
            // value to its range.
            challengeProgressSlider.value = (float)levelRuns / (float)ChallengeManager.instance.currentChallengeRuns;

			// Game over once the last ball has been played, unless the challenge is already done.
			if(numOfBallPlayedinSession >= ChallengeManager.instance.currentChallengeBalls){
				if(!ChallengeManager.instance.isChallengeDone){
					ChallengeManager.instance.isChallengeDone = false;
					DotsManager.instance.GameOver();
				}
			}
        }
    }

    /// <summary>
    /// Runs ten off/on cycles of 0.2 seconds each, about 2 seconds in all, and leaves both lights
    /// on.
    /// </summary>
    private IEnumerator AnimateStadiumLights()
    {
        int count = 0;
        while (count < 10)
        {
            stadiumLight1.SetActive(false);
            stadiumLight2.SetActive(false);
            yield return new WaitForSeconds(0.1f);
            stadiumLight1.SetActive(true);
            stadiumLight2.SetActive(true);
            yield return new WaitForSeconds(0.1f);

            count++;
        }
    }

    /// <summary>
    /// Turns on every flash and poster; nothing in this class turns them off.
    /// </summary>
    private void ShowCameraFlashesAndPosters()
    {
        for (int i = 0; i < cameraFlashes.Length; i++)
        {
            cameraFlashes[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < applausePosters.Length; i++)
        {
            applausePosters[i].gameObject.SetActive(true);
        }
    }

    public void ShowApplauseAnimations()
    {
        ShowCameraFlashesAndPosters();

        // Stopped by name, so an earlier blink that is still running ends before the new one.
        StopCoroutine("AnimateStadiumLights");
        StartCoroutine("AnimateStadiumLights");
    }

    public void UpdateLevelRuns(int runs)
    {
        // A clean-bowled ball returns before anything else, so it adds no runs, leaves the texts
        // unchanged and skips TotalRuns.
        if (BallManager.instance.currentBallLeft.cleanBold)
        {
            return;
        }

        levelRuns += runs;

        // While chasing a score, shows the runs still needed; without Google Play Games (or with no
        // rival loaded) the chase ends once it is beaten.
        if (GameManager.instance.chaseObject.activeSelf)
        {
            // With a chase score of 50 and 42 runs, the text shows "8". The test is strict, so 50
            // runs shows "0" with the chase still on, and 51 runs ends the chase.
            if (!MultiplayerManager.instance.IsGPGSReadyToUse() || GameManager.instance.GPGSusers.Count == 0)
            {
                if (GameManager.instance.scoreToBeChased < levelRuns)
                {
                    GameManager.instance.scoreToBeChasedText.text = "0";
                    GameManager.instance.chaseObject.SetActive(false);
                    GameManager.instance.ShowGenericNotification("You beat your own highscore", 2.0f);
                }
                else
                {
                    GameManager.instance.scoreToBeChasedText.text = (GameManager.instance.scoreToBeChased - levelRuns).ToString();
                }
            }
            else
            {
                if (GameManager.instance.scoreToBeChased < levelRuns)
                {
                    GameManager.instance.UpdateChaseObject();
                }
                else
                {
                    GameManager.instance.scoreToBeChasedText.text = (GameManager.instance.scoreToBeChased - levelRuns).ToString();
                }
            }
        }

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            Endless_foursNumberText.text = numOfFours.ToString();
            Endless_sixesNumberText.text = numOfSixes.ToString();

            Endless_levelRunsText.text = levelRuns.ToString();
        }
        else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS)
        {
            Endless_foursNumberText.text = numOfFours.ToString();
            Endless_sixesNumberText.text = numOfSixes.ToString();

            Endless_levelRunsText.text = levelRuns.ToString();

			// The endless best is saved during play, each time the current runs pass it.
			if(levelRuns > PlayerPrefs.GetInt("EndlessModeBestRuns", 0)){
				PlayerPrefs.SetInt("EndlessModeBestRuns", levelRuns);
			}
        }
        else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
        {
            Missions_foursNumberText.text = numOfFours.ToString();
            Missions_sixesNumberText.text = numOfSixes.ToString();

            Missions_levelRunsText.text = levelRuns.ToString();
        }
        else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
        {
            Challenge_foursNumberText.text = numOfFours.ToString();
            Challenge_sixesNumberText.text = numOfSixes.ToString();
        }

		// Adds the runs passed in, including any multiplier, across all modes. RevivePanel reads
		// this total for its share message.
		PlayerPrefs.SetInt("TotalRuns", PlayerPrefs.GetInt("TotalRuns", 0)+runs);
    }
}
