/*
 * Every two seconds of frame time, gives the object an iTween scale punch of 1.5 on each axis.
 * Each punch lasts one second, which leaves a one-second rest before the next.
 */
using UnityEngine;

public class PunchScale : MonoBehaviour {
	private float elapsedTime;
    private const float delay = 1;
	private Vector3 scaleAmount = new Vector3(1.5f, 1.5f, 1.5f);

	void OnEnable () {
	
	}
	
	// Update is called once per frame
	void Update () {
		elapsedTime += Time.deltaTime;
        if (elapsedTime > (delay+delay))
        {
		    elapsedTime = 0.0f;
		    iTween.PunchScale(gameObject, scaleAmount, delay);
        }
	}
}
