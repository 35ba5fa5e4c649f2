using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the active mission as number out of 7 with its description and progress.
/// </summary>
public class IngameMissionPanel : MonoBehaviour {
	public Text MissionNumberText;
	public Text MissionDesText;
	public Text MissionProgressText;

	void Start () {
	}
	
	void OnEnable () 
	{
		// The total is the fixed TOTAL_MISSIONS count, not read from the mission list.
		MissionNumberText.text = PlayerPrefs.GetInt ("activeMissionIndex", 0).ToString ()+"/"+MissionManager.TOTAL_MISSIONS.ToString ();
		MissionDesText.text = MissionManager.instance.activeMission.GetMissionDescription ();
		MissionProgressText.text = MissionManager.instance.GetProgressText ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
