using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void StartShowsSplashThenMenuWithDailyBonusMusicAndReminders()
	{
		EngineRuntime.Reset();
		Program.Start();
		Assert.Contains("[SplashScreen]", Show());
		Wait(5.5f);
		string screen = Show();
		Assert.Contains("[MainMenuPanel]", screen);
		Assert.Contains("[DailyBonusPanel]", screen);
		Assert.Contains("music: main menu", screen);
		Assert.Equal(41, NotificationManager.Scheduled.Count);
		Assert.Empty(errors);
	}
}
