using UnityEngine;
using Xunit;

/// <summary>
/// The host's menu scenes: the objects under "/UI Root" that the screens look up (by path or by
/// their serialized fields), the prefabs they instantiate, the additive field scene and the loading
/// scene. Only names and components the code finds are built; buttons call what a scene wires.
/// </summary>
public abstract class MenuScene : GameTest
{
	internal static readonly string[] BaseballPositionNames = { "PITCHER", "CATCHER", "BASE_1", "BASE_2", "BASE_3", "SHORT_STOP", "LEFT_FIELD", "CENTER_FIELD", "RIGHT_FIELD" };
	internal static readonly string[] BasketballPositionNames = { "LEFT", "CENTER", "RIGHT" };

	/// <summary>
	/// Boots into the sport's menu and steps until the hub shows (its field scene is loaded).
	/// </summary>
	protected void StartMenu(GameType sport)
	{
		string name = sport.ToString();
		Host.RegisterScene(name, () => BuildMenu(sport));
		Host.RegisterScene("menu_" + name.ToLowerInvariant(), () => new GameObject("Sun").AddComponent<Light>());
		Host.RegisterScene("loading" + name, BuildLoading);
		RegisterPrefabs();
		Boot(sport);
		Assert.True(Host.RunUntil(() => Ui("Main Menu/Logo").activeSelf, 30), "the hub did not show");
	}

	/// <summary>
	/// Finds an object under "/UI Root", active or not.
	/// </summary>
	protected static GameObject Ui(string path)
	{
		return GameObject.Find("/UI Root").FindChild(path);
	}

	protected static void Click(string path)
	{
		Assert.True(NGUIHost.Click(Ui(path)), "could not click " + path);
		Host.Step();
	}

	protected static void Next()
	{
		Click("Common Menu Items/Next Background/Next Button");
	}

	/// <summary>
	/// Hub, Quick Play, the teams as drawn, the first field, then (baseball) nine innings, bat 1 and
	/// ball 1.
	/// </summary>
	protected void ToRoster(GameType sport)
	{
		StartMenu(sport);
		Click("Main Menu/Menu Container/Quick Play");
		Next();
		Click("Choose Field/Scroll View/boardwalk");
		if (sport == GameType.Baseball)
		{
			Click("Game Settings/Innings/9");
			Click("Game Settings/Bat/1");
			Click("Game Settings/Ball/1");
			Next();
		}
		Assert.Same(Ui("Choose Roster").GetComponent<BaseScreen>(), BaseScreen.current);
	}

	protected static RosterKid Kid(string id)
	{
		return Ui("Choose Roster/Scroll View/Grid/" + id).GetComponent<RosterKid>();
	}

	protected static bool Drop(RosterKid kid, string position)
	{
		bool dropped = NGUIHost.DragDrop(kid, Ui("Choose Roster/Positions/" + position));
		Host.Step();
		return dropped;
	}

	/// <summary>
	/// Reads the first-pick tutorial to its end and closes the kid panel, as a player does.
	/// </summary>
	protected static void CloseRosterPopups()
	{
		while (Ui("Tutorial Panel").activeSelf)
		{
			Click("Tutorial Panel/Background");
		}
		if (Ui("Choose Roster/Info Panel").activeSelf)
		{
			Click("Choose Roster/Info Panel/Background/Info Background/OK Button");
		}
	}

	/// <summary>
	/// Drops a free kid on every empty position.
	/// </summary>
	protected static void FillRoster(string[] positions)
	{
		foreach (string position in positions)
		{
			if (Ui("Choose Roster/Positions/" + position + "/Grid").transform.childCount > 0)
			{
				continue;
			}
			RosterKid free = null;
			foreach (RosterKid kid in Ui("Choose Roster/Scroll View/Grid").GetComponentsInChildren<RosterKid>())
			{
				if (free == null && kid.Taken == Taken.Available && !kid.Locked)
				{
					free = kid;
				}
			}
			Assert.True(Drop(free, position));
			CloseRosterPopups();
		}
	}

	static GameObject At(GameObject root, string path)
	{
		Transform t = root.transform;
		foreach (string part in path.Split('/'))
		{
			Transform next = t.Find(part);
			if (next == null)
			{
				next = new GameObject(part).transform;
				next.parent = t;
			}
			t = next;
		}
		return t.gameObject;
	}

	static T Add<T>(GameObject root, string path) where T : Component
	{
		return At(root, path).AddComponent<T>();
	}

	static UIButton Button(GameObject root, string path, EventDelegate.Callback call)
	{
		UIButton button = Add<UIButton>(root, path);
		if (call != null)
		{
			button.onClick.Add(new EventDelegate(call));
		}
		return button;
	}

	static void BuildMenu(GameType sport)
	{
		GameObject root = new GameObject("UI Root");
		root.SetActive(false);
		root.AddComponent<FrontendStart>();
		root.AddComponent<Events>();
		At(root, "Background");
		At(root, "Camera");

		string common = "Common Menu Items/";
		Button(root, common + "Back Container/Back Button", null);
		Button(root, common + "Next Background/Next Button", null);
		Add<UISprite>(root, common + "Next Background/Next Button/Halftone");
		Button(root, common + "Play Background/Play Button", null);
		Add<UISprite>(root, common + "Play Background/Play Button/Halftone");
		Add<TweenWidth>(root, common + "Container/User Background");
		Add<UILabel>(root, common + "Container/Points");
		Add<UILabel>(root, common + "Container/Coins");
		Add<CoinsAndPoints>(root, common + "Container");

		MainMenu mainMenu = Add<MainMenu>(root, "Main Menu");
		mainMenu.gameType = sport;
		At(root, "Main Menu/Logo");
		Button(root, "Main Menu/Menu Container/Quick Play", mainMenu.QuickPlay);
		Button(root, "Main Menu/Menu Container/Arcade", mainMenu.Arcade);
		Button(root, "Main Menu/Button Container/Store", mainMenu.Store);
		Button(root, "Main Menu/Button Container/Settings", mainMenu.Settings);
		At(root, "Store").SetActive(false);

		GameObject tutorialPanel = At(root, "Tutorial Panel");
		tutorialPanel.SetActive(false);
		Tutorial tutorial = tutorialPanel.AddComponent<Tutorial>();
		Button(root, "Tutorial Panel/Background", tutorial.onTutorialClicked);
		Add<UILabel>(root, "Tutorial Panel/Background/Info Background/TutorialLabel");
		Add<UISprite>(root, "Tutorial Panel/Background/Character");

		string volume = "Settings/Background/White/Volume Background/";
		Add<UISlider>(root, volume + "Music Volume Slider");
		Add<UISlider>(root, volume + "Sound Effects Volume Slider");
		Add<UISlider>(root, volume + "Voice Over Volume Slider");
		Add<Settings>(root, "Settings").previousMenu = "Main Menu";

		GameObject chooseTeam = At(root, "Choose Team");
		chooseTeam.SetActive(false);
		ChooseTeam2 teams = chooseTeam.AddComponent<ChooseTeam2>();
		teams.homeScrollView = Add<UIScrollView>(root, "Choose Team/Home/Scroll View");
		teams.homeGrid = Add<UIGrid>(root, "Choose Team/Home/Scroll View/Grid");
		Add<UICenterOnChild>(root, "Choose Team/Home/Scroll View/Grid");
		teams.homeTeamName = Add<UILabel>(root, "Choose Team/Home/Name");
		teams.awayScrollView = Add<UIScrollView>(root, "Choose Team/Away/Scroll View");
		teams.awayGrid = Add<UIGrid>(root, "Choose Team/Away/Scroll View/Grid");
		Add<UICenterOnChild>(root, "Choose Team/Away/Scroll View/Grid");
		teams.awayTeamName = Add<UILabel>(root, "Choose Team/Away/Name");

		GameObject chooseField = At(root, "Choose Field");
		chooseField.SetActive(false);
		chooseField.AddComponent<ChooseField>().scrollView = Add<UIScrollView>(root, "Choose Field/Scroll View");
		Add<UIPanel>(root, "Choose Field/Scroll View");

		GameObject gameSettings = At(root, "Game Settings");
		gameSettings.SetActive(false);
		GameSettings settings = gameSettings.AddComponent<GameSettings>();
		foreach (string value in new[] { "3", "9" })
		{
			Button(root, "Game Settings/Innings/" + value, settings.InningsClicked);
		}
		foreach (string value in new[] { "0", "1" })
		{
			Button(root, "Game Settings/Bat/" + value, settings.BatClicked);
			Button(root, "Game Settings/Ball/" + value, settings.BallClicked);
		}

		BuildRoster(root, sport == GameType.Baseball ? BaseballPositionNames : BasketballPositionNames);
		BuildNotification(root);
		root.SetActive(true);
	}

	static void BuildRoster(GameObject root, string[] positions)
	{
		GameObject roster = At(root, "Choose Roster");
		roster.SetActive(false);
		TeamRoster teamRoster = roster.AddComponent<TeamRoster>();
		roster.AddComponent<LocalizeLabel>();
		teamRoster.scrollView = Add<UIScrollView>(roster, "Scroll View");
		teamRoster.grid = Add<UIGrid>(roster, "Scroll View/Grid");
		foreach (string name in positions)
		{
			GameObject position = At(roster, "Positions/" + name);
			Add<UILabel>(position, "Label").text = name;
			UIDragDropContainer container = position.AddComponent<UIDragDropContainer>();
			container.reparentTarget = Add<UIGrid>(position, "Grid").transform;
			position.AddComponent<RosterPosition>().position = (Global.POSITION)System.Enum.Parse(typeof(Global.POSITION), name);
		}

		GameObject info = At(roster, "Info Panel");
		info.SetActive(false);
		KidInfoPanel panel = info.AddComponent<KidInfoPanel>();
		string bg = "Background/Info Background/";
		foreach (string label in new[] { bg + "Current Cost/PricePoints", bg + "Kid Info/Kid Text", bg + "Kid Info/Kid Name", "Background/Panel/Name" })
		{
			Add<UILabel>(info, label);
		}
		At(info, bg + "HavePoints");
		At(info, bg + "DontHavePoints");
		At(info, "Background/Panel/MojoPro");
		Add<UITexture>(info, "Background/Panel/Avatar Background/Avatar Foreground Texture");
		Button(info, bg + "OK Button", panel.OnOKClicked);
		Button(info, bg + "Large OK Button", panel.OnOKClicked);
		Button(info, bg + "Cancel Button", panel.OnCloseClicked);
		EventDelegate.Callback[] plus = { panel.OnSkill0PlusClicked, panel.OnSkill1PlusClicked, panel.OnSkill2PlusClicked, panel.OnSkill3PlusClicked, panel.OnSkill4PlusClicked };
		EventDelegate.Callback[] minus = { panel.OnSkill0MinusClicked, panel.OnSkill1MinusClicked, panel.OnSkill2MinusClicked, panel.OnSkill3MinusClicked, panel.OnSkill4MinusClicked };
		for (int i = 0; i < 5; i++)
		{
			Button(info, bg + "Skill" + i + "/PlusMinus/Plus", plus[i]);
			Button(info, bg + "Skill" + i + "/PlusMinus/Minus", minus[i]);
			GameObject stat = At(info, "Skill" + i);
			Add<UILabel>(stat, "Name");
			for (int dot = 1; dot <= Global.numberOfDots; dot++)
			{
				At(stat, "Dots/Dot" + dot + " Background/Dot" + dot);
				At(stat, "Dots/Dot" + dot + "e Background/Dot" + dot + "e");
			}
			stat.AddComponent<StatDisplay>();
		}
	}

	static void BuildNotification(GameObject root)
	{
		GameObject banner = At(root, "Notification");
		banner.SetActive(false);
		Notification notification = banner.AddComponent<Notification>();
		Add<UILabel>(banner, "Banner/Background/Label");
		Add<UIProgressBar>(banner, "Banner/Background/Dark Fill");
		Add<UISprite>(banner, "Banner/Background");
		Add<UseColorSet>(banner, "Banner/Background");
		Button(banner, "Yes", notification.YesButton);
		Button(banner, "No", notification.NoButton);
	}

	static void BuildLoading()
	{
		GameObject loading = new GameObject("Loading");
		Add<UITexture>(loading, "Background");
		Add<UITexture>(loading, "Field Logo");
		loading.AddComponent<Loading>();
	}

	static void RegisterPrefabs()
	{
		GameObject team = Host.NewPrefab("Menus/TeamButton");
		team.AddComponent<UITexture>();
		team.AddComponent<UIButton>();

		GameObject level = Host.NewPrefab("Menus/Level Button");
		Add<UISprite>(level, "Background");
		Add<UISprite>(level, "Background/Halftone");
		Add<UITexture>(level, "Texture");
		Add<UILabel>(level, "Label");
		level.AddComponent<UIButton>();
		level.AddComponent<UIEventTrigger>();
		level.AddComponent<LevelButton>();

		GameObject kid = Host.NewPrefab("Menus/Roster Kid");
		Add<UILabel>(kid, "Taken/Label");
		At(kid, "Taken").SetActive(false);
		At(kid, "Locked").SetActive(false);
		kid.AddComponent<UITexture>();
		kid.AddComponent<UIButton>();
		kid.AddComponent<UseColorSet>();
		kid.AddComponent<RosterKid>();
	}
}
