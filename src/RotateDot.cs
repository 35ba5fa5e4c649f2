using UnityEngine;

public class RotateDot : MonoBehaviour {

	
	private bool shouldRotate;
	private Vector3 angle;
	public RotateDot() { }

	// Use this for initialization
	void Start () {
		angle = transform.eulerAngles;
	}

	/// <summary>
	/// Re-decided each time the object is enabled, so the same dot may spin on one showing and not
	/// the next.
	/// </summary>
	void OnEnable() {
		// Integer Random.Range excludes the max, so op is 1 to 99 and 49 of those 99 values
		// rotate.
		int op = Random.Range (1, 100);
		if (op < 50)
			shouldRotate = true;
		else
			shouldRotate = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (shouldRotate) {
			angle.z += Time.smoothDeltaTime * 70.0f;
			transform.eulerAngles = angle;
		}
	}
}
