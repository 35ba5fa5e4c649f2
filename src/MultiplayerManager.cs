/*
 * Handles the betting and matchmaking flow. BetCashPressed checks cash, records the stake and bet
 * mode, and opens either the loading panel or the opponent selection panel. The CreateQuickGame,
 * CreateQuickGameWithInviteScreen and AcceptFromInbox calls open a one-opponent room, with this
 * object as listener. OnRoomConnected stores self and the opponent and starts the match through
 * the waiting screen, while a failed connection or a departing peer leaves the room. In a room,
 * messages tagged 'R' add runs to opponentLevelScore. ShowMultiplayerReleatedObjects deducts the
 * stake and switches to the virtual player when no room is open.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;

/// <summary>
/// Play Games sign-in, the bet before a match, the real-time room (as its listener) and the
/// virtual player's side with its shots.
/// </summary>
public class MultiplayerManager : MonoBehaviour, RealTimeMultiplayerListener {

	public static MultiplayerManager instance = null;

	public enum BET_MODE {
		BET_2000_CASH, BET_3000_CASH, BET_5000_CASH
	};

	[HideInInspector]
	public BET_MODE currentBetMode;
	[HideInInspector]
	public bool isRealTimeMultiplayerOn;
	[HideInInspector]
	public int opponentLevelScore;
	[HideInInspector]
	public Participant player, opponent;
	[HideInInspector]
	public Texture2D playerPic, opponentPic;
	[HideInInspector]
	public Color opponentColor = Color.white;

	public GameObject bat_VP;
	public GameObject tip;
	public float opponentScreen_HORIZONTAL_SIZE_3D = 17.78f;
	public GameObject multiplayerObjects;
	public Image opponentBatsman;

	public GameObject betScreenPanel;
	public GameObject loadingPanel;
	public GameObject opponentSelectionPanel;
	public OpponentWaitingScreen opponentWaitingScreen;

	private bool isPlayingShot;
	private bool isInRoom;
	private int currentStake;
	private const float BAT_STANCE_ANGLE = 150f;

	void Awake () {
		instance = this;
		// Makes Play Games the active Social platform, so Social.localUser below goes through it;
		// this must run before AuthenticateUser.
		PlayGamesPlatform.Activate ();
	}

	public bool IsGPGSReadyToUse () {
		return Social.localUser.authenticated;
	}

	public void AuthenticateUser () {
		Social.localUser.Authenticate ((bool success) => {
			if (success) {
				MainMenu.instance.LoadScores ();
			} else {
				GameManager.instance.ShowGenericNotification ("Google Play sign in failed", 2);
			}
		});
	}

	public void BetCashPressed (int stake) {
		SoundManager.instance.PlayButtonClickSFX ();
		// Only checks the balance here; the stake is deducted later in
		// ShowMultiplayerReleatedObjects.
		if (GeneralManager.instance.GetTotalCash () < stake) {
			GameManager.instance.ShowGenericNotification ("Not enough cash", 2);
			return;
		}
		currentStake = stake;
		// Stakes map by threshold: 5000 or more gives BET_5000_CASH, 3000 to 4999 gives
		// BET_3000_CASH, anything lower gives BET_2000_CASH (so 4000 counts as the 3000 bet).
		currentBetMode = stake >= 5000 ? BET_MODE.BET_5000_CASH : (stake >= 3000 ? BET_MODE.BET_3000_CASH : BET_MODE.BET_2000_CASH);
		GoogleAnalyticsV4.instance.LogEvent ("BetScreen", "Bet" + stake, string.Empty, 0);
		betScreenPanel.SetActive (false);
		if (GameManager.instance.isVirtualPlayerClicked) {
			loadingPanel.SetActive (true);
		} else {
			opponentSelectionPanel.SetActive (true);
		}
	}

	// Same stake, same variant: players are matched with others who bet alike.
	private uint Variant () {
		return (uint)currentBetMode + 1;
	}

	public void CreateQuickGame () {
		// Exactly one opponent, minimum and maximum both 1.
		PlayGamesPlatform.Instance.RealTime.CreateQuickGame (1, 1, Variant (), this);
	}

	public void CreateQuickGameWithInviteScreen () {
		PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen (1, 1, Variant (), this);
	}

	public void AcceptFromInbox () {
		PlayGamesPlatform.Instance.RealTime.AcceptFromInbox (this);
	}

	public void LeaveRoom () {
		if (IsGPGSReadyToUse ()) {
			PlayGamesPlatform.Instance.RealTime.LeaveRoom ();
		}
		isInRoom = false;
	}

	public void SendData (byte[] data) {
		// Data sent outside a room is dropped silently.
		if (isInRoom) {
			PlayGamesPlatform.Instance.RealTime.SendMessageToAll (true, data);
		}
	}

	public void OnRoomSetupProgress (float percent) {
	}

	public void OnRoomConnected (bool success) {
		if (!success) {
			GameManager.instance.ShowGenericNotification ("Could not connect to the opponent", 2);
			LeaveRoom ();
			return;
		}
		isInRoom = true;
		player = PlayGamesPlatform.Instance.RealTime.GetSelf ();
		// Every connected participant whose ID differs from the player's is written to opponent,
		// so with several the last one wins.
		foreach (Participant p in PlayGamesPlatform.Instance.RealTime.GetConnectedParticipants ()) {
			if (p.ParticipantId != player.ParticipantId) {
				opponent = p;
			}
		}
		playerPic = Social.localUser.image;
		// With no Player profile behind the participant, the opponent has no picture.
		opponentPic = opponent.Player != null ? opponent.Player.image : null;
		opponentWaitingScreen.StartRealTimeMultiplayerGame ();
	}

	public void OnLeftRoom () {
		isInRoom = false;
	}

	public void OnParticipantLeft (Participant participant) {
		OpponentLeft ();
	}

	public void OnPeersConnected (string[] participantIds) {
	}

	public void OnPeersDisconnected (string[] participantIds) {
		OpponentLeft ();
	}

	private void OpponentLeft () {
		// The isInRoom check lets only the first departure notice show, since LeaveRoom clears the
		// flag even if both OnParticipantLeft and OnPeersDisconnected arrive.
		if (isInRoom) {
			GameManager.instance.ShowGenericNotification ("Opponent left the match", 2);
			LeaveRoom ();
		}
	}

	public void OnRealTimeMessageReceived (bool isReliable, string senderId, byte[] data) {
		// Messages must be at least two bytes starting with 'R'; the second byte is added as runs,
		// so one message adds 0 to 255.
		if (data.Length >= 2 && data [0] == (byte)'R') {
			opponentLevelScore += data [1];
			OpponentBallManager.instance.runsText.text = opponentLevelScore.ToString ();
		}
	}

	public void ShowMultiplayerReleatedObjects () {
		// Without a room the virtual player takes over.
		if (!isInRoom) {
			isRealTimeMultiplayerOn = false;
		}
		// The stake is taken once per match, as it starts.
		GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () - currentStake);
		// Each match starts the opponent score at zero with the bat back in its stance.
		opponentLevelScore = 0;
		isPlayingShot = false;
		bat_VP.transform.localEulerAngles = new Vector3 (0, 0, BAT_STANCE_ANGLE);
		multiplayerObjects.SetActive (true);
		opponentBatsman.color = opponentColor;
		OpponentBallManager.instance.ResetForMatch ();
	}

	public void HideMultiplayerReleatedObjects () {
		multiplayerObjects.SetActive (false);
		OpponentBallManager.instance.runsText.gameObject.SetActive (false);
	}

	public bool IsPlayingAnyShot () {
		return isPlayingShot;
	}

	/// <summary>
	/// Picks a shot and turns the bat so that its tip points where the ball should go; the bat
	/// returns to its stance once the shot is played.
	/// </summary>
	public IEnumerator PlayRandomOpponentBatsmanShot () {
		isPlayingShot = true;
		// Casts a random int from 0 to 3 to the enum, so only its first four values are ever
		// chosen.
		OpponentBat.ShotType shot = (OpponentBat.ShotType)Random.Range (0, 4);
		bat_VP.GetComponent<OpponentBat> ().currentShot = shot;
		float angle = 0;
		// A shot value without a case keeps angle 0.
		switch (shot) {
		case OpponentBat.ShotType.GROUNDED_SHOT:
			angle = Random.Range (-45f, 20f);
			break;
		case OpponentBat.ShotType.SHOT_2:
			angle = Random.Range (-20f, 50f);
			break;
		case OpponentBat.ShotType.SHOT_3:
			angle = Random.Range (20f, 40f);
			break;
		case OpponentBat.ShotType.SHOT_4:
			angle = Random.Range (0f, 50f);
			break;
		}
		// The tip sits straight above the bat's pivot, so a turn of angle - 90 points it at angle.
		bat_VP.transform.localEulerAngles = new Vector3 (0, 0, angle - 90f);
		// IsPlayingAnyShot reports true for this half second. The method only runs when started as
		// a coroutine.
		yield return new WaitForSeconds (0.5f);
		bat_VP.transform.localEulerAngles = new Vector3 (0, 0, BAT_STANCE_ANGLE);
		isPlayingShot = false;
	}
}
