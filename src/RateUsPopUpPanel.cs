/*
 * Handles the two buttons of the rating prompt. Both buttons close the panel, log the choice to
 * analytics and play a click, and only "rate now" opens rating through GeneralManager and stores
 * the RatingDone flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsPopUpPanel : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

    public void RateUsNowPressed()
    {
        GeneralManager.instance.RateUsNow();
        gameObject.SetActive(false);
        // Only the rate-now path writes RatingDone, so choosing "later" leaves the flag unset.
        PlayerPrefs.SetInt("RatingDone", 1);

        GoogleAnalyticsV4.instance.LogEvent("RateUsScreen", "RateNowPressed", string.Empty, 0);
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void RateUsLaterPressed()
    {
        gameObject.SetActive(false);

        GoogleAnalyticsV4.instance.LogEvent("RateUsScreen", "RateLaterPressed", string.Empty, 0);
        SoundManager.instance.PlayButtonClickSFX();
    }
	
	// Update is called once per frame
	void Update () {
	}
}
