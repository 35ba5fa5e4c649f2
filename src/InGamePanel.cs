/*
 * Runs the in-game HUD and sets up each match when the panel is enabled. OnEnable places the
 * stumps and batsman from UI marker images, resets the power-up flags and bars, and initialises
 * ball, dots and score. It then either starts the countdown or shows a two-step tutorial, and it
 * picks the scoreboard for the game mode. Power-up buttons spend counts stored in PlayerPrefs and
 * set flags on GameManager. Watch-to-get buttons play rewarded videos and pause the game. Update
 * does its work only every tenth frame: mission timing and progress, and whether the earn buttons
 * are visible.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class InGamePanel : MonoBehaviour {
	public Camera cam;
	public GameObject inGame3DObjects;
	public GameObject batsmanPositionImage;
	public GameObject stumpsPositionImage1;
	public GameObject stumpsPositionImage2;
	public GameObject stumpsPositionImage3;
	public GameObject  scoreboardTextPanel_Endless;
	public GameObject scoreboardTextPanel_Missions;
	public GameObject scoreboardTextPanel_Challenges;

	public GameObject powerUpProgressBar_SpringBat;
	public GameObject powerUpProgressBar_NoWicket;
	public GameObject powerUpProgressBar_2X;

	public Text powerUpSpringBatCount;
	public Text powerUpNoWicketCount;
	public Text powerUp2XCount;

	public GameObject earnPowerUpSpringBatButton;
	public GameObject earnPowerUpNoWicketButton;
	public GameObject earnPowerUp2XButton;

	public GameObject BoxPowerUpSpringBatButton;
	public GameObject BoxPowerUpNoWicketButton;
	public GameObject BoxPowerUp2XButton;
	public GameObject bigBat;

	
	void Start () {
	}

	/// <summary>
	/// Frame counter that Update uses to run its checks once every ten frames.
	/// </summary>
	int counter;
	void FixedUpdate ()
	{
	}




	/// <summary>
	/// All the work happens before the single yield, so each start of this coroutine runs the check
	/// once right away. Progress arrives as a percentage and is scaled for the slider, e.g. 45
	/// becomes 0.45. Once the mission reports completion the whole block is skipped on later calls.
	/// </summary>
	IEnumerator UpdateCircularProgress()
	{

		if (!MissionManager.instance.isActiveMissionCompleted)
		{
			ScoreManager.instance.missionProgressSlider.value = MissionManager.instance.GetProgressInPrecentage()/100f;
			bool completed=MissionManager.instance.CheckForMissionCompletion();
			if(completed)
			{
				GameManager.instance.ShowIngameNotification("MISSION COMPLETED",2);
				ScoreManager.instance.missionTextOnScoreBoard.text="Mission Completed: "+MissionManager.instance.activeMission.GetMissionDescription();
			}
		}
		yield return null;



	}


	public void PowerUpSpringBatPressed()
	{
		// A press while the power-up is already active does nothing, so a second charge is never
		// spent on top of the first.
		if (GameManager.instance.isSpringBatActive)
		{
			return;
		}
		// The stored count is read, then written back one lower; at 0 the else branch runs and
		// nothing is deducted.
		if (PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0) > 0) {
			bigBat.SetActive(true);
			PlayerPrefs.SetInt ("POWER_UP_SPRING_BAT_COUNT", PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0) - 1);
			GameManager.instance.isSpringBatActive = true;
			powerUpProgressBar_SpringBat.SetActive (true);
			GameManager.instance.ShowIngameNotification ("'Spring Bat' activated for 40 seconds", 2);
			
			GoogleAnalyticsV4.instance.LogEvent ("PowerUpUsed", "SpringBat", string.Empty, 0);
		}
		else
		{
			

			// The failure path also clears the flag and hides the big bat.
			GameManager.instance.isSpringBatActive=false;
			bigBat.SetActive(false);
			GameManager.instance.ShowIngameNotification("No 'Spring Bat' bagged. Please get it first.", 2);
		}

		// All three labels are refreshed whichever branch ran, using the same reads as
		// UpdatePowerUpsCountOnScreen.
		powerUpSpringBatCount.text = PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0).ToString ();
		powerUpNoWicketCount.text = PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0).ToString ();
		powerUp2XCount.text = PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0).ToString ();
	}

	/// <summary>
	/// Public refresh of the three count labels from PlayerPrefs, shown as 0 when a key is absent.
	/// </summary>
	public void UpdatePowerUpsCountOnScreen()
	{
		powerUpSpringBatCount.text = PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0).ToString ();
		powerUpNoWicketCount.text = PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0).ToString ();
		powerUp2XCount.text = PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0).ToString ();
	}



	public void PowerUpNoWicketPressed()
	{
		if (GameManager.instance.isNoWicketActive)
		{
			return;
		}
		if (PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0) > 0) {
			PlayerPrefs.SetInt ("POWER_UP_NO_WICKET_COUNT", PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0) - 1);
			GameManager.instance.isNoWicketActive = true;
			powerUpProgressBar_NoWicket.SetActive (true);
			GameManager.instance.ShowIngameNotification ("No Wicket' activated for 40 seconds", 2);
			// Activating No Wicket also calls GameManager to remove the stumps, besides setting
			// the flag.
			GameManager.instance.RemoveStumps();
			GoogleAnalyticsV4.instance.LogEvent ("PowerUpUsed", "NoWicket", string.Empty, 0);
		}
		else
		{
			GameManager.instance.isNoWicketActive=false;
			GameManager.instance.ShowIngameNotification("'No Wicket' is not bagged. Please get it first.", 2);
		}

		powerUpSpringBatCount.text = PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0).ToString ();
		powerUpNoWicketCount.text = PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0).ToString ();
		powerUp2XCount.text = PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0).ToString ();

	}

	public void PowerUp2XMultiplierPressed()
	{
		if (GameManager.instance.is2XMultiplierActive)
		{
			return;
		}
		// Same spend-one pattern as the other power-ups, using the 2X key.
		if (PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0) > 0) {
			PlayerPrefs.SetInt ("POWER_UP_2X_COUNT", PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0) - 1);
			GameManager.instance.is2XMultiplierActive = true;
			powerUpProgressBar_2X.SetActive (true);
			GameManager.instance.ShowIngameNotification ("'2X Multipler' activated for 30 seconds", 2);

			GoogleAnalyticsV4.instance.LogEvent ("PowerUpUsed", "2XMultiplier", string.Empty, 0);
		}
		else
		{
			GameManager.instance.is2XMultiplierActive=false;
			GameManager.instance.ShowIngameNotification("No '2X Multipler' bagged. Please get it first.", 2);
		}

		powerUpSpringBatCount.text = PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0).ToString ();
		powerUpNoWicketCount.text = PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0).ToString ();
		powerUp2XCount.text = PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0).ToString ();
	}


	public void WatchToGetSpringBat()
	{	
		if (AdMob.instance.IsRewardedVideoLoaded()) 
		{
			AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.BUY_SPRING_BAT);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "GetSpringBatInGame", string.Empty, 0);
			// Set before the pause call, so the flag is already true while PauseMenuButtonPressed
			// runs.
			MainMenu.instance.dontShowInterstitialAd = true;
			MainMenu.instance.PauseMenuButtonPressed ();	// To force the game to pause at the time to show "Watch To Get" screen.
		}
		else 
		{	
			// The message is shown first; the analytics event then records whether the internet
			// was reachable.
			GameManager.instance.ShowGenericNotification ("No Video Available, check internet connectiion", 2);
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetSpringBatInGame", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetSpringBatInGame", string.Empty, 0);
			}
		}
	}

	/// <summary>
	/// Same flow as WatchToGetSpringBat, with the No Wicket reward type and analytics labels.
	/// </summary>
	public void WatchToGetNoWicket()
	{	
		if (AdMob.instance.IsRewardedVideoLoaded()) 
		{
			AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.BUY_NO_WICKET);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "GetNoWicketInGame", string.Empty, 0);
			MainMenu.instance.dontShowInterstitialAd = true;
			MainMenu.instance.PauseMenuButtonPressed ();	// To force the game to pause at the time to show "Watch To Get" screen.
		}
		else 
		{	
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2);
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "GetNoWicketInGame", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "GetNoWicketInGame", string.Empty, 0);
			}
		}
	}

	/// <summary>
	/// Same flow again, for the 2X reward type.
	/// </summary>
	public void WatchToGet2X()
	{	
		if (AdMob.instance.IsRewardedVideoLoaded()) 
		{
			AdMob.instance.ShowRewardBasedVideo(AdMob.REWARD_TYPE.BUY_2X);
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "Get2XInGame", string.Empty, 0);
			MainMenu.instance.dontShowInterstitialAd = true;
			MainMenu.instance.PauseMenuButtonPressed ();	// To force the game to pause at the time to show "Watch To Get" screen.
		}
		else 
		{	
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2);
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "Get2XInGame", string.Empty, 0);
			} else {
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "Get2XInGame", string.Empty, 0);
			}
		}
	}

	void OnDisable()
	{
		StopCoroutine (GameManager.instance.GeneratePowerUp ());
		// isInGame is cleared here; OnEnable sets it again. The 3D objects are null-checked here,
		// although OnEnable uses them without a check.
		GameManager.instance.isInGame = false;
		if (inGame3DObjects) 
		{
			inGame3DObjects.SetActive (false);
		}
	}


	void OnEnable ()
	{
		Resources.UnloadUnusedAssets ();
		// The opponent colour is assigned on every enable, whatever the game mode.
		MultiplayerManager.instance.opponentColor = BatsManManager.instance.GetOpponentBatsManColor ();

		BannerAdManager.instance.HideBannerAd ();
		if (GeneralManager.instance.currentGameMode != GeneralManager.GameMode.GAMEMODE_MULTIPLAYER) {
			// Power-ups are generated only outside multiplayer.
			StartCoroutine (GameManager.instance.GeneratePowerUp ());
		}
		SoundManager.instance.StopMainMenuMusic ();
		GoogleAnalyticsV4.instance.LogScreen ("InGame");


			
		GameManager.instance.isInGame = true;
		GameManager.instance.stumps.SetActive(true);
		GameManager.instance.stumpsToBeDown.SetActive(true);
		GameManager.instance.stumpsToBeDown1.SetActive(true);
		
		// Each stump object takes the x and y of its marker image's world position and keeps its
		// own current local z.
		GameManager.instance.stumps.transform.localPosition = new Vector3((stumpsPositionImage1.GetComponent<Image>().rectTransform.position.x),(stumpsPositionImage1.GetComponent<Image>().rectTransform.position.y), (GameManager.instance.stumps.transform.localPosition.z));
		GameManager.instance.stumpsToBeDown1.transform.localPosition = new Vector3((stumpsPositionImage2.GetComponent<Image>().rectTransform.position.x),(stumpsPositionImage2.GetComponent<Image>().rectTransform.position.y), (GameManager.instance.stumpsToBeDown1.transform.localPosition.z));
		GameManager.instance.stumpsToBeDown.transform.localPosition = new Vector3((stumpsPositionImage3.GetComponent<Image>().rectTransform.position.x),(stumpsPositionImage3.GetComponent<Image>().rectTransform.position.y), (GameManager.instance.stumpsToBeDown.transform.localPosition.z));
		BatsManManager.instance.SetBatsmanPosition (batsmanPositionImage);
		
		// All three power-up flags and progress bars are reset so none carries over from an
		// earlier match.
		GameManager.instance.powerUp_Cashpack.SetActive(false);
		GameManager.instance.isSpringBatActive = false;
		GameManager.instance.is2XMultiplierActive = false;
		GameManager.instance.isNoWicketActive = false;
		powerUpProgressBar_2X.SetActive(false);
		powerUpProgressBar_NoWicket.SetActive(false);
		powerUpProgressBar_SpringBat.SetActive(false);

		// The 3D objects are activated before the ball, dots and score are initialised.
		inGame3DObjects.SetActive (true);
		BallManager.instance.InitBeforeGame();
		DotsManager.instance.InitDotMovement();
		ScoreManager.instance.Reset();

		// Play starts at once if the tutorial flag is 1 or real-time multiplayer is on. Otherwise
		// tutorial step 1 appears with the power-up boxes hidden; Tutorial1OKPressed shows them
		// again, and Tutorial2OKPressed starts the ball and countdown.
		if(PlayerPrefs.GetInt("IsTutorialShown",0)==1 || MultiplayerManager.instance.isRealTimeMultiplayerOn)
		{
			BallManager.instance.currentBallLeft.Init ();
			GameManager.instance.StartShowingCountDown ();
		}
		else
		{
			BoxPowerUpSpringBatButton.SetActive(false);
			BoxPowerUp2XButton.SetActive(false);
			BoxPowerUpNoWicketButton.SetActive(false);
			GameManager.instance.tutorialObject1.SetActive(true);
		}

		// All three scoreboards are hidden first so that at most one is shown. Multiplayer shares
		// the endless board, and any other mode leaves all three hidden.
		scoreboardTextPanel_Endless.SetActive (false);
		scoreboardTextPanel_Missions.SetActive (false);
		scoreboardTextPanel_Challenges.SetActive (false);

		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS || GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
		{
			scoreboardTextPanel_Endless.SetActive(true);
		}
		else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES)
		{
			
			scoreboardTextPanel_Challenges.SetActive(true);
			
		}
		else if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
		{
			
			scoreboardTextPanel_Missions.SetActive(true);
			
		}

		ScoreManager.instance.UpdateOversOnScoreboard();

		// The chase object is updated only in endless mode and is hidden in every other mode.
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_ENDLESS) 
		{
			GameManager.instance.UpdateChaseObject ();
		}
		else 
		{
			GameManager.instance.chaseObject.SetActive (false);
		}

		BatsManManager.instance.PlayIdleAnimation ();

		 if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER) 
		{
			MultiplayerManager.instance.ShowMultiplayerReleatedObjects();
		
		}
		else 
		{
			MultiplayerManager.instance.HideMultiplayerReleatedObjects();
		}

		// Keeps hiding the banner on a timer while the panel stays up.
		StartCoroutine (HideBannerAds ());

		powerUpSpringBatCount.text = PlayerPrefs.GetInt ("POWER_UP_SPRING_BAT_COUNT", 0).ToString ();
		powerUpNoWicketCount.text = PlayerPrefs.GetInt ("POWER_UP_NO_WICKET_COUNT", 0).ToString ();
		powerUp2XCount.text = PlayerPrefs.GetInt ("POWER_UP_2X_COUNT", 0).ToString ();
		bigBat.SetActive(false);
	}

	IEnumerator HideBannerAds()
	{
		// Checks again after each 5-second wait; Unity also stops this coroutine when the object
		// is deactivated.
		while (gameObject.activeSelf) 
		{
			yield return new WaitForSeconds (5);
			BannerAdManager.instance.HideBannerAd ();
		}
	}


	public void Tutorial1OKPressed()
	{
		// The activeSelf guard means a repeated press after the step has closed does nothing.
		if (GameManager.instance.tutorialObject1.activeSelf) 
		{
			GameManager.instance.tutorialObject1.SetActive (false);
			GameManager.instance.tutorialObject2.SetActive (true);
			
			BoxPowerUpSpringBatButton.SetActive(true);
			BoxPowerUp2XButton.SetActive(true);
			BoxPowerUpNoWicketButton.SetActive(true);
		}
	}

	public void Tutorial2OKPressed()
	{
		if (GameManager.instance.tutorialObject2.activeSelf) 
		{
			GameManager.instance.tutorialObject2.SetActive (false);
			BallManager.instance.currentBallLeft.Init ();
			GameManager.instance.StartShowingCountDown ();
			// Saving the flag makes later OnEnable calls skip the tutorial.
			PlayerPrefs.SetInt("IsTutorialShown",1);
		}
	}

	void Update ()
	{
		counter++;
		// When paused, the method returns before counter is reset. The counter then stays at 10 or
		// more, so the checks run on the first unpaused frame.
		if (counter >= 10) {
			if (GameManager.instance.isGamePaused) {
				return;
			}
			// A startTime above 0 is the guard; e.g. startTime 12.0 at Time.time 47.5 gives 35.5.
			if (MissionManager.instance.startTime > 0) {
					MissionManager.instance.totalTimeUsed = Time.time - MissionManager.instance.startTime;
			}
			if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS)
			{
				StartCoroutine (UpdateCircularProgress ());
			}
			counter = 0;
			
			// The earn buttons are shown only when a video is loaded and real-time multiplayer is
			// off.
			if (AdMob.instance.IsRewardedVideoLoaded ()) {
				if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER && MultiplayerManager.instance.isRealTimeMultiplayerOn) {
					earnPowerUpSpringBatButton.SetActive (false);
					earnPowerUpNoWicketButton.SetActive (false);
					earnPowerUp2XButton.SetActive (false);
				} else {
					earnPowerUpSpringBatButton.SetActive (true);
					earnPowerUpNoWicketButton.SetActive (true);
					earnPowerUp2XButton.SetActive (true);
				}
			} else {
				earnPowerUpSpringBatButton.SetActive (false);
				earnPowerUpNoWicketButton.SetActive (false);
				earnPowerUp2XButton.SetActive (false);
			}
		}
		// Runs every frame except frames that return early while paused.
		BannerAdManager.instance.isShowingBannerAds = false;
	}

}
