/*
 * Tests the remote-settings path: the game fetches an XML document of links, stores each value in
 * PlayerPrefs, downloads an icon and an ad image, and uses them for the promoted game, its own ad
 * view and the share link. A local HttpListener serves that XML and two generated PNGs, and the
 * STUB_URL_MAP variable sends requests for the CDN host to it. Other tests run with no server,
 * with ads that never fill or offline, and check the fallbacks: built-in store links, a hidden own
 * ad and hidden buttons. Dispose closes the listener, which also ends the serving thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class RemoteSettingsTests : GameTest, IDisposable
{
	/// <summary>
	/// Each element name is the PlayerPrefs key its value is expected under, as the first test
	/// checks key by key.
	/// </summary>
	const string Xml = "<Data><MyAdImageLink>https://cdn.example/ad.png</MyAdImageLink><MyAdNavigateLink>https://ads.example/go</MyAdNavigateLink>"
		+ "<LinkOfGameToPromote>https://play.example/promoted</LinkOfGameToPromote><IconOfGameToPromote>https://cdn.example/icon.png</IconOfGameToPromote>"
		+ "<FB_STORY_CLICK_LINK>https://fb.example/story</FB_STORY_CLICK_LINK></Data>";
	/// <summary>
	/// Built-in promotion link the game uses when no remote link was stored.
	/// </summary>
	const string StoreLink = "opened URL: https://play.google.com/store/apps/details?id=air.SpeedCarRacing";
	/// <summary>
	/// Null until LaunchWithServer runs, hence the null check in Dispose.
	/// </summary>
	HttpListener server;

	// Serves the settings and their two images on a free local port, maps the CDN there and starts the program again.
	void LaunchWithServer()
	{
		// Binding port 0 lets the system pick a free port, which is read back and released so
		// HttpListener can take it.
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		server = new HttpListener();
		server.Prefixes.Add($"http://127.0.0.1:{port}/");
		server.Start();
		// A background thread, so a GetContext call still blocked cannot keep the test process
		// alive.
		new Thread(Serve) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("STUB_URL_MAP", "https://cdn.example=http://127.0.0.1:" + port);
		Launch();
		// The ad image can only download after the XML was fetched and its link read, so this one
		// wait covers the whole chain.
		Assert.True(RunUntil(() => GeneralManager.instance.myAdDownloadedImage != null));
	}

	void Serve()
	{
		try
		{
			while (true)
			{
				// GetContext blocks for the next request; once Dispose closes the listener it
				// throws, and the empty catch turns that into the end of the loop.
				HttpListenerContext c = server.GetContext();
				string path = c.Request.Url.AbsolutePath;
				// Only three paths answer 200: the settings XML, a 1024 by 1024 icon and a 720 by
				// 1280 ad image; any other path gets a 404 with no body.
				byte[] body = path == "/xmls/CricketChallenge_Android.xml" ? Encoding.UTF8.GetBytes(Xml)
					: path == "/icon.png" ? Png(1024, 1024) : path == "/ad.png" ? Png(720, 1280) : null;
				c.Response.StatusCode = body == null ? 404 : 200;
				if (body != null)
					c.Response.OutputStream.Write(body);
				c.Response.Close();
			}
		}
		catch (Exception) { }
	}

	// A PNG signature, IHDR (width, height, 8-bit RGBA) and IEND.
	static byte[] Png(int width, int height)
	{
		// Width and height are 32-bit big-endian with the top two bytes left zero, so only sizes
		// up to 65535 fit.
		byte[] ihdr = { 73, 72, 68, 82, 0, 0, (byte)(width >> 8), (byte)width, 0, 0, (byte)(height >> 8), (byte)height, 8, 6, 0, 0, 0 };
		// CRC-32 as PNG defines it, over the chunk type and data: start at all ones, fold in each
		// byte and shift eight times, xoring the reflected polynomial when the low bit was set (0u
		// - 1 is an all-ones mask, 0u - 0 is zero), then complement.
		uint crc = ~ihdr.Aggregate(0xFFFFFFFFu, (c, b) => Enumerable.Range(0, 8).Aggregate(c ^ b, (x, _) => (x >> 1) ^ (0xEDB88320u & (0u - (x & 1)))));
		byte[] head = { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13 };
		// The checksum is written most significant byte first, as PNG stores every integer.
		byte[] tail = { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc, 0, 0, 0, 0, 73, 69, 78, 68, 0xAE, 0x42, 0x60, 0x82 };
		return head.Concat(ihdr).Concat(tail).ToArray();
	}

	// Runs frames until the condition holds; the downloads are real HTTP, so this waits in real time too (10 s at most).
	bool RunUntil(Func<bool> done)
	{
		// Each pass steps 0.1 s of game time and sleeps 5 ms so the download and the serving
		// thread can progress; done() is checked once more at the end so the result reflects the
		// final state even after the 10 s limit.
		for (var clock = Stopwatch.StartNew(); !done() && clock.Elapsed.TotalSeconds < 10; Thread.Sleep(5))
			Wait(0.1f);
		return done();
	}

	/// <summary>
	/// Because the class lists IDisposable itself, the interface maps to this method even though it
	/// hides the base one; the listener stops before the base cleanup runs.
	/// </summary>
	public new void Dispose()
	{
		server?.Close();
		base.Dispose();
	}

	[Fact]
	public void RemoteSettingsPromoteAGameWithItsIconAndSetTheStoryLink()
	{
		LaunchWithServer();
		Assert.Equal("https://play.example/promoted", PlayerPrefs.GetString("LinkOfGameToPromote"));
		Assert.Equal("https://cdn.example/icon.png", PlayerPrefs.GetString("IconOfGameToPromote"));
		Assert.Equal("https://cdn.example/ad.png", PlayerPrefs.GetString("MyAdImageLink"));
		Assert.Equal("https://ads.example/go", PlayerPrefs.GetString("MyAdNavigateLink"));
		Assert.Equal("https://fb.example/story", PlayerPrefs.GetString("FB_STORY_CLICK_LINK"));
		// A width of 1024 shows the icon was decoded from the served PNG, not just fetched.
		Assert.Equal(1024, GeneralManager.instance.textureForIcon.width);
		// ShowMyGame opens the promoted link, and the trip to team selection and back lets the
		// in-play ad be checked to use the very downloaded icon texture, not a copy.
		Do("call DailyBonusManager.RemoveDailyBonusScreen", "call MainMenu.ShowMyGame", "call MainMenu.PlayButtonPressed", "back");
		Assert.Contains("opened URL: https://play.example/promoted", Show());
		Assert.Same(GeneralManager.instance.textureForIcon, Find("MainMenuPanel").GetComponent<MainMenuPanel>().inPlayAd.sprite.texture);
		Do("open PauseMenuPanel", "call PauseMenuPanelInit.MyGameOnPauseMenu");
		Assert.Contains("opened URL: https://play.example/promoted", Show());
		// The pause-menu share carries the remote story link, read from printed output.
		Assert.Contains("link https://fb.example/story", Printed(() => Do("call PauseMenuPanelInit.ShareOnFacebook")));
		Assert.Empty(errors);
	}

	[Fact]
	public void WithTheServerDownTheErrorIsLoggedAndNoOwnAdOrLinkReplacesTheBuiltIns()
	{
		var logs = new List<string>();
		Application.LogCallback log = (message, stack, type) => logs.Add(message);
		// The listener is attached before Launch so the fetch error is caught, and detached right
		// after the wait so later logs do not land in this list.
		Application.logMessageReceived += log;
		// No server is started here, so the settings fetch fails; ads never fill, so the
		// ShowInterstitial call at the end can only reach the own ad, which must stay hidden
		// without a downloaded image.
		Environment.SetEnvironmentVariable("STUB_ADS_NO_FILL", "1");
		Launch();
		bool logged = RunUntil(() => logs.Any(m => m.StartsWith("ERROR: ")));
		Application.logMessageReceived -= log;
		Assert.True(logged);
		Assert.False(PlayerPrefs.HasKey("LinkOfGameToPromote") || PlayerPrefs.HasKey("FB_STORY_CLICK_LINK"));
		Assert.Null(GeneralManager.instance.textureForIcon);
		Do("call MainMenu.ShowMyGame");
		Assert.Contains(StoreLink, Show());
		Do("open PauseMenuPanel", "call PauseMenuPanelInit.MyGameOnPauseMenu");
		Assert.Contains(StoreLink, Show());
		GeneralManager.instance.ShowInterstitial(true);
		Assert.False(MainMenu.instance.myAdViewImage.enabled);
	}

	[Fact]
	public void OwnAdShowsWithoutAnInterstitialOpensItsLinkAndBackClosesIt()
	{
		// With no interstitial fill, ShowInterstitial(true) falls back to the own ad view:
		// pressing it opens its link and closes it, and back closes it a second time without
		// opening the exit dialog, while the interstitial count never moves.
		Environment.SetEnvironmentVariable("STUB_ADS_NO_FILL", "1");
		LaunchWithServer();
		CloseDailyBonus();
		int shown = InterstitialAd.ShownCount;
		GeneralManager.instance.ShowInterstitial(true);
		Assert.Contains("[MyAdView]", Show());
		Do("call MyCustomAdManager.MyAdPressed");
		string screen = Show();
		Assert.Contains("opened URL: https://ads.example/go", screen);
		Assert.DoesNotContain("[MyAdView]", screen);
		GeneralManager.instance.ShowInterstitial(true);
		Do("back");
		Assert.False(MainMenu.instance.myAdViewImage.enabled);
		Assert.False(IsActive("ExitMenuPanel"));
		Assert.Equal(shown, InterstitialAd.ShownCount);
	}

	[Fact]
	public void BannerShowsOffTheMainMenuIsHiddenAfterLoadingAndNeverOnceAdsAreRemoved()
	{
		// The banner is off on the main menu and on from team selection, goes off once loading
		// gives way to InGamePanel, stays off back on the menu, and after SetIsAdsRemoved(true)
		// Play no longer brings it back.
		CloseDailyBonus();
		Assert.False(BannerView.AnyBannerShowing);
		Do("call MainMenu.PlayButtonPressed");
		Assert.True(BannerView.AnyBannerShowing);
		Do("call TeamSelectionManager.TeamSelected_India", "call GameModeSelection.EndlessBattingModeSelection", "wait 1");
		Assert.True(IsActive("LoadingPanel"));
		Do("wait 1.5");
		Assert.True(IsActive("InGamePanel"));
		Assert.False(BannerView.AnyBannerShowing);
		Do("call MainMenu.PauseMenuButtonPressed", "call MainMenu.MainmenuOnPauseMenuPressed");
		Assert.False(BannerView.AnyBannerShowing);
		GeneralManager.instance.SetIsAdsRemoved(true);
		Do("call MainMenu.PlayButtonPressed");
		Assert.False(BannerView.AnyBannerShowing);
	}

	[Fact]
	public void OfflineRateSaysNoInternetAndThePauseMenuHidesItsLinks()
	{
		Environment.SetEnvironmentVariable("STUB_OFFLINE", "1");
		Launch();
		// Offline, the exit dialog's rate choice only shows a No Internet notice and stores no
		// RatingDone, and the pause menu hides both link buttons.
		Do("call DailyBonusManager.RemoveDailyBonusScreen", "back", "call MainMenu.ExitPopUpRatePressed");
		string screen = Show();
		Assert.Contains("genericNotificationtext: No Internet", screen);
		Assert.DoesNotContain("opened URL", screen);
		Assert.False(PlayerPrefs.HasKey("RatingDone"));
		var pause = Find("PauseMenuPanel").GetComponent<PauseMenuPanelInit>();
		Do("open PauseMenuPanel");
		Assert.False(pause.myGameButton.activeSelf || pause.moreGamesButton.activeSelf);
	}
}
