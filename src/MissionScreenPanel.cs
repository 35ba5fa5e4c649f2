using UnityEngine;
using UnityEngine.UI;



/**
 * This script handle the missions screen shown after completin of each mission,it also shows the options of 
 * skipping the event by cash or by video ad, along with go back option
 * 
 * */
public class MissionScreenPanel : MonoBehaviour 
{
	//Singlton for this class
	public static MissionScreenPanel instance=null;

	//loading screen
	public GameObject loadingPanel;
	//reference to MainMenu panel
	public GameObject gameModeSelectionPanel;
	public Text missionDesText;
	public Text missionTitleText;
	public Text totalCashText;
	public GameObject indicator;
	int counter;
	// Use this for initialization
	void Awake() 
	{
		// The most recently woken instance replaces the static reference.
		instance = this;
	}

	/**
	 * This is life cycle function provided by Unity Engine which called everytime this game object get 
	 * activated
	 */
	void OnEnable()
	{
		//Google Analytics API calkl
		GoogleAnalyticsV4.instance.LogScreen ("Mission Display Panel");
		//Two Mission need to be updated,the first one is mission completed scrren cam afte passing previous mission
		//hence next mission play ground has to be readied while the time this panel get active( 2nd scenario could be
		// mission has to be switched vai menu option) Also this fuction only update if mission is not completed yet
		// As the fuction body has chekced accordingly for mission completion
		MissionManager.instance.UpdateNextMission();
		//update the mission bar accordingly
		missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber ()+"/1000";
		missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();
		totalCashText.text = "" + GeneralManager.instance.GetTotalCash ();
	}

	//Called when continue button is pressed in the panel
	public void MissionScreenContinuePressed()
	{
		//deactivate this manel
		loadingPanel.SetActive (true);
		// Disabling this panel is what hands over to the loading panel. The actual scene or game
		// start is driven elsewhere.
		this.gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "Continue", string.Empty, 0);
	}
	// Called to navigate back
	public void MissionScreenBackPressed()
	{
		//Switch to main meu
		gameModeSelectionPanel.SetActive (true);
		//Deactivate this manel
		this.gameObject.SetActive (false);
		//Button click sound
		SoundManager.instance.PlayButtonClickSFX ();

		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "Back", string.Empty, 0);
	}

	//called when back button by video reward is clicked
	public void UpdateMission()
	{
		// Called after the rewarded video. No cash is taken here, unlike SkipMission.
		MissionManager.instance.ChangeMission ();
		//dynamically change the title and description text
		missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber ()+"/1000";
		missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();
		//Celbrate the success of changing the textual value according to created mission skip logic
		GameManager.instance.ShowGenericNotification ("Mission updated", 2.0f);
		GoogleAnalyticsV4.instance.LogEvent ("MissionSkipOptions", "SkippedByWatchingVideo", string.Empty, 0);
	}

	//function called when skip mission by video button is pressed
	public void SkipMissionByVideo()
	{
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "SkipBydVideoPressed", string.Empty, 0);
		//If the video ad is available
		if (AdMob.instance.IsRewardedVideoLoaded ()) 
		{
			// The skip itself is not done here. It depends on the ad's reward callback calling
			// UpdateMission.
			AdMob.instance.ShowRewardBasedVideo (AdMob.REWARD_TYPE.SKIP_MISSION);//int RewardedType an enum
			GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoShownPlacement", "MissionSkip", string.Empty, 0);
		} 
		else 
		{
			//Local notification imform user of his wrongdoing
			GameManager.instance.ShowGenericNotification ("No video available, check internet connectiion", 2.0f);
			if (GeneralManager.instance.IsInternetConnectionAvailable ()) 
			{
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetYes", "MissionSkip", string.Empty, 0);
			}
			else 
			{
				GoogleAnalyticsV4.instance.LogEvent ("RewardedVideoNotAvailableAtPlacement_InternetNo", "MissionSkip", string.Empty, 0);

			}
		}
	}
	
	// function called when skip mission button is pressed
	public void SkipMission()
	{
		GoogleAnalyticsV4.instance.LogEvent ("MissionDisplayPanel", "SkipByCashPressed", string.Empty, 0);
		//check cashs first hand
		if (GeneralManager.instance.GetTotalCash () >= 250) {
			//cash taken out
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - 250);

			//play next mission
			MissionManager.instance.ChangeMission ();
			//update misssion to user
			missionTitleText.text = "Mission : " + MissionManager.instance.GetCurrentMissionNumber ()+"/1000";
			missionDesText.text = "Mission : " + MissionManager.instance.activeMission.GetMissionDescription();
			GoogleAnalyticsV4.instance.LogEvent ("MissionSkipOptions", "SkippedByCash", string.Empty, 0);
		} else {
			GameManager.instance.ShowGenericNotification ("No enough cash", 2.0f);
		}
	}

	void Update()
	{
		counter++;
		// The cash text is refreshed about every 21 frames rather than every frame.
		if (counter > 20) 
		{
			totalCashText.text = "" + GeneralManager.instance.GetTotalCash ();
			counter = 0;

		}

		//As replacing the cashPanle on MissionScreenPanel with VideoPanel(as it is unknown to user if he will 
		//got the video for cash skip, anyway is par its implmented and set by designer) so plain enable and dsiable
		//internlaly does it job :)
		if (AdMob.instance.IsRewardedVideoLoaded ()) {
			indicator.SetActive (true);
		} else {
			indicator.SetActive (false);
		}
	}
}
