/*
 * Animates one burst particle image. On enable it starts at ParticlesManager.burstPos and picks a
 * direction from the manager's burstDir, along with a random speed and spin. Each FixedUpdate
 * starts UpdateParticle, which moves, fades and slows the particle until its counter runs out. It
 * then deactivates itself and sets isBurstOver on the manager. The manager's burst settings must
 * be in place before the particle is activated.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Particle : MonoBehaviour {

	private bool isMoving = false;
	private Vector3 dir = Vector3.zero;
	private float burstSpeed = 5f;
	private bool isFadingOut = false;
	private int counter;
	private int counterDecrementer;
	private Vector3 finalDir;
	public Image image;
	private float rotationAmount;
	private float decrementFactor;

	void Awake () {

	}
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable () {
		rotationAmount = Random.Range(5, 15);
		image.rectTransform.position = ParticlesManager.instance.burstPos;
		StartCoroutine (Init ());
	}
	void OnDisable () {
		isMoving = false;
		counter = 0;
		StopCoroutine (UpdateParticle ());
		this.gameObject.SetActive (false);
	}
	private IEnumerator Init () {
		isFadingOut = false;
		isMoving = true;
		// counter serves both as the fade alpha (counter/100) and as the move scale, and it starts
		// at full.
		counter = 100;
		if (ParticlesManager.instance.isBurstMultiColor) {
			
		}
		ParticlesManager.instance.particleCounter++;
		// Get the shooting direction in which the particle should be bursted
		if (ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.UPWARDS_DOWNWADS_BOTH) {
			// Integer Random.Range gives whole-number components, which Normalize turns into a
			// unit direction. If both components come out zero, the direction stays zero and the
			// particle only fades.
			dir = new Vector3(Random.Range(-10, 10), Random.Range(-10, 10), 0);
		} else if (ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.DOWNWARDS_ONLY) {
			dir = new Vector3(Random.Range(-10, 10), Random.Range(-10, 1), 0);
		} else if (ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.UPWARDS_ONLY) {
			dir = new Vector3(Random.Range(-10, 10), Random.Range(1, 10), 0);
		} else if (ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.RIGHT_ONLY) {
			dir = new Vector3(Random.Range(1, 10), Random.Range(-10, 10), 0);

		} else if (ParticlesManager.instance.burstDir == ParticlesManager.PartclesBurstDir.LEFT_ONLY) {
			dir = new Vector3(Random.Range(-1, -10), Random.Range(-10, 10), 0);
		}
		dir.Normalize ();

		// The speed is a whole number from 2 to 34, and decrementFactor is 1% of that starting
		// speed.
		burstSpeed = Random.Range (2, 35);
		decrementFactor = (burstSpeed / 100);
		StartCoroutine (StartFadeOut ());
		counterDecrementer = 0;
		yield return null;
	}
	private IEnumerator StartFadeOut () {
		isFadingOut = true;
		yield return new WaitForSeconds (0.1f);
	}
	private IEnumerator UpdateParticle () {
		if (isMoving) {						
			// The step shrinks as counter falls. For example, speed 20 and counter 50 move the
			// particle 10 units along dir.
			finalDir = dir * burstSpeed * counter / 100;
			image.rectTransform.position = image.rectTransform.position + finalDir;
			// Each tick takes a fixed 1% of the starting speed off, and the guard keeps the speed
			// positive.
			if (burstSpeed > decrementFactor) {
				burstSpeed -= decrementFactor;
			}
			if (isFadingOut) {
				Color color = new Color (image.color.r, image.color.g, image.color.b, counter / 100f);
				image.color = color;
				// The counter falls by 2 per tick, so fading lasts 50 fixed steps, which is one
				// second at a 0.02 s step.
				counter--;
				counter--;
				if (counter <= 0) {

					isFadingOut = false;
					isMoving = false;
					this.gameObject.SetActive (false);
					ParticlesManager.instance.isBurstOver = true;
				}
				// Spin slows by 0.1° per tick until it drops under 0.1.
				if (rotationAmount >= 0.1f) {
					rotationAmount -= 0.1f;
					this.gameObject.transform.Rotate(new Vector3(0, 0, rotationAmount));
				}
			}
		}
		yield return null;
	}
	/// <summary>
	/// Each fixed step starts a fresh UpdateParticle coroutine, which runs its body once, so it
	/// works as a per-step update.
	/// </summary>
	void FixedUpdate () {
		StartCoroutine (UpdateParticle ());
	}
}
