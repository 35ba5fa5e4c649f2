/*
 * Runs the virtual player's bowling loop. While IsBowling holds and the ball is idle, Update
 * counts nextBallTime down and then launches the ball from bowlingPoint. OpponentBall calls
 * DeliveryOver on arrival, which idles the ball and sets a 1.5 second gap. ResetForMatch must run
 * before a match to reset the runs text and ball.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Bowls to the virtual player on its own side while the player's innings runs in a match against
/// it; its boards (ScoreBoardForOpponent) score the hits into MultiplayerManager.opponentLevelScore.
/// </summary>
public class OpponentBallManager : MonoBehaviour {

	public static OpponentBallManager instance = null;

	public enum OpponentBallState {
		IDLE, MOVING_TO_BATSMAN, MOVING_AFTER_HIT
	};

	public OpponentBall opponentBall;
	[HideInInspector]
	public Vector3 ballHitPos;
	[HideInInspector]
	public Vector3 ballResultTarget;
	public Text runsText;
	// The numberToAnimate of every opponent board, so a hit scores on one board only.
	public Text runsAnimationText;
	public Transform bowlingPoint;
	public Transform stumps;
	public float bowlingSpeed = 12f;
	public float hitSpeed = 14f;
	public int cleanBoldPercent = 25;

	private float nextBallTime;

	void Awake () {
		instance = this;
	}

	public bool IsBowling () {
		return GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER
			&& !MultiplayerManager.instance.isRealTimeMultiplayerOn
			&& MultiplayerManager.instance.multiplayerObjects.activeInHierarchy
			&& !GameManager.instance.isGamePaused
			&& !DotsManager.instance.isThisFirstClick && !DotsManager.instance.isGameOver;
	}

	void Update () {
		// While not bowling or while a ball is in flight, the countdown stays frozen.
		if (!IsBowling () || opponentBall.ballState != OpponentBallState.IDLE) {
			return;
		}
		nextBallTime -= Time.deltaTime;
		if (nextBallTime <= 0) {
			// Random.Range(0, 100) gives 0 to 99, so with 25 exactly 25 of the 100 values set
			// cleanBold.
			opponentBall.cleanBold = Random.Range (0, 100) < cleanBoldPercent;
			// The ball starts up to 0.3 units above or below the bowling point.
			opponentBall.transform.position = bowlingPoint.position + new Vector3 (0, Random.Range (-0.3f, 0.3f), 0);
			opponentBall.ballState = OpponentBallState.MOVING_TO_BATSMAN;
		}
	}

	public void DeliveryOver () {
		opponentBall.ballState = OpponentBallState.IDLE;
		opponentBall.trail.SetActive (false);
		nextBallTime = 1.5f;
	}

	public void ResetForMatch () {
		// Stops a running RunTextAnimation so it cannot hide the text after the reset.
		StopAllCoroutines ();
		runsText.text = "0";
		runsText.gameObject.SetActive (true);
		runsAnimationText.gameObject.SetActive (false);
		opponentBall.transform.position = bowlingPoint.position;
		DeliveryOver ();
		// Must follow DeliveryOver, which sets 1.5; this shortens only the first ball's wait to
		// half a second.
		nextBallTime = 0.5f;
	}

	public void ShowRunTextAnimation (int runs) {
		StartCoroutine (RunTextAnimation (runs));
	}

	IEnumerator RunTextAnimation (int runs) {
		runsAnimationText.text = runs.ToString ();
		runsAnimationText.gameObject.SetActive (true);
		yield return new WaitForSeconds (1f);
		runsAnimationText.gameObject.SetActive (false);
	}
}
