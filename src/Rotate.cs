using UnityEngine;

public class Rotate 	: MonoBehaviour {

	private Vector3 angle;
	public Rotate() { }
	// Use this for initialization
	void Start () {
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Spins about z at 70 degrees per second, so a full turn takes about 5.1 seconds.
		angle.z +=Time.smoothDeltaTime*70.0f;
		transform.eulerAngles = angle;
	}
}
