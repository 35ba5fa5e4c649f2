/*
 * Scores the opponent's ball in multiplayer when real-time play is off. When an opponent ball that
 * is moving after a hit enters the board, AwardScore is added to the opponent's level score, the
 * runs text is updated and the run animation plays. OnEnable caches the image and sizes the
 * collider to its rect, as ScoreBoard does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreBoardForOpponent : MonoBehaviour {

    public Text numberToAnimate;
    public int AwardScore;
    [HideInInspector]
    public Image scoreBoardImage;

    void OnEnable()
    {
        scoreBoardImage = GetComponent<Image>();

        BoxCollider bc = GetComponent<BoxCollider>();

        bc.size = new Vector3(scoreBoardImage.rectTransform.rect.width, scoreBoardImage.rectTransform.rect.height, 1);
        bc.center = scoreBoardImage.rectTransform.rect.center;
    }

    void OnTriggerEnter(Collider c)
    {
        if (GeneralManager.instance.currentGameMode == GeneralManager.GameMode.GAMEMODE_MULTIPLAYER)
        {
            if (!MultiplayerManager.instance.isRealTimeMultiplayerOn)
            {
                if (OpponentBallManager.instance.opponentBall.ballState == OpponentBallManager.OpponentBallState.MOVING_AFTER_HIT
                    && c.tag.Equals("OpponentBall") && !numberToAnimate.gameObject.activeSelf)
                {
                    // No 2x multiplier is applied to the opponent's runs.
                    MultiplayerManager.instance.opponentLevelScore += AwardScore;
                    OpponentBallManager.instance.runsText.text = MultiplayerManager.instance.opponentLevelScore.ToString();
                    OpponentBallManager.instance.ShowRunTextAnimation(AwardScore);
                }
            }
        }
    }
}
