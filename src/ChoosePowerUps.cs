/*
 * Each frame, copies the three stored power-up counts from PlayerPrefs into their labels, showing
 * 0 for keys never set.
 */
using UnityEngine;
using UnityEngine.UI;
public class ChoosePowerUps : MonoBehaviour {

    public Text powerUpSpringBatCount;
    public Text powerUpNoWicketCount;
    public Text powerUp2XCount;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Only the first label is checked; the other two are assumed assigned whenever it is.
        if (powerUpSpringBatCount != null)
        {
            powerUpSpringBatCount.text = PlayerPrefs.GetInt("POWER_UP_SPRING_BAT_COUNT", 0).ToString();
            powerUpNoWicketCount.text = PlayerPrefs.GetInt("POWER_UP_NO_WICKET_COUNT", 0).ToString();
            powerUp2XCount.text = PlayerPrefs.GetInt("POWER_UP_2X_COUNT", 0).ToString();
        }
	
	}
}
