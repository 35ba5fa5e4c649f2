/*
 * Tests the bet-based modes: the virtual player and real-time matches over the Google Play Games
 * client. The client is reached by casting PlayGamesPlatform.Instance.RealTime to RealTimeClient.
 * ConnectTestPeer then joins a named peer, DeliverTestMessage feeds incoming bytes and
 * SentMessages records outgoing ones. Runs travel as two bytes, 'R' followed by the count. The
 * helpers stake cash from the mode screen, and StartPeerMatch goes on through random opponent
 * selection into play.
 */
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using Xunit;
using Shot = OpponentBat.ShotType;

public class GameplayMultiplayerTests : GameplayTest
{
	/// <summary>
	/// The cast throws if the platform's RealTime object is not a RealTimeClient.
	/// </summary>
	static RealTimeClient Client => (RealTimeClient)PlayGamesPlatform.Instance.RealTime;
	static MultiplayerManager Match => MultiplayerManager.instance;
	static GameOverPanelMultiplayer Result => Get<GameOverPanelMultiplayer>("GameOverPanelMultiplayer");

	void ToVirtualPlayerBet(int cash)
	{
		SetCash(cash);
		ToModeScreen();
		Do("call GameModeSelection.VirtualPlayerModeSelection");
	}

	// Online from the mode screen: the first press signs in, the next opens the bet screen; then a 2000 stake.
	void ToOpponentSelection()
	{
		SetCash(2000);
		ToModeScreen();
		Do("call GameModeSelection.MultiplayerModeSelection", "call GameModeSelection.MultiplayerModeSelection", "call MultiplayerManager.BetCashPressed 2000");
	}

	void StartPeerMatch(string peer)
	{
		ToOpponentSelection();
		Do("call OpponentSelection.RandomPlayerPressed");
		// The peer connects only after RandomPlayerPressed has opened a room, so it joins that
		// room before loading.
		Client.ConnectTestPeer(peer);
		PlayAfterLoading();
	}

	[Fact]
	public void VirtualPlayerBatsAlongAndTheResultPaysByTheScores()
	{
		ToVirtualPlayerBet(3000);
		Assert.True(Active("BetScreenPanel"));
		// The whole stake is taken at once: 3000 cash drops to 0.
		Do("call MultiplayerManager.BetCashPressed 3000");
		Assert.True(Active("LoadingPanel"));
		PlayAfterLoading();
		Assert.Equal(0, Cash);
		Assert.Equal("0", TextOf("VirtualPlayerRuns"));
		// Up to 8 deliveries, stopping as soon as the virtual player has scored.
		for (int i = 0; i < 8 && Match.opponentLevelScore == 0; i++)
		{
			HitPerfectly();
			FinishDelivery();
		}
		Assert.Equal(Match.opponentLevelScore.ToString(), TextOf("VirtualPlayerRuns"));
		Assert.NotEqual("0", TextOf("VirtualPlayerRuns"));
		// The game may already be over after an out in the loop; otherwise a missed ball ends it.
		if (!DotsManager.instance.isGameOver)
			LetBallBowl();
		Assert.True(Active("GameOverPanelMultiplayer"));
		int mine = ScoreManager.instance.levelRuns, theirs = Match.opponentLevelScore;
		Assert.Equal(mine + " Runs", Result.playerScore.text);
		Assert.Equal(theirs + " Runs", Result.opponentScore.text);
		Assert.True(Pref("TotalScore") > 0);
		Do("call GameOverPanelMultiplayer.ShowLoadningOnPlayAgain");
		Wait(2.2f);
		Assert.True(Active("BetScreenPanel"));
		Assert.False(Active("LoadingPanel") || Active("InGamePanel"));
		// Cash is restored for a second stake, and the virtual player's runs start again from "0".
		SetCash(3000);
		Do("call MultiplayerManager.BetCashPressed 3000");
		PlayAfterLoading();
		Assert.Equal(0, Cash);
		Assert.Equal("0", TextOf("VirtualPlayerRuns"));
	}

	[Fact]
	public void StakeNeedsEnoughCash()
	{
		// 2999 is one short of the 3000 stake, so the bet is refused and cash and screen stay as
		// they were.
		ToVirtualPlayerBet(2999);
		Do("call MultiplayerManager.BetCashPressed 3000");
		Assert.Equal("Not enough cash", GenericNotice);
		Assert.Equal(2999, Cash);
		Assert.True(Active("BetScreenPanel"));
		Assert.False(Active("LoadingPanel"));
		SetCash(3000);
		Do("call MultiplayerManager.BetCashPressed 3000");
		Assert.True(Active("LoadingPanel"));
	}

	[Fact]
	public void ResultRefundsADrawPaysTwiceForAWinAndNothingForALoss()
	{
		ToVirtualPlayerBet(5000);
		Do("call MultiplayerManager.BetCashPressed 5000", "wait 2.5");
		// Each case is our runs, their runs, the banner and the payout. A draw refunds the 5000
		// stake, a win pays 10000 and a loss pays 0. Cash is read after the stake, and every round
		// stakes again.
		foreach ((int mine, int theirs, string text, int paid) in new[] { (5, 5, "Match Draw", 5000), (6, 5, "You Won", 10000), (5, 6, "Opponent Won", 0) })
		{
			int cash = Cash;
			ScoreManager.instance.levelRuns = mine;
			Match.opponentLevelScore = theirs;
			Do("call DotsManager.GameOver");
			Assert.Equal(text, Result.winLoseText.text);
			Assert.Equal(cash + paid, Cash);
			Do("call GameOverPanelMultiplayer.ShowLoadningOnPlayAgain", "call MultiplayerManager.BetCashPressed 5000", "wait 2.5");
		}
	}

	[Fact]
	public void WaitingScreenRunsOutAfter15SecondsAndHandsOverToTheVirtualPlayer()
	{
		SetCash(2000);
		CloseDailyBonus();
		// On the main menu, the first multiplayer press only signs in and does not open the bet
		// screen.
		Do("call MainMenu.MultiplayerModeSelection");
		Assert.True(Social.localUser.authenticated);
		Assert.False(Active("BetScreenPanel"));
		Do("call MainMenu.MultiplayerModeSelection", "call MultiplayerManager.BetCashPressed 2000", "call OpponentSelection.RandomPlayerPressed");
		OpponentWaitingScreen waiting = Get<OpponentWaitingScreen>("OpponentWaitingScreen");
		Wait(0.1f);
		Assert.Contains("next 15 seconds", waiting.waitingForVPText.text);
		// The screen is still up at 14.5 s and gone by 15.5 s; the game then falls back to the
		// virtual player with a bowling opponent.
		Wait(14.4f);
		Assert.True(Active("OpponentWaitingScreen"));
		Wait(1f);
		Assert.False(Active("OpponentWaitingScreen"));
		PlayAfterLoading();
		Assert.False(Match.isRealTimeMultiplayerOn);
		Assert.True(Active("VirtualPlayerSide"));
		Assert.True(OpponentBallManager.instance.IsBowling());
	}

	[Fact]
	public void BackOnTheWaitingScreenLeavesTheRoom()
	{
		ToOpponentSelection();
		Do("call OpponentSelection.RandomPlayerPressed", "call OpponentWaitingScreen.BackButtonPressed");
		Assert.True(Active("OpponentSelectionPanel"));
		Assert.False(Active("OpponentWaitingScreen"));
		// A peer arriving after Back, even 16 s later, must not start a game, and the 2000 cash is
		// untouched.
		Client.ConnectTestPeer("Late");
		Wait(16f);
		Assert.False(Active("LoadingPanel") || Active("InGamePanel"));
		Do("call OpponentSelection.BackPressed");
		Assert.True(Active("BetScreenPanel"));
		Assert.Equal(2000, Cash);
	}

	[Theory]
	[InlineData("PlayWithGoogleFriendsPressed")]
	[InlineData("OnenInbox")]
	public void GoogleFriendsAndInboxOpenARoomThatAPlayerJoins(string button)
	{
		ToOpponentSelection();
		Do("call OpponentSelection." + button);
		Client.ConnectTestPeer("Friend");
		Assert.True(Active("LoadingPanel"));
		Assert.Equal("Friend has joined against you. All the best!!", Get<LoadingPanel>("LoadingPanel").opponentDetailsText.text);
		Assert.True(Match.isRealTimeMultiplayerOn);
	}

	[Fact]
	public void PeerMatchSendsOurRunsAddsTheirsAndNamesBothPlayers()
	{
		// The 2X charge is spent before the hit; each delivery sends exactly one message carrying
		// our run total as a byte.
		PlayerPrefs.SetInt("POWER_UP_2X_COUNT", 1);
		StartPeerMatch("Rival");
		Assert.False(GameManager.instance.tutorialObject1.activeSelf);
		int sent = Client.SentMessages.Count;
		Do("call InGamePanel.PowerUp2XMultiplierPressed");
		HitPerfectly();
		FinishDelivery();
		Assert.Equal(sent + 1, Client.SentMessages.Count);
		Assert.Equal(new[] { (byte)'R', (byte)ScoreManager.instance.levelRuns }, Client.SentMessages[sent]);
		Client.DeliverTestMessage(new[] { (byte)'R', (byte)4 });
		Assert.Equal("4", TextOf("VirtualPlayerRuns"));
		LetBallBowl();
		Assert.Equal("Player", Result.playerName.text);
		Assert.Equal("Rival", Result.opponentName.text);
		Assert.Equal("4 Runs", Result.opponentScore.text);
	}

	[Fact]
	public void OpponentMessagesOtherThanRunsAreIgnored()
	{
		StartPeerMatch("Rival");
		// An unknown tag and a message without a run byte leave the score at 0, and valid messages
		// add up: 3 + 2 gives 5.
		Client.DeliverTestMessage(new[] { (byte)'X', (byte)5 });
		Client.DeliverTestMessage(new[] { (byte)'R' });
		Assert.Equal(0, Match.opponentLevelScore);
		Client.DeliverTestMessage(new[] { (byte)'R', (byte)3 });
		Client.DeliverTestMessage(new[] { (byte)'R', (byte)2 });
		Assert.Equal(5, Match.opponentLevelScore);
		Assert.Equal("5", TextOf("VirtualPlayerRuns"));
	}

	[Fact]
	public void PausingAMultiplayerMatchLeavesTheRoom()
	{
		StartPeerMatch("Rival");
		// Pause, resume and the countdown; after that, runs still score but no message goes out.
		Do("call MainMenu.PauseMenuButtonPressed", "call MainMenu.ResumeOnPauseMenuPressed", "wait 4.1");
		int sent = Client.SentMessages.Count;
		HitPerfectly();
		FinishDelivery();
		Assert.True(ScoreManager.instance.levelRuns > 0);
		Assert.Equal(sent, Client.SentMessages.Count);
	}

	[Fact]
	public void OpponentShotsKeepTheirWedgeOrGetADirectionInsideIt()
	{
		OpponentBat bat = Get<OpponentBat>("Bat_VP");
		// Angle sets the shot, passes v through GetFinalResultVector and returns the result's
		// direction in degrees. A rightward vector keeps 0 for two shots, and other inputs are
		// checked 20 times against their ranges with half a degree of slack.
		float Angle(Shot shot, Vector3 v)
		{
			bat.currentShot = shot;
			Vector3 r = bat.GetFinalResultVector(v);
			return Mathf.Atan2(r.y, r.x) * Mathf.Rad2Deg;
		}
		Assert.Equal(0f, Angle(Shot.GROUNDED_SHOT, Vector3.right));
		Assert.Equal(0f, Angle(Shot.SHOT_2, Vector3.right));
		for (int i = 0; i < 20; i++)
		{
			Assert.InRange(Angle(Shot.GROUNDED_SHOT, Vector3.up), -0.5f, 19.5f);
			Assert.InRange(Angle(Shot.GROUNDED_SHOT, Vector3.down), -45.5f, -20.5f);
			Assert.InRange(Angle(Shot.SHOT_2, Vector3.up), 29.5f, 59.5f);
			Assert.InRange(Angle(Shot.SHOT_2, Vector3.down), -20.5f, 9.5f);
			Assert.InRange(Angle(Shot.SHOT_3, Vector3.right), 19.5f, 39.5f);
			Assert.InRange(Angle(Shot.SHOT_4, Vector3.up), 39.5f, 59.5f);
			Assert.InRange(Angle(Shot.SHOT_4, Vector3.down), -0.5f, 39.5f);
		}
		// With no shot the result is the zero vector.
		bat.currentShot = Shot.NONE;
		Assert.Equal(Vector3.zero, bat.GetFinalResultVector(Vector3.right));
	}
}
