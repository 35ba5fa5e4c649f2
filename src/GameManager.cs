/*
 * Holds scene-wide game state behind the static instance set in Awake, which other scripts read
 * and call. Awake turns the camera's orthographic size and aspect into world-unit sizes, which the
 * placement code uses for the batsman, ring, wicket point and cash-pack power-up. Coroutines drive
 * the timed UI: a four-second countdown that clears isGamePaused, notices that hide themselves,
 * and a loop that spawns the cash pack from time to time. The chase panel shows the runs still
 * needed to beat the player's stored best or a Play Games rival, with rivals loaded one at a time
 * into GPGSusers. Settings and counters are kept in PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so any script reading it before this object wakes sees null.
	/// </summary>
	public static GameManager instance = null;
	public RectTransform canvasRectTransform; 
	public Camera cam;

	[HideInInspector]
	public UnityEngine.Color currentThemeColor_BG;

	[HideInInspector]
	public UnityEngine.UI.Image currentThemeBall;

	[HideInInspector]
	public UnityEngine.UI.Image currentThemeDot;

	public enum Themes
	{
		THEME_1 = 1,
		THEME_2,
		THEME_3,
		THEME_4,
		THEME_5,
		THEME_6,
		THEME_7,
		THEME_8,
		THEME_9,
		THEME_10,
	};

	[HideInInspector]
	public Themes currentTheme = Themes.THEME_1;

	public GameObject countDownPanel,countdown_3,countdown_2,countdown_1,countdown_GO;

	public enum PowerUpType
	{
		POWERUP_NOWICKETS = 0,
		POWERUP_CASHPACK = 1,
		POWERUP_MULTIPLIER = 2,
		POWERUP_SPRINGBAT = 3,
	}

	[HideInInspector]
	public float VERTICAL_SIZE;

	[HideInInspector]
	public float HORIZONTAL_SIZE;

	[HideInInspector]
	public float BATSMAN_X_POS;

	[HideInInspector]
	public float RING_ORIGINAL_X_POS;

	public UnityEngine.UI.Image ingameBGPanelImage;

	public GameObject ingameNotificationBG;
	public UnityEngine.UI.Text notificationtext;

	public GameObject genericNotificationBG;
	public UnityEngine.UI.Text genericNotificationtext;

	[HideInInspector]
	public bool isVirtualPlayerClicked;

	public GameObject wicketPoint, powerUp_Cashpack;

	public bool isSpringBatActive, isNoWicketActive, is2XMultiplierActive;

	public GameObject ScoreBoard_6Runs;

	public GameObject stumps,stumpsToBeDown,stumpsToBeDown1;

	public GameObject TopLeftRunsObject,BottomLeftRunsObject,TopRightRunsObject,BottomRightRunsObject;
	public GameObject TopLeftRunsObject_Opponent,BottomLeftRunsObject_Opponent,TopRightRunsObject_Opponent,BottomRightRunsObject_Opponent;
	public GameObject animated6Runs,animated4Runs;

	[HideInInspector]
	public bool isInGame;
	[HideInInspector]
	public bool isGamePaused = true;

	public void RateUsNow()
	{
		Application.OpenURL("market://details?id=com.zenlato.CricketChallenge");
	}

	public Themes GetCurrentTheme(){
		// The stored int is cast without a check, so a value outside 1 to 10 comes back as an
		// unnamed enum value; an unset key gives THEME_1.
		return (Themes) PlayerPrefs.GetInt("CURRENT_THEME",(int) Themes.THEME_1);
	}

	public bool isMusicEnabled(){
		// An unset key counts as enabled, and any stored value other than 1 counts as off.
		if (PlayerPrefs.GetInt("MUSIC",1) == 1)
			return true;
		return false;
	}

	public bool isSFXEnabled(){
		if (PlayerPrefs.GetInt("SFX",1) == 1)
			return true;
		return false;
	}




	public void RemoveStumps(){
		stumps.SetActive(false);
		stumpsToBeDown.SetActive(false);
		stumpsToBeDown1.SetActive(false);
	}



	void    OnEnable()
	{
	}

	public void StartShowingCountDown(){
		// Stopping and starting by name restarts a running countdown from 3; stopping by string
		// only reaches coroutines that were also started by string.
		StopCoroutine("ShowCountDown");
		StartCoroutine("ShowCountDown");
	}

	/// <summary>
	/// Shows 3, 2, 1 and GO for one second each, so play stays paused for about four seconds.
	/// </summary>
	IEnumerator ShowCountDown(){
		Debug.Log("ShowCountDown");
		countdown_3.SetActive(false);
		countdown_2.SetActive(false);
		countdown_1.SetActive(false);
		countdown_GO.SetActive(false);
		
		// Play is held paused while the countdown runs and released only after GO is hidden.
		isGamePaused = true;
		countDownPanel.SetActive(true);
		countdown_3.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		countdown_3.SetActive(false);
		countdown_2.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		countdown_2.SetActive(false);
		countdown_1.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		countdown_1.SetActive(false);
		countdown_GO.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		countdown_3.SetActive(false);
		countdown_2.SetActive(false);
		countdown_1.SetActive(false);
		countdown_GO.SetActive(false);
		
		countDownPanel.SetActive(false);
		isGamePaused = false;
		Debug.Log("ShowCountDown end");
	}

	void Awake()
	{
		instance = this;

		// Visible world height is twice the orthographic size, e.g. size 5 gives 10 units.
		VERTICAL_SIZE = cam.orthographicSize * 2.0f;
		// Width follows the pixel aspect, e.g. 1920 by 1080 with height 10 gives about 17.78
		// units.
		HORIZONTAL_SIZE = (float)cam.pixelWidth / (float)cam.pixelHeight * VERTICAL_SIZE;
		Debug.Log("Camera.main.pixelHeight:"+cam.pixelHeight+":"+cam.pixelWidth+":"+HORIZONTAL_SIZE);

		float 	leftInset = HORIZONTAL_SIZE / 8.0f;
		// The batsman sits one eighth of the width in from the left edge: with width 17.78 that is
		// -8.89 + 2.22 = -6.67.
		BATSMAN_X_POS = -HORIZONTAL_SIZE/2.0f + leftInset;
		Debug.Log("BATSMAN_X_POS:"+BATSMAN_X_POS+":"+(-BATSMAN_X_POS/2.0f));

		// The double negation equals BATSMAN_X_POS / 2, e.g. -3.33 for a batsman at -6.67, halfway
		// between the batsman and x = 0.
		RING_ORIGINAL_X_POS = -(-BATSMAN_X_POS/2.0f);
		
		isGamePaused = true;
	}

	public void UpdateGamePlayCounter(){
		PlayerPrefs.SetInt ("GamePlayCounter", PlayerPrefs.GetInt ("GamePlayCounter", 0) + 1);
		// Sends the counter's new value, read back just after the increment, as the event label.
		GoogleAnalyticsV4.instance.LogEvent ("GamePlayCounter", PlayerPrefs.GetInt ("GamePlayCounter", 0).ToString(), string.Empty, 0);
	}
	// The running notice of each kind is kept, so a newer notice stops the older one's timer.
	private Coroutine genericNotificationCoroutine, ingameNotificationCoroutine;
	public void ShowGenericNotification(string txt,float seconds)
	{
		if (genericNotificationCoroutine != null)
			StopCoroutine(genericNotificationCoroutine);
		// Only the newest notice's timer runs, so the panel hides a full `seconds` after the last
		// call.
		genericNotificationCoroutine = StartCoroutine(ShowGenericNotifications(txt,seconds));	
	}

	private IEnumerator ShowGenericNotifications(string txt,float seconds)
	{	
		instance.genericNotificationBG.SetActive(true);
		instance.genericNotificationtext.text = txt;
		yield return new WaitForSeconds(seconds);
		
		instance.genericNotificationBG.SetActive(false);
	}

	public void ShowIngameNotification(string txt,float seconds)
	{
		if (ingameNotificationCoroutine != null)
			StopCoroutine(ingameNotificationCoroutine);
		ingameNotificationCoroutine = StartCoroutine(ShowNotifications(txt,seconds));	
	}

	private IEnumerator ShowNotifications(string txt,float seconds)
	{	
		instance.ingameNotificationBG.SetActive(true);
		instance.notificationtext.text = txt;
		yield return new WaitForSeconds(seconds);

		instance.ingameNotificationBG.SetActive(false);
	}
	public IEnumerator GeneratePowerUp()
	{
		// Waits one frame before the first delay starts.
		yield return null;
		while(this.gameObject.activeSelf)
		{
			// With int bounds the result is a whole number from 50 to 89, so spawns come 50 to 89
			// seconds apart.
			float 	delay = Random.Range (50, 90);

			yield return new WaitForSeconds(delay);

			// Skips this round if the cash pack is already shown or its PowerUp reports it active.
			if (powerUp_Cashpack.activeSelf == false && !powerUp_Cashpack.GetComponent<PowerUp>().IsActive())
			{
				StartCoroutine(ActivatePowerUp(powerUp_Cashpack));
			}
		}
	}

	IEnumerator ActivatePowerUp(GameObject powerUp){
		// Keeps the pack 3 units inside the top and bottom edges and between x = 5 and 2 units
		// from the right edge; with height 10 and width 17.78, y lies in -2 to 2 and x in 5 to
		// 6.89.
		float 	yRand = Random.Range(-(VERTICAL_SIZE/2.0f - 3), VERTICAL_SIZE/2.0f- 3);
		float 	xRand = Random.Range(5, HORIZONTAL_SIZE/2.0f- 2);

		powerUp.SetActive(true);
		// The depth always comes from powerUp_Cashpack, whichever object is passed in.
		powerUp.transform.position = new Vector3 (xRand, yRand, powerUp_Cashpack.transform.position.z);
		yield return new WaitForSeconds(30);
		powerUp.SetActive(false);
	}

	public void RepositionWicketPoint()
	{
		wicketPoint.SetActive (true);
		// The int range gives 1 to 999: values up to 332 pick the top edge, 333 to 665 the right
		// edge, and the rest the bottom edge, about a third each.
		float 	randomPosition = Random.Range (1, 1000);
		if (randomPosition < 333) {
			float 	yVal  =  VERTICAL_SIZE / 2.0f - 2;
			float 	xVal =  Random.Range (5, HORIZONTAL_SIZE / 2.0f - 2);

			wicketPoint.transform.position = new Vector3 (xVal, yVal, wicketPoint.transform.position.z);
		} else if (randomPosition < 666) {
			float 	yVal =  Random.Range (-(VERTICAL_SIZE / 2.0f - 3), VERTICAL_SIZE / 2.0f - 3);
			float 	xVal = HORIZONTAL_SIZE / 2.0f - 2;

			wicketPoint.transform.position = new Vector3 (xVal, yVal, wicketPoint.transform.position.z);
		} else {
			float 	yVal =  -(VERTICAL_SIZE / 2.0f - 2);
			float 	xVal = Random.Range (5, HORIZONTAL_SIZE / 2.0f - 2);

			wicketPoint.transform.position = new Vector3 (xVal, yVal, wicketPoint.transform.position.z);
		}


		// With the spring bat active, the point is moved to the bottom edge whatever edge was
		// picked above.
		if (isSpringBatActive) {
			float 	yVal =  -(VERTICAL_SIZE / 2.0f - 2);
			float 	xVal = Random.Range (5, HORIZONTAL_SIZE / 2.0f - 2);

			wicketPoint.transform.position = new Vector3 (xVal, yVal, wicketPoint.transform.position.z);
		}

	}

	public GameObject chaseObject;
	public UnityEngine.UI.Text chasePersonName;
	public UnityEngine.UI.Text scoreToBeChasedText;
	public UnityEngine.UI.Image chasePersonPic;
	public long scoreToBeChased;

	IEnumerator UpdateChaseObjectCoroutine(){
		Debug.Log ("UpdateChaseObject");
		chaseObject.SetActive(true);
		// Without Play Games (or with no rival loaded) the rival is the player's own endless-mode
		// best; with no best yet there is nothing to chase and the panel is hidden.
		if (!MultiplayerManager.instance.IsGPGSReadyToUse() || GPGSusers.Count == 0) {
			if (PlayerPrefs.GetInt ("EndlessModeBestRuns", 0) == 0) {
				chaseObject.SetActive(false);
				yield break;
			}
		
			chasePersonName.text = "You";
			scoreToBeChased = PlayerPrefs.GetInt ("EndlessModeBestRuns", 0);
			// Shows the runs still needed, e.g. a best of 120 with 45 runs so far shows 75; once
			// passed, the number goes negative.
			scoreToBeChasedText.text = (instance.scoreToBeChased - ScoreManager.instance.levelRuns).ToString ();
		} else if (MultiplayerManager.instance.IsGPGSReadyToUse()) {
			// This branch runs only when GPGSusers has entries, which GetNextGPGSUser needs.
			UserProfile 	up = GetNextGPGSUser();
			chasePersonName.text = up.iUserProfile.userName;
			scoreToBeChased = up.score;
			scoreToBeChasedText.text = (instance.scoreToBeChased - ScoreManager.instance.levelRuns).ToString ();
			// The sprite covers the whole profile image, with its pivot at the bottom-left corner.
			Sprite sprite = Sprite.Create(up.iUserProfile.image, new Rect(0, 0, up.iUserProfile.image.width, up.iUserProfile.image.height), Vector2.zero);

			chasePersonPic.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
		}

    yield return null;
	}
	public void UpdateChaseObject()
	{
		StartCoroutine (UpdateChaseObjectCoroutine ());
	}

	[HideInInspector]
	public List<UnityEngine.SocialPlatforms.IScore>  GPGSUserScores;


	public IEnumerator LoadAllGPGSUser()
	{
		// Requests one user at a time and asks for the next only after the previous LoadUsers
		// callback has run.
		List<string> userIds = new List<string>();
		bool 	goNext = true;
		int i = 0;
		while (true)
		{
			if(goNext && i<GPGSUserScores.Count){
				// Copied into a per-iteration local so the callback stores the score that belongs
				// to this request.
				long score = GPGSUserScores[i].value;
				userIds.Clear ();
				userIds.Add(GPGSUserScores [i].userID);
				goNext = false;
				Social.LoadUsers(userIds.ToArray(), (users) => { 
					foreach(var user in users)
					{
						UserProfile 	up = new UserProfile();
						up.iUserProfile = user;
						up.score = score;
						Texture2D	image 	= user.image;
						GPGSUserIndex++;
						GPGSusers.Add(up);
					}
					// Moves on after each answer, even one with no users, so a failed load
					// does not stall the loop.
					goNext = true;
					i++;
				});
			}
			// Polls once per frame and keeps running after the last score, until the coroutine is
			// stopped.
			yield return 	null;
		}
	}
	public struct UserProfile
	{
		public UnityEngine.SocialPlatforms.IUserProfile iUserProfile;
		public long score;
	}
	public List<UserProfile> GPGSusers = new List<UserProfile>();

	public UserProfile  GetNextGPGSUser(){
		// Scans from the end and returns the last entry whose score still beats the current runs;
		// for scores 900, 500, 200 and 300 runs it returns 500, and if none beats the runs it
		// returns the first entry.
		for (int i = GPGSusers.Count - 1; i >= 0; i--) {
			if (GPGSusers[i].score > ScoreManager.instance.levelRuns) {
				return GPGSusers[i];
			}
		}
		// Throws on an empty list, so callers must first check that GPGSusers has entries.
		return GPGSusers[0];

	}
	/// <summary>
	/// Counts loaded users from -1, so after n users it equals n - 1, the index of the last one
	/// added.
	/// </summary>
	private int        GPGSUserIndex = -1;

	void Start()
	{

	}


	public const        int     REWARD_CASH_PER_VIDEO_AD = 500;
	public const 		int     REWARD_CASH_ON_MISSION_COMPLETION = 500;
	public const 		int     REWARD_CASH_ON_CHALLENGE_COMPLETION = 1000;
	public const 		int     CASH_FOR_REVIVE = 500;

	public GameObject tutorialObject1, tutorialObject2;

	void Update()
	{

	}
}
