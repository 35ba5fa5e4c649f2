// Stand-in for the Google Analytics plug-in: events and screens are written to the log.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public static GoogleAnalyticsV4 instance;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
		Log("event " + eventCategory + " / " + eventAction + " / " + eventLabel + " / " + value);

	public void LogScreen(string title) => Log("screen " + title);

	void Log(string line)
	{
		Debug.Log("[Analytics] " + line);
	}
}
