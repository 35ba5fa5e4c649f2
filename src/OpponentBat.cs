/*
 * Steers the opponent batsman's ball after it meets the bat. When the opponent ball enters the
 * bat's trigger while a shot is playing, the swing direction (tip minus bat pivot) goes through
 * GetFinalResultVector. That method keeps the direction if it falls inside the wedge for
 * currentShot, or else swaps in a random one. The normalized result then becomes the ball's target
 * on OpponentBallManager. Awake points the static instance at the bat that woke most recently.
 */
using UnityEngine;

public class OpponentBat : MonoBehaviour {

	private BoxCollider box;
	[HideInInspector]
	public OpponentBat.ShotType currentShot;
	public static OpponentBat instance = null;
	public enum ShotType {
		GROUNDED_SHOT, SHOT_2, SHOT_3, SHOT_4, NONE
	};

	void Awake () {
		instance = this;	
	}
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable () {

	}
	/// <summary>
	/// Keeps resultVector when its angle to each bound is no larger than the angle between the two
	/// bounds. Otherwise it returns a unit vector in the XY plane, rotated about Z by a random
	/// whole number of degrees. For example, with bounds 60° apart, a vector 70° from the right
	/// bound takes that side's fallback range. Integer Random.Range excludes its upper end, so
	/// (-45, -20) gives -45 to -21. SHOT_3 always randomizes, and NONE returns Vector3.zero.
	/// </summary>
	public Vector3 GetFinalResultVector (Vector3 resultVector) {
		Vector3 shotVector = Vector3.right;
		Vector3 shotVectorRight = Vector3.right;
		if (currentShot ==  ShotType.GROUNDED_SHOT) {
			shotVector = GameManager.instance.BottomLeftRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;		
			shotVectorRight = GameManager.instance.TopRightRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;

			float necessaryAngle = Vector3.Angle(shotVector, shotVectorRight);
			float finalAngleLeft = Vector3.Angle(resultVector, shotVector);			
			float finalAngleRight = Vector3.Angle(resultVector, shotVectorRight);
			if (finalAngleLeft <= necessaryAngle && finalAngleRight <= necessaryAngle) {
				return resultVector;
			}
			// When the vector lies outside on both sides, this right-bound check runs first and
			// decides the result.
			if (finalAngleRight > necessaryAngle) {
				return Quaternion.Euler(0, 0, Random.Range (-45, -20)) * Vector3.right;
			}
			if (finalAngleLeft > necessaryAngle) {
				return Quaternion.Euler(0, 0, Random.Range (0, 20)) * Vector3.right;
			}
		} else if (currentShot ==  ShotType.SHOT_2) {
			shotVector = GameManager.instance.BottomRightRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;	
			shotVectorRight = GameManager.instance.TopLeftRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;
			float necessaryAngle = Vector3.Angle(shotVector, shotVectorRight);
			float finalAngleLeft = Vector3.Angle(resultVector, shotVector);			
			float finalAngleRight = Vector3.Angle(resultVector, shotVectorRight);
			if (finalAngleLeft <= necessaryAngle && finalAngleRight <= necessaryAngle) {
				return resultVector;
			}
			if (finalAngleRight > necessaryAngle) {
				return Quaternion.Euler(0, 0, Random.Range (-20, 10)) * Vector3.right;
			}
			if (finalAngleLeft > necessaryAngle) {
				return Quaternion.Euler(0, 0, Random.Range (30, 60)) * Vector3.right;
			}
		} else if (currentShot ==  ShotType.SHOT_3) {	
			return Quaternion.Euler(0, 0, Random.Range (20, 40)) * Vector3.right;		
		} else if (currentShot == ShotType.SHOT_4) {	
			// For this shot the world +X axis serves as one bound and the top-left runs object as
			// the other.
			Vector3 shotVector1 = Quaternion.Euler(0, 0, 0) * Vector3.right;
			Vector3 shotVector2 = GameManager.instance.TopLeftRunsObject_Opponent.transform.position - MultiplayerManager.instance.bat_VP.transform.position;
			float necessaryAngle = Vector3.Angle(shotVector1, shotVector2);
			float finalAngleLeft = Vector3.Angle(resultVector, shotVector1);			
			float finalAngleRight = Vector3.Angle(resultVector, shotVector2);
			
			if (finalAngleLeft <= necessaryAngle && finalAngleRight <= necessaryAngle) {
				return resultVector;
			}
			if (finalAngleRight > necessaryAngle) {
				return Quaternion.Euler(0, 0, Random.Range (0, 40)) * Vector3.right;
			}
			if (finalAngleLeft > necessaryAngle) {
				return Quaternion.Euler(0, 0, Random.Range (40, 60)) * Vector3.right;
			}
		}
		return Vector3.zero;
	}
	
	void OnTriggerEnter(Collider c) {
		// Reacts only to the opponent ball, and only while a shot animation is playing.
		if ((c.tag.Equals("OpponentBall")) && (MultiplayerManager.instance.IsPlayingAnyShot()) ) {
			// Stops a second contact from retargeting a ball that has already been struck.
			if (OpponentBallManager.instance.opponentBall.ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT) {
				return;
			}
			if (OpponentBallManager.instance.opponentBall.cleanBold) {
				return;
			}
			// Swing direction, measured from the bat pivot to its tip.
			Vector3 resultVector = MultiplayerManager.instance.tip.transform.position - MultiplayerManager.instance.bat_VP.transform.position;
			resultVector = GetFinalResultVector (resultVector);
			// After normalizing, the ball travels exactly the horizontal size value. A zero
			// vector, as returned for NONE, stays zero, so the target equals the hit position.
			resultVector.Normalize ();
			OpponentBallManager.instance.ballHitPos = OpponentBallManager.instance.opponentBall.gameObject.transform.localPosition;
			OpponentBallManager.instance.ballResultTarget = OpponentBallManager.instance.ballHitPos + (resultVector) * MultiplayerManager.instance.opponentScreen_HORIZONTAL_SIZE_3D;			
			// The target's depth is forced to 100 whatever the hit position.
			OpponentBallManager.instance.ballResultTarget = new Vector3 (OpponentBallManager.instance.ballResultTarget.x, OpponentBallManager.instance.ballResultTarget.y, 100f) ;
			// This state hands the ball to its post-hit movement and trips the re-entry check
			// above.
			OpponentBallManager.instance.opponentBall.ballState = OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT;
			OpponentBallManager.instance.opponentBall.trail.SetActive (true);
		}
	}
	void OnCollisionEnter(Collision c) {
	}
}
