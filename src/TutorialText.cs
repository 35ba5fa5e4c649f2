using UnityEngine;

public class TutorialText : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}

	void OnEnable ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Scale swings between 1 and 1.5. At a 0.05 rate it takes 10 seconds to grow and 10 to
		// shrink.
		float zoom = 1 + Mathf.PingPong (Time.time * 0.05f, .5f);
		gameObject.transform.localScale = new Vector3 (zoom, zoom, zoom);
	
	}
}
