using UnityEngine;
using UnityEngine.UI;

/**
 * Message wherether mission is completed or not is updated in this scipt, the scipt is attached with 
 * Mission Result panel, this class is only in use as of now unless we are fixing the issue that failure
 * is showing even after succeed, after that may be class is obsolete.
 * 
 */
public class MissionResultText : MonoBehaviour {

	/// <summary>
	/// Assigned in the Inspector, but no method here reads it.
	/// </summary>
	public Text missionDes;


	// Use this for initialization
	void Start () {
		
	}

	/// <summary>
	/// This script has no behaviour. Every method body is empty.
	/// </summary>
	void OnEnable()
	{
	}
	// Update is called once per frame
	void Update () {
		
	}
}
