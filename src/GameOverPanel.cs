/*
 * Runs when the game-over panel is shown. On enable it derives the strike rate, points and cash
 * from the finished session, adds them to the stored totals, counts a game played, updates the
 * endless best and reports the runs to Play Games. Play again shows an interstitial if one is
 * loaded, then hands over to the loading panel. Sharing can post a text message or save a PNG
 * screenshot and pass it to an Android share intent.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;

public class GameOverPanel : MonoBehaviour
{
	public GameObject loadingPanel,gamePanel;
	public UnityEngine.UI.Text strikeRateText,scoreText,totalScoreText,levelRunsText,totalRunsText,totalCashText,CashEarnedText;
	public GameObject Parent3DObject;

	void Start()
	{

	}

	bool 	isProcessing = false;
	/// <summary>
	/// Each enable adds the points, the cash and one game again, so the panel should be enabled
	/// once per finished game.
	/// </summary>
	void OnEnable()
	{
		GoogleAnalyticsV4.instance.LogScreen ("GameOver");
		Parent3DObject.SetActive (false);

		// Runs per 100 balls, e.g. 30 runs off 20 balls gives 150. With zero balls it is 0.
		float 	strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : 100.0f / ScoreManager.instance.numOfBallPlayedinSession * ScoreManager.instance.levelRuns;

		strikeRateText.text = ((int)strikeRate).ToString();

		// Points are the strike rate times the runs, truncated: 30 runs off 20 balls gives 150 ×
		// 30 = 4500.
		int		points = (int) (strikeRate * ScoreManager.instance.levelRuns);
		scoreText.text = points.ToString();

		PlayerPrefs.SetInt ("TotalScore", PlayerPrefs.GetInt ("TotalScore", 0) + points);
		totalScoreText.text = (PlayerPrefs.GetInt ("TotalScore", 0)).ToString();
		levelRunsText.text = ScoreManager.instance.levelRuns.ToString();

		totalRunsText.text = (PlayerPrefs.GetInt ("TotalRuns", 0)).ToString();
		// Cash is 1.1 per run, truncated, e.g. 30 runs earn 33.
		int 	cashEarned = (int) (ScoreManager.instance.levelRuns * 1.1f);
		CashEarnedText.text = "Cash Earned:" + cashEarned.ToString ();
		GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + cashEarned);
		GameManager.instance.UpdateGamePlayCounter ();

		if (ScoreManager.instance.levelRuns > PlayerPrefs.GetInt ("EndlessModeBestRuns", 0)) {
			PlayerPrefs.SetInt ("EndlessModeBestRuns", ScoreManager.instance.levelRuns);
		}

		// Reports only non-zero runs while Play Games is ready, and the result of the report is
		// ignored.
		if (MultiplayerManager.instance.IsGPGSReadyToUse () && ScoreManager.instance.levelRuns != 0) {
			Social.ReportScore (ScoreManager.instance.levelRuns, "YOUR_LEADERBOARD_ID", (bool success) => {
			});
		}

	}

	IEnumerator ShowAdAndThenLoading(){
		if (GeneralManager.instance.IsInterstitialAdLoaded ()) {
			GeneralManager.instance.ShowInterstitial (false);
			// Pauses briefly after starting the ad before moving on.
			yield return new WaitForSeconds (0.05f);
		}
		DotsManager.instance.CheckRateUsLogic ();

		GoogleAnalyticsV4.instance.LogEvent ("GameOver", "PlayAgain", string.Empty, 0);
		loadingPanel.SetActive (true);
		// Disabling this object stops its coroutines at the next yield, so the steps after this
		// line still run in the same pass.
		this.gameObject.SetActive (false);
		gamePanel.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		yield return null;
	}

	public void ShowLoadningOnPlayAgain(){
		StartCoroutine (ShowAdAndThenLoading());
	}

	public void ShareScreenshot()
	{
		string 	message = "My total runs are " + PlayerPrefs.GetInt ("TotalRuns", 0).ToString () + ". Beat my score.";
		GeneralManager.instance.ShareOnFacebook (message, false, false, false);
		SoundManager.instance.PlayButtonClickSFX ();
	}
	
	void Update()
	{
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
	}



	private static System.Action<bool>	rp;

	public System.Collections.IEnumerator ShareScreenshot1()

	{
		isProcessing = true;
		// Reading pixels must wait until the frame has finished drawing, or the capture may be
		// incomplete.
		yield return new WaitForEndOfFrame();

		var width = Screen.width;
		var height = Screen.height;
		var tex = new Texture2D(width, height, TextureFormat.RGB24, true);
		// Read screen contents into the texture

		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height ), 0, 0);
		tex.Apply();

		byte[] dataToSave = tex.EncodeToPNG();
		Destroy(tex);

		// The file name has a resolution of one second, so two captures in the same second share
		// one file.
		string destination = Path.Combine(Application.persistentDataPath,System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		File.WriteAllBytes(destination, dataToSave);

		// The share intent runs only on a device, while the editor still writes the PNG.
		if(!Application.isEditor){

			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");

			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);

			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"),"wwww.google.com");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"),"MYGame");
			intentObject.Call<AndroidJavaObject>("setType", "image/png");

			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			currentActivity.Call("startActivity", intentObject);
		}
		isProcessing = false;

		GetComponent<GUITexture>().enabled = true;
	}
}
