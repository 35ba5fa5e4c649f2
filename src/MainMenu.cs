/*
 * Drives the main menu and in-game panel flow: each button handler switches panels on or off, logs
 * an analytics event, plays a click sound and passes work to singleton managers such as
 * GameManager, SoundManager, InputManager and MultiplayerManager. The static instance is set in
 * Awake so other scripts can call these handlers. Google Play Games actions (achievements,
 * leaderboards, multiplayer, score loading) first ask MultiplayerManager whether the service is
 * ready, and otherwise start sign-in instead. Update turns each release of the Escape key into one
 * back action, chosen by a fixed priority over whichever panels are open.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Advertisements;
using System.Collections.Generic;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class MainMenu : MonoBehaviour
{
	public GameObject loadingPanel;
	public GameObject tutorialPanel;

	public GameObject gamePanel;
	public GameObject mainMenuPanel;
	public GameObject pauseMenuPanel;
	public GameObject popUpPanel;
	public GameObject fortunePanel;
	public GameObject getCashPanel;

	public GameObject exitMenuPanel;
	public GameObject quitScreen;
	public GameObject settingsPanel;
	public GameObject rateUsPopUpPanel;
	public GameObject teamSelectionPanel;

	public GameObject gameModePanel;
	public GameObject gameOverPanel;
	public GameObject gameOverPanelMissions;
	public GameObject gameOverPanelChallenges;
	public GameObject gameOverPanelMultiplayer;
	public GameObject revivePanel;
	public GameObject missionScreenPanel;
	public GameObject challengeScreenPanel;
	public GameObject betCashPanel;

	public GameObject dailyBonusPanel;

	/// <summary>
	/// Update reads only this image's enabled flag, to decide whether Escape should cancel the
	/// custom ad before any panel is touched.
	/// </summary>
	public UnityEngine.UI.Image myAdViewImage;
	public GameObject getOneFreeWicketPanel;
	public GameObject unlockProModePanel;

    [HideInInspector]
    public bool dontShowInterstitialAd;

    public GameObject betScreenPanel;
	
	/// <summary>
	/// Assigned in Awake with no check, so if two MainMenu objects exist, callers reach the one
	/// that woke last.
	/// </summary>
	public static MainMenu instance = null;

    void Awake()
    {
    	instance = this;
    }

    void OnEnable()
    {
    	// The null check covers enabling before BallManager's singleton has been set; otherwise
    	// the ball is reset each time the menu object is enabled.
    	if (BallManager.instance != null)
    	{
    		BallManager.instance.Reset();
    	}
    }

    void Start()
    {
    }

    public void ShowFortuneCookiesScreen()
    {
        fortunePanel.SetActive(true);
        GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "FortuneCookie", string.Empty, 0);
    }

    public void ShowDailyBonusScreen()
    {
        Debug.Log("ShowDailyBonusScreen");
        dailyBonusPanel.SetActive(true);
        GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "DailyBonus", string.Empty, 0);
    }

    /// <summary>
    /// Does nothing unless Google Play Games is ready. It asks for up to 100 public all-time scores
    /// centred on the player. The callback runs later, and an empty result leaves GameManager's
    /// existing list untouched.
    /// </summary>
    public void LoadScores()
    {
        if(MultiplayerManager.instance.IsGPGSReadyToUse())
	    {
	    	PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID", LeaderboardStart.PlayerCentered, 100,
            LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, (data) => {
                Debug.Log(System.String.Format("LoadUsersAndDisplay:" + data.Scores.Length));
		    	if (data.Scores.Length > 0)
		    	{
              		LoadUsersScores(data.Scores);
		    	}
	      	});
	    }
    }

	/// <summary>
	/// Replaces GameManager's score list with a fresh copy of the given scores. It then runs
	/// GameManager's LoadAllGPGSUser on this behaviour, so that coroutine stops if this GameObject
	/// is deactivated. When called from LoadScores the array is never empty.
	/// </summary>
	void LoadUsersScores (IScore[] scores)
	{
        if (GameManager.instance.GPGSUserScores != null)
        {
        	// Clearing before dropping the reference also empties the old list for anything else
        	// still holding it.
        	GameManager.instance.GPGSUserScores.Clear();
        	GameManager.instance.GPGSUserScores = null;
        }

        GameManager.instance.GPGSUserScores = new List<IScore>();
        foreach (IScore score in scores)
        {
        	GameManager.instance.GPGSUserScores.Add(score);
        }

        if (GameManager.instance.GPGSUserScores.Count > 0)
        { 
        	StartCoroutine(GameManager.instance.LoadAllGPGSUser());
        }
    }

   	/// <summary>
   	/// When the service is not ready, this only starts sign-in, so the player has to press again to
   	/// see the UI. The click sound plays on both paths.
   	/// </summary>
   	public void AchievementsButtonPressed()
    {
    	GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "Achievements", string.Empty, 0);

    	if (MultiplayerManager.instance.IsGPGSReadyToUse() == true)
    	{
    		Social.ShowAchievementsUI(); 
    	}
        else
        {
        	MultiplayerManager.instance.AuthenticateUser();
        }
        SoundManager.instance.PlayButtonClickSFX();
    }

    /// <summary>
    /// The game mode is set to multiplayer before the bet screen opens, so that screen sees it. The
    /// sign-in path plays no click sound and leaves the panels unchanged.
    /// </summary>
    public void MultiplayerModeSelection()
    {
    	if (MultiplayerManager.instance.IsGPGSReadyToUse() == true)
    	{
    		GameManager.instance.isVirtualPlayerClicked = false;
    		SoundManager.instance.PlayButtonClickSFX();
  			GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
    		mainMenuPanel.SetActive(false);
    		betScreenPanel.SetActive(true);
            GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "Multiplayer", string.Empty, 0);
    	}
    	else
    	{
    		MultiplayerManager.instance.AuthenticateUser();
    	}
    }

    public void LeaserboardsButtonPressed()
    {
    	GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "Leaderboards", string.Empty, 0);

    	if (MultiplayerManager.instance.IsGPGSReadyToUse() == true)
    	{
    		Social.ShowLeaderboardUI(); 
    	}
        else
        {
        	MultiplayerManager.instance.AuthenticateUser();
        }
        SoundManager.instance.PlayButtonClickSFX();
    }
    
    public void RateUsButtonPressed()
    {
    	rateUsPopUpPanel.SetActive(true);
    	GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "RateUs", string.Empty, 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void SettingsButtonPressed()
    {
    	settingsPanel.SetActive(true);
    	GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "Settings", string.Empty, 0);
        SoundManager.instance.PlayButtonClickSFX();
    }
    
    /// <summary>
    /// Leads from the menu to team selection. Update's back chain walks game mode, then team
    /// selection, then the main menu.
    /// </summary>
    public void PlayButtonPressed()
    {
    	GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "Play", string.Empty, 0);
    	mainMenuPanel.SetActive(false);
    	teamSelectionPanel.SetActive(true);
    	SoundManager.instance.PlayButtonClickSFX();
    }

    /// <summary>
    /// Resets per-game state before play starts: the session ball count, the SIX and FOUR counters
    /// kept in PlayerPrefs, the mission first-ball flag and timer, and the first-click flag. Input
    /// is enabled last.
    /// </summary>
    public void StartGamePlay()
    {
        ScoreManager.instance.numOfBallPlayedinSession = 0;
        SoundManager.instance.StopMainMenuMusic();
        SoundManager.instance.PlayButtonClickSFX();
        SoundManager.instance.PlayInGameMusic();
        mainMenuPanel.SetActive(false);
        gamePanel.SetActive(true);
        MissionManager.instance.isThisFirstBall = true;
        MissionManager.instance.startTime = 0.0F;
        DotsManager.instance.pauseButton.SetActive(true);
        PlayerPrefs.SetInt("numOfSIXInAGame", 0);
        PlayerPrefs.SetInt("numOfFOURInAGame", 0);
        BallManager.instance.shouldMoveDownwards = false;
        DotsManager.instance.isThisFirstClick = true;
        InputManager.instance.enableInputTaking = true;
    }

    /// <summary>
    /// StopCoroutine with a string only affects a countdown that GameManager started through the
    /// string overload of StartCoroutine on itself. Input stays off until resume.
    /// </summary>
    public void PauseMenuAfterAd()
    {
        pauseMenuPanel.SetActive(true);
        GameManager.instance.isGamePaused = true;
        GameManager.instance.StopCoroutine("ShowCountDown");
        InputManager.instance.enableInputTaking = false;
    }

    /// <summary>
    /// In multiplayer, the room is left before the pause menu appears. StartCoroutine runs the body
    /// up to the yield at once, so the pause takes effect in the same frame.
    /// </summary>
    IEnumerator ShoePauseMenu()
    {
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            MultiplayerManager.instance.LeaveRoom();
        }
        
        PauseMenuAfterAd();
        yield return null;
    }

    /// <summary>
    /// Swaps in-game music for menu music when pausing, and restores it when play resumes.
    /// </summary>
    public void PauseMenuButtonPressed()
    {
        SoundManager.instance.PlayButtonClickSFX();
        StartCoroutine(ShoePauseMenu());
        SoundManager.instance.StopInGameMusic();
        SoundManager.instance.PlayMainMenuMusic();
    }

    /// <summary>
    /// The countdown starts at once, but input only returns 0.5 s later through EnableTakingInput.
    /// </summary>
    public void ResumeOnPauseMenuPressed()
    {
        SoundManager.instance.StopMainMenuMusic();
        SoundManager.instance.PlayInGameMusic();
        pauseMenuPanel.SetActive(false);
        StartCoroutine(EnableTakingInput());
        SoundManager.instance.PlayButtonClickSFX();
        GameManager.instance.StartShowingCountDown();
    }

    IEnumerator EnableTakingInput()
    {
    	// WaitForSeconds uses scaled time, so the delay stretches if Time.timeScale is below 1.
    	yield return new WaitForSeconds(0.5F);
    	InputManager.instance.enableInputTaking = true;
    }
    

    /// <summary>
    /// Returns from the pause menu to the main menu, resets the score and asks GeneralManager to
    /// post the score and update achievements.
    /// </summary>
    public void MainmenuOnPauseMenuPressed()
    {
        SoundManager.instance.PlayMainMenuMusic();
        ScoreManager.instance.Reset();
        pauseMenuPanel.SetActive(false);
        gamePanel.SetActive(false);
        mainMenuPanel.SetActive(true);
        SoundManager.instance.PlayButtonClickSFX();
        GeneralManager.instance.PostUpdatedScore();
        GeneralManager.instance.UpdateAchievements();
    }    

    public void SkipButtonPressed()
    {
        popUpPanel.SetActive(true);
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "Skip", string.Empty, 0);
    }
    
    /// <summary>
    /// Quitting is left to the ExitGame coroutine, which shows the quit screen for 1.5 s first.
    /// </summary>
    public void ExitPopUpYesPressed()
    {
        StartCoroutine(ExitGame());
        SoundManager.instance.PlayButtonClickSFX();   
        GoogleAnalyticsV4.instance.LogEvent("ExitScreen", "Exit", string.Empty, 0);
    }
    
    public void ExitPopUpNoPressed()
    {
        exitMenuPanel.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("ExitScreen", "Cancel", string.Empty, 0);
    }

    public void ExitPopUpRatePressed()
    {
        exitMenuPanel.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
        // RatingDone is stored only when a connection exists. Offline, a notification shows for 2
        // s and nothing is recorded.
        if(GeneralManager.instance.IsInternetConnectionAvailable() == true)
        {
            GeneralManager.instance.RateUsNow();
            PlayerPrefs.SetInt("RatingDone", 1);
            SoundManager.instance.PlayButtonClickSFX();
            GoogleAnalyticsV4.instance.LogEvent("ExitScreen", "RateUs", string.Empty, 0);
        }
        else
        {
            GameManager.instance.ShowGenericNotification("No Internet", 2.0F);
        }
    }

    public void ShowMyGame()
    {
    	SoundManager.instance.PlayButtonClickSFX();
    	GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "MyGame", string.Empty, 0);
    	// The link is read from PlayerPrefs under LinkOfGameToPromote, with a fixed store link
    	// used when no value is stored.
    	Application.OpenURL(PlayerPrefs.GetString("LinkOfGameToPromote", "https://play.google.com/store/apps/details?id=air.SpeedCarRacing"));
    }

    public void MoreGamesPressed()
    {
    	
    }

    /// <summary>
    /// Public form of the same quit sequence: quit screen, 1.5 s wait, then Application.Quit, which
    /// has no effect in the editor.
    /// </summary>
    public IEnumerator ExitGameAfterAd()
    {
       quitScreen.SetActive(true);
       yield return new WaitForSeconds(1.5F);
       Application.Quit();
    }

    IEnumerator ExitGame()
    {
        quitScreen.SetActive(true);
        yield return new WaitForSeconds(1.5F);
        Application.Quit();
        yield return null;
    }

    public void MoreGameOnMainMenu()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=ZenlaTo");
        GoogleAnalyticsV4.instance.LogEvent("MainMenuScreen", "MoreGames", string.Empty, 0);
    }
    

    void Update()
    {
        // Only the first matching branch runs on each key release, so the order of the branches is
        // the priority. The click sound plays before any branch, including the one that does
        // nothing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            SoundManager.instance.PlayButtonClickSFX();
            if (myAdViewImage.enabled == true)
            {
                MyCustomAdManager.instance.MyAdCancelled();
            }
            else if (loadingPanel.activeSelf || tutorialPanel.activeSelf)
            {
                // While loading or the tutorial is showing, Escape does nothing beyond the click
                // sound.
                return;
            }
            else if (dailyBonusPanel.activeSelf)
            {
                dailyBonusPanel.SetActive(false);
            }
            else if (unlockProModePanel.activeSelf)
            {
                unlockProModePanel.SetActive(false);
            }
            else if (getCashPanel.activeSelf)
            {
                getCashPanel.SetActive(false);
            }
            else if (betCashPanel.activeSelf)
            {
                // The bet, mission and challenge screens go back to the game mode panel instead of
                // just closing.
                betCashPanel.SetActive(false);
                gameModePanel.SetActive(true);
            }
            else if (fortunePanel.activeSelf)
            {
                fortunePanel.SetActive(false);
            }
            else if (missionScreenPanel.activeSelf)
            {
                missionScreenPanel.SetActive(false);
                gameModePanel.SetActive(true);
            }
            else if (challengeScreenPanel.activeSelf)
            {
                challengeScreenPanel.SetActive(false);
                gameModePanel.SetActive(true);
            }
            else if (revivePanel.activeSelf)
            {
                revivePanel.SetActive(false);
                // Dismissing the revive or free-wicket offer with Escape ends the game rather than
                // returning to play.
                DotsManager.instance.GameOver();
            }
            else if (getOneFreeWicketPanel.activeSelf)
            {
                getOneFreeWicketPanel.SetActive(false);
                DotsManager.instance.GameOver();
            }
            else if ((gameOverPanelMultiplayer.activeSelf || gameOverPanel.activeSelf || gameOverPanelMissions.activeSelf || gameOverPanelChallenges.activeSelf) && gamePanel.activeSelf == true)
            {
                // Game-over panels respond only while the game panel is active, and then act as if
                // Continue was pressed.
                DotsManager.instance.GameOverContinuePressed();
            }
            else if (gameModePanel.activeSelf)
            {
                // Back chain: game mode goes to team selection, and team selection goes to the
                // main menu.
                teamSelectionPanel.SetActive(true);
                gameModePanel.SetActive(false);
            }
            else if (teamSelectionPanel.activeSelf)
            {
                teamSelectionPanel.SetActive(false);
                mainMenuPanel.SetActive(true);
            }
            else if (rateUsPopUpPanel.activeSelf)
            {
                rateUsPopUpPanel.SetActive(false);
            }
            else if (exitMenuPanel.activeSelf == false && gamePanel.activeSelf == false)
            {
                // Outside gameplay, Escape opens the exit dialog and a second press closes it. The
                // rate-us popup is checked first.
                exitMenuPanel.SetActive(true);
            }
            else if (exitMenuPanel.activeSelf == true && gamePanel.activeSelf == false)
            {
                exitMenuPanel.SetActive(false);
            }
            else if (pauseMenuPanel.activeSelf == false && gamePanel.activeSelf == true)
            {
                // During gameplay, Escape pauses, and once the pause menu is open, Escape resumes
                // play.
                PauseMenuButtonPressed();
            }
            else if (pauseMenuPanel.activeSelf == true)
            {
                ResumeOnPauseMenuPressed();
            }
        }
    }
}
