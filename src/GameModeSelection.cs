/*
 * Runs the mode-selection menu. Each mode button plays the click sound, records the chosen mode in
 * GeneralManager, logs it to analytics, hides this panel and opens the next screen. Multiplayer
 * first needs Play Games to be ready, and otherwise only starts sign-in. The shown cash total is
 * refreshed on enable and then every 21 frames.
 */
using UnityEngine;

public class GameModeSelection : MonoBehaviour {
	public GameObject challengeScreenPanel, missionScreenPanel,teamSelectionScreen,loadingPanel,betScreenPanel;
	public UnityEngine.UI.Text totalCashText;
	int counter = 0;

	void Start () {
	}
	void Update () {
		counter++;
		// The value resets to 0 after passing 20, so the text refreshes once every 21 frames.
		if (counter > 20) {
			totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
			counter = 0;
		}
	}
	
	void   OnEnable()
	{
		GoogleAnalyticsV4.instance.LogScreen ("Mode Selection");
		// Hides both sub-screens each time the menu opens, so a mission or challenge screen left
		// open does not stay on top.
		missionScreenPanel.SetActive (false);
		challengeScreenPanel.SetActive (false);
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
	}
	
	public void GameModeBackPressed()
	{
		SoundManager.instance.PlayButtonClickSFX();
		Debug.Log("GameModeBackPressed");
		this.gameObject.SetActive(false);
		teamSelectionScreen.SetActive(true);
	}
	
	public void EndlessBattingModeSelection()
	{
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_ENDLESS;
		this.gameObject.SetActive(false);

		GoogleAnalyticsV4.instance.LogEvent("GameMode", "Endless", string.Empty, 0);
		// Endless mode goes straight to the loading panel, with no setup screen in between.
		loadingPanel.SetActive(true);
	}
	
	public void MultiplayerModeSelection()
	{
		if (MultiplayerManager.instance.IsGPGSReadyToUse()) {
			GameManager.instance.isVirtualPlayerClicked = false;
			SoundManager.instance.PlayButtonClickSFX();
			GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
			this.gameObject.SetActive(false);
			betScreenPanel.SetActive(true);
			GoogleAnalyticsV4.instance.LogEvent ("GameMode", "Multiplayer", string.Empty, 0);
		} else {
			// The menu stays open here, so the player has to press again once sign-in has
			// finished.
			MultiplayerManager.instance.AuthenticateUser();
		}
	}

	public void VirtualPlayerModeSelection()
	{
		// Uses the multiplayer mode and bet screen, but sets the virtual-player flag and turns
		// real-time play off, and it does not need Play Games.
		GameManager.instance.isVirtualPlayerClicked = true;
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MULTIPLAYER;
		this.gameObject.SetActive(false);
		MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
		betScreenPanel.SetActive(true);
		GoogleAnalyticsV4.instance.LogEvent ("GameMode", "VirtualPlayer", string.Empty, 0);
	}


	public void ChallengesModeSelection()
	{
		SoundManager.instance.PlayButtonClickSFX();
		Debug.Log("ChallengesModeSelection");
		GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_CHALLENGES;
		this.gameObject.SetActive(false);

		challengeScreenPanel.SetActive(true);
		
		GoogleAnalyticsV4.instance.LogEvent("GameMode", "Challenges", string.Empty, 0);
	}
	
	public void MissionsModeSelection()
	{
		SoundManager.instance.PlayButtonClickSFX();
		GeneralManager.instance.currentGameMode = GeneralManager.GameMode.GAMEMODE_MISSIONS;
		this.gameObject.SetActive(false);

		GoogleAnalyticsV4.instance.LogEvent("GameMode", "Missions", string.Empty, 0);

		missionScreenPanel.SetActive(true);
	}
}
