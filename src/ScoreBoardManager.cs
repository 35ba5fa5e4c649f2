/*
 * Keeps exactly one of three right-side scoreboard panels visible, chosen at random on each call
 * to ShuffleScoreBoardsRight.
 */
using UnityEngine;

public class ScoreBoardManager : MonoBehaviour {
	public static ScoreBoardManager instance = null;

	public GameObject scoreBoardPanelRight1;
	public GameObject scoreBoardPanelRight2;
	public GameObject scoreBoardPanelRight3;

	void Awake(){
		instance = this;
	}

	// Use this for initialization
	void Start () {
	}
	
	public void ShuffleScoreBoardsRight(){
		scoreBoardPanelRight1.SetActive(false);
		scoreBoardPanelRight2.SetActive(false);
		scoreBoardPanelRight3.SetActive(false);
		
		// The int overload returns 1 to 299. Values 1 to 99 pick panel 1, 100 to 199 pick panel 2
		// and 200 to 299 pick panel 3, so one panel is always shown, with panel 1 having 99 of the
		// 299 chances.
		float randomValue = Random.Range(1, 300);
		
		if(randomValue < 100)
			scoreBoardPanelRight1.SetActive(true);
		else if(randomValue < 200)
			scoreBoardPanelRight2.SetActive(true);
		else if(randomValue < 300)
			scoreBoardPanelRight3.SetActive(true);
	}

	// Update is called once per frame
	void Update () {
	}
}
