/*
 * Pulsing UI target that, when a player ball that has been hit enters its trigger, plays a
 * punch-and-slide animation, shows an out notification and marks the batter out.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class WicketPoint: MonoBehaviour
{
	public Image image;
	void OnEnable ()
	{

	}

	IEnumerator ShowAnimation ()
	{
		iTween.PunchScale (gameObject, iTween.Hash ("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.5f));
		yield return new WaitForSeconds (0.6f);

		// Translates 40 units along its own x axis and straight back to find the local position of
		// that offset, leaving the object where it started.
		Vector3 startPos = transform.localPosition;
		transform.Translate (40, 0, 0);
		Vector3 nextPos = transform.localPosition;
		transform.Translate (-40, 0, 0);
		iTween.MoveTo (gameObject, iTween.Hash ("position", nextPos, "time", 1.0, "isLocal", true, "easetype", iTween.EaseType.easeInOutBack));
		yield return new WaitForSeconds (1.1f);
		gameObject.SetActive (false);
	}

	void Start ()
	{
		var collider = GetComponent<BoxCollider> ();
		// Sizes the BoxCollider to the image rectangle so the trigger matches the visible area.
		collider.size = new Vector3 (image.rectTransform.rect.width, image.rectTransform.rect.height, 1);
		collider.center = image.rectTransform.rect.center;
	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag.Equals ("PlayerBall")) {
			// Balls in any other state are ignored, so only a ball already struck counts.
			if (BallManager.instance.currentBallLeft.ballState != BallManager.BallState.MOVING_AFTER_HIT) {
				return;
			}

			StartCoroutine (ShowAnimation ());
			GameManager.instance.ShowIngameNotification ("You are out", 2);
			BallManager.instance.currentBallLeft.UserOut ();
		}
	}

	void Update(){
		// Scale runs from 1 up to 1.25 over half a second and back down over the next half.
		float scale = 1 + Mathf.PingPong (Time.time*0.5f, 0.25f);
		gameObject.transform.localScale = new Vector3(scale, scale, scale);
	}
}
