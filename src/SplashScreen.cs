/*
 * Holds the splash screen for five one-second waits and then loads the scene named MainScene;
 * Start also keeps the display awake and requests 60 frames per second.
 */
using UnityEngine;
using System.Collections; 
using UnityEngine.UI;

public class SplashScreen : MonoBehaviour
{
	public Image splashCanvas;
	public Text loadingText;
	int secondsWaited;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (LoadMainScene ());
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Application.targetFrameRate = 60;
	}

	IEnumerator LoadMainScene ()
	{
		bool isAdShown = false;
		while (secondsWaited<5) {
			yield return new WaitForSeconds (1);
			secondsWaited++;
		}

		if (!isAdShown)
			Application.LoadLevel ("MainScene"); 
	}
	// Update is called once per frame
	void Update ()
	{
	}
}
