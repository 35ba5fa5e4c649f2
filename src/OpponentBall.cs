/*
 * Moves the virtual player's ball each frame, but only while OpponentBallManager.IsBowling holds.
 * Before a hit it travels in world space to one unit short of the stumps, keeping its own height.
 * After a hit it moves in local space toward ballResultTarget. Reaching either end calls
 * DeliveryOver, which sets the ball idle.
 */
using UnityEngine;

/// <summary>
/// The ball bowled to the virtual player: it travels to the stumps, or after a hit to
/// OpponentBallManager.ballResultTarget.
/// </summary>
public class OpponentBall : MonoBehaviour {

	[HideInInspector]
	public OpponentBallManager.OpponentBallState ballState;
	[HideInInspector]
	public bool cleanBold;
	public GameObject trail;

	void Update () {
		OpponentBallManager manager = OpponentBallManager.instance;
		if (!manager.IsBowling ()) {
			return;
		}
		if (ballState == OpponentBallManager.OpponentBallState.MOVING_TO_BATSMAN) {
			Vector3 end = new Vector3 (manager.stumps.position.x - 1f, transform.position.y, transform.position.z);
			transform.position = Vector3.MoveTowards (transform.position, end, manager.bowlingSpeed * Time.deltaTime);
			// Exact equality holds once MoveTowards lands on the end point in its final step.
			if (transform.position == end) {
				manager.DeliveryOver ();
			}
		} else if (ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT) {
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, manager.ballResultTarget, manager.hitSpeed * Time.deltaTime);
			if (transform.localPosition == manager.ballResultTarget) {
				manager.DeliveryOver ();
			}
		}
	}
}
