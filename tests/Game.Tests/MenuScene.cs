/*
 * Builds in code the scenes and prefabs that the menu screens expect, and gives tests short
 * actions on them. RegisterMenu hands the host one builder per scene name, so the objects appear
 * only when the game loads that level; StartMenu and ToRoster then boot and click through the
 * flow. Every action helper acts through NGUIHost and then steps the host, so a test can read the
 * result on the next line. Ui resolves paths under "/UI Root", which BuildMenu creates inactive
 * and switches on only once all its screens exist.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The host's menu scenes: the objects under "/UI Root" that the screens look up (by path or by
/// their serialized fields), the prefabs they instantiate, the buses the menu's mixer holds, the
/// additive field scene with its sun and Events, and the loading scene. Only names and components
/// the code finds are built; buttons call what a scene wires.
/// </summary>
public abstract class MenuScene : GameTest
{
	/// <summary>
	/// Member names of Global.POSITION in slot order; BuildRoster parses each with Enum.Parse, so a
	/// name that is not a member would throw.
	/// </summary>
	internal static readonly string[] BaseballPositionNames = { "PITCHER", "CATCHER", "BASE_1", "BASE_2", "BASE_3", "SHORT_STOP", "LEFT_FIELD", "CENTER_FIELD", "RIGHT_FIELD" };
	internal static readonly string[] BasketballPositionNames = { "LEFT", "CENTER", "RIGHT" };

	/// <summary>
	/// Boots into the sport's menu and steps until the hub shows (its field scene is loaded).
	/// </summary>
	protected void StartMenu(GameType sport, params string[] buses)
	{
		RegisterMenu(sport, buses);
		Boot(sport);
		// If the hub's Logo never becomes active within the limit passed to RunUntil, the test
		// fails with a message.
		Assert.True(Host.RunUntil(() => Ui("Main Menu/Logo").activeSelf, 30), "the hub did not show");
	}

	/// <summary>
	/// The sport's menu level, its field scene, the loading level and the menus' prefabs, for
	/// when the game loads them.
	/// </summary>
	internal static void RegisterMenu(GameType sport, params string[] buses)
	{
		string name = sport.ToString();
		Host.RegisterScene(name, () => BuildMenu(sport, buses));
		// The hub's field scene is registered under the lower-cased sport name and holds only a
		// Sun light and an Events object.
		Host.RegisterScene("menu_" + name.ToLowerInvariant(), delegate
		{
			new GameObject("Sun").AddComponent<Light>();
			new GameObject("Events").AddComponent<Events>();
		});
		Host.RegisterScene("loading" + name, BuildLoading);
		RegisterPrefabs();
	}

	/// <summary>
	/// Finds an object under "/UI Root", active or not.
	/// </summary>
	internal static GameObject Ui(string path)
	{
		return GameObject.Find("/UI Root").FindChild(path);
	}

	protected static MainMenu menu
	{
		get { return Ui("Main Menu").GetComponent<MainMenu>(); }
	}

	internal static void Click(string path)
	{
		// A click that NGUIHost reports as not handled, such as one on a disabled button, fails
		// the test with the path; F4 calls NGUIHost.Click directly to expect false instead.
		Assert.True(NGUIHost.Click(Ui(path)), "could not click " + path);
		Host.Step();
	}

	protected static void Next()
	{
		Click("Common Menu Items/Next Background/Next Button");
	}

	/// <summary>
	/// The device's back key.
	/// </summary>
	protected static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		// Steps twice after the key, where Click steps once.
		Host.Step(2);
	}

	/// <summary>
	/// Hub, Quick Play, the teams as drawn, the first field, then (baseball) its first-time tutorial
	/// closed, nine innings, bat 1 and ball 1.
	/// </summary>
	protected void ToRoster(GameType sport)
	{
		StartMenu(sport);
		Click("Main Menu/Menu Container/Quick Play");
		Next();
		// The roster's coin flip comes out home first
		Random.InitState(1);
		Click("Choose Field/Scroll View/boardwalk");
		// Only baseball passes through Game Settings: its tutorial is closed and the three choices
		// are made before Next.
		if (sport == GameType.Baseball)
		{
			Click("Tutorial Panel/Background");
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

	/// <summary>
	/// Returns whether NGUIHost accepted the drop; the step that follows lets the roster apply it.
	/// </summary>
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
		// The kid panel may not be open, so OK is clicked only when it is.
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
			// Filled slots are skipped, so picks a test made earlier stay where they are.
			if (Ui("Choose Roster/Positions/" + position + "/Grid").transform.childCount > 0)
			{
				continue;
			}
			RosterKid free = null;
			// Takes the first free, unlocked kid in grid order; later matches do not replace it.
			foreach (RosterKid kid in Ui("Choose Roster/Scroll View/Grid").GetComponentsInChildren<RosterKid>())
			{
				if (free == null && kid.Taken == Taken.Available && !kid.Locked)
				{
					free = kid;
				}
			}
			// Each drop is followed by closing the popups, since a pick can open the tutorial or
			// the kid panel.
			Assert.True(Drop(free, position));
			CloseRosterPopups();
		}
	}

	/// <summary>
	/// Like GameTest.Make but relative to a given root, so it also works under inactive objects and
	/// prefabs, which GameObject.Find does not return.
	/// </summary>
	internal static GameObject At(GameObject root, string path)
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

	internal static T Add<T>(GameObject root, string path) where T : Component
	{
		return At(root, path).AddComponent<T>();
	}

	internal static UIButton Button(GameObject root, string path, EventDelegate.Callback call)
	{
		// A null callback leaves the button with nothing in onClick.
		UIButton button = Add<UIButton>(root, path);
		if (call != null)
		{
			button.onClick.Add(new EventDelegate(call));
		}
		return button;
	}

	/// <summary>
	/// Deactivates only the last object on the path; parents created along the way stay active.
	/// </summary>
	internal static GameObject Hidden(GameObject root, string path)
	{
		GameObject go = At(root, path);
		go.SetActive(false);
		return go;
	}

	static void BuildMenu(GameType sport, string[] buses)
	{
		foreach (string bus in buses)
		{
			// The buses passed to StartMenu are added to the mixer before any screen is built.
			MasterAudio.AddBus(bus);
		}
		GameObject root = new GameObject("UI Root");
		// Built inactive so that the screens' components start only when the root is switched on
		// at the end, with every object they look up already in place.
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		root.AddComponent<FrontendStart>();
		At(root, "Background");
		At(root, "Camera");

		string common = "Common Menu Items/";
		// The shared Back, Next and Play buttons get no callback here.
		Button(root, common + "Back Container/Back Button", null);
		Button(root, common + "Next Background/Next Button", null);
		Add<UISprite>(root, common + "Next Background/Next Button/Halftone");
		Button(root, common + "Play Background/Play Button", null);
		Add<UISprite>(root, common + "Play Background/Play Button/Halftone");
		BuildPointsBar(root);

		MainMenu mainMenu = Add<MainMenu>(root, "Main Menu");
		mainMenu.gameType = sport;
		At(root, "Main Menu/Logo");
		Button(root, "Main Menu/Menu Container/Quick Play", mainMenu.QuickPlay);
		Button(root, "Main Menu/Menu Container/Arcade", mainMenu.Arcade);
		Button(root, "Main Menu/Button Container/Store", mainMenu.Store);
		Button(root, "Main Menu/Button Container/Settings", mainMenu.Settings);
		At(root, "Main Menu/Button Container/BYS Trophies");

		Tutorial tutorial = Hidden(root, "Tutorial Panel").AddComponent<Tutorial>();
		Button(root, "Tutorial Panel/Background", tutorial.onTutorialClicked);
		Add<UILabel>(root, "Tutorial Panel/Background/Info Background/TutorialLabel");
		Add<UISprite>(root, "Tutorial Panel/Background/Character");

		string volume = "Settings/Background/White/Volume Background/";
		Add<UISlider>(root, volume + "Music Volume Slider");
		Add<UISlider>(root, volume + "Sound Effects Volume Slider");
		Add<UISlider>(root, volume + "Voice Over Volume Slider");
		// Settings, unlike the hidden screens, is built active; the hub's asserted child list
		// shows it inactive once the menu has started.
		Add<Settings>(root, "Settings").previousMenu = "Main Menu";
		Hidden(root, "Credits").AddComponent<Credits>();
		Add<UIGrid>(root, "Trophies/Scroll View/Grid");
		Add<UIScrollView>(root, "Trophies/Scroll View");
		Hidden(root, "Trophies").AddComponent<TrophyScreen>();

		ChooseTeam2 teams = Hidden(root, "Choose Team").AddComponent<ChooseTeam2>();
		teams.homeScrollView = Add<UIScrollView>(root, "Choose Team/Home/Scroll View");
		teams.homeGrid = Add<UIGrid>(root, "Choose Team/Home/Scroll View/Grid");
		Add<UICenterOnChild>(root, "Choose Team/Home/Scroll View/Grid");
		teams.homeTeamName = Add<UILabel>(root, "Choose Team/Home/Name");
		teams.awayScrollView = Add<UIScrollView>(root, "Choose Team/Away/Scroll View");
		teams.awayGrid = Add<UIGrid>(root, "Choose Team/Away/Scroll View/Grid");
		Add<UICenterOnChild>(root, "Choose Team/Away/Scroll View/Grid");
		teams.awayTeamName = Add<UILabel>(root, "Choose Team/Away/Name");

		// Choose Field is given only its scroll view and panel; F5 finds the field buttons under
		// the scroll view once the screen opens.
		Hidden(root, "Choose Field").AddComponent<ChooseField>().scrollView = Add<UIScrollView>(root, "Choose Field/Scroll View");
		Add<UIPanel>(root, "Choose Field/Scroll View");

		GameSettings settings = Hidden(root, "Game Settings").AddComponent<GameSettings>();
		// Innings buttons are named 3 and 9, and the bat and ball buttons 0 and 1, each calling
		// the screen's handler; ToRoster clicks 9, 1 and 1.
		foreach (string value in new[] { "3", "9" })
		{
			Button(root, "Game Settings/Innings/" + value, settings.InningsClicked);
		}
		foreach (string value in new[] { "0", "1" })
		{
			Button(root, "Game Settings/Bat/" + value, settings.BatClicked);
			Button(root, "Game Settings/Ball/" + value, settings.BallClicked);
		}

		// The roster's positions depend on the sport: nine for baseball, three for basketball.
		BuildRoster(root, sport == GameType.Baseball ? BaseballPositionNames : BasketballPositionNames);
		BuildNotification(root);
		BuildStore(root);
		BuildUnlockedCard(root);
		root.SetActive(true);
	}

	static void BuildRoster(GameObject root, string[] positions)
	{
		GameObject roster = Hidden(root, "Choose Roster");
		TeamRoster teamRoster = roster.AddComponent<TeamRoster>();
		roster.AddComponent<LocalizeLabel>();
		teamRoster.scrollView = Add<UIScrollView>(roster, "Scroll View");
		teamRoster.grid = Add<UIGrid>(roster, "Scroll View/Grid");
		// Each position gets its raw enum name as label text, a drop container that reparents
		// dropped kids into its Grid, and a RosterPosition set from the parsed name.
		foreach (string name in positions)
		{
			GameObject position = At(roster, "Positions/" + name);
			Add<UILabel>(position, "Label").text = name;
			UIDragDropContainer container = position.AddComponent<UIDragDropContainer>();
			container.reparentTarget = Add<UIGrid>(position, "Grid").transform;
			position.AddComponent<RosterPosition>().position = (Global.POSITION)System.Enum.Parse(typeof(Global.POSITION), name);
		}

		GameObject info = Hidden(roster, "Info Panel");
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
		// OK and Large OK both call OnOKClicked; Cancel calls OnCloseClicked, which the tests show
		// undoes the panel's unconfirmed buys.
		Button(info, bg + "OK Button", panel.OnOKClicked);
		Button(info, bg + "Large OK Button", panel.OnOKClicked);
		Button(info, bg + "Cancel Button", panel.OnCloseClicked);
		EventDelegate.Callback[] plus = { panel.OnSkill0PlusClicked, panel.OnSkill1PlusClicked, panel.OnSkill2PlusClicked, panel.OnSkill3PlusClicked, panel.OnSkill4PlusClicked };
		EventDelegate.Callback[] minus = { panel.OnSkill0MinusClicked, panel.OnSkill1MinusClicked, panel.OnSkill2MinusClicked, panel.OnSkill3MinusClicked, panel.OnSkill4MinusClicked };
		// Plus and Minus sit under Background/Info Background/SkillN, while the name and dots sit
		// under a separate SkillN at the panel's top, each row with its own StatDisplay.
		for (int i = 0; i < 5; i++)
		{
			Button(info, bg + "Skill" + i + "/PlusMinus/Plus", plus[i]);
			Button(info, bg + "Skill" + i + "/PlusMinus/Minus", minus[i]);
			GameObject stat = At(info, "Skill" + i);
			Add<UILabel>(stat, "Name");
			// Each dot from 1 to Global.numberOfDots gets a plain and an e variant.
			for (int dot = 1; dot <= Global.numberOfDots; dot++)
			{
				At(stat, "Dots/Dot" + dot + " Background/Dot" + dot);
				At(stat, "Dots/Dot" + dot + "e Background/Dot" + dot + "e");
			}
			stat.AddComponent<StatDisplay>();
		}
	}

	internal static void BuildNotification(GameObject root)
	{
		GameObject banner = Hidden(root, "Notification");
		Notification notification = banner.AddComponent<Notification>();
		Add<UILabel>(banner, "Banner/Background/Label");
		// Dark Fill is the bar a download shows; the background's sprite and UseColorSet carry the
		// tint that ShowError changes.
		Add<UIProgressBar>(banner, "Banner/Background/Dark Fill");
		Add<UISprite>(banner, "Banner/Background");
		Add<UseColorSet>(banner, "Banner/Background");
		// Yes and No call the component's handlers, which F17 shows set DialogResult to 1 and 2.
		Button(banner, "Yes", notification.YesButton);
		Button(banner, "No", notification.NoButton);
	}

	static void BuildStore(GameObject root)
	{
		// The store's category screen and its item list are two separate hidden screens.
		StoreCategory categories = Hidden(root, "Store").AddComponent<StoreCategory>();
		Button(root, "Store/Coins", categories.OnCoinsClicked);
		Button(root, "Store/Powerups", categories.OnPowerupsClicked);
		Button(root, "Store/Pros", categories.OnProsClicked);

		Store store = Hidden(root, "Store Category").AddComponent<Store>();
		store.grid = Add<UIGrid>(root, "Store Category/Scroll View/Grid");
		Add<UIScrollView>(root, "Store Category/Scroll View");
		Add<UILabel>(root, "Store Category/Container/Title");
		At(root, "Store Category/No Items");
	}

	/// <summary>
	/// The shared points and coins bar that the screens show, hide and count points into.
	/// </summary>
	internal static void BuildPointsBar(GameObject root)
	{
		string container = "Common Menu Items/Container";
		Add<TweenWidth>(root, container + "/User Background");
		Add<UILabel>(root, container + "/Points");
		Add<UILabel>(root, container + "/Coins");
		At(root, container + "/ActionPointEnd");
		// Added while BuildMenu's root is still inactive, so CoinsAndPoints starts with its labels
		// and bar already in place.
		Add<CoinsAndPoints>(root, container);
	}

	/// <summary>
	/// The card screen under "/UI Root" and the 3D card it shows, a scene object of its own.
	/// </summary>
	internal static void BuildUnlockedCard(GameObject root)
	{
		UnlockedScreen unlocked = Hidden(root, "Unlocked Item").AddComponent<UnlockedScreen>();
		Add<ParticleSystem>(root, "Unlocked Item/ActionPoint");
		Button(root, "Unlocked Item/OK", unlocked.OkClicked);
		unlocked.flashGameObject = Add<UISprite>(root, "Unlocked Item/Flash").gameObject;

		// The 3D card is a separate scene root, kept inactive, that the screen reaches only
		// through d3.
		unlocked.d3 = new GameObject("Unlocked 3D");
		unlocked.d3.SetActive(false);
		At(unlocked.d3, "ActionPointStart");
		Add<MeshRenderer>(unlocked.d3, "Card/Card Back");
		Add<MeshRenderer>(unlocked.d3, "Card/Card Front");
		Add<TextMesh>(unlocked.d3, "Card/Card Front/Card Points");
		// One star particle system for each colour, under the card front.
		foreach (string stars in new[] { "Red", "Green", "Blue", "Yellow", "Purple" })
		{
			Add<ParticleSystem>(unlocked.d3, "Card/Card Front/" + stars + " Stars");
		}
	}

	internal static void BuildLoading()
	{
		GameObject loading = new GameObject("Loading");
		Add<UITexture>(loading, "Background");
		Add<UITexture>(loading, "Field Logo");
		// Loading is added after the two textures that F8 reads from it.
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
		// The Taken and Locked markers start inactive; F6 sees them switched on for taken and
		// locked kids.
		At(kid, "Taken").SetActive(false);
		At(kid, "Locked").SetActive(false);
		kid.AddComponent<UITexture>();
		kid.AddComponent<UIButton>();
		kid.AddComponent<UseColorSet>();
		// RosterKid is added last, after the Taken and Locked markers exist.
		kid.AddComponent<RosterKid>();

		GameObject item = Host.NewPrefab("Menus/Store Item");
		foreach (string label in new[] { "Title", "Description", "Price Background/Price", "Requires" })
		{
			Add<UILabel>(item, label);
		}
		Add<UseColorSet>(item, "Price Background");
		Add<UITexture>(item, "Thumbnail");
		At(item, "Thumbnail/New Banner");
		// Locked Banner starts hidden while New Banner stays active.
		At(item, "Thumbnail/Locked Banner").SetActive(false);
		item.AddComponent<StoreItem>();

		GameObject trophy = Host.NewPrefab("Menus/Trophy Item");
		foreach (string label in new[] { "Title", "Description", "Awarded", "Progress/Label" })
		{
			Add<UILabel>(trophy, label);
		}
		Add<UITexture>(trophy, "Thumbnail");
		// The Progress/Bar object carries both the progress bar and its sprite.
		Add<UIProgressBar>(trophy, "Progress/Bar");
		Add<UISprite>(trophy, "Progress/Bar");
		trophy.AddComponent<TrophyItem>();
	}
}
