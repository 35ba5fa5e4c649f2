using UnityEngine;
using UnityEngine.UI;


public class MissionTextOnMainMenu : MonoBehaviour {

	public MissionTextOnMainMenu()
	{

	}

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
	{
		// This assumes MissionManager has already set activeMission, or it throws here.
		GetComponent<Text> ().text = MissionManager.instance.activeMission.GetMissionDescription ();
	}
	// Update is called once per frame
	void Update () 
	{
		// The description is re-read every frame, so a change of mission appears right away.
		GetComponent<Text> ().text = MissionManager.instance.activeMission.GetMissionDescription();
	}
}
