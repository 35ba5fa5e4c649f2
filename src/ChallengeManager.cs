/*
 * Draws a random target of runs, balls and wickets and keeps it across SetChallenge calls until it
 * is marked done or shouldUpdateChallenge is set. GetChallengeDes turns the target into one
 * sentence using opponentTeam's display name. SetChallenge never chooses opponentTeam.
 */
using UnityEngine;

/// <summary>
/// Holds the current challenge: the runs to score within a number of balls and wickets, against an
/// opponent team. The target stays the same until it is done or an update is asked for.
/// </summary>
public class ChallengeManager : MonoBehaviour {

	public static ChallengeManager instance = null;

	[HideInInspector]
	public bool isChallengeDone;
	[HideInInspector]
	public bool shouldUpdateChallenge;
	[HideInInspector]
	public TeamSelectionManager.TEAM opponentTeam;
	[HideInInspector]
	public int currentChallengeRuns, currentChallengeBalls, currentChallengeWickets;

	private bool isChallengeSet;

	void Awake () {
		instance = this;
	}

	public void SetChallenge () {
		// A new draw happens only on the first call, when an update was asked for, or after the
		// challenge is done; otherwise the same target is kept.
		if (isChallengeSet && !shouldUpdateChallenge && !isChallengeDone) {
			return;
		}
		// The int overload of Random.Range excludes its upper bound, so runs fall in 12 to 60 and
		// wickets (below) in 1 to 3.
		currentChallengeRuns = Random.Range (12, 61);
		// Balls give about 1.5 runs per ball plus 2 to 6 spare; for example 30 runs gives 20 +
		// (2..6) = 22 to 26 balls.
		currentChallengeBalls = Mathf.RoundToInt (currentChallengeRuns / 1.5f) + Random.Range (2, 7);
		currentChallengeWickets = Random.Range (1, 4);
		isChallengeSet = true;
		shouldUpdateChallenge = false;
		isChallengeDone = false;
	}

	public string GetChallengeDes () {
		return "Score " + currentChallengeRuns + " runs in " + currentChallengeBalls + " balls with " + currentChallengeWickets
			+ (currentChallengeWickets == 1 ? " wicket" : " wickets") + " in hand to beat " + GetTeamName (opponentTeam) + ".";
	}

	public string GetTeamName (TeamSelectionManager.TEAM team) {
		switch (team) {
		case TeamSelectionManager.TEAM.INDIA:
			return "India";
		case TeamSelectionManager.TEAM.PAKISTAN:
			return "Pakistan";
		case TeamSelectionManager.TEAM.AUSTRALIA:
			return "Australia";
		case TeamSelectionManager.TEAM.ENGLAND:
			return "England";
		case TeamSelectionManager.TEAM.WESTINDIES:
			return "West Indies";
		case TeamSelectionManager.TEAM.SRILANKA:
			return "Sri Lanka";
		case TeamSelectionManager.TEAM.BANGLADESH:
			return "Bangladesh";
		case TeamSelectionManager.TEAM.NEWZEALAND:
			return "New Zealand";
		case TeamSelectionManager.TEAM.SOUTHAFRICA:
			return "South Africa";
		case TeamSelectionManager.TEAM.IRELAND:
			return "Ireland";
		case TeamSelectionManager.TEAM.ZIMBABWE:
			return "Zimbabwe";
		case TeamSelectionManager.TEAM.OMAN:
			return "Oman";
		case TeamSelectionManager.TEAM.HONGKONG:
			return "Hong Kong";
		case TeamSelectionManager.TEAM.AFGHANISTAN:
			return "Afghanistan";
		case TeamSelectionManager.TEAM.NETHERLANDS:
			return "Netherlands";
		case TeamSelectionManager.TEAM.SCOTLAND:
			return "Scotland";
		}
		// Any team value without a case falls back to its enum name.
		return team.ToString ();
	}
}
