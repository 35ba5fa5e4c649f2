/*
 * Tests the game's platform services through their stubs: rewarded videos and their reload timer,
 * interstitial pacing, leaderboard and achievement sign-in, Facebook share text, the cash shop and
 * scheduled reminders. Each test reads the outcome from cash, the notification text on screen,
 * printed output or static counters on the stub types.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests : GameTest
{
	[Fact]
	public void WatchVideoOnMainMenuCredits500OncePerVideoAndAdsAreCachedEveryTenSeconds()
	{
		// Nothing is cached at start; by 5 s a video is loaded, showing it pays 500 and uses it
		// up, a second press pays nothing, and 10 s later the cache is full again.
		Assert.False(AdMob.instance.IsRewardedVideoLoaded());
		Do("wait 5");
		Assert.True(AdMob.instance.IsRewardedVideoLoaded());
		Do("call MainMenuPanel.ShowVideoAd");
		Assert.Equal(500, Cash);
		Assert.Contains("genericNotificationtext: 500 cash credited", Show());
		Assert.False(AdMob.instance.IsRewardedVideoLoaded());
		Do("call MainMenuPanel.ShowVideoAd");
		Assert.Equal(500, Cash);
		Wait(10);
		Assert.True(AdMob.instance.IsRewardedVideoLoaded());
		// The splash scene loaded again keeps one ad object, so a video still pays once.
		EngineRuntime.LoadScene("SplashScene");
		Do("wait 16", "call MainMenuPanel.ShowVideoAd");
		// 1000 is the earlier 500 plus exactly one more payment after the scene reload.
		Assert.Equal(1000, Cash);
	}

	[Fact]
	public void WatchVideoWithNoFillSaysNoVideo()
	{
		Environment.SetEnvironmentVariable("STUB_ADS_NO_FILL", "1");
		Launch();
		// With no fill, six seconds pass with nothing loaded, so the press reports no video and
		// cash stays 0.
		Do("wait 6", "call MainMenuPanel.ShowVideoAd");
		Assert.Contains("genericNotificationtext: No video available", Show());
		Assert.Equal(0, Cash);
	}

	[Fact]
	public void InterstitialShowsAtMostOnceIn30SecondsAndKeepsTheScreen()
	{
		// ShownCount is static, so counts are compared with a baseline taken here rather than with
		// zero.
		int shown = InterstitialAd.ShownCount;
		Do("call DailyBonusManager.RemoveDailyBonusScreen", "call MainMenu.PlayButtonPressed");
		// Right after the start nothing shows; after 25 s the first call shows one and the
		// immediate second call is held back by the 30 s gap; 31 s later a third is allowed, and
		// the team screen is still up afterwards.
		GeneralManager.instance.ShowInterstitial();
		Assert.Equal(shown, InterstitialAd.ShownCount);
		Wait(25);
		GeneralManager.instance.ShowInterstitial();
		GeneralManager.instance.ShowInterstitial();
		Assert.Equal(shown + 1, InterstitialAd.ShownCount);
		Wait(31);
		GeneralManager.instance.ShowInterstitial();
		Assert.Equal(shown + 2, InterstitialAd.ShownCount);
		Wait(1);
		Assert.True(IsActive("TeamSelectionPanel"));
	}

	[Fact]
	public void NoInterstitialOnceAdsAreRemoved()
	{
		GeneralManager.instance.SetIsAdsRemoved(true);
		// Waiting past the 25 s that allowed an interstitial above means the unchanged count comes
		// from the removal flag alone.
		Wait(26);
		int shown = InterstitialAd.ShownCount;
		GeneralManager.instance.ShowInterstitial(true);
		Assert.Equal(shown, InterstitialAd.ShownCount);
	}

	[Fact]
	public void LeaderboardsSignInFirstThenListTheReportedScores()
	{
		// The first press only signs in and lists nothing; the second lists the scores
		// PostUpdatedScore reported from TotalRuns and TotalSixes.
		Assert.DoesNotContain("[Leaderboards]", Printed(() => Do("call MainMenu.LeaserboardsButtonPressed")));
		Assert.True(Social.localUser.authenticated);
		PlayerPrefs.SetInt("TotalRuns", 987654);
		PlayerPrefs.SetInt("TotalSixes", 97531);
		GeneralManager.instance.PostUpdatedScore();
		string boards = Printed(() => Do("call MainMenu.LeaserboardsButtonPressed"));
		Assert.Contains("YOUR_LEADERBOARD_TOTAL_RUNS_ID: Player 987654", boards);
		Assert.Contains("YOUR_LEADERBOARD_TOTAL_SIXES_ID: Player 97531", boards);
	}

	[Fact]
	public void AchievementsSignInFirstThenListTheUnlockedOnes()
	{
		Assert.DoesNotContain("[Achievements]", Printed(() => Do("call MainMenu.AchievementsButtonPressed")));
		// 120 level runs unlock the century achievement at 100%, and the fifty one is expected to
		// be absent.
		ScoreManager.instance.levelRuns = 120;
		GeneralManager.instance.UpdateAchievements();
		string shown = Printed(() => Do("call MainMenu.AchievementsButtonPressed"));
		Assert.Contains("[Achievements]", shown);
		Assert.Contains("YOUR_ACHIEVEMENT_FIRST_CENTURY_ID: 100%", shown);
		Assert.DoesNotContain("FIRST_FIFTY", shown);
	}

	[Fact]
	public void FacebookShareAndInviteShowTheMessageAndStoreLink()
	{
		// GetCashPanel's share and invite carry fixed messages and the store link, while the pause
		// menu's share quotes TotalRuns, here 321.
		string printed = Printed(() => Do("open GetCashPanel", "call GetCashPanel.ShareOnFacebook", "call GetCashPanel.InvitePeople"));
		Assert.Contains("[Facebook] share: \"This is my invite.", printed);
		Assert.Contains("link https://play.google.com/store/apps/details?id=com.zenlato.CricketChallenge", printed);
		Assert.Contains("[Facebook] app request: \"Come join and play with me.\"", printed);
		PlayerPrefs.SetInt("TotalRuns", 321);
		printed = Printed(() => Do("open PauseMenuPanel", "call PauseMenuPanelInit.ShareOnFacebook"));
		Assert.Contains("share: \"My total runs are 321. Beat my score.\"", printed);
	}

	[Fact]
	public void ShopListsSixPacksAnswersPressesUnpaidAndPaysForAVideo()
	{
		// The 5 s wait lets store products load; each of the six packs is titled with its product
		// id, pressing them completes no purchase, so cash stays 0 until watch-and-earn pays 500.
		Do("wait 5", "open RevivePanel", "call RevivePanel.OnStoreButtonPressed");
		string screen = Show();
		foreach (string pack in new[] { "20000", "30000", "40000", "50000", "75000", "100000" })
		{
			Assert.Contains($"CashPack{pack}TitleText: com.cricketchallenge.cash{pack}", screen);
			Do($"call GetCashPanel.CashPack{pack}_Pressed");
		}
		Assert.Equal(0, Cash);
		Do("call GetCashPanel.WatchAndEarnPressed");
		Assert.Equal(500, Cash);
	}

	[Fact]
	public void TestPurchaseCreditsTheCashInItsDescription()
	{
		// The credited amount comes from the description "20000", not the formatted title "20,000
		// Cash".
		StoreController.Current.CompleteTestPurchase(StoreManager.IAP_ProductId1, new ProductMetadata("$0.99", "20,000 Cash", "20000", "USD", 0.99m));
		Assert.Equal(20000, Cash);
		Assert.Contains("20000 cash credited", Show());
	}

	[Fact]
	public void RestartKeeps41RemindersFromMinutesTo39DaysAhead()
	{
		Launch();
		// After a restart there are 41 reminders with 7 distinct messages; sorted by time, the
		// first is due in about 3 to 19 minutes, the second in about 2 hours, the third about a
		// day out and the last about 39 days out, each day mark allowed some 20 minutes either
		// way.
		var due = NotificationManager.Scheduled.Select(n => n.Due - DateTime.Now).OrderBy(d => d).ToList();
		Assert.Equal(41, due.Count);
		Assert.Equal(7, NotificationManager.Scheduled.Select(n => n.Message).Distinct().Count());
		Assert.InRange(due[0].TotalMinutes, 2.9, 19.1);
		Assert.InRange(due[1].TotalMinutes, 119.9, 120);
		Assert.InRange(due[2].TotalMinutes, 1440 - 21, 1440 + 20);
		Assert.InRange(due[40].TotalMinutes, 39 * 1440 - 21, 39 * 1440 + 20);
	}
}
