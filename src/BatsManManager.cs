using UnityEngine;

/// <summary>
/// Places the batsman and swings the bat; a swing while the ball is within reach hits it, and the
/// timing sets the angle: early goes up, late goes down, the middle is a straight perfect hit.
/// </summary>
public class BatsManManager : MonoBehaviour {
	public static BatsManManager instance = null;

	public GameObject batsman;
	public GameObject bat;

	private const float REACH_HALF = 0.7f;			// half the hitting window
	private const float SPRING_BAT_REACH_HALF = 1.2f;
	private const float PERFECT_PART = 0.35f;		// middle part of the window that is perfect
	private const float MIN_ANGLE = 10f;
	private const float MAX_ANGLE = 60f;
	private const float SWING_TIME = 0.25f;
	private const float BAT_IDLE_ANGLE = 40f;

	private float swingTimer;
	private Color[] opponentColors = { Color.red, Color.blue, Color.green, Color.yellow, Color.white };

	void Awake () {
		instance = this;
	}

	public void SetBatsmanPosition (GameObject marker) {
		Vector3 pos = marker.transform.position;
		batsman.transform.position = new Vector3 (pos.x, pos.y, batsman.transform.position.z);
	}

	public void PlayIdleAnimation () {
		swingTimer = 0;
		bat.transform.localRotation = Quaternion.Euler (0, 0, BAT_IDLE_ANGLE);
	}

	public Color GetOpponentBatsManColor () {
		return opponentColors [Random.Range (0, opponentColors.Length)];
	}

	public void SwingBat () {
		if (swingTimer > 0) {
			return;
		}
		swingTimer = SWING_TIME;

		Ball ball = BallManager.instance.currentBallLeft;
		if (ball.ballState != BallManager.BallState.MOVING_TO_BATSMAN && ball.ballState != BallManager.BallState.MOVING_TO_PITCH) {
			return;
		}
		float half = GameManager.instance.isSpringBatActive ? SPRING_BAT_REACH_HALF : REACH_HALF;
		// -1 at the late end of the window, +1 at the early end.
		float timing = (ball.transform.position.x - batsman.transform.position.x - BallManager.REACH) / half;
		if (Mathf.Abs (timing) > 1) {
			return;
		}
		bool isPerfect = Mathf.Abs (timing) <= PERFECT_PART;
		float angle = Mathf.Lerp (MIN_ANGLE, MAX_ANGLE, (Mathf.Abs (timing) - PERFECT_PART) / (1 - PERFECT_PART));
		ball.Hit (isPerfect ? 0 : Mathf.Sign (timing) * angle, isPerfect);
	}

	void Update () {
		if (swingTimer <= 0 || GameManager.instance.isGamePaused) {
			return;
		}
		swingTimer -= Time.deltaTime;
		float swing = Mathf.Clamp01 (1 - swingTimer / SWING_TIME);
		bat.transform.localRotation = Quaternion.Euler (0, 0, BAT_IDLE_ANGLE - 160f * Mathf.PingPong (swing * 2, 1));
	}
}
