using UnityEngine;
using UnityEngine.UI;


/**
 * Display Mission progress in on game sceen,used only with script,as this script is attached 
 * duing runtime with the MissionPROCESS PANEL
 * */
public class MissionProgressText : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
	{
		// The text is set here as well as in Update so that the first frame already shows current
		// progress.
		GetComponent<Text> ().text = MissionManager.instance.GetProgressText ();
	}
	// Update is called once per frame
	void Update () 
	{
		// The text is recomputed every frame, because the progress counters change during play.
		GetComponent<Text> ().text = MissionManager.instance.GetProgressText();
	}
}
