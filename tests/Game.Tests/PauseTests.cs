using UnityEngine;
using Xunit;

/// <summary>
/// The host's part of pausing a match: the pause screen under the match's "/UI Root" with its
/// buttons, the settings it opens (back through the panel's own button), the dialog banner, a pause
/// button on the HUD, and the loading scene that leads back to the menu.
/// </summary>
static class PauseScene
{
	internal static void Build(GameType sport, EventDelegate.Callback pauseClicked)
	{
		GameObject root = GameObject.Find("/UI Root");
		MenuScene.Button(root, "Hud/Pause", pauseClicked);
		PauseMenu pause = MenuScene.Hidden(root, "Pause Menu").AddComponent<PauseMenu>();
		MenuScene.Button(root, "Pause Menu/Resume", pause.OnResumeGameClick);
		MenuScene.Button(root, "Pause Menu/Settings", pause.OnSettingsClick);
		MenuScene.Button(root, "Pause Menu/Main Menu", pause.OnMainMenuClick);
		Settings settings = MenuScene.Hidden(root, "Settings").AddComponent<Settings>();
		settings.previousMenu = "Pause Menu";
		foreach (string slider in new[] { "Music", "Sound Effects", "Voice Over" })
		{
			MenuScene.Add<UISlider>(root, "Settings/Background/White/Volume Background/" + slider + " Volume Slider");
		}
		MenuScene.Button(root, "Settings/Back", settings.OnBackClick);
		MenuScene.BuildNotification(root);
		Host.RegisterScene("loading" + sport, MenuScene.BuildLoading);
	}

	/// <summary>
	/// The match's tutorial panel: its text, its character and the click that pages through.
	/// </summary>
	internal static void BuildTutorial()
	{
		GameObject root = GameObject.Find("/UI Root");
		Tutorial tutorial = MenuScene.Hidden(root, "Tutorial").AddComponent<Tutorial>();
		MenuScene.Button(root, "Tutorial/Background", tutorial.onTutorialClicked);
		MenuScene.Add<UILabel>(root, "Tutorial/Background/Info Background/TutorialLabel");
		MenuScene.Add<UISprite>(root, "Tutorial/Background/Character");
	}

	/// <summary>
	/// From the pause screen: Main Menu, No stays paused; Main Menu, Yes loads the loading level
	/// with Loading.MainMenu set, which then loads the sport's menu.
	/// </summary>
	internal static void LeaveForTheMenu(GameType sport, System.Func<float> timeMultiplier)
	{
		GameObject pause = MenuScene.Ui("Pause Menu");
		string level = Host.LoadedLevel;
		MenuScene.Click("Pause Menu/Main Menu");
		Host.Step(30);
		Assert.True(MenuScene.Ui("Notification/Yes").activeSelf);
		MenuScene.Click("Notification/No");
		Host.Step(30);
		Assert.True(pause.activeSelf && GameTime.Paused);
		Assert.Equal(0f, timeMultiplier());
		Assert.Equal(level, Host.LoadedLevel);

		MenuScene.Click("Pause Menu/Main Menu");
		MenuScene.Click("Notification/Yes");
		Assert.Equal("loading" + sport, Host.LoadedLevel);
		Assert.True(Loading.MainMenu);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == sport.ToString(), 12), "the menu was not loaded");
		Assert.False(Loading.MainMenu || GameTime.Paused);
		Assert.Empty(Host.Exceptions);
	}
}

public class BaseballPauseTests : BaseballTest
{
	[Fact]
	public void F13_PauseButtonStopsTheMatchSettingsKeepItStoppedResumeAndMainMenu()
	{
		StartMatch();
		PauseScene.Build(GameType.Baseball, hud.OnPauseButtonClicked);
		GameObject pause = MenuScene.Ui("Pause Menu");
		MenuScene.Click("Hud/Pause");
		Assert.True(pause.activeSelf && !hud.gameObject.activeSelf);
		Assert.True(GameTime.Paused);
		Assert.Equal(0f, game.TimeMultiplier);

		// Settings and back keep the game stopped, and the speed from before the pause comes back
		MenuScene.Click("Pause Menu/Settings");
		MenuScene.Click("Settings/Back");
		Assert.True(pause.activeSelf && GameTime.Paused);
		MenuScene.Click("Pause Menu/Resume");
		Assert.True(hud.gameObject.activeSelf && !pause.activeSelf && !GameTime.Paused);
		Assert.Equal(1f, game.TimeMultiplier);

		MenuScene.Click("Hud/Pause");
		PauseScene.LeaveForTheMenu(GameType.Baseball, () => game.TimeMultiplier);
	}

	[Fact]
	public void F19_PitchingTutorialHoldsTheMatchPagesThroughAndResumes()
	{
		moreUI = PauseScene.BuildTutorial;
		StartMatch();
		PauseScene.Build(GameType.Baseball, hud.OnPauseButtonClicked);
		GameObject panel = MenuScene.Ui("Tutorial");
		UILabel text = panel.FindChild("Background/Info Background/TutorialLabel").GetComponent<UILabel>();
		Assert.True(Host.RunUntil(() => panel.activeSelf, 600), "the pitching tutorial did not open");
		Assert.Equal(Global.TUTORIAL.PITCHING, Global.currentTutorial);
		Assert.StartsWith("Select your pitch type", text.text);
		Assert.True(GameTime.Paused);
		Assert.Equal(0f, game.TimeMultiplier);

		// The pause button does nothing while the tutorial holds the game
		MenuScene.Click("Hud/Pause");
		Assert.False(MenuScene.Ui("Pause Menu").activeSelf);

		MenuScene.Click("Tutorial/Background");
		Assert.StartsWith("If you have a power-up", text.text);
		MenuScene.Click("Tutorial/Background");
		Assert.StartsWith("When you're ready", text.text);
		MenuScene.Click("Tutorial/Background");
		Assert.False(panel.activeSelf || GameTime.Paused);
		Assert.Equal(1f, game.TimeMultiplier);
		Assert.Equal(Global.TUTORIAL.NONE, Global.currentTutorial);

		// Shown once: the next to hold the match is the fielding one, when the hit ball lands
		Play(() => panel.activeSelf, V(0, 0.8f, 0));
		Assert.Equal(Global.TUTORIAL.FIELDING, Global.currentTutorial);
		Assert.StartsWith("Tap on the ball", text.text);
		Assert.True(GameTime.Paused && Baseball.ball.HasBounced());
		Profile.Load();
		Assert.True(Profile.instance.HasTutorialShown((int)Global.TUTORIAL.PITCHING));
		Assert.Empty(Host.Exceptions);
	}
}

public class BasketballPauseTests : BasketballScene
{
	[Fact]
	public void F13_EscapeStopsTheMatchAndMainMenuLeavesForTheMenu()
	{
		StartMatch(new[] { "chloe", "felix", "curry" }, new[] { "amara", "dario", "eva" });
		BasketballHud hud = MenuScene.Ui("Hud").GetComponent<BasketballHud>();
		PauseScene.Build(GameType.Basketball, hud.OnPauseButtonClicked);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		Assert.True(MenuScene.Ui("Pause Menu").activeSelf && !hud.gameObject.activeSelf);
		Assert.True(GameTime.Paused);
		Assert.Equal(0f, game.TimeMultiplier);
		PauseScene.LeaveForTheMenu(GameType.Basketball, () => game.TimeMultiplier);
	}

	[Fact]
	public void F19_OffenceAndDefenceTutorialsHoldTheMatchThenThePowerUpOneOpensOnTheMenu()
	{
		moreUI = PauseScene.BuildTutorial;
		StartMatch(new[] { "chloe", "felix", "curry" }, new[] { "amara", "dario", "eva" });
		PauseScene.Build(GameType.Basketball, MenuScene.Ui("Hud").GetComponent<BasketballHud>().OnPauseButtonClicked);
		GameObject panel = MenuScene.Ui("Tutorial");
		UILabel text = panel.FindChild("Background/Info Background/TutorialLabel").GetComponent<UILabel>();
		for (int i = 0; i < 2; i++)
		{
			Assert.True(Play(() => panel.activeSelf, 1500), "no tutorial opened");
			BasketballPlayer holder = Basketball.ball.IsLocked();
			bool offence = holder.GetTeam() == game.HumanTeam;
			Assert.Equal(offence ? Global.TUTORIAL.BASK_OFFENSE : Global.TUTORIAL.BASK_DEFENSE, Global.currentTutorial);
			Assert.StartsWith(offence ? "When you're on offense" : "When you're on defense", text.text);
			Assert.True(GameTime.Paused && !game.IsSetPieceActive && !holder.Shooting);
			Assert.Equal(0f, game.TimeMultiplier);

			// Escape opens no pause menu over it
			Host.PressKey(KeyCode.Escape);
			Host.Step();
			Assert.False(MenuScene.Ui("Pause Menu").activeSelf);
			for (int page = 0; page < 5; page++)
			{
				MenuScene.Click("Tutorial/Background");
			}
			Assert.StartsWith("Power-ups can be added", text.text);
			MenuScene.Click("Tutorial/Background");
			Assert.False(panel.activeSelf || GameTime.Paused);
			Assert.Equal(1f, game.TimeMultiplier);
		}
		Profile.Load();
		Assert.True(Profile.instance.HasTutorialShown(2) && Profile.instance.HasTutorialShown(3));

		// Both seen, the menu shows the power-up tutorial
		MenuScene.RegisterMenu(GameType.Basketball);
		Host.PressKey(KeyCode.Escape);
		Host.Step();
		PauseScene.LeaveForTheMenu(GameType.Basketball, () => game.TimeMultiplier);
		panel = MenuScene.Ui("Tutorial Panel");
		Assert.True(Host.RunUntil(() => panel.activeSelf, 30), "the power-up tutorial did not open");
		Assert.Equal(Global.TUTORIAL.FIRSTPOWERUP, Global.currentTutorial);
		Assert.StartsWith("You can buy coins", panel.FindChild("Background/Info Background/TutorialLabel").GetComponent<UILabel>().text);
		Assert.True(Profile.instance.HasTutorialShown(1));
		Assert.Empty(Host.Exceptions);
	}
}
