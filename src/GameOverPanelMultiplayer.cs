using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// This script is attached to GameOverPanel gameObject and used to handle GameOver Panel functionality
/// GameOver Panel is used to display the score to user after end of each level
/// </summary>
public class GameOverPanelMultiplayer : MonoBehaviour
{
	/// <summary>
	/// reference to the loadingPanel gameObject
	/// </summary>
	public GameObject loadingPanel;

	/// <summary>
	/// reference to the gamePanel gameObject
	/// </summary>
	public GameObject gamePanel;

	/// <summary>
	/// Used to show user different messages like 'You Won', 'Opponent Won' and 'Match Draw'
	/// </summary>
	public Text winLoseText;

	/// <summary>
	/// used to show user how much cash he have
	/// </summary>
	public Text totalCashText;

	/// <summary>
	/// used to show user how much cash he won
	/// </summary>
	public Text CashEarnedText;

	/// <summary>
	/// reference to Parent3DObject gameObject
	/// </summary>
	public GameObject Parent3DObject;

	/// <summary>
	/// used to show the player's name
	/// </summary>
	public Text playerName;

	/// <summary>
	/// used to show opponent name at the end of match
	/// </summary>
	public Text opponentName;

	/// <summary>
	/// used to show score of player
	/// </summary>
	public Text playerScore;

	/// <summary>
	/// used to show opponent's score
	/// </summary>
	public Text opponentScore;

	/// <summary>
	/// used to show player's profile pic
	/// </summary>
	public Image playerAvatar;

	/// <summary>
	/// used to show opponent's profile pic
	/// </summary>
	public Image opponentAvatar;

	/// <summary>
	/// used to show bravo text
	/// </summary>
	public Text bravoText;

	/// <summary>
	/// used to show You Did It text
	/// </summary>
	public Text youDidItText;

	/// <summary>
	/// used to show you can play more texts
	/// </summary>
	public Text playeMoreText;

	/// <summary>
	/// used to show Oops Text
	/// </summary>
	public Text oopsText;

	/// <summary>
	/// used to show Bad luck text
	/// </summary>
	public Text badluckText;

	/// <summary>
	/// used to show to user Try next time text
	/// </summary>
	public Text tryNextTimeText;

	/// <summary>
	/// Used to check whether some process is taking place or not
	/// </summary>
	private bool isProcessing = false;

	/// <summary>
	/// Start is called before the first frame update. Actually, it calls only once when the scene loads
	/// </summary>
	void Start()
	{
		
	}

	/// <summary>
	/// This function is called everytime when this gameObject comes in picture
	/// </summary>
	void OnEnable()
	{
		// OnEnable runs every time the panel is activated, so the room is left, the cash is
		// credited and the bonus is saved again on each activation.
		int creditAmount = 0;
		GoogleAnalyticsV4.instance.LogScreen("GameOverMultiplayer");

		MultiplayerManager.instance.LeaveRoom();
		// Only these three bet modes carry a stake. Any other mode leaves creditAmount at 0, so
		// every branch below credits and shows 0.
		if (MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_2000_CASH)
		{
			creditAmount = 2000;
		}
		else if(MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_3000_CASH)
		{
			creditAmount = 3000;
		}
		else if(MultiplayerManager.instance.currentBetMode == MultiplayerManager.BET_MODE.BET_5000_CASH)
		{
			creditAmount = 5000;
		}
		playerScore.text = ScoreManager.instance.levelRuns.ToString() + " Runs";
		opponentScore.text = MultiplayerManager.instance.opponentLevelScore.ToString() + " Runs";

		// These placeholders stay in virtual-opponent mode and are replaced by display names only
		// in real-time mode.
		playerName.text = "You";
		opponentName.text = "Opponent";

		//Taking care of the Avatar Pictures of both opponents
		if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
		{
			playerName.text = MultiplayerManager.instance.player.DisplayName;
			opponentName.text = MultiplayerManager.instance.opponent.DisplayName;

			if (MultiplayerManager.instance.playerPic != null)
			{
				// The sprite covers the whole texture with its pivot at the bottom-left corner. A
				// null picture keeps whatever sprite the Image already had.
				Sprite pic1Sprite = Sprite.Create(MultiplayerManager.instance.playerPic, new Rect(0,0,MultiplayerManager.instance.playerPic.width,MultiplayerManager.instance.playerPic.height), Vector2.zero);
				playerAvatar.sprite = pic1Sprite;
			}

			if (MultiplayerManager.instance.opponentPic != null)
			{
				Sprite pic2Sprite = Sprite.Create(MultiplayerManager.instance.opponentPic, new Rect(0, 0, MultiplayerManager.instance.opponentPic.width, MultiplayerManager.instance.opponentPic.height), Vector2.zero);
				opponentAvatar.sprite = pic2Sprite;
			}
		}

		// A draw refunds the stake, a win credits twice the stake (a 3000 bet pays 6000), and a
		// loss credits nothing, so the stake stays lost.
		if (ScoreManager.instance.levelRuns == MultiplayerManager.instance.opponentLevelScore)
		{
			winLoseText.color = Color.green;
			winLoseText.text = "Match Draw";

			playerName.color = Color.green;
			playerScore.color = Color.green;
			opponentName.color = Color.green;
			opponentScore.color = Color.green;

			// Winning and drawing share the same praise texts, and losing swaps them for the
			// consolation set. Each branch sets all six so nothing left from an earlier result
			// stays visible.
			bravoText.gameObject.SetActive(true);
			youDidItText.gameObject.SetActive(true);
			playeMoreText.gameObject.SetActive(true);
			oopsText.gameObject.SetActive(false);
			badluckText.gameObject.SetActive(false);
			tryNextTimeText.gameObject.SetActive(false);

			CashEarnedText.text = "Cash Earned:" + creditAmount.ToString();
			GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + creditAmount);

			if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
			{
				// The category separates real-time from virtual-opponent results, and the action
				// names the outcome. Label and value are unused.
				GoogleAnalyticsV4.instance.LogEvent("RealTimeMultiplayerModeResult", "Match_Draw", string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent("VirtualPlayerModeResult", "Match_Draw", string.Empty, 0);
			}
		}
		else if(ScoreManager.instance.levelRuns > MultiplayerManager.instance.opponentLevelScore)
		{
			winLoseText.color = Color.green;
			winLoseText.text = "You Won";

			playerName.color = Color.green;
			playerScore.color = Color.green;
			opponentName.color = Color.red;
			opponentScore.color = Color.red;

			bravoText.gameObject.SetActive(true);
			youDidItText.gameObject.SetActive(true);
			playeMoreText.gameObject.SetActive(true);
			oopsText.gameObject.SetActive(false);
			badluckText.gameObject.SetActive(false);
			tryNextTimeText.gameObject.SetActive(false);

			CashEarnedText.text = "Cash Earned:"+(creditAmount * 2).ToString();
			GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + (creditAmount * 2));

			if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
			{
				GoogleAnalyticsV4.instance.LogEvent("RealTimeMultiplayerModeResult", "UserWon", string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent("VirtualPlayerModeResult", "UserWon", string.Empty, 0);
			}
		}
		else
		{
			winLoseText.color = Color.red;
			winLoseText.text = "Opponent Won";

			playerName.color = Color.red;
			playerScore.color = Color.red;
			opponentName.color = Color.green;
			opponentScore.color = Color.green;

			bravoText.gameObject.SetActive(false);
			youDidItText.gameObject.SetActive(false);
			playeMoreText.gameObject.SetActive(false);
			oopsText.gameObject.SetActive(true);
			badluckText.gameObject.SetActive(true);
			tryNextTimeText.gameObject.SetActive(true);

			CashEarnedText.text = "Cash Lost:" + creditAmount.ToString();

			if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
			{
				GoogleAnalyticsV4.instance.LogEvent("RealTimeMultiplayerModeResult", "OpponentWon", string.Empty, 0);
			}
			else
			{
				GoogleAnalyticsV4.instance.LogEvent("VirtualPlayerModeResult", "OpponentWon", string.Empty, 0);
			}
		}

		// The 3D scene object is hidden while results are shown and is not re-enabled here.
		Parent3DObject.SetActive(false);

		//Additional scoring to boost your scores
		float strikeRate = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : (100f / ScoreManager.instance.numOfBallPlayedinSession) * (ScoreManager.instance.levelRuns);

		int bonusScore = (int)(strikeRate * (ScoreManager.instance.levelRuns));

		// The bonus is runs-per-100-balls multiplied by runs again, so it grows with the square of
		// the runs. For example, 30 runs off 12 balls gives 100/12*30 = 250, and 250*30 = 7500 is
		// added to TotalScore. The value is truncated toward zero by the int cast.
		PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + bonusScore);

		// This runs after cash and score are saved, once per activation of the panel.
		GameManager.instance.UpdateGamePlayCounter();
	}

	/// <summary>
	/// Coroutine used to show ad first and then show the loadingPanel gameObject for loading effect
	/// </summary>
	private IEnumerator ShowAdAndThenLoading()
	{
		// The interstitial is shown only when one is already loaded, and the short wait lets it
		// come up before the loading panel.
		if (GeneralManager.instance.IsInterstitialAdLoaded())
		{
			GeneralManager.instance.ShowInterstitial(false);
			yield return new WaitForSeconds(0.05f);
		}
		//This function is used to check whether show rate us dialogue or not
		DotsManager.instance.CheckRateUsLogic();

		GoogleAnalyticsV4.instance.LogEvent("GameOver", "PlayAgain", string.Empty, 0);

		//Opening the bet screen, so the next match is staked like the first
		MultiplayerManager.instance.betScreenPanel.SetActive(true);
		//Deactivating the GameOverPanel gameObject
		gameObject.SetActive(false);
		gamePanel.SetActive(false);
		//Playing the ButtonClick sound fx
		SoundManager.instance.PlayButtonClickSFX();
		yield return null;
	}

	/// <summary>
	/// called on click of 'PlayAgain' button
	/// </summary>
	public void ShowLoadningOnPlayAgain()
	{
		// The coroutine runs on this component's GameObject.
		StartCoroutine(ShowAdAndThenLoading());
	}

	/// <summary>
	/// This function ise used shre score on facebook
	/// </summary>
	public void ShareScreenshot()
	{
		string message = "Cricket Challenge T20 - Multiplayer";
		message = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
		// A win replaces it with a message naming the opponent label.
		if (ScoreManager.instance.levelRuns > MultiplayerManager.instance.opponentLevelScore)
			message = "I have beaten " + opponentName.text + " score in Multiplayer Cricket game. Join and play multiplayer game with me.";
		GeneralManager.instance.ShareOnFacebook(message, false, false, true);

		SoundManager.instance.PlayButtonClickSFX();
	}

	/// <summary>
	/// This function updates the information in each frame
	/// </summary>
	void Update()
	{
		// The total is read every frame, so it shows the amount credited in OnEnable without any
		// further call.
		totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
	}

	/// <summary>
	/// Used to take the screenshot of UI
	/// </summary>
	public IEnumerator ShareScreenshot1()
	{
		isProcessing = true;
		// ReadPixels must run after rendering finishes, which is why the frame end is awaited
		// first.
		yield return new WaitForEndOfFrame();

		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
		screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
		screenTexture.Apply();

		byte[] dataToSave = screenTexture.EncodeToPNG();
		Destroy(screenTexture);

		// Files are named to the second, so two captures within the same second write to the same
		// file.
		string destination = System.IO.Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
		System.IO.File.WriteAllBytes(destination, dataToSave);

		// The Android Java bridge exists only on device, so in the editor the file is only saved.
		if (!Application.isEditor)
		{
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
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
		GetComponent<GUITexture>().enabled = true;
	}
}
