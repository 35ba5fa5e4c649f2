/*
 * Drains a power-up's timer bar and ends the power-up when the bar empties. Each frame while the
 * game is unpaused, the Image fill shrinks from full to empty, over about 40 seconds for the
 * no-wickets and spring-bat power-ups and 30 seconds for the multiplier, and its colour shifts
 * from green to red. When the fill reaches zero, the bar is reset to full, the power-up's
 * GameManager flag is cleared along with its scene objects, and the bar object deactivates itself.
 * Enabling the object again restarts the countdown from full.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerUpProgressbar : MonoBehaviour {
	/// <summary>
	/// Set in the inspector; it picks which case in Update runs, and any other value leaves the bar
	/// unchanged.
	/// </summary>
	public GameManager.PowerUpType powerUpType;
	private Image fillImage;
	private float elapsedFraction;

	// Use this for initialization
	void Start () {
	}
	
    /// <summary>
    /// Runs on every activation, so each activation of the bar starts a fresh full-length
    /// countdown. It needs an Image component on the same object.
    /// </summary>
    void OnEnable () {
		fillImage = GetComponent<Image>();
		fillImage.fillAmount = 1;
		elapsedFraction = 0;
	}

    // Update is called once per frame
    void Update () {
		// While paused, elapsedFraction does not advance, so the bar freezes instead of draining.
		if(GameManager.instance.isGamePaused){
			return;
		}
        switch (powerUpType)
        {
            case GameManager.PowerUpType.POWERUP_NOWICKETS:
                // elapsedFraction grows by 1/40 per second, so the bar empties after about 40 seconds of
                // unpaused play.
                elapsedFraction += Time.deltaTime * 1 / 40f;
                fillImage.fillAmount = 1 - elapsedFraction;
                // Color.Lerp clamps its third argument to 0..1, so 20 seconds into a 40-second
                // power-up gives an even green and red blend.
                fillImage.color = Color.Lerp(Color.green, Color.red, elapsedFraction);
                if (fillImage.fillAmount <= 0)
                {
                    fillImage.fillAmount = 1;
                    elapsedFraction = 0;

                    // The flag is checked so the stumps are restored only if the no-wicket state
                    // is still on when time runs out.
                    if (GameManager.instance.isNoWicketActive)
                    {
                        // Shows the three stump objects again and turns the no-wicket flag off.
                        GameManager.instance.stumps.SetActive(true);
                        GameManager.instance.stumpsToBeDown.SetActive(true);
                        GameManager.instance.stumpsToBeDown1.SetActive(true);
                        GameManager.instance.isNoWicketActive = false;
                    }

                    // Deactivating stops Update, so the bar stays hidden until something enables
                    // it again.
                    this.gameObject.SetActive(false);
                }
                break;

            case GameManager.PowerUpType.POWERUP_SPRINGBAT:
                elapsedFraction += Time.deltaTime * 1 / 40f;
                fillImage.fillAmount = 1 - elapsedFraction;
                fillImage.color = Color.Lerp(Color.green, Color.red, elapsedFraction);
                if (fillImage.fillAmount <= 0)
                {
                    fillImage.fillAmount = 1;
                    elapsedFraction = 0;

                    if (GameManager.instance.isSpringBatActive)
                    {
                        GameManager.instance.isSpringBatActive = false;
                        // The bat object is looked up by name at the moment the power-up expires.
                        GameObject.Find("BigBat").SetActive(false);
                    }

                    this.gameObject.SetActive(false);
                }
                break;

            case GameManager.PowerUpType.POWERUP_MULTIPLIER:
                // The multiplier gains 1/30 per second, so it lasts about 30 seconds of unpaused
                // play.
                elapsedFraction += Time.deltaTime * 1 / 30f;
                fillImage.fillAmount = 1 - elapsedFraction;
                fillImage.color = Color.Lerp(Color.green, Color.red, elapsedFraction);
                if (fillImage.fillAmount <= 0)
                {
                    fillImage.fillAmount = 1;
                    elapsedFraction = 0;

                    if (GameManager.instance.is2XMultiplierActive)
                    {
                        GameManager.instance.is2XMultiplierActive = false;
                    }

                    this.gameObject.SetActive(false);
                }

                break;
        }
	}
}
