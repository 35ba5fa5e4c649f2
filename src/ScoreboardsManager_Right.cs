using UnityEngine;

/// <summary>
/// Has no behaviour.
/// </summary>
public class ScoreboardsManager_Right : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	}

    void OnEnable()
    {
        
    }
	
	// Update is called once per frame
	void Update () {

	}
}
