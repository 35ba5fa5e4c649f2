/*
 * Drives the missions and challenges modes through their menus and into play. It checks what the
 * selection screens, in-game scoreboards and result panels show, and how cash and PlayerPrefs
 * change. ToMissionScreen, CompleteAMission and PlayChallenge build on the GameplayTest helpers:
 * they reach a mode screen, skip by cash until the wanted mission or challenge is active, then
 * play with perfect hits. Most of the state the tests read lives in the MissionManager,
 * ChallengeManager and ScoreManager singletons and in PlayerPrefs keys such as ActiveMissionId.
 * Some tests call manager methods directly, with no UI, to check goal steps, type draws and
 * progress arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

public class GameplayMissionChallengeTests : GameplayTest
{
	/// <summary>
	/// Each shorthand is expression-bodied, so every access fetches the singleton or looks up the
	/// named panel again instead of holding a reference.
	/// </summary>
	static MissionManager Missions => MissionManager.instance;
	static ChallengeManager Challenge => ChallengeManager.instance;
	static ScoreManager Score => ScoreManager.instance;
	static MissionScreenPanel MissionScreen => Get<MissionScreenPanel>("MissionScreenPanel");
	static ChallengeScreenPanel ChallengeScreen => Get<ChallengeScreenPanel>("ChallengeScreenPanel");
	static MissionResultPanel MissionResult => Get<MissionResultPanel>("GameOverPanelMissions");
	static ChallengesResultPanel ChallengeResult => Get<ChallengesResultPanel>("GameOverPanelChallenges");
	static string MissionId => PlayerPrefs.GetString("ActiveMissionId", "");
	/// <summary>
	/// Single throws when no mission, or more than one, carries the id, so a misspelled id fails
	/// the test at once.
	/// </summary>
	static Mission MissionOf(string id) => Missions.missions.Single(m => m.GetId() == id);

	void ToMissionScreen()
	{
		ToModeScreen();
		Do("call GameModeSelection.MissionsModeSelection");
	}

	// Skips (by cash) to a mission that a few sixes or fours complete, then plays until it is completed.
	void CompleteAMission()
	{
		// A skip costs 250 (300 drops to 50 in the skip test), so 100000 pays for up to 400 skips
		// in the loop below.
		SetCash(100000);
		ToMissionScreen();
		// The loop has no bound of its own and relies on every skip drawing a different type from
		// the one before.
		while (!MissionId.StartsWith("GET_X_"))
			Do("call MissionScreenPanel.SkipMission");
		Do("call MissionScreenPanel.MissionScreenContinuePressed");
		PlayAfterLoading();
		// At most 12 deliveries, stopping once the manager flags completion; KeepBatting revives
		// by video after an unplanned out so the loop can go on.
		for (int i = 0; i < 12 && !Missions.isActiveMissionCompleted; i++)
		{
			HitPerfectly();
			FinishDelivery();
			KeepBatting();
			Wait(0.2f);
		}
	}

	// The challenge screen, skipped (by cash) until the challenge is the one wanted, then into the game with no cash.
	void PlayChallenge(Func<bool> wanted)
	{
		SetCash(100000);
		ToModeScreen();
		Do("call GameModeSelection.ChallengesModeSelection");
		// A challenge skip costs 500 (700 drops to 200 in the skip test), so 100000 pays for up to
		// 200 skips.
		while (!wanted())
			Do("call ChallengeScreenPanel.SkipChallengeByCash");
		// Cash goes to zero before play so the result tests can assert the exact payout, such as
		// 1000 on completion or 0 on failure.
		SetCash(0);
		Do("call ChallengeScreenPanel.ChallengeScreenContinuePressed");
		PlayAfterLoading();
	}

	[Fact]
	public void MissionScreenShowsNumberAndDescriptionFromTheMissionList()
	{
		SetCash(321);
		ToMissionScreen();
		// The expected text comes straight from the GD_Missions XML asset: the Mission element
		// whose UniqueId matches the active id, with "#" in MissionDes replaced by MinGoal.
		XElement mission = XDocument.Parse(Resources.Load<TextAsset>("GD_Missions").text).Descendants("Mission")
			.Single(m => (string)m.Element("UniqueId") == MissionId);
		string goal = (string)mission.Element("MinGoal");
		// A fresh profile is on mission 1 of 1000.
		Assert.Equal("Mission : 1/1000", MissionScreen.missionTitleText.text);
		Assert.Equal("Mission : " + ((string)mission.Element("MissionDes")).Replace("#", goal), MissionScreen.missionDesText.text);
		Assert.Equal(goal, Pref("ActiveMissionGoal").ToString());
		Assert.Equal("321", MissionScreen.totalCashText.text);
	}

	[Fact]
	public void SkippingAMissionByCashOrVideoDrawsAnotherType()
	{
		// 300 cash pays for one 250 skip and leaves 50, so the second skip below is refused and
		// the id stays the same.
		SetCash(300);
		ToMissionScreen();
		string first = MissionId;
		Do("call MissionScreenPanel.SkipMission");
		string second = MissionId;
		Assert.NotEqual(first, second);
		Assert.Equal(50, Cash);
		Assert.Equal("Mission : " + Missions.activeMission.GetMissionDescription(), MissionScreen.missionDesText.text);
		Assert.Equal("Mission : 1/1000", MissionScreen.missionTitleText.text);
		Do("call MissionScreenPanel.SkipMission");
		Assert.Equal("No enough cash", GenericNotice);
		Assert.Equal(second, MissionId);
		// The video skip can only run once a rewarded video has loaded, and it leaves cash
		// unchanged at 50.
		StepUntil(() => AdMob.instance.IsRewardedVideoLoaded());
		Do("call MissionScreenPanel.SkipMissionByVideo");
		Assert.NotEqual(second, MissionId);
		Assert.Equal("Mission updated", GenericNotice);
		Assert.Equal(50, Cash);
	}

	[Fact]
	public void CompletedMissionShowsOnTheScoreboardPays500AndTheNextVisitDrawsTheNextMission()
	{
		CompleteAMission();
		Assert.True(Missions.isActiveMissionCompleted);
		Assert.Equal("MISSION COMPLETED", Notice);
		Assert.Equal("Mission Completed: " + Missions.activeMission.GetMissionDescription(), Score.missionTextOnScoreBoard.text);
		Assert.Equal(Score.levelRuns.ToString(), Score.Missions_levelRunsText.text);
		Assert.Equal(Score.numOfSixes.ToString(), Score.Missions_sixesNumberText.text);
		Assert.Equal(Score.numOfFours.ToString(), Score.Missions_foursNumberText.text);
		Assert.Equal("0." + Score.numOfBallPlayedinSession, Score.Missions_oversNumberText.text);
		Assert.Equal(1f, Score.missionProgressSlider.value, 2);
		string done = MissionId;
		// Cash and TotalScore are saved before the game ends so the reward can be checked as a
		// difference.
		int cash = Cash, total = Pref("TotalScore");
		// Letting the next ball go past ends the innings, and cancelling the revive opens the
		// missions result panel.
		LetBallBowl();
		Do("call RevivePanel.ReviveCancelPressed");
		Assert.Equal("MISSON COMPLETED", MissionResult.completionStatusText.text);
		Assert.Equal("Cash Rewarded:500", MissionResult.CashEarnedText.text);
		Assert.Equal(cash + 500, Cash);
		Assert.True(Pref("TotalScore") > total);
		Assert.Equal(Pref("TotalScore").ToString(), MissionResult.totalScoreText.text);
		// Play again returns to the mission screen, now numbered 2 and with a new id drawn.
		Do("call MissionResultPanel.ShowLoadningOnPlayAgain", "wait 0.1");
		Assert.True(Active("MissionScreenPanel"));
		Assert.Equal("Mission : 2/1000", MissionScreen.missionTitleText.text);
		Assert.NotEqual(done, MissionId);
	}

	[Fact]
	public void UnfinishedMissionPaysNothingAndIsKeptAcrossARestart()
	{
		// Presetting the id and a goal of 100 makes the screen use them instead of drawing; one
		// hit of 4 or 6 runs cannot reach 100.
		PlayerPrefs.SetString("ActiveMissionId", "SCORE_X_RUNS_TOTAL");
		PlayerPrefs.SetInt("ActiveMissionGoal", 100);
		ToMissionScreen();
		string id = MissionId, description = MissionScreen.missionDesText.text;
		Do("call MissionScreenPanel.MissionScreenContinuePressed");
		PlayAfterLoading();
		HitPerfectly();
		FinishDelivery();
		int runs = Score.levelRuns;
		Assert.True(runs > 0);
		LetBallBowl();
		Do("call RevivePanel.ReviveCancelPressed");
		Assert.Equal("MISSION NOT COMPLETED", MissionResult.completionStatusText.text);
		Assert.Equal("Cash Rewarded:0", MissionResult.CashEarnedText.text);
		Assert.Equal(0, Cash);
		// After a restart the same id, description and number 1 come back from PlayerPrefs.
		Launch();
		ToMissionScreen();
		Assert.Equal(id, MissionId);
		Assert.Equal(description, MissionScreen.missionDesText.text);
		Assert.Equal("Mission : 1/1000", MissionScreen.missionTitleText.text);
		Do("call MissionScreenPanel.MissionScreenContinuePressed");
		PlayAfterLoading();
		HitPerfectly();
		FinishDelivery();
		// TotalRunsForMissions adds up runs across both games; for example, 6 runs in the first
		// and 4 in the second must give 10.
		Assert.Equal(runs + Score.levelRuns, Pref("TotalRunsForMissions"));
	}

	[Fact]
	public void MissionGoalsStepByKindAndStopAtTheirLimit()
	{
		// Each call steps the goal of the same Mission instance from the list, so the returned
		// goals build on the previous calls. Run targets rise by 10, ball limits fall by 4 or 7,
		// and sixes in a row rise by 1; -1 marks the end.
		int[] Steps(string id, int n) => Enumerable.Range(0, n).Select(_ => MissionOf(id).UpdateMissionGoal()).ToArray();
		Assert.Equal(new[] { 30, 40, 50 }, Steps("SCORE_X_RUNS_IN_A_GAME", 3));
		Assert.Equal(new[] { 100, 110 }, Steps("SCORE_X_RUNS_TOTAL", 2));
		Assert.Equal(new[] { 48, 44, 40, 36, 32, 28, 24, 20, 16, 12, -1 }, Steps("SCORE_50_IN_X_BALLS", 11));
		// After the -1 the current goal stays at the last valid value, 12.
		Assert.Equal(12, MissionOf("SCORE_50_IN_X_BALLS").GetCurrentMissionGoal());
		Assert.Equal(new[] { 84, 77, 70, 63, 56, 49, 42, 35, 28, 21, -1 }, Steps("SCORE_100_IN_X_BALLS", 11));
		Assert.Equal(new[] { 2, 3, 4, 5, 6, -1 }, Steps("GET_X_SIX_IN_A_ROW", 6));
		Assert.Equal(6, MissionOf("GET_X_SIX_IN_A_ROW").GetCurrentMissionGoal());
	}

	[Fact]
	public void NextMissionTypeNeverRepeatsThePreviousAndAllTypesComeUp()
	{
		// Starting from the stored previous id means the first draw is checked against it too.
		string previous = Missions.prevMissionID;
		var seen = new HashSet<string>();
		// 300 draws, each compared with the one before; by the end every one of the TOTAL_MISSIONS
		// types must have been drawn.
		for (int i = 0; i < 300; i++)
		{
			string id = Missions.GetNextMissionType().GetId();
			Assert.NotEqual(previous, id);
			seen.Add(previous = id);
		}
		Assert.Equal(MissionManager.TOTAL_MISSIONS, seen.Count);
	}

	[Fact]
	public void ProgressAndCompletionFollowEachMissionType()
	{
		Missions.activeMission = MissionOf("SCORE_50_IN_X_BALLS");
		// One step sets the ball limit to 48, as the goal-step test shows. 50 runs in 49 balls
		// shows 100% progress but is not complete, while 48 balls completes it and moves the
		// mission number to 2.
		Missions.activeMission.UpdateMissionGoal();
		Score.levelRuns = 50;
		Score.numOfBallPlayedinSession = 49;
		Assert.Equal(100f, Missions.GetProgressInPrecentage());
		Assert.False(Missions.CheckForMissionCompletion());
		Score.numOfBallPlayedinSession = 48;
		Assert.True(Missions.CheckForMissionCompletion());
		Assert.Equal(2, Missions.GetCurrentMissionNumber());
		// One six gives 50%, so the goal is two sixes. Completion resets numOfSIXInAGame to 0,
		// advances the number to 3 and marks the mission completed.
		Missions.activeMission = MissionOf("GET_X_SIX_IN_A_GAME");
		PlayerPrefs.SetInt("numOfSIXInAGame", 1);
		Assert.Equal(50f, Missions.GetProgressInPrecentage());
		Assert.False(Missions.CheckForMissionCompletion());
		PlayerPrefs.SetInt("numOfSIXInAGame", 2);
		Assert.True(Missions.CheckForMissionCompletion());
		Assert.Equal(0, Pref("numOfSIXInAGame"));
		Assert.Equal(3, Missions.GetCurrentMissionNumber());
		Assert.True(MissionOf("GET_X_SIX_IN_A_GAME").IsMissionCompleted());
	}

	[Fact]
	public void ChallengeScreenShowsAnotherTeamTheTargetAndBothScores()
	{
		SetCash(321);
		ToModeScreen();
		Do("call GameModeSelection.ChallengesModeSelection");
		ChallengeScreenPanel screen = ChallengeScreen;
		int runs = Challenge.currentChallengeRuns, wickets = Challenge.currentChallengeWickets;
		// The word "wicket" is singular only when exactly one wicket is in hand.
		Assert.Equal($"Score {runs} runs in {Challenge.currentChallengeBalls} balls with {wickets} wicket" + (wickets == 1 ? "" : "s")
			+ $" in hand to beat {Challenge.GetTeamName(Challenge.opponentTeam)}.", screen.challengeDes.text);
		// Team 1 shows wickets down, 10 minus those in hand, so 2 in hand reads "/8". Team 2 adds
		// the target to the base runs, for example 120 + 30 gives "150/".
		Assert.Equal(screen.baseRunsByCurrentTeam + "/" + (10 - wickets), screen.team1ScoreText.text);
		Assert.StartsWith(screen.baseRunsByCurrentTeam + runs + "/", screen.team2ScoreText.text);
		Assert.Equal("321", screen.totalCashText.text);
		SetCash(50000);
		// 50000 pays for the 100 skips at 500 each; the opponent is never India, the team picked
		// in ToModeScreen.
		for (int i = 0; i < 100; i++)
		{
			Do("call ChallengeScreenPanel.SkipChallengeByCash");
			Assert.NotEqual(TeamSelectionManager.TEAM.INDIA, Challenge.opponentTeam);
		}
	}

	[Fact]
	public void SkippingAChallengeByCashOrVideoGivesANewOne()
	{
		SetCash(700);
		ToModeScreen();
		Do("call GameModeSelection.ChallengesModeSelection");
		string first = ChallengeScreen.challengeDes.text;
		Do("call ChallengeScreenPanel.SkipChallengeByCash");
		string second = ChallengeScreen.challengeDes.text;
		Assert.NotEqual(first, second);
		// 700 minus one 500 skip leaves 200, too little for a second skip.
		Assert.Equal(200, Cash);
		Assert.Equal("Challenge updated", GenericNotice);
		Do("call ChallengeScreenPanel.SkipChallengeByCash");
		Assert.Equal("No enough cash", GenericNotice);
		Assert.Equal(second, ChallengeScreen.challengeDes.text);
		StepUntil(() => AdMob.instance.IsRewardedVideoLoaded());
		Do("call ChallengeScreenPanel.SkipChallengeByVideo");
		Assert.NotEqual(second, ChallengeScreen.challengeDes.text);
		Assert.Equal(200, Cash);
	}

	[Fact]
	public void ChallengeScoreboardShowsBothTeamsBallsLeftAndProgress()
	{
		PlayChallenge(() => true);
		// Here wickets counts wickets already down, 10 minus those in hand.
		int baseRuns = ChallengeScreen.baseRunsByCurrentTeam, balls = Challenge.currentChallengeBalls, wickets = 10 - Challenge.currentChallengeWickets;
		Assert.Equal("India", Score.Challenge_myTeamTitleText.text);
		Assert.Equal(Challenge.GetTeamName(Challenge.opponentTeam), Score.Challenge_opponentTeamTitleText.text);
		Assert.Equal(ChallengeScreen.team2ScoreText.text, Score.Challenge_opponentTeamScoreText.text);
		Assert.Equal(balls.ToString(), Score.Challenge_ballsNumText.text);
		Assert.Equal(baseRuns + "/" + wickets, Score.Challenge_myTeamScoreText.text);
		HitPerfectly();
		FinishDelivery();
		Assert.Equal((balls - 1).ToString(), Score.Challenge_ballsNumText.text);
		Assert.Equal(baseRuns + Score.levelRuns + "/" + wickets, Score.Challenge_myTeamScoreText.text);
		// The progress slider is runs scored over target, so 6 runs of a 24 target gives 0.25.
		Assert.Equal((float)Score.levelRuns / Challenge.currentChallengeRuns, Score.challengeProgressSlider.value, 3);
	}

	[Fact]
	public void ReachingTheTargetCompletesThenPaysAndCountsAndPlayAgainReturnsToTheChallenges()
	{
		// A target of 16 or less is reached within a few perfect hits, and the game ends there.
		PlayChallenge(() => Challenge.currentChallengeRuns <= 16);
		while (!DotsManager.instance.isGameOver)
		{
			HitPerfectly();
			FinishDelivery();
			KeepBatting();
		}
		Assert.True(Score.levelRuns >= Challenge.currentChallengeRuns);
		Assert.Equal("CHALLENGE COMPLETED", ChallengeResult.completionStatusText.text);
		// Cash was zeroed in PlayChallenge, so 1000 is the whole reward.
		Assert.Equal(1000, Cash);
		Assert.Equal(1, Pref("ChallengeCompleteCounter"));
		Assert.True(Pref("TotalScore") > 0);
		Assert.Equal(Pref("TotalScore").ToString(), ChallengeResult.totalScoreText.text);
		Do("call ChallengesResultPanel.ShowLoadningOnPlayAgain", "wait 0.1");
		Assert.True(Active("ChallengeScreenPanel"));
		Assert.False(Active("InGamePanel"));
	}

	// Dot balls (no-wicket power-up) until the balls run out: the game ends after exactly the challenge's balls.
	[Fact]
	public void RunningOutOfBallsFailsTheChallenge()
	{
		PlayerPrefs.SetInt("POWER_UP_NO_WICKET_COUNT", 1);
		// With the no-wicket charge, missed balls become dot balls and the game runs until the
		// balls are used up. The 45 s timeout is wide enough for 11 balls or fewer with no taps.
		PlayChallenge(() => Challenge.currentChallengeBalls <= 11);
		Do("call InGamePanel.PowerUpNoWicketPressed");
		StepUntil(() => DotsManager.instance.isGameOver, 45);
		Assert.Equal("CHALLENGE NOT COMPLETED", ChallengeResult.completionStatusText.text);
		Assert.Equal("Cash Rewarded:0", ChallengeResult.CashEarnedText.text);
		Assert.Equal(0, Cash);
		Assert.Equal(Challenge.currentChallengeBalls, Score.numOfBallPlayedinSession);
		Assert.Equal("0", Score.Challenge_ballsNumText.text);
	}

	[Fact]
	public void OnlyTheLastWicketOffersAFreeWicketForAVideoAndCancelEndsTheGame()
	{
		// With two wickets in hand, the first out shows no panel ("/9"). The second out shows the
		// free-wicket panel ("/10") and pauses the game, and the video gives one wicket back.
		PlayChallenge(() => Challenge.currentChallengeWickets == 2);
		LetBallBowl();
		Assert.False(Active("GetOneFreeWicketPanel"));
		Assert.EndsWith("/9", Score.Challenge_myTeamScoreText.text);
		LetBallBowl();
		Assert.True(Active("GetOneFreeWicketPanel") && Game.isGamePaused);
		Assert.EndsWith("/10", Score.Challenge_myTeamScoreText.text);
		Assert.True(AdMob.instance.IsRewardedVideoLoaded());
		Do("call GetOneFreeWicketPanel.WatchAndEarnPressed");
		Assert.False(Active("GetOneFreeWicketPanel"));
		Assert.EndsWith("/9", Score.Challenge_myTeamScoreText.text);
		LetBallBowl();
		Do("call GetOneFreeWicketPanel.GetOneFreeWicketCancelPressed");
		Assert.Equal("CHALLENGE NOT COMPLETED", ChallengeResult.completionStatusText.text);
	}

	// The play stops at the last wicket, with the ball on the wicket point: that is still one wicket.
	[Fact]
	public void AWicketPointHitOnTheLastWicketCostsOneWicket()
	{
		// One wicket in hand, and the wicket point is moved onto the cash pack's spot, where a
		// perfect hit carries the ball.
		PlayChallenge(() => Challenge.currentChallengeWickets == 1);
		StepUntil(() => InFlight);
		Find("WicketPoint").transform.position = Find("CashPack").transform.position;
		HitPerfectly();
		// A fixed wait is used here instead of FinishDelivery, and the out must count once in
		// wicketsDownSinceChallengeStarted.
		Wait(2f);
		Assert.Equal("You are out", Notice);
		Assert.True(Active("GetOneFreeWicketPanel"));
		Assert.Equal(1, Score.wicketsDownSinceChallengeStarted);
		Assert.EndsWith("/10", Score.Challenge_myTeamScoreText.text);
	}
}
