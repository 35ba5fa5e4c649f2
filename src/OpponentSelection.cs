/*
 * Runs the multiplayer opponent-choice panel. When opened, it shows the player's cash total. Its
 * button handlers start a quick match or an invite flow through MultiplayerManager, open the
 * invitation inbox, sign out of Google Play Games, return to the bet screen, or share and invite
 * through GeneralManager. Several handlers also log an analytics event under the "MultiplayerMode"
 * category.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class OpponentSelection : MonoBehaviour {

	public Text waitingText;
	public Text totalText;

	public GameObject loadingPanel;
	public GameObject betScreenPanel;
	public GameObject opponentWaitingScreen;
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable () {
		totalText.text = GeneralManager.instance.GetTotalCash ().ToString ();
		// The waiting text stays hidden until a match request starts.
		waitingText.enabled = false;
	}
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Starts a random-opponent match, then swaps this panel for the waiting screen. The waiting
	/// text is set before the panel is deactivated.
	/// </summary>
	public void RandomPlayerPressed () {
		Debug.Log ("RandomPlayerPressed");
		waitingText.text = "Waiting for opponent to join";
		waitingText.enabled = true;
		MultiplayerManager.instance.CreateQuickGame ();
		this.gameObject.SetActive (false);
		opponentWaitingScreen.SetActive (true);
		GoogleAnalyticsV4.instance.LogEvent ("MultiplayerMode", "RandomPlayerPressed", string.Empty, 0);
	}

	public void SignOut () {
		// Sign-out and the inbox both require the games service to be ready; otherwise the press
		// does nothing.
		if (MultiplayerManager.instance.IsGPGSReadyToUse ()) {			
			PlayGamesPlatform.Instance.SignOut ();
		}
	}
	public void OnenInbox () {
		if (MultiplayerManager.instance.IsGPGSReadyToUse ()) {			
			MultiplayerManager.instance.AcceptFromInbox ();			
		}
	}

	/// <summary>
	/// Unlike the random-player path, this keeps the panel active while the invite screen is shown.
	/// </summary>
	public void PlayWithGoogleFriendsPressed () {
		Debug.Log ("PlayWithFriendsPressed");
		waitingText.enabled = true;
		waitingText.text = "Waiting for opponent to join";
		MultiplayerManager.instance.CreateQuickGameWithInviteScreen ();
		GoogleAnalyticsV4.instance.LogEvent ("MultiplayerMode", "PlayWithGoogleFriendsPressed", string.Empty, 0);
	}

	public void PlayWithFacebookFriendsPressed () {
		Debug.Log ("PlayWithFriendsPressed");
		GoogleAnalyticsV4.instance.LogEvent ("MultiplayerMode", "PlayWithFacebookFriendsPressed", string.Empty, 0);
	}

	/// <summary>
	/// Leaves any room the player is in while returning to the bet screen.
	/// </summary>
	public void BackPressed () {
		Debug.Log ("BackPressed");
		this.gameObject.SetActive (false);
		betScreenPanel.SetActive (true);
		MultiplayerManager.instance.LeaveRoom ();
	}

	public void ShareOnFacebook() {
		SoundManager.instance.PlayButtonClickSFX ();
		string textToPost = "This is my invite. Join me here in Multiplayer 'Cricket Challenge T20 - Multiplayer' on iOS and Android.";
		GeneralManager.instance.ShareOnFacebook (textToPost, false, false, false);
		GoogleAnalyticsV4.instance.LogEvent ("MultiplayerMode", "ShareFB", string.Empty, 0);
	}
	public void InvitePeople() {
		SoundManager.instance.PlayButtonClickSFX ();
		GeneralManager.instance.Invite();
		GoogleAnalyticsV4.instance.LogEvent ("MultiplayerMode", "InviteFB", string.Empty, 0);
	}
}
