/*
 * Holds GameplayTest, the shared base for gameplay tests, and the endless-mode tests. The base
 * wraps GameTest's Do, Wait and Find with menu navigation, frame stepping until a condition holds,
 * and taps timed against the ball's x position. Disposal also fails any test whose run logged
 * errors. The endless tests check scoring, boards and chase, revive, power-ups, pausing, game over
 * and the hit window.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Shared driving for the gameplay tests: enter a game as the menus do, then time taps against the ball.
public abstract class GameplayTest : GameTest, IDisposable
{
	protected static GameManager Game => GameManager.instance;
	protected static Ball TheBall => BallManager.instance.currentBallLeft;
	/// <summary>
	/// The ball is in flight on both legs of its approach, before and after the pitch; Struck
	/// covers only the state after a hit.
	/// </summary>
	protected static bool InFlight => TheBall.ballState == BallManager.BallState.MOVING_TO_PITCH
		|| TheBall.ballState == BallManager.BallState.MOVING_TO_BATSMAN;
	protected static bool Struck => TheBall.ballState == BallManager.BallState.MOVING_AFTER_HIT;
	protected static bool Active(string name) => Find(name).activeInHierarchy;
	protected static T Get<T>(string name) => Find(name).GetComponent<T>();
	protected static string TextOf(string name) => Get<Text>(name).text;
	protected static string Notice => Game.notificationtext.text;
	protected static string GenericNotice => Game.genericNotificationtext.text;
	/// <summary>
	/// Missing keys read as 0.
	/// </summary>
	protected static int Pref(string key) => PlayerPrefs.GetInt(key, 0);

	// Every gameplay test also fails on an exception the game logged.
	void IDisposable.Dispose()
	{
		// The finally block runs the base Dispose even when the logged-errors assertion fails.
		try { Assert.Empty(errors); }
		finally { Dispose(); }
	}

	protected static void StepUntil(Func<bool> done, float seconds = 15)
	{
		// One loop counts as one frame at 60 per simulated second, so the default 15 s allows 900
		// steps before throwing with a dump of the game state. The condition is checked before
		// each step, so one that already holds returns without stepping.
		for (int i = 0; !done(); i++)
		{
			if (i > seconds * 60)
				throw new Xunit.Sdk.XunitException("timed out after " + seconds + " s\n" + Program.Show());
			EngineRuntime.Step();
		}
	}

	protected void ToModeScreen()
	{
		CloseDailyBonus();
		// India is always the chosen team, which the challenge tests rely on.
		Do("call MainMenu.PlayButtonPressed", "call TeamSelectionManager.TeamSelected_India");
	}

	// From a mode screen's loading to the first ball: both tutorial steps if shown, the countdown, the first tap.
	protected void PlayAfterLoading()
	{
		// The 2.5 s covers the loading panel, which closes at about 2 s, and the 4.5 s covers the
		// countdown before the first tap.
		Do("wait 2.5", "call InGamePanel.Tutorial1OKPressed", "call InGamePanel.Tutorial2OKPressed", "wait 4.5", "tap");
	}

	protected void StartEndless()
	{
		ToModeScreen();
		Do("call GameModeSelection.EndlessBattingModeSelection");
		PlayAfterLoading();
	}

	// Taps when the ball is `timing` half-windows early (+) or late (-) of the ideal point (within one frame).
	protected void TapAt(float timing)
	{
		// The ball moves toward smaller x, and each half-window is 0.7 units. Timing 0.9 taps once
		// x reaches ideal + 0.63; timing -0.5 waits until ideal - 0.35.
		float ideal = BatsManManager.instance.batsman.transform.position.x + BallManager.REACH;
		StepUntil(() => InFlight && TheBall.transform.position.x <= ideal + timing * 0.7f);
		Do("tap");
	}

	protected void HitPerfectly() => TapAt(0);

	protected void LetBallBowl()
	{
		// The ball must first enter flight and then leave it, so one untouched delivery passes.
		StepUntil(() => InFlight);
		StepUntil(() => !InFlight);
	}

	// Until the ball is back at the bowler's end, a panel has stopped play or the game is over.
	protected void FinishDelivery() => StepUntil(() => TheBall.ballState == BallManager.BallState.IDLE
		|| Game.isGamePaused || DotsManager.instance.isGameOver);

	// A video brings the batsman back after an out the test did not aim for.
	protected void KeepBatting()
	{
		// RevivePanel is checked before GetOneFreeWicketPanel; with neither open nothing happens.
		string panel = Active("RevivePanel") ? "RevivePanel" : Active("GetOneFreeWicketPanel") ? "GetOneFreeWicketPanel" : null;
		if (panel == null)
			return;
		StepUntil(() => AdMob.instance.IsRewardedVideoLoaded());
		Do("call " + panel + ".WatchAndEarnPressed");
	}
}

public class GameplayTests : GameplayTest
{
	[Fact]
	public void EndlessGoesThroughLoadingTutorialAndCountdownToTheFirstTap()
	{
		ToModeScreen();
		// At 1.9 s the loading panel is still up, and 0.2 s later it is gone.
		Do("call GameModeSelection.EndlessBattingModeSelection", "wait 1.9");
		Assert.True(Active("LoadingPanel"));
		Wait(0.2f);
		Assert.False(Active("LoadingPanel"));
		Assert.True(Game.tutorialObject1.activeSelf);
		Do("call InGamePanel.Tutorial1OKPressed");
		Assert.True(Game.tutorialObject2.activeSelf);
		Do("call InGamePanel.Tutorial2OKPressed");
		Assert.False(Game.tutorialObject2.activeSelf);
		Assert.Equal(1, Pref("IsTutorialShown"));
		// Each countdown image is checked at the middle of its second, with the game paused
		// throughout.
		foreach (GameObject count in new[] { Game.countdown_3, Game.countdown_2, Game.countdown_1, Game.countdown_GO })
		{
			Wait(0.5f);
			Assert.True(count.activeSelf && Game.isGamePaused);
			Wait(0.5f);
		}
		Wait(2f);
		Assert.False(Game.countDownPanel.activeSelf);
		Assert.Equal(BallManager.BallState.WAITING_FOR_SPOT, TheBall.ballState);
		Do("tap");
		Assert.True(InFlight);
	}

	[Fact]
	public void WellTimedTapScoresOnTheBoardsAndChasesTheBest()
	{
		// With a best of 7, the chase text shows what is still missing, such as 1 after a six.
		PlayerPrefs.SetInt("EndlessModeBestRuns", 7);
		StartEndless();
		Assert.Equal("7", Game.scoreToBeChasedText.text);
		Do("wait 1.1", "tap");
		FinishDelivery();
		int first = ScoreManager.instance.levelRuns;
		Assert.Contains(first, new[] { 4, 6 });
		Assert.Equal((7 - first).ToString(), Game.scoreToBeChasedText.text);
		Assert.True((first == 6 ? Game.animated6Runs : Game.animated4Runs).activeSelf);
		HitPerfectly();
		FinishDelivery();
		ScoreManager score = ScoreManager.instance;
		Assert.Equal(2, score.numOfSixes + score.numOfFours);
		Assert.Equal(6 * score.numOfSixes + 4 * score.numOfFours, score.levelRuns);
		Assert.Equal(score.levelRuns.ToString(), TextOf("Endless_levelRunsText"));
		Assert.Equal(score.numOfSixes.ToString(), TextOf("Endless_sixesNumberText"));
		Assert.Equal(score.numOfFours.ToString(), TextOf("Endless_foursNumberText"));
		// Two balls read "0.2" overs.
		Assert.Equal("0.2", TextOf("Endless_oversNumberText"));
		Assert.Equal(score.levelRuns, Pref("TotalRuns"));
		Assert.Equal(score.levelRuns, Pref("EndlessModeBestRuns"));
		Assert.False(Game.chaseObject.activeSelf);
		Assert.Equal("You beat your own highscore", GenericNotice);
	}

	[Fact]
	public void MissedBallIsBowledAndReviveFor5000CashStandsTheStumpsUp()
	{
		// The revive costs 5000, so 6000 leaves 1000.
		SetCash(6000);
		StartEndless();
		LetBallBowl();
		Assert.True(TheBall.cleanBold);
		Assert.Equal(60f, Game.stumpsToBeDown.transform.localEulerAngles.z, 1);
		Assert.True(Active("RevivePanel") && Game.isGamePaused);
		Assert.Equal("0.1", TextOf("Endless_oversNumberText"));
		Do("call RevivePanel.RevivePressed");
		Assert.Equal(1000, Cash);
		Assert.False(Active("RevivePanel") || Game.isGamePaused);
		Assert.Equal(Quaternion.identity, Game.stumpsToBeDown.transform.localRotation);
		HitPerfectly();
		Assert.True(Struck);
	}

	[Fact]
	public void WatchingAVideoRevivesForFree()
	{
		StartEndless();
		LetBallBowl();
		Assert.True(AdMob.instance.IsRewardedVideoLoaded());
		Do("call RevivePanel.WatchAndEarnPressed");
		Assert.False(Active("RevivePanel"));
		Assert.Equal(Quaternion.identity, Game.stumpsToBeDown.transform.localRotation);
		HitPerfectly();
		Assert.True(Struck);
	}

	[Fact]
	public void ReviveRefusedForLittleCashOrNoVideoAndCancelEndsTheGame()
	{
		// The environment variable makes no rewarded video available, which the "No video
		// available" notice confirms.
		Environment.SetEnvironmentVariable("STUB_ADS_NO_FILL", "1");
		// 4999 is one short of the 5000 revive.
		SetCash(4999);
		StartEndless();
		LetBallBowl();
		RevivePanel revive = Get<RevivePanel>("RevivePanel");
		Do("call RevivePanel.RevivePressed");
		Assert.True(revive.notification.enabled);
		Assert.Equal("No cash, please earn first", revive.notification.text);
		Assert.Equal(4999, Cash);
		Do("call RevivePanel.WatchAndEarnPressed");
		Assert.StartsWith("No video available", GenericNotice);
		Assert.True(Active("RevivePanel"));
		Do("call RevivePanel.ReviveCancelPressed");
		Assert.False(Active("RevivePanel"));
		Assert.True(Active("GameOverPanel"));
	}

	[Fact]
	public void GameOverPanelShowsTheInningsAndPaysCash()
	{
		StartEndless();
		for (int i = 0; i < 3; i++)
		{
			HitPerfectly();
			FinishDelivery();
		}
		LetBallBowl();
		Do("call RevivePanel.ReviveCancelPressed");
		// Four balls were faced, three hits and the bowled one. For 18 runs the strike rate is
		// 450, the score 450 × 18 = 8100 and the cash 18 × 11 / 10 = 19 in integer division.
		int runs = ScoreManager.instance.levelRuns, rate = runs * 100 / 4;
		GameOverPanel panel = Get<GameOverPanel>("GameOverPanel");
		Assert.Equal(rate.ToString(), panel.strikeRateText.text);
		Assert.Equal((rate * runs).ToString(), panel.scoreText.text);
		Assert.Equal(panel.scoreText.text, panel.totalScoreText.text);
		Assert.Equal(runs.ToString(), panel.levelRunsText.text);
		Assert.Equal(runs.ToString(), panel.totalRunsText.text);
		Assert.Equal("Cash Earned:" + runs * 11 / 10, panel.CashEarnedText.text);
		Assert.Equal(runs * 11 / 10, Cash);
		Assert.Equal(runs, Pref("EndlessModeBestRuns"));
		Assert.False(Active("InGame3DObjects"));
	}

	[Fact]
	public void PlayAgainShowsAnAdAsksForARatingAndStartsANewGameWithoutTutorial()
	{
		// A preset GamePlayCounter of 2 is what brings up both the interstitial and the rating
		// popup on play again here.
		PlayerPrefs.SetInt("GamePlayCounter", 2);
		PlayerPrefs.SetInt("POWER_UP_SPRING_BAT_COUNT", 1);
		StartEndless();
		Do("call InGamePanel.PowerUpSpringBatPressed");
		LetBallBowl();
		Do("call RevivePanel.ReviveCancelPressed", "wait 45");
		Assert.True(Game.isGamePaused);
		int ads = GoogleMobileAds.Api.InterstitialAd.ShownCount;
		Do("call GameOverPanel.ShowLoadningOnPlayAgain", "wait 0.1");
		Assert.Equal(ads + 1, GoogleMobileAds.Api.InterstitialAd.ShownCount);
		Assert.True(Active("RateUsPopUpPanel") && Active("LoadingPanel"));
		Assert.False(Active("GameOverPanel"));
		Wait(2.1f);
		Assert.True(Active("InGamePanel"));
		Assert.False(Game.tutorialObject1.activeSelf);
		// The tutorial is not shown again because IsTutorialShown is already set.
		Assert.True(Game.countdown_3.activeSelf);
		Assert.Equal("0", TextOf("Endless_oversNumberText"));
		Assert.Equal(BallManager.BallState.WAITING_FOR_SPOT, TheBall.ballState);
		Wait(4.1f);
		Assert.False(Game.isGamePaused);
	}

	[Fact]
	public void BackKeyDeclinesTheReviveThenLeavesTheGameOverForTheMenu()
	{
		StartEndless();
		LetBallBowl();
		// The first Back declines the revive and the second leaves the game-over panel.
		Do("back");
		Assert.True(Active("GameOverPanel"));
		Do("back");
		Assert.True(Active("MainMenuPanel"));
		Assert.False(Active("GameOverPanel") || Active("InGamePanel"));
		Assert.Contains("music: main menu", Show());
	}

	[Fact]
	public void BackKeyPausesAndResumeCountsDownBeforePlay()
	{
		StartEndless();
		StepUntil(() => InFlight);
		Do("back");
		Assert.True(Active("PauseMenuPanel"));
		float x = TheBall.transform.position.x;
		// While paused, taps and time leave the ball where it was.
		Do("tap", "wait 2");
		Assert.Equal(x, TheBall.transform.position.x);
		Do("call MainMenu.ResumeOnPauseMenuPressed");
		Assert.False(Active("PauseMenuPanel"));
		Assert.True(Game.countdown_3.activeSelf);
		Wait(1.5f);
		// Back during the countdown pauses again; 8 s later the ball has not moved and no revive
		// has come up.
		Do("back", "wait 8");
		Assert.Equal(x, TheBall.transform.position.x);
		Assert.False(Active("RevivePanel"));
		Do("call MainMenu.ResumeOnPauseMenuPressed");
		// After resuming, the 4 s countdown holds the ball still at 3.9 s, and it moves by 4.1 s.
		Wait(3.9f);
		Assert.Equal(x, TheBall.transform.position.x);
		Wait(0.2f);
		Assert.True(TheBall.transform.position.x < x);
	}

	[Fact]
	public void MainMenuFromPausePostsTheScores()
	{
		// TotalRuns starts at 900000, and the leaderboard's top score must equal the stored total
		// after the game's runs are added.
		PlayerPrefs.SetInt("TotalRuns", 900000);
		StartEndless();
		HitPerfectly();
		FinishDelivery();
		Do("call MainMenu.PauseMenuButtonPressed", "call MultiplayerManager.AuthenticateUser", "call MainMenu.MainmenuOnPauseMenuPressed");
		Assert.True(Active("MainMenuPanel"));
		Assert.False(Active("InGamePanel") || Active("PauseMenuPanel"));
		long posted = 0;
		PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_TOTAL_RUNS_ID", LeaderboardStart.TopScores, 1,
			LeaderboardCollection.Public, LeaderboardTimeSpan.AllTime, data => posted = data.Scores[0].value);
		Assert.Equal(Pref("TotalRuns"), posted);
	}

	[Fact]
	public void SignedInChaseShowsTheOwnBestThenTheNextRivalFromTheLeaderboard()
	{
		PlayerPrefs.SetInt("EndlessModeBestRuns", 7);
		CloseDailyBonus();
		Do("call MultiplayerManager.AuthenticateUser");
		StartEndless();
		Assert.Equal("You", Game.chasePersonName.text);
		Assert.Equal("7", Game.scoreToBeChasedText.text);
		// With no rival on the board, passing the own best ends the chase.
		while (ScoreManager.instance.levelRuns <= 7)
		{
			HitPerfectly();
			FinishDelivery();
		}
		Assert.False(Game.chaseObject.activeSelf);
		Assert.Equal("You beat your own highscore", GenericNotice);
		// Reporting 40 and signing in again gives the next game a rival, named "Player", whose gap
		// shrinks by our runs.
		Social.ReportScore(40, "YOUR_LEADERBOARD_ID", ok => { });
		Do("call MultiplayerManager.AuthenticateUser");
		LetBallBowl();
		Do("call RevivePanel.ReviveCancelPressed", "call GameOverPanel.ShowLoadningOnPlayAgain");
		PlayAfterLoading();
		HitPerfectly();
		FinishDelivery();
		Assert.Equal("Player", Game.chasePersonName.text);
		Assert.Equal((40 - ScoreManager.instance.levelRuns).ToString(), Game.scoreToBeChasedText.text);
	}

	[Fact]
	public void PowerUpsSpendOneChargeEachAndEndWithTheirBarsInUnpausedPlay()
	{
		PlayerPrefs.SetInt("POWER_UP_SPRING_BAT_COUNT", 2);
		PlayerPrefs.SetInt("POWER_UP_NO_WICKET_COUNT", 1);
		PlayerPrefs.SetInt("POWER_UP_2X_COUNT", 1);
		StartEndless();
		// Spring Bat is pressed twice, but only one of its two charges is spent.
		Do("call InGamePanel.PowerUpSpringBatPressed", "call InGamePanel.PowerUpNoWicketPressed", "call InGamePanel.PowerUp2XMultiplierPressed", "call InGamePanel.PowerUpSpringBatPressed");
		Assert.Equal(1, Pref("POWER_UP_SPRING_BAT_COUNT"));
		Assert.Equal(0, Pref("POWER_UP_NO_WICKET_COUNT") + Pref("POWER_UP_2X_COUNT"));
		Assert.True(Active("BigBat"));
		Assert.False(Active("Stumps"));
		// The 5 s pause and 4 s countdown do not count. 2X is still on after 29.8 s of play and
		// off by 30.2 s, and the other two end about 10 s later.
		Do("call MainMenu.PauseMenuButtonPressed", "wait 5", "call MainMenu.ResumeOnPauseMenuPressed", "wait 4", "wait 29.8");
		Assert.True(Game.is2XMultiplierActive);
		Wait(0.4f);
		Assert.False(Game.is2XMultiplierActive || Active("powerUpProgressBar_2X"));
		Assert.True(Game.isSpringBatActive && Game.isNoWicketActive);
		Wait(10f);
		Assert.False(Game.isSpringBatActive || Game.isNoWicketActive || Active("BigBat"));
		Assert.True(Active("Stumps"));
		Assert.False(Active("powerUpProgressBar_SpringBat") || Active("powerUpProgressBar_NoWicket"));
	}

	[Fact]
	public void NoWicketTurnsAMissIntoADotBall()
	{
		PlayerPrefs.SetInt("POWER_UP_NO_WICKET_COUNT", 1);
		StartEndless();
		Do("call InGamePanel.PowerUpNoWicketPressed");
		LetBallBowl();
		Assert.False(TheBall.cleanBold || Active("RevivePanel"));
		// The miss still counts as a ball: "0.1" overs.
		Assert.Equal("0.1", TextOf("Endless_oversNumberText"));
		HitPerfectly();
		Assert.True(Struck);
	}

	[Fact]
	public void PowerUpsWithNoneStoredSaySoAndWatchToGetAddsOne()
	{
		StartEndless();
		Do("call InGamePanel.PowerUpSpringBatPressed");
		Assert.Equal("No 'Spring Bat' bagged. Please get it first.", Notice);
		Do("call InGamePanel.PowerUpNoWicketPressed");
		Assert.Equal("'No Wicket' is not bagged. Please get it first.", Notice);
		Do("call InGamePanel.PowerUp2XMultiplierPressed");
		Assert.Equal("No '2X Multipler' bagged. Please get it first.", Notice);
		Assert.False(Game.isSpringBatActive || Game.isNoWicketActive || Game.is2XMultiplierActive || Active("BigBat"));
		Assert.True(Active("Stumps"));
		StepUntil(() => AdMob.instance.IsRewardedVideoLoaded());
		// The video adds one Spring Bat charge and leaves the pause menu open.
		Do("call InGamePanel.WatchToGetSpringBat");
		Assert.Equal(1, Pref("POWER_UP_SPRING_BAT_COUNT"));
		Assert.Equal("1", TextOf("powerUpSpringBatCount"));
		Assert.True(Active("PauseMenuPanel"));
	}

	[Fact]
	public void CashPackHitByTheBallCredits2000()
	{
		StartEndless();
		Do("open CashPack");
		HitPerfectly();
		StepUntil(() => Cash == 2000);
		// The ball leaves the pack and comes back into it during the pack's exit animation: no second credit.
		Transform pack = Find("CashPack").transform;
		// The pack moves away for a frame and then back onto the ball.
		pack.position += new Vector3(0, 5, 0);
		EngineRuntime.Step();
		pack.position = TheBall.transform.position;
		EngineRuntime.Step();
		FinishDelivery();
		Assert.Equal(2000, Cash);
		Assert.Equal("Cash Pack credited", Notice);
		// Once hidden, the pack is spawned again by the game's power-up timer.
		StepUntil(() => !Active("CashPack"));
		// Respawn can take up to 90 s.
		StepUntil(() => Active("CashPack"), 90);
	}

	[Fact]
	public void WicketPointHitByTheBallGetsYouOut()
	{
		StartEndless();
		StepUntil(() => InFlight);
		// The wicket point is moved to the cash pack's spot, where a perfect hit carries the ball.
		Find("WicketPoint").transform.position = Find("CashPack").transform.position;
		HitPerfectly();
		FinishDelivery();
		Assert.Equal("You are out", Notice);
		Assert.True(Active("RevivePanel"));
	}

	[Fact]
	public void UnlockProModeByVideoIsStoredAndCancelResumes()
	{
		StartEndless();
		StepUntil(() => AdMob.instance.IsRewardedVideoLoaded());
		Do("open UnlockProModePanel");
		Assert.True(Game.isGamePaused);
		Do("call UnlockProModePanel.UnlockProModeCancelPressed");
		Assert.False(Game.isGamePaused);
		// The key stays 0 after a cancel and becomes 1 only through the video.
		Assert.Equal(0, Pref("IsProModeLocked"));
		Do("open UnlockProModePanel", "call UnlockProModePanel.WatchAndEarnPressed");
		Assert.Equal(1, Pref("IsProModeLocked"));
		Assert.False(Active("UnlockProModePanel") || Game.isGamePaused);
	}

	// Height change over the frame after the tap: up for early, level for perfect, down for late.
	static float Rise()
	{
		float y = TheBall.transform.position.y;
		EngineRuntime.Step();
		return TheBall.transform.position.y - y;
	}

	[Fact]
	public void HitWindowSendsEarlyUpPerfectStraightLateDownAndSpringBatWidensIt()
	{
		StartEndless();
		// Timing 0.9 is early and sends the ball up, 0 keeps it level and -0.5 is late and sends
		// it down. At 1.5 the tap misses and the ball stays in flight. After a video revive,
		// Spring Bat makes 1.5 a hit, but that hit is not counted as perfect.
		TapAt(0.9f);
		Assert.True(Rise() > 0.05f);
		FinishDelivery();
		TapAt(0f);
		Assert.Equal(0f, Rise(), 3);
		Assert.Equal(1, Pref("PERFECT_HITS_TOTAL"));
		FinishDelivery();
		TapAt(-0.5f);
		Assert.True(Rise() < -0.05f);
		FinishDelivery();
		TapAt(1.5f);
		Assert.True(InFlight);
		FinishDelivery();
		Do("call RevivePanel.WatchAndEarnPressed");
		PlayerPrefs.SetInt("POWER_UP_SPRING_BAT_COUNT", 1);
		Do("call InGamePanel.PowerUpSpringBatPressed");
		TapAt(1.5f);
		Assert.True(Struck);
		Assert.Equal(1, Pref("PERFECT_HITS_TOTAL"));
	}

	[Fact]
	public void GameOverOpensOnePanelAndCountsOneGame()
	{
		StartEndless();
		LetBallBowl();
		// The second GameOver comes after Back has left the panel; the panel stays shut and the
		// game is counted once.
		Do("call RevivePanel.ReviveCancelPressed", "call DotsManager.GameOver", "back", "call DotsManager.GameOver");
		Assert.False(Active("GameOverPanel"));
		Assert.Equal(1, Pref("GamePlayCounter"));
		Assert.Equal(1, MissionManager.instance.numOfGamesPlayed);
	}
}
