using UnityEngine;

/// <summary>
/// The player's ball: bowled from the right through the ring's spot to the stumps, hit away by the
/// bat, and ready for the next delivery a moment after each one ends.
/// </summary>
public class Ball : MonoBehaviour {
	[HideInInspector]
	public BallManager.BallState ballState = BallManager.BallState.IDLE;
	[HideInInspector]
	public bool cleanBold;

	private Vector3 startPos, pitchPos, stumpsPos, hitDir;
	private float nextBallTimer;

	/// <summary>
	/// Starts a delivery: the ring marks the spot, the wicket point and the right boards move.
	/// The ball waits until the spot is fixed and the innings has started.
	/// </summary>
	public void Init () {
		Stop ();
		float tuppaY = BallManager.instance.tuppaLine.rectTransform.position.y;
		float batsmanX = BatsManManager.instance.batsman.transform.position.x;
		pitchPos = new Vector3 (Random.Range (batsmanX + 2.5f, batsmanX + 5.5f), tuppaY, startPos.z);
		Transform stumps = GameManager.instance.stumps.transform;
		stumpsPos = new Vector3 (stumps.position.x, stumps.position.y + 0.1f, startPos.z);
		GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.identity;
		ballState = BallManager.BallState.WAITING_FOR_SPOT;

		RingManager.instance.FixTuppaPoint (new Vector3 (pitchPos.x, tuppaY, RingManager.instance.ring.rectTransform.position.z));
		GameManager.instance.RepositionWicketPoint ();
		ScoreBoardManager.instance.ShuffleScoreBoardsRight ();
	}

	public void Stop () {
		float batsmanX = BatsManManager.instance.batsman.transform.position.x;
		startPos = new Vector3 (batsmanX + BallManager.REACH + BallManager.SPEED * BallManager.TIME_TO_BAT, BallManager.RELEASE_HEIGHT, transform.position.z);
		transform.position = startPos;
		ballState = BallManager.BallState.IDLE;
		cleanBold = false;
		nextBallTimer = 0;
		BallManager.instance.isRunsUpdatedForCurrentBall = false;
	}

	/// <summary>
	/// Angle in degrees from straight (positive is up).
	/// </summary>
	public void Hit (float angle, bool isPerfect) {
		ballState = BallManager.BallState.MOVING_AFTER_HIT;
		hitDir = new Vector3 (Mathf.Cos (angle * Mathf.Deg2Rad), Mathf.Sin (angle * Mathf.Deg2Rad), 0);
		BallManager.instance.shouldMoveDownwards = angle < 0;
		SoundManager.instance.PlayRandomBatHitSFX ();
		ParticlesManager.instance.Burst (transform.position, false, isPerfect);
		if (isPerfect) {
			PlayerPrefs.SetInt ("PERFECT_HITS_TOTAL", PlayerPrefs.GetInt ("PERFECT_HITS_TOTAL", 0) + 1);
			PlayerPrefs.SetInt ("numOfPerfectHitsTotal", PlayerPrefs.GetInt ("numOfPerfectHitsTotal", 0) + 1);
			GeneralManager.instance.PostUpdatedPerfectHits ();
		}
	}

	public void UserOut () {
		// The out ends a hit ball's delivery (a bowled one has ended already), and no board scores after it.
		if (ballState == BallManager.BallState.MOVING_AFTER_HIT) {
			EndDelivery ();
		}
		BallManager.instance.isRunsUpdatedForCurrentBall = true;
		SoundManager.instance.PlayOutSound ();
		DotsManager.instance.ShowRevive ();
	}

	void Update () {
		if (GameManager.instance.isGamePaused || DotsManager.instance.isGameOver) {
			return;
		}
		switch (ballState) {
		case BallManager.BallState.IDLE:
			if (nextBallTimer > 0) {
				nextBallTimer -= Time.deltaTime;
				if (nextBallTimer <= 0) {
					Init ();
				}
			}
			break;

		case BallManager.BallState.WAITING_FOR_SPOT:
			if (RingManager.instance.isSpotFixed && !DotsManager.instance.isThisFirstClick) {
				ballState = BallManager.BallState.MOVING_TO_PITCH;
			}
			break;

		case BallManager.BallState.MOVING_TO_PITCH:
		case BallManager.BallState.MOVING_TO_BATSMAN:
			float x = transform.position.x - BallManager.SPEED * Time.deltaTime;
			// Height follows the two straight legs: release to the pitch, pitch to the stumps.
			float y = x > pitchPos.x
				? Mathf.Lerp (startPos.y, pitchPos.y, (startPos.x - x) / (startPos.x - pitchPos.x))
				: Mathf.Lerp (pitchPos.y, stumpsPos.y, (pitchPos.x - x) / (pitchPos.x - stumpsPos.x));
			transform.position = new Vector3 (x, y, startPos.z);
			if (ballState == BallManager.BallState.MOVING_TO_PITCH && x <= pitchPos.x) {
				ballState = BallManager.BallState.MOVING_TO_BATSMAN;
				SoundManager.instance.PlayBallBounceSFX ();
			}
			// With "No Wicket" the stumps are gone and the ball runs on: a dot ball.
			if (GameManager.instance.stumps.activeSelf && x <= stumpsPos.x + 0.15f && x > stumpsPos.x - 0.15f) {
				Bowled ();
			} else if (x < -9.5f) {
				EndDelivery ();
			}
			break;

		case BallManager.BallState.MOVING_AFTER_HIT:
			transform.position += hitDir * BallManager.HIT_SPEED * Time.deltaTime;
			if (Mathf.Abs (transform.position.x) > 9.5f || Mathf.Abs (transform.position.y) > 5.5f) {
				EndDelivery ();
			}
			break;
		}
	}

	void Bowled () {
		cleanBold = true;
		GameManager.instance.stumpsToBeDown.transform.localRotation = Quaternion.Euler (0, 0, 60);
		SoundManager.instance.PlayStumpSFX ();
		EndDelivery ();
		UserOut ();
	}

	/// <summary>
	/// Counts the ball, ends a won challenge and schedules the next delivery.
	/// </summary>
	void EndDelivery () {
		ballState = BallManager.BallState.IDLE;
		nextBallTimer = BallManager.NEXT_BALL_DELAY;
		MissionManager.instance.isThisFirstBall = false;
		ScoreManager.instance.numOfBallPlayedinSession++;
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_CHALLENGES
			&& ScoreManager.instance.levelRuns >= ChallengeManager.instance.currentChallengeRuns) {
			ChallengeManager.instance.isChallengeDone = true;
			DotsManager.instance.GameOver ();
		}
		ScoreManager.instance.UpdateOversOnScoreboard ();
	}
}
