/*
 * Flashes a poster when its object is enabled. After a random delay it shows the image and jumps
 * it 2 units up or right and back five times, then hides it and deactivates the object, so
 * enabling it again replays the effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ApplausePoster : MonoBehaviour {

	Image posterImage;
	Vector3 originalPos;

	public ApplausePoster() { }
	/// <summary>
	/// The resting position is saved before any animation, so every shake returns exactly there.
	/// </summary>
	void Awake () {
		posterImage = GetComponent<Image> ();
		posterImage.enabled = false;
		originalPos = gameObject.transform.localPosition;
	}

	void Start () {
	
	}

	void OnEnable () {
		StartCoroutine (ShowPosterAnim ());
	}

	IEnumerator ShowPosterAnim()
	{
		float startDelay = Random.Range (0.1f, 0.6f);

		yield return new WaitForSeconds (startDelay);

		posterImage.enabled = true;

		int count = 0;

		// The integer overload gives 1 to 999, so the up and right shakes are about equally
		// likely.
		float rand = Random.Range (1, 1000);
		Vector3 newPos;
		if (rand < 500) {
			newPos = new Vector3 (originalPos.x, originalPos.y + 2.0f, originalPos.z);
		} else {
			newPos = new Vector3 (originalPos.x + 2.0f, originalPos.y, originalPos.z);
		}

		// Five half-second cycles make a shake of 2.5 seconds.
		while (count < 5) {
			this.transform.localPosition = newPos;
			yield return new WaitForSeconds (0.25f);
			this.transform.localPosition = originalPos;
			yield return new WaitForSeconds (0.25f);
			count++;
		}
		posterImage.enabled = false;
		this.gameObject.SetActive (false);
	}

	void OnDisable () {
		// The image stays hidden when the object is enabled again until the random delay ends.
		posterImage.enabled = false;
	}


	// Update is called once per frame
	void Update () {
	
	}
}
