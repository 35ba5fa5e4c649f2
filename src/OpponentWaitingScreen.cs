/*
 * Counts down while a real-time opponent is sought. Each frame, Update fills a slider and
 * refreshes a message. When the countdown reaches zero, it leaves the room, turns real-time
 * multiplayer off and opens the loading screen. StartRealTimeMultiplayerGame is the other exit: it
 * turns real-time mode on instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpponentWaitingScreen : MonoBehaviour {

	private float timeRemaining = 10f;
	private float timeElapsed;
	public GameObject loadingScreen;
	public Text waitingForVPText;
	public GameObject opponentSelectionScreen;
	public Slider slider;
	private float totalTime;

	void Awake () {

	}
	// Use this for initialization
	void Start () {
	
	}
	void OnEnable () {
		slider.value = 0;
		// Every activation restarts the countdown at 15 seconds, overriding the field's initial
		// value of 10.
		timeRemaining = 15f;
		totalTime = timeRemaining;
	}
	public void BackButtonPressed () {
		MultiplayerManager.instance.LeaveRoom ();
		opponentSelectionScreen.SetActive (true);
		this.gameObject.SetActive (false);
	}
	public void StartRealTimeMultiplayerGame () {
		MultiplayerManager.instance.isRealTimeMultiplayerOn = true;
		loadingScreen.SetActive (true);
		this.gameObject.SetActive (false);
		opponentSelectionScreen.SetActive(false);
	}
	// Update is called once per frame
	void Update () {
		timeElapsed += Time.deltaTime;
		slider.value = (totalTime - timeRemaining) / totalTime;
		// Remaining time drops once about a second has built up. For example, after 1.02 s of
		// frames it falls by 1.02, so the slider moves in jumps rather than smoothly.
		if (timeElapsed >= 1f) {
			timeRemaining -= timeElapsed;
			timeElapsed = 0;
		}

		waitingForVPText.text = "If no opponent found, Virtual player will be assigned in next " + ((int)timeRemaining) + " seconds.";

		if (timeRemaining <= 0) {
			MultiplayerManager.instance.LeaveRoom ();
			MultiplayerManager.instance.isRealTimeMultiplayerOn = false;
			loadingScreen.SetActive (true);
			this.gameObject.SetActive (false);
			
		}
	}
}
