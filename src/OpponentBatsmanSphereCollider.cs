using UnityEngine;

/// <summary>
/// When the opponent ball reaches the batsman, starts a random shot, but only outside real-time
/// multiplayer.
/// </summary>
public class OpponentBatsmanSphereCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other) {
		if (MultiplayerManager.instance.isRealTimeMultiplayerOn == false) {
			// The IsPlayingAnyShot check keeps a second contact from starting a shot on top of one
			// already playing.
			if (!MultiplayerManager.instance.IsPlayingAnyShot () && other.tag.Equals ("OpponentBall")) {
				StartCoroutine (MultiplayerManager.instance.PlayRandomOpponentBatsmanShot ());
			}
		}
	}
}
