/*
 * Makes a UI power-up that the player's ball can collect. Start sizes the box collider to the
 * image, and Update pulses the scale. A hit from a ball that has already been struck plays a
 * punch-and-slide animation and then hides the object. A cash pack also credits 2000 cash and
 * shows a notice. For a cash pack, isActive blocks repeat credits until OnDisable clears it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PowerUp : MonoBehaviour {

	private bool isActive;
	public GameManager.PowerUpType powerUpType;
	public Image image;
	void OnEnable () {
	}
	// Use this for initialization
	void Start () {
		BoxCollider box = this.GetComponent<BoxCollider> ();
		// The box matches the image rect in local units and is centred on the rect, so an
		// off-centre pivot still lines up.
		box.size = new Vector3 (image.rectTransform.rect.width, image.rectTransform.rect.height, 1);
		box.center = image.rectTransform.rect.center;
	}
	void OnDisable () {
		isActive = false;
	}
	private IEnumerator ShowAnimation () {
		iTween.PunchScale(this.gameObject, iTween.Hash ("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 0.5f));

		yield return new WaitForSeconds (0.6f);
		
		Vector3 startPos = this.transform.localPosition;

		// Translating out and back finds the local position 40 units along the object's own X axis
		// while leaving the object where it was.
		this.transform.Translate(40, 0, 0);
		Vector3 nextPos = this.transform.localPosition;

		this.transform.Translate(-40, 0, 0);

		iTween.MoveTo(this.gameObject, iTween.Hash("position", nextPos, "time", 1.0, 
			"isLocal", true, "easetype", iTween.EaseType.easeInOutBack));

		yield return new WaitForSeconds (1.1f);
		this.gameObject.SetActive (false);
	}
	void OnTriggerEnter (Collider collider) {
		if (!collider.tag.Equals ("PlayerBall")) {
			return;
		}
		// Only a ball moving after being hit counts, and a pack that has already been collected is
		// ignored.
		if (isActive || BallManager.instance.currentBallLeft.ballState != BallManager.BallState.MOVING_AFTER_HIT)
			return;

		StartCoroutine (ShowAnimation ());

		if (powerUpType == GameManager.PowerUpType.POWERUP_CASHPACK) {
			GameManager.instance.ShowIngameNotification ("Cash Pack credited", 2f);
			// Sets the flag, not the GameObject; it clears when the pack is hidden.
			SetActive (true);
			GeneralManager.instance.SetTotalCash (GeneralManager.instance.GetTotalCash () + 2000);
		}
	}
	public bool IsActive () {
		return isActive;
	}
	public void SetActive (bool active) {
		isActive = active;
	}
	// Update is called once per frame
	void Update () {
		// The scale pulses between 1 and 1.25: PingPong over 0.25 at half speed rises for 0.5 s
		// and falls for 0.5 s, a one-second cycle.
		float scale = 1 + Mathf.PingPong (Time.time * 0.5f, 0.25f);
		this.gameObject.transform.localScale = new Vector3 (scale, scale, scale);
	}
}
