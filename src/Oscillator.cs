/*
 * Swings a UI dot left and right across the screen along a cosine path.
 */
using UnityEngine;
using UnityEngine.UI;

public class Oscillator : MonoBehaviour {

	private float timeCounter = 0;
	public Image dot;
	private RectTransform currentDotRectTransform;
	private float radius;

	// Use this for initialization
	void Start () {
		currentDotRectTransform = dot.GetComponent<RectTransform> ();

		// Keeps the dot on screen by using half the screen width minus three quarters of the dot
		// width. For example, a 1080 px screen and a 100 px dot give 540 − 75 = 465.
		radius = Screen.width / 2f - (currentDotRectTransform.rect.width/2f + (currentDotRectTransform.rect.width/4f));
	}
	// Update is called once per frame
	void Update () {
		// Advances the phase by two radians per second, so one full left-right cycle takes about π
		// seconds.
		timeCounter += Time.smoothDeltaTime * 2;
	
		float posX = Mathf.Cos (timeCounter) * radius;
		currentDotRectTransform.position = new Vector3 (Screen.width / 2f - posX, currentDotRectTransform.position.y, 0);
	
	}
}
