/*
 * Runs the settings screen. The music and SFX rows each show a tick or a cross, never both,
 * according to GameManager's enabled checks. The toggle buttons flip the "MUSIC" or "SFX"
 * PlayerPrefs value, where a missing key counts as 1, meaning on. After each flip the icons are
 * refreshed, and for music the menu music is started or stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour {
	public static SettingsManager instance = null;

    public Image musicTick;
    public Image musicCross;
    public Image sfxTick;
    public Image sfxCross;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Refreshes the icons each time the screen opens, so changes made elsewhere show up.
    /// </summary>
    void OnEnable()
    {
        if (GameManager.instance.isMusicEnabled())
        {
            musicTick.enabled = true;
            musicCross.enabled = false;
        }
        else
        {
            musicTick.enabled = false;
            musicCross.enabled = true;
        }

        if (GameManager.instance.isSFXEnabled())
        {
            sfxTick.enabled = true;
            sfxCross.enabled = false;
        }
        else
        {
            sfxTick.enabled = false;
            sfxCross.enabled = true;
        }
    }

    public void ShowPrivacyPolicy()
    {
        // Opens the privacy policy page in the system browser.
        Application.OpenURL("https://games-studio.example/privacypolicy");
    }
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void MusicButtonToggled()
    {
        // A stored 1, or a missing key, becomes 0; any other value becomes 1. On first use, the
        // first press therefore turns music off.
        if (PlayerPrefs.GetInt("MUSIC", 1) == 1)
            PlayerPrefs.SetInt("MUSIC", 0);
        else
            PlayerPrefs.SetInt("MUSIC", 1);

        // The icons follow GameManager.isMusicEnabled, read after the new value is written.
        if (GameManager.instance.isMusicEnabled())
        {
            musicTick.enabled = true;
            musicCross.enabled = false;
            SoundManager.instance.PlayMainMenuMusic();
        }
        else
        {
            musicTick.enabled = false;
            musicCross.enabled = true;
            SoundManager.instance.StopMainMenuMusic();
        }
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void SFXButtonToggled()
    {
        // Flips the value the same way as the music toggle: 1 or a missing key becomes 0, and
        // anything else becomes 1.
        if (PlayerPrefs.GetInt("SFX", 1) == 1)
            PlayerPrefs.SetInt("SFX", 0);
        else
            PlayerPrefs.SetInt("SFX", 1);

        if (GameManager.instance.isSFXEnabled())
        {
            sfxTick.enabled = true;
            sfxCross.enabled = false;
        }
        else
        {
            sfxTick.enabled = false;
            sfxCross.enabled = true;
        }
        SoundManager.instance.PlayButtonClickSFX();
    }

    public void SettingsBackButtonPressed()
    {
        // Closes the screen by deactivating it, so the icons are rebuilt the next time it opens.
        this.gameObject.SetActive(false);
        SoundManager.instance.PlayButtonClickSFX();
    }
}
