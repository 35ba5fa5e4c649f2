/*
 * Drives the team selection panel. Awake publishes the singleton and hides the panel, and each
 * activation logs the screen, unloads unused assets and shows a banner ad. Each of the sixteen
 * team buttons records the chosen team in currentTeam, swaps this panel for the game mode panel,
 * logs an analytics event and plays a click. BackPressed hides the panel and banner and brings the
 * main menu back. While the panel is active, Update keeps the banner manager's showing flag set
 * every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeamSelectionManager : MonoBehaviour
{
	public static TeamSelectionManager instance = null;

	/// <summary>
	/// Declaration order fixes each team's underlying integer, starting with INDIA at 0.
	/// </summary>
	public enum TEAM
	{
		INDIA,
		PAKISTAN,
		AUSTRALIA,
		ENGLAND,
		WESTINDIES,
		SRILANKA,
		BANGLADESH,
		NEWZEALAND,
		SOUTHAFRICA,
		IRELAND,
		ZIMBABWE,
		OMAN,
		HONGKONG,
		AFGHANISTAN,
		NETHERLANDS,
		SCOTLAND
	}


	
	public GameObject mainMenu;
	/// <summary>
	/// Holds INDIA, the default value, until a team button is pressed; it is hidden from the
	/// Inspector because the handlers below assign it.
	/// </summary>
	[HideInInspector]
	public TEAM currentTeam;

	public GameObject gameModeSelection;
	
	// Use this for initialization
	void Awake ()
	{
		// Deactivating here keeps the panel hidden at scene start; OnEnable then runs each time
		// another screen activates it.
		instance = this;
		gameObject.SetActive (false);
	
		}

	void OnEnable ()
	{
		// Logs the screen, frees unused assets and shows the banner every time the panel becomes
		// active.
		GoogleAnalyticsV4.instance.LogScreen("Team Selection");
		Resources.UnloadUnusedAssets ();
				BannerAdManager.instance.ShowBannerAd ();
	}

	public void BackPressed ()
	{
		// The panel is hidden before the banner is hidden and the main menu reactivated.
		gameObject.SetActive (false);
		SoundManager.instance.PlayButtonClickSFX ();
		BannerAdManager.instance.HideBannerAd ();
		if (!mainMenu.activeSelf)
			mainMenu.SetActive (true);
	
	}
	
	// Update is called once per frame
	void Update ()
	{
			// Runs every frame while the panel is active, so the flag is set again even if other
			// code clears it.
			BannerAdManager.instance.isShowingBannerAds = true;
	}

	//INDIA
	public void TeamSelected_India ()
	{
		// In this handler currentTeam is assigned only after the panels switch, so code that runs
		// while gameModeSelection activates still sees the previous team; the other handlers
		// assign it first.
		gameObject.SetActive (false);
		gameModeSelection.SetActive (true);
		currentTeam = TEAM.INDIA;
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "INDIA", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//PAKISTAN
	public void TeamSelected_Pakistan ()
	{
		// Activating the mode panel before hiding this one means both are briefly active within
		// the call.
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		currentTeam = TEAM.PAKISTAN;
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "PAKISTAN", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//AUSTRALIA
	public void TeamSelected_Australia ()
	{
		currentTeam = TEAM.AUSTRALIA;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "AUSTRALIA", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}
	
	//ENGLAND
	public void TeamSelected_England ()
	{
		currentTeam = TEAM.ENGLAND;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "ENGLAND", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//WESTINDIES
	public void TeamSelected_WESTINDIES ()
	{
		currentTeam = TEAM.WESTINDIES;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "WESTINDIES", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//SRILANKA
	public void TeamSelected_Srilanka ()
	{
		currentTeam = TEAM.SRILANKA;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "SRILANKA", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//BANGLADESH
	public void TeamSelected_Bangladesh ()
	{
		currentTeam = TEAM.BANGLADESH;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "BANGLADESH", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//NEWZEALAND
	public void TeamSelected_Newzealand ()
	{
		currentTeam = TEAM.NEWZEALAND;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "NEWZEALAND", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//SOUTH AFRICA
	public void TeamSelected_SouthAfrica ()
	{
		currentTeam = TEAM.SOUTHAFRICA;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "SOUTHAFRICA", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//IRELAND
	public void TeamSelected_Ireland ()
	{
		currentTeam = TEAM.IRELAND;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "IRELAND", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//ZIMBABWE
	public void TeamSelected_Zimbabwe ()
	{
		currentTeam = TEAM.ZIMBABWE;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "ZIMBABWE", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//OMAN
	public void TeamSelected_Oman ()
	{
		currentTeam = TEAM.OMAN;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "OMAN", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//HONGKONG
	public void TeamSelected_Hongkong ()
	{
		currentTeam = TEAM.HONGKONG;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		// The analytics label is written "Hongkong", unlike the upper-case labels sent by the
		// other teams.
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "Hongkong", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//AFGHANISTAN
	public void TeamSelected_Afghanistan ()
	{
		currentTeam = TEAM.AFGHANISTAN;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "AFGHANISTAN", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//NETHERLANDS
	public void TeamSelected_Netherlands ()
	{
		currentTeam = TEAM.NETHERLANDS;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "NETHERLANDS", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}

	//SCOTLAND
	public void TeamSelected_Scotland ()
	{
		currentTeam = TEAM.SCOTLAND;
		gameModeSelection.SetActive (true);
		gameObject.SetActive (false);
		GoogleAnalyticsV4.instance.LogEvent ("TeamSelection", "SCOTLAND", string.Empty, 0);
		SoundManager.instance.PlayButtonClickSFX ();
	}



}
