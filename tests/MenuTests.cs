/*
 * Checks the main-menu flow of the game: the splash-to-menu start, the daily bonus streak,
 * settings, screen navigation, the back key, rating and the exit dialog. Each test drives the game
 * with Do commands that call a named handler, open a panel, wait or press back. It then checks the
 * rendered screen text, PlayerPrefs values and component state. Tests that call Launch again rely
 * on PlayerPrefs surviving the restart, which is how streaks, cash and settings are read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// Evaluated on every access, so a read after Launch goes through a new Find call instead of
	/// holding an earlier component.
	/// </summary>
	static DailyBonusManager Bonus => Find("DailyBonusPanel").GetComponent<DailyBonusManager>();

	[Fact]
	public void StartShowsSplashThenMenuWithDailyBonusMusicAndReminders()
	{
		EngineRuntime.Reset();
		// Starting by hand lets the first screen be checked before any game time passes, so the
		// splash must be up with no wait at all.
		Program.Start();
		Assert.Contains("[SplashScreen]", Show());
		// 5.5 seconds of game time must be enough for the splash to hand over to the menu, its
		// music and the bonus panel.
		Wait(5.5f);
		string screen = Show();
		Assert.Contains("[MainMenuPanel]", screen);
		Assert.Contains("[DailyBonusPanel]", screen);
		Assert.Contains("music: main menu", screen);
		Assert.Empty(errors);
	}

	[Fact]
	public void DailyBonusPaysTheDayOnceAndShowsTheNextThreeDays()
	{
		// The first claim adds the day-1 reward of 1000 to an empty balance and hides button A, so
		// nothing is left to claim that day.
		Do("call DailyBonusManager.GetItButtonPressed");
		Assert.Equal(1000, Cash);
		Assert.False(Bonus.getItButtonA.activeSelf);
		string screen = Show();
		// Rewards rise by 250 a day (1000, 1250, 1500, 1750), and each later slot's countdown sits
		// a further 24 hours out, so B, C and D read just under 24, 48 and 72 hours; only hours
		// and minutes are matched because the seconds keep ticking.
		foreach (string text in new[] { "1,000 cash added", "dayNumberB: Day 2", "rewardTextB: 1,250", "timerTextB: 23:59:",
			"dayNumberC: Day 3", "rewardTextC: 1,500", "timerTextC: 47:59:", "dayNumberD: Day 4", "rewardTextD: 1,750", "timerTextD: 71:59:" })
			Assert.Contains(text, screen);
		// Closing and reopening the screen on the same day must not bring the claim button back.
		Do("call DailyBonusManager.RemoveDailyBonusScreen", "call MainMenu.ShowDailyBonusScreen");
		Assert.False(Bonus.getItButtonA.activeSelf);
		// A restart on the same day does not show the bonus panel at all.
		Launch();
		Assert.DoesNotContain("[DailyBonusPanel]", Show());
		// Past day 8 the limit is over: ten days on, the screen stays shut.
		PlayerPrefs.SetInt("LAST_BONUS_REWARDED_DAY_NUMBER", 10);
		PlayerPrefs.SetInt("DAY_NUM", 10);
		PlayerPrefs.SetInt("IS_DAILY_BONUS_LIMIT_OVER", 1);
		// Ten days and an hour is far past a one-day gap, which without the limit flag would
		// restart the streak at Day 1 and show the panel, as the next test shows.
		PlayerPrefs.SetString("LaunchDateAndTime", DateTime.Now.AddDays(-10).AddHours(-1).ToString());
		Launch();
		Assert.DoesNotContain("[DailyBonusPanel]", Show());
		Assert.Empty(errors);
	}

	/// <summary>
	/// One day back continues the streak to Day 2 (1250); three days back breaks it and restarts at
	/// Day 1 (1000). Either way the claim button is live again, so cash ends at 1000 plus that
	/// reward, e.g. 1000 + 1250 = 2250.
	/// </summary>
	[Theory]
	[InlineData(-1, "Day 2", 1250)]
	[InlineData(-3, "Day 1", 1000)]
	public void DailyBonusStreakMovesOnAfterADayAndRestartsAfterAGap(int days, string day, int reward)
	{
		Do("call DailyBonusManager.GetItButtonPressed");
		// Moving the stored launch time back stands in for days passing without touching the
		// clock.
		PlayerPrefs.SetString("LaunchDateAndTime", DateTime.Now.AddDays(days).ToString());
		Launch();
		string screen = Show();
		Assert.Contains("dayNumberA: " + day, screen);
		Assert.Contains("timerTextB: 23:59:", screen);
		Assert.True(Bonus.getItButtonA.activeSelf);
		Do("call DailyBonusManager.GetItButtonPressed");
		Assert.Equal(1000 + reward, Cash);
	}

	[Fact]
	public void SettingsStopAndStartTheMusicAndOpenThePrivacyPolicy()
	{
		CloseDailyBonus();
		// One toggle stops the music and shows the cross; the second toggle at 73 restores the
		// main-menu music, so it flips state rather than only muting.
		Do("call MainMenu.SettingsButtonPressed", "call SettingsManager.MusicButtonToggled");
		Assert.Contains("music: off", Show());
		Assert.True(SettingsManager.instance.musicCross.enabled);
		Do("call SettingsManager.MusicButtonToggled", "call SettingsManager.ShowPrivacyPolicy");
		string screen = Show();
		Assert.Contains("music: main menu", screen);
		Assert.Contains("opened URL: https://games-studio.example/privacypolicy", screen);
	}

	[Fact]
	public void SoundToggleSilencesButtonClicksUntilTurnedBackOn()
	{
		AudioSource click = SoundManager.instance.buttonClickSFX;
		Do("call MainMenu.SettingsButtonPressed", "wait 1");
		// Opening settings plays exactly one click, the baseline for the counts below.
		int played = click.playCount;
		Assert.Equal(1, played);
		// With SFX switched off, the rate-us press adds no click.
		Do("call SettingsManager.SFXButtonToggled", "wait 1", "call MainMenu.RateUsButtonPressed", "wait 1");
		Assert.Equal(played, click.playCount);
		// Turning SFX back on and pressing rate-us adds two clicks, one for the toggle and one for
		// the button, while the toggle that switched it off added none.
		Do("call SettingsManager.SFXButtonToggled", "wait 1", "call MainMenu.RateUsButtonPressed");
		Assert.Equal(played + 2, click.playCount);
	}

	[Fact]
	public void MainMenuLeadsToEachOf16TeamsThenGameModesAndBack()
	{
		CloseDailyBonus();
		Do("call MainMenu.PlayButtonPressed");
		var chosen = new HashSet<TeamSelectionManager.TEAM>();
		// Team buttons are found by reflection on methods named TeamSelected_, so each such method
		// is exercised; each must open game modes and set a different currentTeam, 16 distinct in
		// all.
		foreach (var button in typeof(TeamSelectionManager).GetMethods().Where(m => m.Name.StartsWith("TeamSelected_")))
		{
			Do("call TeamSelectionManager." + button.Name);
			Assert.True(IsActive("GameModePanel") && !IsActive("TeamSelectionPanel"), button.Name);
			chosen.Add(TeamSelectionManager.instance.currentTeam);
			Do("call GameModeSelection.GameModeBackPressed");
		}
		Assert.Equal(16, chosen.Count);
		Do("call TeamSelectionManager.BackPressed");
		Assert.True(IsActive("MainMenuPanel") && !IsActive("TeamSelectionPanel"));
	}

	[Fact]
	public void BackKeyClosesTheTopmostScreenFirst()
	{
		// Back closes only the topmost layer: each press is checked to remove exactly one screen,
		// and only with nothing above the main menu does back open the exit dialog, which one more
		// back closes.
		Do("call DailyBonusManager.GetItButtonPressed", "back");
		Assert.False(IsActive("DailyBonusPanel") || IsActive("ExitMenuPanel"));
		// GetCashPanel is opened over game modes so back is checked against a panel stacked on a
		// panel.
		Do("call MainMenu.PlayButtonPressed", "call TeamSelectionManager.TeamSelected_India", "open GetCashPanel", "back");
		Assert.True(IsActive("GameModePanel") && !IsActive("GetCashPanel"));
		Do("back");
		Assert.True(IsActive("TeamSelectionPanel") && !IsActive("GameModePanel"));
		Do("back");
		Assert.True(IsActive("MainMenuPanel") && !IsActive("TeamSelectionPanel"));
		Do("call MainMenu.RateUsButtonPressed", "back");
		Assert.False(IsActive("RateUsPopUpPanel") || IsActive("ExitMenuPanel"));
		Do("back");
		Assert.True(IsActive("ExitMenuPanel"));
		Do("back");
		Assert.False(IsActive("ExitMenuPanel"));
	}

	[Fact]
	public void RateNowOpensTheStoreAndIsRememberedButLaterIsNot()
	{
		CloseDailyBonus();
		// Later closes the popup without storing RatingDone or opening anything, so the user can
		// be asked again; Now opens the store page and stores RatingDone as 1.
		Do("call MainMenu.RateUsButtonPressed", "call RateUsPopUpPanel.RateUsLaterPressed");
		Assert.False(IsActive("RateUsPopUpPanel"));
		Assert.False(PlayerPrefs.HasKey("RatingDone"));
		Assert.DoesNotContain("opened URL", Show());
		Do("call MainMenu.RateUsButtonPressed", "call RateUsPopUpPanel.RateUsNowPressed");
		Assert.False(IsActive("RateUsPopUpPanel"));
		Assert.Contains("opened URL: market://details?id=com.zenlato.CricketChallenge", Show());
		Assert.Equal(1, PlayerPrefs.GetInt("RatingDone"));
	}

	[Fact]
	public void ExitDialogCancelsRatesOrQuitsAfterTheQuitScreen()
	{
		CloseDailyBonus();
		// Back reopens the exit dialog before each choice, since every choice closes it.
		Do("back", "call MainMenu.ExitPopUpNoPressed");
		Assert.False(IsActive("ExitMenuPanel"));
		Do("back", "call MainMenu.ExitPopUpRatePressed");
		Assert.False(IsActive("ExitMenuPanel"));
		Assert.Contains("opened URL: market://details?id=com.zenlato.CricketChallenge", Show());
		Assert.Equal(1, PlayerPrefs.GetInt("RatingDone"));
		// Yes shows the quit screen first, and the quit request only arrives after 2 more seconds,
		// which the check between the two confirms.
		Do("back", "call MainMenu.ExitPopUpYesPressed");
		Assert.Contains("[QuitScreen]", Show());
		Assert.False(EngineRuntime.QuitRequested);
		Wait(2);
		Assert.True(EngineRuntime.QuitRequested);
	}

	[Fact]
	public void CashAndSettingsSurviveARestart()
	{
		// Cash from the bonus and both sound settings switched off must all come back from storage
		// after the restart.
		Do("call DailyBonusManager.GetItButtonPressed", "call MainMenu.SettingsButtonPressed",
			"call SettingsManager.MusicButtonToggled", "call SettingsManager.SFXButtonToggled");
		Launch();
		Assert.Contains("cash=1000", Show());
		Assert.Contains("music: off", Show());
		Do("call MainMenu.SettingsButtonPressed");
		Assert.True(SettingsManager.instance.musicCross.enabled && SettingsManager.instance.sfxCross.enabled);
	}
}
