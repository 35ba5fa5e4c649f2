/*
 * A singleton that Ball and other managers reach through instance, whose two flags gate the ball:
 * while isThisFirstClick is true a waiting delivery stays put, and once isGameOver is set
 * Ball.Update does nothing. InitDotMovement resets both for a new game, Ball.UserOut calls
 * ShowRevive after each out, and GameOverContinuePressed closes every result panel and returns to
 * the main menu.
 */
using UnityEngine;

/// <summary>
/// Runs the innings: the first tap starts it, outs open the mode's revive or free-wicket panel,
/// and GameOver shows the mode's result panel once per game.
/// </summary>
public class DotsManager : MonoBehaviour {
	public static DotsManager instance = null;

	public GameObject pauseButton;
	public GameObject revivePanel;
	public GameObject getOneFreeWicketPanel;
	public GameObject unlockProModePanel;

	[HideInInspector]
	public bool isThisFirstClick = true;
	[HideInInspector]
	public bool isGameOver;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Called on the first tap of a game; the waiting delivery sets off once this flag clears.
	/// </summary>
	public void StartInnings () {
		MissionManager.instance.startTime = Time.time;
	}

	public void InitDotMovement () {
		isThisFirstClick = true;
		isGameOver = false;
		pauseButton.SetActive (true);
		ScoreManager.instance.wicketsDownSinceChallengeStarted = 0;
	}

	/// <summary>
	/// Every third game, until the player has rated.
	/// </summary>
	public void CheckRateUsLogic () {
		int games = PlayerPrefs.GetInt ("GamePlayCounter", 0);
		// The games > 0 test keeps a fresh install from showing the popup, since 0 % 3 == 0.
		// Counters 3, 6, 9 and so on show it while RatingDone isn't 1.
		if (games > 0 && games % 3 == 0 && PlayerPrefs.GetInt ("RatingDone", 0) != 1) {
			MainMenu.instance.rateUsPopUpPanel.SetActive (true);
		}
	}

	public void ShowRevive () {
		// A bowled ball in a challenge runs EndDelivery first, which may already call GameOver
		// when the target runs are reached. The UserOut that follows then lands here and opens no
		// panel over the result.
		if (isGameOver) {
			return;
		}
		switch (GeneralManager.instance.currentGameMode) {
		case GeneralManager.GameMode.GAMEMODE_MULTIPLAYER:
			GameOver ();
			break;
		case GeneralManager.GameMode.GAMEMODE_CHALLENGES:
			ScoreManager.instance.wicketsDownSinceChallengeStarted++;
			ScoreManager.instance.UpdateOversOnScoreboard ();
			// With currentChallengeWickets at 3, the third out opens the free-wicket panel.
			// Earlier outs only update the scoreboard, and the next delivery is already scheduled.
			if (ScoreManager.instance.wicketsDownSinceChallengeStarted >= ChallengeManager.instance.currentChallengeWickets) {
				getOneFreeWicketPanel.SetActive (true);
			}
			break;
		default:
			revivePanel.SetActive (true);
			break;
		}
	}

	public void GameOver () {
		if (isGameOver) {
			return;
		}
		isGameOver = true;
		// Ball.Update and BatsManManager.Update both return early while this is true, so the ball
		// and the bat swing freeze.
		GameManager.instance.isGamePaused = true;
		InputManager.instance.enableInputTaking = false;
		pauseButton.SetActive (false);
		MissionManager.instance.numOfGamesPlayed++;
		GeneralManager.instance.isOneGameOver = true;
		switch (GeneralManager.instance.currentGameMode) {
		case GeneralManager.GameMode.GAMEMODE_MISSIONS:
			MainMenu.instance.gameOverPanelMissions.SetActive (true);
			break;
		case GeneralManager.GameMode.GAMEMODE_CHALLENGES:
			MainMenu.instance.gameOverPanelChallenges.SetActive (true);
			break;
		case GeneralManager.GameMode.GAMEMODE_MULTIPLAYER:
			MainMenu.instance.gameOverPanelMultiplayer.SetActive (true);
			break;
		default:
			MainMenu.instance.gameOverPanel.SetActive (true);
			break;
		}
	}

	public void GameOverContinuePressed () {
		MainMenu.instance.gameOverPanel.SetActive (false);
		MainMenu.instance.gameOverPanelMissions.SetActive (false);
		MainMenu.instance.gameOverPanelChallenges.SetActive (false);
		MainMenu.instance.gameOverPanelMultiplayer.SetActive (false);
		MainMenu.instance.gamePanel.SetActive (false);
		MainMenu.instance.mainMenuPanel.SetActive (true);
		SoundManager.instance.PlayMainMenuMusic ();
		GeneralManager.instance.PostUpdatedScore ();
		GeneralManager.instance.UpdateAchievements ();
	}
}
