/*
 * Central audio player: Awake publishes the singleton, and its methods play Inspector-assigned
 * sources for music, clicks, crowd and ball events. Sound effects play only when
 * GameManager.instance.isSFXEnabled() allows, and music only when isMusicEnabled() does. Start
 * begins menu music and stores the volumes that the mute and unmute pair switch between.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

	public static SoundManager instance = null;
	public AudioSource musicMainMenuAudiosSource;
	public AudioSource musicInGameAudiosSource;
	public AudioSource buttonClickSFX;
	public AudioSource applauseSFX1;
	public AudioSource applauseSFX2;
	public AudioSource BallHit1;
	public AudioSource BallHit2;
	public AudioSource BallHit3;
	public AudioSource BallHit4;
	public AudioSource PlayerOutSFX;
	public AudioSource StumpSFX;
	public AudioSource BallBounceSFX;

	public AudioSource hornSFX1;
	public AudioSource hornSFX2;

	private float menuBGVolume;
	private float ingameBGVolume;
	// Use this for initialization

	void Awake ()
	{
		instance = this;
	}

	public void PlayBallBounceSFX()
	{
		if(GameManager.instance.isSFXEnabled())
		{
		BallBounceSFX.Play();
		}
	}
	public void PlayStumpSFX()
	{
		if(GameManager.instance.isSFXEnabled())
		{
		StumpSFX.Play();
		}
	}

	public void PlayOutSound()
	{
		if(GameManager.instance.isSFXEnabled())
		{
			PlayerOutSFX.Play();
		}
	}

	public void PlayButtonClickSFX()
	{
		if(GameManager.instance.isSFXEnabled())
		{
			if (!buttonClickSFX.isPlaying)
			buttonClickSFX.Play ();
		}
	}

	public void PlayApplauseSFX ()
	{
		if(GameManager.instance.isSFXEnabled())
		{
			int R;
			// The int overload of Random.Range excludes its upper bound, so R runs from 1 to 999:
			// 1–499 plays the first applause and 500–999 the second. A horn is added only below
			// 200, which always falls within the first applause; R = 150 plays applauseSFX1 plus
			// hornSFX2.
			R = Random.Range (1, 1000);
			if (R < 500)
				applauseSFX1.Play ();
			else
				applauseSFX2.Play ();
		
			if (R < 200) {
				if (R < 100)
				hornSFX1.Play ();
				else
				hornSFX2.Play ();
			}
		}
	}

	public void PlayRandomBatHitSFX ()
	{
		if(GameManager.instance.isSFXEnabled())
		{
			int R;
			// R runs from 1 to 3999 in blocks of 1000, one per hit sound; the first block holds
			// 999 values (1–999), the others 1000 each.
			R = Random.Range (1, 4000);
			if (R < 1000)
				BallHit1.Play ();
			else if (R < 2000)
				BallHit2.Play ();
			else if (R < 3000)
				BallHit3.Play ();
			else if (R < 4000)
				BallHit4.Play ();
		}
	}


	public void PlayMainMenuMusic()
	{
		// In-game music stops even when music is disabled.
		instance.StopInGameMusic ();
		if(GameManager.instance.isMusicEnabled())
		{
			if (!musicMainMenuAudiosSource.isPlaying)
			musicMainMenuAudiosSource.Play ();
		}
	}

	public void UnMuteBGSounds ()
	{
		musicMainMenuAudiosSource.volume = menuBGVolume;
		musicInGameAudiosSource.volume = ingameBGVolume;
	}
	
	public void MuteBGSounds ()
	{
		musicMainMenuAudiosSource.volume = 0;
		musicInGameAudiosSource.volume = 0;
	}

	public void PlayInGameMusic()
	{
		if(GameManager.instance.isMusicEnabled())
		{
			if (!musicInGameAudiosSource.isPlaying)
			musicInGameAudiosSource.Play ();
		}
	}

	public void StopInGameMusic()
	{
		if (musicInGameAudiosSource.isPlaying)
			musicInGameAudiosSource.Stop ();
	}

	public void StopMainMenuMusic()
	{
		musicMainMenuAudiosSource.Stop ();
	}


	// Use this for initialization
	void Start ()
	{
		PlayMainMenuMusic ();

		// Volumes are stored here, after menu music starts; before Start runs both stored values
		// are 0, so UnMuteBGSounds would silence the tracks.
		menuBGVolume = musicMainMenuAudiosSource.volume;
		ingameBGVolume = musicInGameAudiosSource.volume;
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
}
