/*
 * Acts as a trigger on a scoreboard target that awards runs when the player's ball reaches it.
 * OnEnable sizes the BoxCollider to the board's image. A hit counts only once per ball, only for
 * the PlayerBall tag and only in the moving-after-hit or idle state. A counted hit animates the
 * number and doubles the award under the 2x multiplier. In real-time multiplayer the score is sent
 * to the opponent. Fours and sixes are counted, and the runs go to ScoreManager.UpdateLevelRuns.
 * Boards marked for out are shown in red and open the revive panel in place of the mission stats.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScoreBoard : MonoBehaviour {
	public Text numberToAnimate;
	public int AwardScore;
	public bool isThisForOut;

    public Image scoreBoardImage;

    void OnEnable()
    {      
        BoxCollider bc = GetComponent<BoxCollider>();
		
        // Makes the collider match the image rect with a depth of 1. The center comes from
        // rect.center, which is relative to the pivot, so the collider still lines up when the
        // pivot is not centered.
        bc.size = new Vector3(scoreBoardImage.rectTransform.rect.width, scoreBoardImage.rectTransform.rect.height, 1);
        bc.center = scoreBoardImage.rectTransform.rect.center;

		if(isThisForOut){
			scoreBoardImage.color = Color.red;
		}
    }

	void OnTriggerEnter(Collider c){
		if(BallManager.instance.isRunsUpdatedForCurrentBall)
            return;

		if(!c.tag.Equals("PlayerBall"))
			return;

		// Only a ball that is moving after being hit, or is idle, can score.
		if((BallManager.instance.currentBallLeft.ballState != BallManager.BallState.MOVING_AFTER_HIT) && (BallManager.instance.currentBallLeft.ballState != BallManager.BallState.IDLE))
            return;

		iTween.PunchScale(numberToAnimate.gameObject, iTween.Hash("x", 1.5f, "y", 1.5f, "z", 1.5f, "time", 1));
		iTween.PunchRotation(numberToAnimate.gameObject, iTween.Hash("z", 90f, "time", 1));

        int scoreToBeAwarded = AwardScore;

        if (GameManager.instance.is2XMultiplierActive)
            scoreToBeAwarded = AwardScore * 2;

        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            if (MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                // The opponent is sent the awarded score, after any 2x multiplier, as a single
                // byte, so values above 255 would wrap.
                byte[] mymsg = { (byte)'R', (byte)scoreToBeAwarded };
                MultiplayerManager.instance.SendData(mymsg);
            }
        }

        // The four and six checks use the unmultiplied AwardScore, so a four under the 2x
        // multiplier still counts as a four while adding 8 runs.
        if (AwardScore == 4)
        {
			PlayerPrefs.SetInt("TotalFours", PlayerPrefs.GetInt("TotalFours", 0)+1);
            ScoreManager.instance.ShowApplauseAnimations();
            ScoreManager.instance.numOfFours++;
            GameManager.instance.animated4Runs.SetActive(true);
            SoundManager.instance.PlayApplauseSFX();
        }

        if (AwardScore == 6)
        {
			PlayerPrefs.SetInt("TotalSixes", PlayerPrefs.GetInt("TotalSixes", 0)+1);
            ScoreManager.instance.ShowApplauseAnimations();
            ScoreManager.instance.numOfSixes++;
            GameManager.instance.animated6Runs.SetActive(true);
            SoundManager.instance.PlayApplauseSFX();
        }

		// Runs before the fours and sixes texts are read, so the counts shown include this hit.
		ScoreManager.instance.UpdateLevelRuns(scoreToBeAwarded);

		// Set after scoring, so a second board touched by the same ball is ignored by the first
		// check.
		BallManager.instance.isRunsUpdatedForCurrentBall = true;

		if(isThisForOut){
			DotsManager.instance.ShowRevive();
		}
		else if(GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MISSIONS){
			// Mission totals add AwardScore without the multiplier.
			PlayerPrefs.SetInt("TotalRunsForMissions", PlayerPrefs.GetInt("TotalRunsForMissions", 0)+AwardScore);

			if(AwardScore == 4){
				PlayerPrefs.SetInt("numOfFOURInAGame", PlayerPrefs.GetInt("numOfFOURInAGame", 0)+1);
			}

			if(AwardScore == 6){
				PlayerPrefs.SetInt("numOfSIXInAGame", PlayerPrefs.GetInt("numOfSIXInAGame", 0)+1);

				if(MissionManager.instance.isThisFirstBall){
					MissionManager.instance.sixStartCounter++;
				}
			}

			// Counts consecutive sixes: scoring boards of 6, 6 and then 4 leave the count at 1,
			// then 2, then 0.
			if(AwardScore == 6)
				PlayerPrefs.SetInt("numOfSIXInARow", PlayerPrefs.GetInt("numOfSIXInARow", 0)+1);
			else
				PlayerPrefs.SetInt("numOfSIXInARow", 0);
		}
	}

	private IEnumerator FlashBoardColor()
	{
		scoreBoardImage.color = Color.green;
		yield return new WaitForSeconds(0.5f);
		scoreBoardImage.color = Color.yellow;
		yield return null;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
