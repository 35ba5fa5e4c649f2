using UnityEngine;

/// <summary>
/// Ensures the pause menu is closed whenever gameplay UI comes back.
/// </summary>
public class InGame : MonoBehaviour {
	public GameObject pauseMenulPanel;

	void OnEnable()
	{
		pauseMenulPanel.SetActive (false);
	}

	void OnDisable()
	{

	}


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
