/*
 * Shows the outcome of a finished challenge match and records its rewards. On enable it shows
 * either the success or the failure texts. On success it grants the completion cash and increments
 * the completion counter. In both cases it adds a score based on the session's runs and balls to a
 * running total kept in PlayerPrefs. Play Again runs a coroutine that may show an interstitial
 * first, then switches back to the challenge screen. ShareScreenshot posts a text message through
 * GeneralManager, while ShareScreenshot1 saves a PNG capture and sends it through an Android share
 * intent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;
using UnityEngine.SocialPlatforms;

public class ChallengesResultPanel : MonoBehaviour
{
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
    void Start()
    {
    }
    /// <summary>
    /// True from the start of ShareScreenshot1 until it finishes.
    /// </summary>
    bool isProcessing = false;

    /// <summary>
    /// Shows an interstitial if one is loaded, then switches panels.
    /// </summary>
    IEnumerator ShowAdAndThenLoading()
    {
        if (GeneralManager.instance.IsInterstitialAdLoaded())
        {
            GeneralManager.instance.ShowInterstitial(false);
            // Reached only when an ad was loaded; otherwise the panels switch in the same frame.
            yield return new WaitForSeconds(0.05f);
        }
        DotsManager.instance.CheckRateUsLogic();
        SoundManager.instance.PlayButtonClickSFX();
        GoogleAnalyticsV4.instance.LogEvent("GameOver", "PlayAgain", "", 0);
        challengeScreenPanel.SetActive(true);
        // Deactivating the object that runs this coroutine stops it at its next yield. gamePanel
        // is still hidden, because that call runs within the same step.
        this.gameObject.SetActive(false);
        gamePanel.SetActive(false);
        yield return null;
    }
    public void ShowLoadningOnPlayAgain()
    {
        // Public wrapper that starts ShowAdAndThenLoading; a coroutine is needed for the optional
        // wait.
        StartCoroutine(ShowAdAndThenLoading());
    }
    void OnEnable()
    {
        GoogleAnalyticsV4.instance.LogScreen("ChallengeResul");
        // All six result texts are hidden first, so only the set for this outcome shows, even if
        // the previous showing had the other outcome.
        oopsText.gameObject.SetActive(false);
        badluckText.gameObject.SetActive(false);
        tryNextTimeText.gameObject.SetActive(false);
        bravoText.gameObject.SetActive(false);
        youDidItText.gameObject.SetActive(false);
        playeMoreText.gameObject.SetActive(false);
        // Runs on each enable, so every activation adds the completion count, cash reward and
        // score again.
        if (ChallengeManager.instance.isChallengeDone)
        {
            PlayerPrefs.SetInt("ChallengeCompleteCounter", (PlayerPrefs.GetInt("ChallengeCompleteCounter", 0)) + 1);
            completionStatusText.color = new Color32(0, 202, 246, 255);
            completionStatusText.text = "CHALLENGE COMPLETED";
            bravoText.gameObject.SetActive(true);
            youDidItText.gameObject.SetActive(true);
            playeMoreText.gameObject.SetActive(true);
            GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ChallengeCompleted", "", 0);
            // A fixed GameManager constant, independent of runs or score.
            int cashEarned = GameManager.REWARD_CASH_ON_CHALLENGE_COMPLETION;
            CashEarnedText.text = "Cash Rewarded:" + cashEarned.ToString();
            GeneralManager.instance.SetTotalCash(GeneralManager.instance.GetTotalCash() + cashEarned);
        }
        else
        {
            GoogleAnalyticsV4.instance.LogEvent("ChallengeResult", "ChallengeFailed", "", 0);
            completionStatusText.color = Color.red;
            completionStatusText.text = "CHALLENGE NOT COMPLETED";
            oopsText.gameObject.SetActive(true);
            badluckText.gameObject.SetActive(true);
            tryNextTimeText.gameObject.SetActive(true);
            CashEarnedText.text = "Cash Rewarded:" + "0";
        }
        Parent3DObject.SetActive(false);
        // per = 100 / balls * runs, and score = per * runs. Example: 20 balls and 30 runs give per
        // 150 and score 4500; no balls give 0.
        float per = ScoreManager.instance.numOfBallPlayedinSession == 0 ? 0 : 100 / (float)(ScoreManager.instance.numOfBallPlayedinSession) * (float)(ScoreManager.instance.levelRuns);
        int score = (int)(per * ScoreManager.instance.levelRuns);
        // The score accumulates in the TotalScore pref, and the text is re-read from it, so it
        // shows the lifetime total rather than this match's score. The int cast truncates: 4500.7
        // becomes 4500.
        PlayerPrefs.SetInt("TotalScore", PlayerPrefs.GetInt("TotalScore", 0) + score);
        totalScoreText.text = PlayerPrefs.GetInt("TotalScore", 0).ToString();
        GameManager.instance.UpdateGamePlayCounter();

    }
    /// <summary>
    /// The message depends on isChallengeDone and embeds the TotalRuns pref, which this class reads
    /// but does not write.
    /// </summary>
    public void ShareScreenshot()
    {
        SoundManager.instance.PlayButtonClickSFX();
        string message;
        if (!ChallengeManager.instance.isChallengeDone)
        {
            message = "My total runs are " + PlayerPrefs.GetInt("TotalRuns", 0).ToString() + ". Beat my score.";
        }
        else
        {
            message = "I completed challenge in 'Cricket Challenge T20 - Multiplayer' and won against all odds. My Total Runs are:" + PlayerPrefs.GetInt("TotalRuns", 0);

        }
        GeneralManager.instance.ShareOnFacebook(message, false, true, false);
    }
    void Update()
    {
        // Refreshed every frame, unlike the challenge screen's 21-frame cycle.
        totalCashText.text = GeneralManager.instance.GetTotalCash().ToString();
    }
    /// <summary>
    /// Captures the rendered frame as a PNG in persistentDataPath and, outside the editor, starts
    /// an Android ACTION_SEND activity with it.
    /// </summary>
    public IEnumerator ShareScreenshot1()
    {
        isProcessing = true;

        // wait for graphics to render
        yield return new WaitForEndOfFrame();

        // create a texture to pass to encoding
        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        // put buffer into texture
        screenTexture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        // EncodeToPNG returns its own byte array, so the texture can be destroyed right after.
        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        // Names have one-second resolution; two captures in the same second share a path, and
        // WriteAllBytes overwrites it.
        string destination = System.IO.Path.Combine(Application.persistentDataPath, DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        System.IO.File.WriteAllBytes(destination, dataToSave);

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
        // Enables a GUITexture on this object once the share has been launched.
        GetComponent<GUITexture>().enabled = true;
    }
}
