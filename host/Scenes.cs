// Start program: builds the game's two scenes as the scene files would (objects, components, cross references).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The parent that Panel uses; each builder sets it before its first Panel call.
	/// </summary>
	static Transform canvas;

	public static void Register()
	{
		// Program.Start loads SplashScene by this name, so these names are the ones EngineRuntime
		// looks up.
		EngineRuntime.RegisterScene("SplashScene", BuildSplash);
		EngineRuntime.RegisterScene("MainScene", BuildMain);
	}

	static void BuildSplash()
	{
		// These managers are built only in the splash scene; BuildMain adds none of them.
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
		// No launch ad is shown here, so the scene leaves no ad placement pending.
		new GameObject("GeneralManager").AddComponent<GeneralManager>().adPlacement = GeneralManager.AD_PLACEMENT.NONE;
		new GameObject("AdMob").AddComponent<AdMob>();
		new GameObject("AudienceNetworkInterstitialAd").AddComponent<AudienceNetworkInterstitialAd>();
		new GameObject("MissionManager").AddComponent<MissionManager>();
		// Set before Panel runs below, since Panel parents to it.
		canvas = Canvas("SplashCanvas");
		Panel("SplashScreen", true).AddComponent<SplashScreen>();
		// Runs last, after every object and link is set, and fills only the fields that are still
		// null.
		FillPlaceholders();
	}

	static void BuildMain()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		Camera cam = cameraObject.AddComponent<Camera>();

		// All managers share one object, so PlayerWorld and OpponentWorld reach each one through
		// GetComponent on it.
		GameObject managers = new GameObject("Managers");
		GameManager gm = managers.AddComponent<GameManager>();
		SoundManager sound = managers.AddComponent<SoundManager>();
		ScoreManager score = managers.AddComponent<ScoreManager>();
		managers.AddComponent<BallManager>();
		managers.AddComponent<BatsManManager>();
		DotsManager dots = managers.AddComponent<DotsManager>();
		managers.AddComponent<ScoreBoardManager>();
		managers.AddComponent<RingManager>();
		managers.AddComponent<InputManager>();
		managers.AddComponent<ChallengeManager>();
		MultiplayerManager mp = managers.AddComponent<MultiplayerManager>();
		managers.AddComponent<OpponentBallManager>();
		managers.AddComponent<BannerAdManager>();
		managers.AddComponent<MyCustomAdManager>();
		managers.AddComponent<StoreManager>();
		managers.AddComponent<ParticlesManager>();
		GameObject reporter = new GameObject("Reporter");
		reporter.AddComponent<Reporter>();
		reporter.AddComponent<ReporterGUI>();

		// The canvas is Screen.width by Screen.height pixels and is scaled by PX, so panels sized
		// in pixels fit it; a screen 1080 pixels high makes it 10 units tall.
		canvas = Canvas("Canvas");
		// Show finds this canvas by the MainMenu on its root.
		MainMenu menu = canvas.gameObject.AddComponent<MainMenu>();
		gm.cam = cam;
		gm.canvasRectTransform = (RectTransform)canvas;

		// Only MainMenuPanel, TeamSelectionPanel and MyAdView start active; every other panel
		// starts hidden.
		menu.mainMenuPanel = Panel("MainMenuPanel", true);
		MainMenuPanel mainMenuPanel = menu.mainMenuPanel.AddComponent<MainMenuPanel>();
		menu.teamSelectionPanel = Panel("TeamSelectionPanel", true);
		TeamSelectionManager teams = menu.teamSelectionPanel.AddComponent<TeamSelectionManager>();
		menu.gameModePanel = Panel("GameModePanel", false);
		GameModeSelection modes = menu.gameModePanel.AddComponent<GameModeSelection>();
		menu.missionScreenPanel = Panel("MissionScreenPanel", false);
		MissionScreenPanel missionScreen = menu.missionScreenPanel.AddComponent<MissionScreenPanel>();
		menu.challengeScreenPanel = Panel("ChallengeScreenPanel", false);
		ChallengeScreenPanel challengeScreen = menu.challengeScreenPanel.AddComponent<ChallengeScreenPanel>();
		// MainMenu names the one bet screen twice (betCashPanel for the back key).
		menu.betScreenPanel = menu.betCashPanel = Panel("BetScreenPanel", false);
		// MainMenu does not keep this panel; the selection and waiting screens are linked to each
		// other and to MultiplayerManager below.
		GameObject opponentSelection = Panel("OpponentSelectionPanel", false);
		OpponentSelection selection = opponentSelection.AddComponent<OpponentSelection>();
		GameObject waitingScreen = Panel("OpponentWaitingScreen", false);
		OpponentWaitingScreen waiting = waitingScreen.AddComponent<OpponentWaitingScreen>();
		menu.loadingPanel = Panel("LoadingPanel", false);
		menu.loadingPanel.AddComponent<LoadingPanel>();
		menu.tutorialPanel = Panel("TutorialPanel", false);

		// OpponentWorld looks this panel up by the name InGamePanel, so the name must stay.
		menu.gamePanel = Panel("InGamePanel", false);
		InGamePanel inGame = menu.gamePanel.AddComponent<InGamePanel>();
		menu.pauseMenuPanel = Panel("PauseMenuPanel", false);
		PauseMenuPanelInit pause = menu.pauseMenuPanel.AddComponent<PauseMenuPanelInit>();
		// InGame shares the game panel with InGamePanel and gets the pause panel.
		menu.gamePanel.AddComponent<InGame>().pauseMenulPanel = menu.pauseMenuPanel;
		menu.revivePanel = Panel("RevivePanel", false);
		RevivePanel revive = menu.revivePanel.AddComponent<RevivePanel>();
		menu.getOneFreeWicketPanel = Panel("GetOneFreeWicketPanel", false);
		GetOneFreeWicketPanel freeWicket = menu.getOneFreeWicketPanel.AddComponent<GetOneFreeWicketPanel>();
		menu.unlockProModePanel = Panel("UnlockProModePanel", false);
		UnlockProModePanel unlock = menu.unlockProModePanel.AddComponent<UnlockProModePanel>();
		menu.getCashPanel = Panel("GetCashPanel", false);
		menu.getCashPanel.AddComponent<GetCashPanel>();
		menu.gameOverPanel = Panel("GameOverPanel", false);
		GameOverPanel gameOver = menu.gameOverPanel.AddComponent<GameOverPanel>();
		menu.gameOverPanelMissions = Panel("GameOverPanelMissions", false);
		MissionResultPanel missionResult = menu.gameOverPanelMissions.AddComponent<MissionResultPanel>();
		menu.gameOverPanelChallenges = Panel("GameOverPanelChallenges", false);
		ChallengesResultPanel challengeResult = menu.gameOverPanelChallenges.AddComponent<ChallengesResultPanel>();
		menu.gameOverPanelMultiplayer = Panel("GameOverPanelMultiplayer", false);
		GameOverPanelMultiplayer multiplayerResult = menu.gameOverPanelMultiplayer.AddComponent<GameOverPanelMultiplayer>();
		menu.dailyBonusPanel = Panel("DailyBonusPanel", false);
		menu.dailyBonusPanel.AddComponent<DailyBonusManager>();
		menu.settingsPanel = Panel("SettingsPanel", false);
		menu.settingsPanel.AddComponent<SettingsManager>();
		menu.rateUsPopUpPanel = Panel("RateUsPopUpPanel", false);
		menu.rateUsPopUpPanel.AddComponent<RateUsPopUpPanel>();
		menu.exitMenuPanel = Panel("ExitMenuPanel", false);
		menu.quitScreen = Panel("QuitScreen", false);
		menu.popUpPanel = Panel("PopUpPanel", false);
		menu.fortunePanel = Panel("FortunePanel", false);
		menu.myAdViewImage = Panel("MyAdView", true).GetComponent<Image>();
		// Kept active with its image off; Show skips it until the image is enabled.
		menu.myAdViewImage.enabled = false;
		gm.genericNotificationBG = Panel("GenericNotification", false);
		gm.genericNotificationtext = Place<Text>("genericNotificationtext", gm.genericNotificationBG);

		// Links between panels; every panel above must exist before these lines run.
		mainMenuPanel.dailyBonusScreen = menu.dailyBonusPanel;
		teams.mainMenu = menu.mainMenuPanel;
		teams.gameModeSelection = menu.gameModePanel;
		modes.challengeScreenPanel = menu.challengeScreenPanel;
		modes.missionScreenPanel = menu.missionScreenPanel;
		modes.teamSelectionScreen = menu.teamSelectionPanel;
		modes.loadingPanel = menu.loadingPanel;
		modes.betScreenPanel = menu.betScreenPanel;
		missionScreen.loadingPanel = challengeScreen.loadingPanel = menu.loadingPanel;
		missionScreen.gameModeSelectionPanel = challengeScreen.gameModeSelectionPanel = menu.gameModePanel;
		selection.loadingPanel = waiting.loadingScreen = menu.loadingPanel;
		selection.betScreenPanel = menu.betScreenPanel;
		selection.opponentWaitingScreen = waitingScreen;
		waiting.opponentSelectionScreen = opponentSelection;
		mp.betScreenPanel = menu.betScreenPanel;
		mp.loadingPanel = menu.loadingPanel;
		mp.opponentSelectionPanel = opponentSelection;
		mp.opponentWaitingScreen = waiting;
		// The pause button is an Image placeholder under the game panel, and it stays active
		// because Place never hides it.
		dots.pauseButton = Place<Image>("pauseButton", menu.gamePanel).gameObject;
		dots.revivePanel = menu.revivePanel;
		dots.getOneFreeWicketPanel = menu.getOneFreeWicketPanel;
		dots.unlockProModePanel = menu.unlockProModePanel;
		// Each of the three offer panels leads to the same cash panel.
		revive.getCashPanel = freeWicket.getCashPanel = unlock.getCashPanel = menu.getCashPanel;
		gameOver.loadingPanel = multiplayerResult.loadingPanel = menu.loadingPanel;
		gameOver.gamePanel = missionResult.gamePanel = challengeResult.gamePanel = multiplayerResult.gamePanel = menu.gamePanel;
		missionResult.challengeScreenPanel = menu.missionScreenPanel;
		challengeResult.challengeScreenPanel = menu.challengeScreenPanel;

		// Creates AudioSources for the music fields under managers; the next line uses them, so
		// this call must come first.
		PlaceFields(sound, managers, "music");
		sound.musicMainMenuAudiosSource.loop = sound.musicInGameAudiosSource.loop = true;
		// Placed GameObject fields start hidden, so the two buttons are shown right after.
		PlaceFields(pause, menu.pauseMenuPanel, "myGameButton", "moreGamesButton");
		pause.myGameButton.SetActive(true);
		pause.moreGamesButton.SetActive(true);

		// The in-game screen: scoreboards per mode, counters, notifications, power-up bars.
		inGame.cam = cam;
		// Unlike PlaceFields, Place leaves these panels active.
		inGame.scoreboardTextPanel_Endless = Place<Image>("scoreboardTextPanel_Endless", menu.gamePanel).gameObject;
		inGame.scoreboardTextPanel_Missions = Place<Image>("scoreboardTextPanel_Missions", menu.gamePanel).gameObject;
		inGame.scoreboardTextPanel_Challenges = Place<Image>("scoreboardTextPanel_Challenges", menu.gamePanel).gameObject;
		// ScoreManager's fields are split by prefix, and each group goes under its mode's panel.
		PlaceFields(score, inGame.scoreboardTextPanel_Endless, "Endless_");
		PlaceFields(score, inGame.scoreboardTextPanel_Missions, "Missions_", "mission");
		PlaceFields(score, inGame.scoreboardTextPanel_Challenges, "Challenge_", "challenge");
		// countDownPanel and chaseObject are placed here before they serve as parents below.
		PlaceFields(gm, menu.gamePanel, "countDownPanel", "ingameNotificationBG", "chaseObject", "tutorialObject");
		PlaceFields(gm, gm.countDownPanel, "countdown_");
		// The countdown objects are hidden placeholders; each gets its text and stays hidden.
		gm.countdown_3.AddComponent<Text>().text = "3";
		gm.countdown_2.AddComponent<Text>().text = "2";
		gm.countdown_1.AddComponent<Text>().text = "1";
		gm.countdown_GO.AddComponent<Text>().text = "GO";
		gm.notificationtext = Place<Text>("notificationtext", gm.ingameNotificationBG);
		PlaceFields(gm, gm.chaseObject, "chase", "scoreToBeChasedText");
		gm.tutorialObject1.AddComponent<Text>().text = "Tutorial 1: tap when the ball reaches the bat";
		gm.tutorialObject2.AddComponent<Text>().text = "Tutorial 2: watch the ring, it marks where the ball pitches";
		// Each bar starts hidden and knows its power-up type.
		inGame.powerUpProgressBar_SpringBat = PowerUpBar("powerUpProgressBar_SpringBat", GameManager.PowerUpType.POWERUP_SPRINGBAT, menu.gamePanel);
		inGame.powerUpProgressBar_NoWicket = PowerUpBar("powerUpProgressBar_NoWicket", GameManager.PowerUpType.POWERUP_NOWICKETS, menu.gamePanel);
		inGame.powerUpProgressBar_2X = PowerUpBar("powerUpProgressBar_2X", GameManager.PowerUpType.POWERUP_MULTIPLIER, menu.gamePanel);

		GameObject world = new GameObject("InGame3DObjects");
		// Created hidden, so everything built under it stays inactive in the hierarchy until it is
		// activated; Show lists its colliders only then.
		world.SetActive(false);
		inGame.inGame3DObjects = world;
		// All four game-over panels point at the same world.
		gameOver.Parent3DObject = missionResult.Parent3DObject = challengeResult.Parent3DObject = multiplayerResult.Parent3DObject = world;
		// Both world builders take their managers from the shared Managers object.
		PlayerWorld.Build(world, managers, menu.gamePanel);
		OpponentWorld.Build(world, managers);
		// Runs after the worlds are built, so their components' empty fields get placeholders too.
		FillPlaceholders();
	}

	/// <summary>
	/// Sized in screen pixels and scaled by PX, as Kit.Layer scales its layers.
	/// </summary>
	static Transform Canvas(string name)
	{
		GameObject go = new GameObject(name);
		((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		go.transform.localScale = new Vector3(Kit.PX, Kit.PX, Kit.PX);
		return go.transform;
	}

	static GameObject Panel(string name, bool active)
	{
		// Each panel covers the whole canvas and sits at the origin.
		return Kit.Ui(name, canvas, Vector3.zero, Screen.width, Screen.height, active);
	}

	/// <summary>
	/// Place leaves the bar active, so it is hidden here after its type is set.
	/// </summary>
	static GameObject PowerUpBar(string name, GameManager.PowerUpType type, GameObject parent)
	{
		GameObject bar = Place<Image>(name, parent).gameObject;
		bar.AddComponent<PowerUpProgressbar>().powerUpType = type;
		bar.SetActive(false);
		return bar;
	}

	// A blank placeholder named after the field: GameObjects start inactive, the rest active.
	static Component Placeholder(Type type, string name, GameObject parent)
	{
		// Parented with its local position kept, so a new object lands at the parent's origin.
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		((RectTransform)go.transform).sizeDelta = new Vector2(100, 40);
		// GameObject and Image fields both get an Image; Transform types reuse the transform;
		// Text, Slider and AudioSource are added as themselves.
		if (type == typeof(GameObject) || type == typeof(Image))
			return go.AddComponent<Image>();
		if (type == typeof(Transform) || type == typeof(RectTransform))
			return go.transform;
		return go.AddComponent(type);
	}

	/// <summary>
	/// The cast holds for every placeable T, since the returned component is of the type asked for.
	/// </summary>
	static T Place<T>(string name, GameObject parent) where T : Component
	{
		return (T)Placeholder(typeof(T), name, parent);
	}

	/// <summary>
	/// Fields of any other type are never placed and stay null.
	/// </summary>
	static bool Placeable(Type t)
	{
		return t == typeof(GameObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(Text)
			|| t == typeof(Image) || t == typeof(Slider) || t == typeof(AudioSource);
	}

	static void SetPlaceholder(object owner, FieldInfo f, GameObject parent)
	{
		Component c = Placeholder(f.FieldType, f.Name, parent);
		// GameObject fields take the object, not its Image, and start hidden.
		if (f.FieldType == typeof(GameObject))
		{
			c.gameObject.SetActive(false);
			f.SetValue(owner, c.gameObject);
		}
		else
			f.SetValue(owner, c);
	}

	// Places the owner's empty fields whose names start with one of the prefixes under parent.
	static void PlaceFields(Component owner, GameObject parent, params string[] prefixes)
	{
		// Only public instance fields that are still null and of a placeable type; StartsWith lets
		// "music" match both music sources.
		foreach (FieldInfo f in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (Placeable(f.FieldType) && f.GetValue(owner) == null && prefixes.Any(p => f.Name.StartsWith(p)))
				SetPlaceholder(owner, f, parent);
	}

	// Every field of the game's scripts that the scene leaves empty gets a blank placeholder child.
	static void FillPlaceholders()
	{
		// Only components from the game's own assembly are filled; engine components are skipped.
		Assembly game = typeof(GameManager).Assembly;
		// Copied to a list, because SetPlaceholder adds objects while the loop runs.
		foreach (GameObject go in EngineRuntime.AllObjects.ToList())
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c.GetType().Assembly != game)
					continue;
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					// Fields already set are left alone, and so are value-type fields, which are
					// never null.
					if (f.GetValue(c) != null)
						continue;
					// Arrays of placeable elements become empty arrays rather than placeholders,
					// so loops over them run zero times; other null fields stay null.
					if (Placeable(f.FieldType))
						SetPlaceholder(c, f, go);
					else if (f.FieldType.IsArray && Placeable(f.FieldType.GetElementType()))
						f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				}
			}
	}
}
