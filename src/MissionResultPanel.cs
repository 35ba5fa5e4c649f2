/*
 * Shows how a finished game ended and sends the player on. Each time the panel is enabled, it
 * reads MissionManager's completion flag to pick the success or failure texts and the cash reward,
 * adds this game's score to the stored TotalScore, and counts one more game played through
 * GameManager. Update keeps the cash label current. Play again goes through a coroutine that may
 * show a loaded interstitial ad before swapping to the challenge screen. Sharing either posts a
 * text built from stored runs, or, through ShareScreenshot1, saves a PNG of the screen and hands
 * it to an Android send intent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/**
 * The second panel to came after mission is finished, this panel is pre-instantiated but not enabled till 
 * mission get complete result,we will discuss about these panel availabilty momentarily.
 * 
 * Apart from shwoing message about comman title like total score,total cash etc, it show additional message
 * like mission completed and displayed mssage accordingly
 */
public class MissionResultPanel : MonoBehaviour {

	public GameObject challengeScreenPanel;

	public GameObject gamePanel;

	public Text totalScoreText;
	public Text totalCashText;
	public Text CashEarnedText;
	public GameObject Parent3DObject;
	public Text completionStatusText;

	public Text bravoText;
	public Text youDidItText;
	public Text playeMoreText;

	public Text oopsText;
	public Text badluckText;
	public Text tryNextTimeText;

	bool isProcessing = false;

	// Use this for initialization
	void Start () 
	{
		
	}

	IEnumerator ShowAdAndThenLoading()
	{
		// An ad is shown only if one is already loaded, and the wait only happens in that case;
		// otherwise the panels switch in the same frame.
		if (GeneralManager.instance.IsInterstitialAdLoaded ()) 
		{
			GeneralManager.instance.ShowInterstitial (false);
			yield return new WaitForSeconds (0.05f);

		}
		DotsManager.instance.CheckRateUsLogic ();
		GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "PlayAgain", string.Empty, 0);
		challengeScreenPanel.SetActive (true);
		// Disabling this object stops its coroutines at their next yield, but the lines below
		// still run in this step.
		this.gameObject.SetActive (false);
		gamePanel.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		yield return null;
	}

	/// <summary>
	/// A coroutine is needed here because of the wait after the ad.
	/// </summary>
	public void ShowLoadningOnPlayAgain()
	{
		StartCoroutine (ShowAdAndThenLoading());
	}

	/// <summary>
	/// Every activation pays the reward and adds the score again, so the panel must be enabled once
	/// per finished game.
	/// </summary>
	void OnEnable()
	{
		GoogleAnalyticsV4.instance.LogScreen ("MissionResult");
		oopsText.gameObject.SetActive (false);
		badluckText.gameObject.SetActive (false);
		tryNextTimeText.gameObject.SetActive (false);
		bravoText.gameObject.SetActive (false);
		youDidItText.gameObject.SetActive (false);
		playeMoreText.gameObject.SetActive (false);

		// MissionManager sets this flag in CheckForMissionCompletion and clears it in
		// InitOnMissionStart.
		if (MissionManager.instance.isActiveMissionCompleted == true) 
		{
			completionStatusText.color = new Color32(  0,202,246,255 );
			completionStatusText.text = "MISSON COMPLETED";
			bravoText.gameObject.SetActive (true);
			youDidItText.gameObject.SetActive (true);
			playeMoreText.gameObject.SetActive (true);

			GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "MissionCompleted", string.Empty, 0);
			int cashAwarded = GameManager.REWARD_CASH_ON_MISSION_COMPLETION;
			CashEarnedText.text = "Cash Rewarded:" + cashAwarded;
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + cashAwarded);
		} 
		else 
		{
			GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "MissionFailed", string.Empty, 0);
			completionStatusText.color = Color.red;
			completionStatusText.text = "MISSION NOT COMPLETED";
			oopsText.gameObject.SetActive (true);
			badluckText.gameObject.SetActive (true);
			tryNextTimeText.gameObject.SetActive (true);
			CashEarnedText.text = "Cash Rewarded:0";
		}

		Parent3DObject.SetActive (false);

		// Runs per ball as a percentage, multiplied by the runs again. For example, 30 runs off 20
		// balls gives 150 times 30, which is 4500. With zero balls played it is 0.
		float levelRunsExpressed=ScoreManager.instance.numOfBallPlayedinSession==0 ? 0 : ((100f/ScoreManager.instance.numOfBallPlayedinSession)*ScoreManager.instance.levelRuns);
		var total=levelRunsExpressed*ScoreManager.instance.levelRuns;
		// The cast drops the fraction. For example, 25 runs off 30 balls gives 83.33 times 25,
		// which is 2083.3, so 2083 is added.
		int gameScore = (int)total;
		PlayerPrefs.SetInt ("TotalScore", PlayerPrefs.GetInt ("TotalScore", 0) + gameScore);
		totalScoreText.text = "" + PlayerPrefs.GetInt ("TotalScore", 0);

		GameManager.instance.UpdateGamePlayCounter ();


	}
		

	public void ShareScreenshot()
	{
		GoogleAnalyticsV4.instance.LogEvent ("MissionResult", "ShareFB", string.Empty, 0);
		string des="";

		// The failure text uses only the stored TotalRuns and leaves out the mission.
		if (!MissionManager.instance.isActiveMissionCompleted)
			des = "My total runs are " + PlayerPrefs.GetInt ("TotalRuns", 0) + ". Beat my score.";
		else {

			des="I completed Mission '"+MissionManager.instance.activeMission.GetMissionDescription()+"' in 'Cricket Challenge T20 - Multiplayer' and won against all odds. My Total Runs are:"+PlayerPrefs.GetInt("TotalRuns",0);
		}
		GeneralManager.instance.ShareOnFacebook(des,true,false,false);
		SoundManager.instance.PlayButtonClickSFX ();//Share is called from other script so thats why play SFC from here
		return;
	}

	/// <summary>
	/// Refreshing every frame makes the cash added in OnEnable show up without a separate call.
	/// </summary>
	void Update()
	{
		totalCashText.text = ""+GeneralManager.instance.GetTotalCash();
	}

	/// <summary>
	/// This must run through StartCoroutine, because the wait for the end of the frame lets
	/// rendering finish before ReadPixels copies the screen.
	/// </summary>
	public IEnumerator ShareScreenshot1 () {
		isProcessing = true;
		yield return new WaitForEndOfFrame();
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		// The PNG bytes already hold the image, so the texture can be freed before writing.
		Destroy(screenTexture);
		// The name has a resolution of one second, so two captures within the same second write to
		// the same file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave);

		// In the editor, the screenshot is only saved to disk, with no share step.
		if(!Application.isEditor)
		{
			// Block of code to share screenshot.
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			// The intent points at the saved file through a file URI under persistentDataPath.
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "wwww.google.com");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "MYGame");
			intentObject.Call<AndroidJavaObject>("setType", "image/png");
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
		isProcessing = false;
		// This expects a GUITexture component on the same object.
		GetComponent<GUITexture>().enabled = true;
	}
}
