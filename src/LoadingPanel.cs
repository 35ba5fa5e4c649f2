/*
 * Fills a loading bar over two seconds after enable, then calls GoButtonPressed, which hides the
 * panel and starts gameplay. In real-time multiplayer it also shows the opponent's display name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : MonoBehaviour {
	public Slider slider;
	public Text loadingPercentText;

	public GameObject GoButton;

	public Text opponentDetailsText;

	float time;

	void OnEnable()
	{
		// Resets the timer and widgets on each enable so the panel can be shown again.
		time = 0;
		slider.value = 0;
		loadingPercentText.gameObject.SetActive (true);
		slider.gameObject.SetActive (true);
		GoButton.SetActive (false);
		opponentDetailsText.gameObject.SetActive (false);
		if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER && MultiplayerManager.instance.isRealTimeMultiplayerOn) 
		{
			opponentDetailsText.gameObject.SetActive (true);
			opponentDetailsText.text = MultiplayerManager.instance.opponent.DisplayName + " has joined against you. All the best!!";
		}


	}

	void OnDisable()
	{
		BannerAdManager.instance.HideBannerAd ();
	}
	
	void Start () 
	{
		loadingPercentText.text = "0%";
	}

	public void GoButtonPressed()
	{
		// The banner is hidden here and again in OnDisable.
		BannerAdManager.instance.HideBannerAd ();
		this.gameObject.SetActive (false);
		MainMenu.instance.StartGamePlay ();
		SoundManager.instance.PlayButtonClickSFX ();
	}

	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		// Full after 2 seconds; e.g. 0.9 s gives 0.45, shown as "45%".
		float timePercent = time / 2;
		slider.value = timePercent;
		loadingPercentText.text = ((int)(timePercent * 100)).ToString () + "%";
		if (timePercent >= 1) {
			loadingPercentText.gameObject.SetActive (false);
			slider.gameObject.SetActive (false);
			// Deactivating the panel stops further Update calls after this automatic press.
			GoButtonPressed ();
		}
	}
}
