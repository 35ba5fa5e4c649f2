using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the player's ball and the delivery's tuning: the ball leaves the bowler's end once the
/// ring's spot is fixed and reaches the ideal hitting point TIME_TO_BAT seconds later.
/// </summary>
public class BallManager : MonoBehaviour {
	public static BallManager instance = null;

	public enum BallState
	{
		IDLE,
		WAITING_FOR_SPOT,
		MOVING_TO_PITCH,
		MOVING_TO_BATSMAN,
		MOVING_AFTER_HIT,
	}

	public const float SPEED = 12f;			// horizontal speed of a delivery, units per second
	public const float HIT_SPEED = 15f;		// speed of a hit ball
	public const float TIME_TO_BAT = 1.1f;	// from release to the ideal hitting point
	public const float REACH = 0.9f;		// ideal hitting point, in front of the batsman
	public const float RELEASE_HEIGHT = 1f;
	public const float NEXT_BALL_DELAY = 0.8f;

	public Image tuppaLine;
	public Ball currentBallLeft;

	[HideInInspector]
	public bool isRunsUpdatedForCurrentBall;
	[HideInInspector]
	public bool shouldMoveDownwards;

	void Awake () {
		instance = this;
	}

	public void InitBeforeGame () {
		Reset ();
		shouldMoveDownwards = false;
	}

	/// <summary>
	/// Takes the ball back to the bowler's end with no delivery pending.
	/// </summary>
	public void Reset () {
		isRunsUpdatedForCurrentBall = false;
		currentBallLeft.Stop ();
	}
}
