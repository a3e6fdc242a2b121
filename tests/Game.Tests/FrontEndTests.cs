/*
 * Walks the menu flow that MenuScene builds: the hub and its screens, team and field choice, game
 * settings, the roster draft against the other team, the kid panel's skill purchases, loading,
 * translated labels, notifications and tutorials. Each test acts only through Click, Next, Back
 * and drag-drops, which step the host after every action. Each then checks which screens are
 * active, the Global and Profile statics the choices write, and the screen names and metrics
 * Fingerprint records, and that the host caught no exceptions. ToRoster and FillRoster bring a
 * test to a full team without repeating the earlier screens.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FrontEndTests : MenuScene
{
	[Fact]
	public void F3_HubOpensItsScreensAndComesBack()
	{
		StartMenu(GameType.Baseball);

		// Lists the root's children that are active themselves, in hierarchy order; the hidden
		// screens and the notification banner must not appear.
		var active = GameObject.Find("/UI Root").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name);
		Assert.Equal(new[] { "Background", "Camera", "Common Menu Items", "Main Menu" }, active);
		Assert.False(Ui("Common Menu Items/Next Background").activeSelf);
		Assert.False(Ui("Common Menu Items/Back Container").activeSelf);

		// Arcade is switched off in this version: the hub stays
		Click("Main Menu/Menu Container/Arcade");
		Assert.True(Ui("Main Menu").activeSelf);

		// Settings replaces the hub and shows the shared Back button; the Escape key then returns
		// to the hub without a quit request.
		Click("Main Menu/Button Container/Settings");
		Assert.Same(Ui("Settings").GetComponent<Settings>(), BaseScreen.current);
		Assert.False(Ui("Main Menu").activeSelf);
		Assert.True(Ui("Common Menu Items/Back Container").activeSelf);
		Back();
		Assert.Same(Ui("Main Menu").GetComponent<MainMenu>(), BaseScreen.current);
		Assert.False(Ui("Settings").activeSelf);
		Assert.False(Host.QuitRequested);

		// Quick Play opens team choice with Next already enabled; the Back button returns to the
		// hub and hides Next again.
		Click("Main Menu/Menu Container/Quick Play");
		Assert.True(Ui("Common Menu Items/Next Background/Next Button").GetComponent<UIButton>().isEnabled);
		Click("Common Menu Items/Back Container/Back Button");
		Assert.True(Ui("Main Menu").activeSelf);
		Assert.False(Ui("Common Menu Items/Next Background").activeSelf);

		Click("Main Menu/Button Container/Store");
		Assert.True(Ui("Store").activeSelf);

		// Every screen shown is recorded in order, including each return to the hub.
		Assert.Equal(new[] { "Settings", "Main Menu", "Choose Team", "Main Menu", "Store" }, Fingerprint.Screens);
		Assert.Contains(Fingerprint.Metrics, m => m.Key == "BYSBaseball_MM_QuickPlayButton_Tap");
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F4_ChooseTeamsRefusesTheSameTeamTwice()
	{
		StartMenu(GameType.Baseball);
		Click("Main Menu/Menu Container/Quick Play");
		string home = "Choose Team/Home/Scroll View/Grid", away = "Choose Team/Away/Scroll View/Grid";
		// Both grids list the same three teams in the same order, each button named by its team
		// ID.
		Assert.Equal(new[] { "otters", "badgers", "puffins" }, Ui(home).transform.Cast<Transform>().Select(t => t.name));
		Assert.Equal(3, Ui(away).transform.childCount);

		// Picking one team for both sides points both statics at the same object and disables
		// Next, so clicking it reports false.
		Click(home + "/puffins");
		Click(away + "/puffins");
		Assert.Same(Global.homeTeam, Global.awayTeam);
		Assert.False(NGUIHost.Click(Ui("Common Menu Items/Next Background/Next Button")));

		// A different away pick enables Next again; the name labels show the full team names while
		// the statics keep the IDs.
		Click(away + "/otters");
		Assert.Equal("Bay Puffins", Ui("Choose Team/Home/Name").GetComponent<UILabel>().text);
		Assert.Equal("River Otters", Ui("Choose Team/Away/Name").GetComponent<UILabel>().text);
		Next();
		Assert.True(Ui("Choose Field").activeSelf);
		Assert.Equal("puffins", Global.homeTeam.ID);
		Assert.Equal("otters", Global.awayTeam.ID);
		Assert.Contains(Fingerprint.Metrics, m => m.Key == "BYSBaseball_AwayTeamSelect_Choose" && m.Value.ContainsKey("otters"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F5_ChooseFieldTintsPicksAndLeadsToGameSettings()
	{
		StartMenu(GameType.Baseball);
		Click("Main Menu/Menu Container/Quick Play");
		Next();
		string home = Global.homeTeam.ID;
		var fields = Ui("Choose Field/Scroll View").transform.Cast<Transform>();
		Assert.Equal(new[] { "boardwalk", "scrapyard", "steele", "estates" }, fields.Select(t => t.name));
		Assert.Equal("Steele Park", Ui("Choose Field/Scroll View/steele/Label").GetComponent<UILabel>().text);

		// Hover, then press, tints the field's Background sprite with colour set 2, read after 16
		// steps each.
		GameObject steele = Ui("Choose Field/Scroll View/steele");
		UISprite background = steele.FindChild("Background").GetComponent<UISprite>();
		NGUIHost.Hover(steele, true);
		Host.Step(16);
		Assert.Equal(Global.GetColorSet(2).Hover, background.color);
		NGUIHost.Press(steele, true);
		Host.Step(16);
		Assert.Equal(Global.GetColorSet(2).Pressed, background.color);

		// Back by mistake: the teams stay picked
		Click("Common Menu Items/Back Container/Back Button");
		Assert.True(Ui("Choose Team").activeSelf);
		Host.Step();
		Assert.Equal(home, Global.homeTeam.ID);
		Next();

		// Picking a field records its ID and opens Game Settings. Its first-visit tutorial shows
		// until its background is clicked and is then marked as shown in the profile.
		Click("Choose Field/Scroll View/steele");
		Assert.Equal("steele", Global.selectedField);
		Assert.True(Ui("Game Settings").activeSelf);
		GameObject tutorial = Ui("Tutorial Panel");
		Assert.True(tutorial.activeSelf);
		Assert.Equal(Global.TUTORIAL.FIRSTGAMESETTINGS, Global.currentTutorial);
		Assert.StartsWith("Pick a bat!", tutorial.FindChild("Background/Info Background/TutorialLabel").GetComponent<UILabel>().text);
		Click("Tutorial Panel/Background");
		Assert.False(tutorial.activeSelf);
		Assert.True(Profile.instance.HasTutorialShown((int)Global.TUTORIAL.FIRSTGAMESETTINGS));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F6_RosterDraftRefusesAKidTheOtherTeamTookThenPlays()
	{
		ToRoster(GameType.Baseball);
		// The last ConfirmGameSettings metric holds the choices ToRoster made: 9 innings, bat 1
		// and ball 1.
		var metric = Fingerprint.Metrics.Last(m => m.Key == "BYSBaseball_ConfirmGameSettings").Value;
		Assert.Equal(new object[] { 9, 1, 1 }, new[] { metric["Innings"], metric["Bat"], metric["Ball"] });
		// The roster lists every kid in Global, locked ones included, with a Locked marker on
		// those.
		Assert.Equal(Global.kids.Count, Ui("Choose Roster/Scroll View/Grid").transform.childCount);
		Assert.True(Kid("stone").Locked);
		Assert.True(Ui("Choose Roster/Scroll View/Grid/stone/Locked").activeSelf);
		Assert.False(Kid("mccutchen").Locked);

		RosterKid ava = Kid("ava");
		// A drop moves the kid's object into the position's Grid and records the pick both ways,
		// position to kid and kid to position; the other team then answers with a pick of its own.
		Assert.True(Drop(ava, "PITCHER"));
		CloseRosterPopups();
		Assert.Same(ava.transform.parent, Ui("Choose Roster/Positions/PITCHER/Grid").transform);
		Assert.Same(ava.Kid, Global.playerByPosition[(int)Global.POSITION.PITCHER]);
		Assert.Equal((int)Global.POSITION.PITCHER, Global.playerPositions[ava.Kid]);
		Assert.Equal(Global.POSITION.PITCHER, (Global.POSITION)Global.aiPositions[Kid("stone").Kid]);
		// A taken slot's label uses the Bottom pivot, an empty one Center, as the bump test also
		// checks.
		Assert.Equal(UIWidget.Pivot.Bottom, Ui("Choose Roster/Positions/PITCHER/Label").GetComponent<UILabel>().pivot);

		// The other team's pick cannot be dragged onto ours
		Assert.Equal(Taken.Away, Kid("stone").Taken);
		Assert.Equal("A", Ui("Choose Roster/Scroll View/Grid/stone/Taken/Label").GetComponent<UILabel>().text);
		// Dropping a kid the other team took is refused and leaves the slot empty, and Play stays
		// disabled with only one slot filled.
		Assert.False(Drop(Kid("stone"), "CATCHER"));
		Assert.Equal(0, Ui("Choose Roster/Positions/CATCHER/Grid").transform.childCount);
		Assert.False(Ui("Common Menu Items/Play Background/Play Button").GetComponent<UIButton>().isEnabled);

		// With every slot filled, each side holds nine kids and none is shared; Play then loads
		// the loading level, and the profile holds the chosen innings and ball.
		FillRoster(BaseballPositionNames);
		Assert.Equal(9, Global.playerPositions.Count);
		Assert.Equal(9, Global.aiPositions.Count);
		Assert.Empty(Global.playerPositions.Keys.Intersect(Global.aiPositions.Keys));
		Click("Common Menu Items/Play Background/Play Button");
		Assert.Equal("loadingBaseball", Host.LoadedLevel);
		Profile.Load();
		Assert.Equal(9, Profile.instance.numberOfInnings);
		Assert.Equal(1, Profile.instance.selectedBall);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F7_KidSkillsCostActionPointsUntilThePointsRunOut()
	{
		ToRoster(GameType.Baseball);
		Drop(Kid("ava"), "PITCHER");
		while (Ui("Tutorial Panel").activeSelf)
		{
			Click("Tutorial Panel/Background");
		}
		GameObject info = Ui("Choose Roster/Info Panel");
		Assert.True(info.activeSelf);
		Assert.Equal("Ava Brooks", info.FindChild("Background/Panel/Name").GetComponent<UILabel>().text);
		Assert.Equal("Pitching", info.FindChild("Skill0/Name").GetComponent<UILabel>().text);
		Assert.Equal(100, Profile.instance.actionPoints);
		CoinsAndPoints shown = Ui("Common Menu Items/Container").GetComponent<CoinsAndPoints>();
		// The points bar must settle before timing starts, so the later count-down is measured
		// from a known frame.
		Assert.True(Host.RunUntil(shown.IsUpdated, 200));
		int start = Host.Frame;

		// Pitching 40, Batting 63, Power 41, Fielding 64, Speed 42: 20 a step up to 100, 10 points each
		string skills = "Choose Roster/Info Panel/Background/Info Background/Skill";
		// Three Plus clicks per skill, in row order. The asserted extras 60, 40, 60, 40 and 0 are
		// 3, 2, 3, 2 and 0 steps of 20. That is ten steps at 10 points, which uses all 100, so by
		// the Speed row no points remain.
		for (int skill = 0; skill < 5; skill++)
		{
			for (int n = 0; n < 3; n++)
			{
				Click(skills + skill + "/PlusMinus/Plus");
			}
		}
		Skills kid = Global.playerByPosition[(int)Global.POSITION.PITCHER].skills;
		Assert.Equal(new[] { 60, 40, 60, 40, 0 }, new[] { kid.skill0.Extra, kid.skill1.Extra, kid.skill2.Extra, kid.skill3.Extra, kid.skill4.Extra });
		Assert.Equal(0, Profile.instance.actionPoints);
		Assert.True(info.FindChild("Background/Info Background/DontHavePoints").activeSelf);
		Assert.Equal("^100", info.FindChild("Background/Info Background/Current Cost/PricePoints").GetComponent<UILabel>().text);
		Assert.True(info.FindChild("Skill0/Dots/Dot2 Background/Dot2").activeSelf);
		Assert.False(info.FindChild("Skill0/Dots/Dot3 Background").activeSelf);
		Assert.True(info.FindChild("Skill0/Dots/Dot3e Background/Dot3e").activeSelf);

		// Minus on the fourth row takes back one step, so OK keeps 100 - 100 + 10 = 10 points and
		// leaves that skill at 40 - 20 = 20.
		Click(skills + "3/PlusMinus/Minus");
		Click("Choose Roster/Info Panel/Background/Info Background/OK Button");
		Assert.False(info.activeSelf);
		Assert.Equal(10, Profile.instance.actionPoints);
		Assert.Equal(20, kid.skill3.Extra);

		// The shown points count down fast while far off, then slowly
		Assert.True(Host.RunUntil(() => Ui("Common Menu Items/Container/Points").GetComponent<UILabel>().text == "^10", 200));
		// Reaching ^10 took more than 80 steps from the frame where the bar had settled.
		Assert.True(Host.Frame - start > 80);

		FillRoster(BaseballPositionNames);
		Click("Common Menu Items/Play Background/Play Button");
		// After Play the saved profile still holds the 10 points left.
		Profile.Load();
		Assert.Equal(10, Profile.instance.actionPoints);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F8_LoadingShowsTheFieldThenLoadsTheGameOrTheMenu()
	{
		ToRoster(GameType.Baseball);
		FillRoster(BaseballPositionNames);
		Click("Common Menu Items/Play Background/Play Button");
		Assert.Equal("loadingBaseball", Host.LoadedLevel);
		// One step lets the loading scene show the textures of the boardwalk field that ToRoster
		// picked.
		Host.Step();
		GameObject loading = GameObject.Find("/Loading");
		Assert.Equal("boardwalk.loading", loading.FindChild("Background").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("boardwalk.logo", loading.FindChild("Field Logo").GetComponent<UITexture>().mainTexture.name);
		// The loading level then moves on to the sport's gameplay level.
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "gameplayBaseball", 10));

		// Leaving a game for the menu, as its pause and end screens do, with time still stopped
		Loading.MainMenu = true;
		GameTime.Paused = true;
		Application.LoadLevel("loadingBaseball");
		Assert.True(Host.RunUntil(() => Host.LoadedLevel == "Baseball", 12));
		// Loading the menu clears both flags, so neither carries into the menu.
		Assert.False(Loading.MainMenu);
		Assert.False(GameTime.Paused);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F15_LabelsAndSkillNamesComeFromTheTranslations()
	{
		ToRoster(GameType.Baseball);
		// BuildRoster set each label to its position's enum name; the short forms shown here mean
		// the screen replaced them from the translations.
		var positions = BaseballPositionNames.Select(p => Ui("Choose Roster/Positions/" + p + "/Label").GetComponent<UILabel>().text);
		Assert.Equal(new[] { "P", "C", "1B", "2B", "3B", "SS", "LF", "CF", "RF" }, positions);

		// A skill's token gives its name; the stat row asks again with that name, an unknown token
		Click("Choose Roster/Scroll View/Grid/ben");
		GameObject info = Ui("Choose Roster/Info Panel");
		var names = Enumerable.Range(0, 5).Select(i => info.FindChild("Skill" + i + "/Name").GetComponent<UILabel>().text);
		Assert.Equal(new[] { "Pitching", "Batting", "Power", "Fielding", "Speed" }, names);
		// A kid clicked in the list opens the panel with its Large OK button showing.
		Assert.True(info.FindChild("Background/Info Background/Large OK Button").activeSelf);
		// Asking again with the resolved name returns that same text.
		Assert.Equal("Pitching", Loc.Get("Pitching"));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F17_NotificationsHideInTimeAndDialogsAnswerTheirCaller()
	{
		StartMenu(GameType.Baseball);
		GameObject banner = Ui("Notification");
		UILabel label = banner.FindChild("Banner/Background/Label").GetComponent<UILabel>();

		Notification.Show(Loc.Get("GUID Scanned"));
		Assert.True(banner.activeSelf);
		Assert.Equal("Code scanned!", label.text);
		Assert.False(banner.FindChild("Yes").activeSelf);
		// The banner is still shown after 85 steps and gone after 95.
		Host.Step(85);
		Assert.True(banner.activeSelf);
		Host.Step(10);
		Assert.False(banner.activeSelf);

		Notification.ShowError(Loc.Get("Not Enough Coins"));
		// An error tints the banner background with colour set 3.
		Assert.Equal(Global.GetColorSet(3).Normal, banner.FindChild("Banner/Background").GetComponent<UISprite>().color);

		Notification.ShowDialog(Loc.Get("Exit Confirmation"));
		// After 200 steps Yes is shown; until answered, DialogResult stays 0, then No gives 2 and
		// closes the banner.
		Host.Step(200);
		Assert.True(banner.FindChild("Yes").activeSelf);
		Assert.Equal(0, Notification.DialogResult);
		Click("Notification/No");
		Assert.Equal(2, Notification.DialogResult);
		Assert.False(banner.activeSelf);

		// The last answer does not carry over to the next question
		Notification.ShowDialog(Loc.Get("Confirm Purchase"));
		Assert.Equal(0, Notification.DialogResult);
		Click("Notification/Yes");
		Assert.Equal(1, Notification.DialogResult);

		Notification.ShowDownload(string.Format(Loc.Get("Downloading Item"), "Jo Stone"));
		// A download message shows the Dark Fill progress bar.
		Assert.True(banner.FindChild("Banner/Background/Dark Fill").activeSelf);
		// Nothing is downloading any more, so the bar is full and goes
		Host.Step();
		Assert.False(banner.activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void F19_FirstPickTutorialPagesThroughOnceAndIsRemembered()
	{
		ToRoster(GameType.Baseball);
		Drop(Kid("ava"), "PITCHER");
		GameObject panel = Ui("Tutorial Panel");
		UILabel text = panel.FindChild("Background/Info Background/TutorialLabel").GetComponent<UILabel>();
		// The first drop onto the roster opens the first-pick tutorial, which takes three clicks
		// to page through and then clears currentTutorial.
		Assert.True(panel.activeSelf);
		Assert.Equal(Global.TUTORIAL.FIRSTROSTER_BASEBALL, Global.currentTutorial);
		Assert.StartsWith("Nice Pick!", text.text);
		Assert.Equal(100, Profile.instance.actionPoints);
		Click("Tutorial Panel/Background");
		Assert.Contains("scan them into the game for action points", text.text);
		Click("Tutorial Panel/Background");
		Assert.StartsWith("Action points can be used", text.text);
		Click("Tutorial Panel/Background");
		Assert.False(panel.activeSelf);
		Assert.Equal(Global.TUTORIAL.NONE, Global.currentTutorial);

		// Shown once: the next pick brings neither the tutorial nor its points
		CloseRosterPopups();
		Assert.True(Drop(Kid("ben"), "CATCHER"));
		Assert.False(panel.activeSelf);
		Assert.Equal(100, Profile.instance.actionPoints);
		Assert.Empty(Host.Exceptions);

		Restart();
		Boot(GameType.Baseball);
		// After Restart the saved profile still records the tutorial as shown.
		Assert.True(Profile.instance.HasTutorialShown(0));
	}

	[Fact]
	public void RosterDropsOnTakenSlotsBumpOrSwapKids()
	{
		ToRoster(GameType.Baseball);
		RosterKid ava = Kid("ava"), ben = Kid("ben"), cora = Kid("cora");
		// Maps a kid to the name of the position playerPositions holds for it.
		Func<RosterKid, string> at = k => ((Global.POSITION)Global.playerPositions[k.Kid]).ToString();
		Drop(ava, "PITCHER");
		CloseRosterPopups();

		// From the list onto a taken slot: the one there moves to the first free slot
		Drop(ben, "PITCHER");
		// The dropped kid takes PITCHER and the kid already there moves to CATCHER; the other team
		// has picked once for each of our two picks.
		Assert.Equal(new[] { "CATCHER", "PITCHER" }, new[] { at(ava), at(ben) });
		Assert.Equal(2, Global.aiPositions.Count);
		Assert.Equal(UIWidget.Pivot.Bottom, Ui("Choose Roster/Positions/CATCHER/Label").GetComponent<UILabel>().pivot);

		// Between two taken slots: they swap, and the other team does not pick
		Drop(ava, "PITCHER");
		// Dropped from CATCHER back on PITCHER, the two kids trade places and the other team's
		// count stays at two.
		Assert.Equal(new[] { "PITCHER", "CATCHER" }, new[] { at(ava), at(ben) });
		Assert.Same(ben.transform.parent, Ui("Choose Roster/Positions/CATCHER/Grid").transform);
		Assert.Equal(2, Global.aiPositions.Count);

		// Onto one of ours: as onto that kid's slot
		NGUIHost.DragDrop(cora, ben.gameObject);
		Host.Step();
		// The third kid takes CATCHER and the kid there moves to BASE_1; BASE_2 is still empty, so
		// its label stays at the Center pivot.
		Assert.Equal(new[] { "CATCHER", "BASE_1" }, new[] { at(cora), at(ben) });
		Assert.Equal(3, Global.playerByPosition.Count);
		Assert.Equal(UIWidget.Pivot.Center, Ui("Choose Roster/Positions/BASE_2/Label").GetComponent<UILabel>().pivot);
		Assert.False(Ui("Common Menu Items/Play Background/Play Button").GetComponent<UIButton>().isEnabled);

		// Onto an empty slot: the old one is free again
		Drop(cora, "BASE_3");
		Assert.Equal("BASE_3", at(cora));
		Assert.Equal(3, Global.playerByPosition.Count);
		// Moving to BASE_3 frees CATCHER: the count stays at three and the CATCHER key is removed.
		Assert.False(Global.playerByPosition.ContainsKey((int)Global.POSITION.CATCHER));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void RosterShowsTheKidsACachedIndexListsAndTheOtherTeamStopsWhenNoneAreLeft()
	{
		// An index cached by an earlier version lists three of the required pack's kids
		Directory.CreateDirectory(dataPath);
		// Written before boot, so the roster is built from this index's three kids.
		File.WriteAllText(Path.Combine(dataPath, "index.xml"), @"<Dlc><Packs><Pack Id=""ActionTrack"" Version=""1"" BuiltIn=""True"" Path=""{PackId}"" Url=""{Platform}/{PackId}.unity3d.lz4"" Required=""True""><Items>
<Item Id=""ava"" Filter=""Kids"" /><Item Id=""ben"" Filter=""Kids"" /><Item Id=""cora"" Filter=""Kids"" /></Items></Pack></Packs></Dlc>");
		ToRoster(GameType.Baseball);
		Assert.Equal(3, Ui("Choose Roster/Scroll View/Grid").transform.childCount);

		// Ours, theirs, then ours takes the last kid
		Drop(Kid("ava"), "PITCHER");
		CloseRosterPopups();
		// After our first pick and the other team's reply, exactly one of the other two kids is
		// still Available. Taking it leaves none, so the other team makes no second pick.
		Assert.True(Drop(new[] { Kid("ben"), Kid("cora") }.Single(k => k.Taken == Taken.Available), "CATCHER"));
		Assert.Equal(2, Global.playerPositions.Count);
		Assert.Single(Global.aiPositions);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BackRetracesTheFlowAndBasketballGoesFromFieldToRoster()
	{
		ToRoster(GameType.Baseball);
		Drop(Kid("ava"), "PITCHER");
		CloseRosterPopups();
		Click("Common Menu Items/Back Container/Back Button");
		Assert.True(Ui("Game Settings").activeSelf);
		Assert.False(Ui("Tutorial Panel").activeSelf);
		// Going back from the roster to Game Settings clears both teams' picks.
		Assert.Empty(Global.playerPositions);
		Assert.Empty(Global.aiPositions);
		Click("Common Menu Items/Back Container/Back Button");
		Assert.True(Ui("Choose Field").activeSelf);

		// The other sport is another app, with its own saved files
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", System.IO.Path.Combine(dataPath, "Basketball"));
		Restart();
		ToRoster(GameType.Basketball);
		// Basketball lists seven kids and has three positions. Back from its roster leads to
		// Choose Field, since ToRoster skips Game Settings for this sport.
		Assert.Equal(7, Ui("Choose Roster/Scroll View/Grid").transform.childCount);
		FillRoster(BasketballPositionNames);
		Assert.Equal(3, Global.playerPositions.Count);
		Assert.Equal(3, Global.aiPositions.Count);
		Assert.True(Ui("Common Menu Items/Play Background/Play Button").GetComponent<UIButton>().isEnabled);
		Click("Common Menu Items/Back Container/Back Button");
		Assert.True(Ui("Choose Field").activeSelf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void KidPanelCancelRestoresAndMinusRefundsEarlierBuys()
	{
		ToRoster(GameType.Baseball);
		RosterKid ava = Kid("ava");
		Drop(ava, "PITCHER");
		while (Ui("Tutorial Panel").activeSelf)
		{
			Click("Tutorial Panel/Background");
		}
		string panel = "Choose Roster/Info Panel/Background/Info Background/";
		Skill pitching = ava.Kid.skills.skill0;
		Click(panel + "Skill0/PlusMinus/Plus");
		Click(panel + "Skill0/PlusMinus/Plus");
		Click(panel + "Cancel Button");
		// Two Plus clicks and then Cancel leave 100 points and no extra pitching.
		Assert.Equal(new[] { 100, 0 }, new[] { Profile.instance.actionPoints, pitching.Extra });

		Click("Choose Roster/Positions/PITCHER/Grid/ava");
		Click(panel + "Skill0/PlusMinus/Plus");
		Click(panel + "OK Button");
		Click("Choose Roster/Positions/PITCHER/Grid/ava");
		Click(panel + "Skill0/PlusMinus/Minus");
		// After one confirmed step (90 points, 20 extra), Minus refunds it at once, giving 100 and
		// 0. Cancel then restores the 90 and 20 the panel opened with.
		Assert.Equal(new[] { 100, 0 }, new[] { Profile.instance.actionPoints, pitching.Extra });
		Click(panel + "Cancel Button");
		Assert.Equal(new[] { 90, 20 }, new[] { Profile.instance.actionPoints, pitching.Extra });

		// A kid not on the team is shown, not powered up; a locked pro shows its banner
		Click("Choose Roster/Scroll View/Grid/mccutchen");
		// Opened from the list, the panel hides the Plus/Minus rows, and the pro banner shows only
		// for the locked kid.
		Assert.False(Ui(panel + "Skill0/PlusMinus").activeSelf);
		Assert.False(Ui("Choose Roster/Info Panel/Background/Panel/MojoPro").activeSelf);
		Click(panel + "Large OK Button");
		Click("Choose Roster/Scroll View/Grid/stone");
		Assert.True(Ui("Choose Roster/Info Panel/Background/Panel/MojoPro").activeSelf);
		Click(panel + "Large OK Button");

		// Hidden with its screen instead of closed, the panel undoes a buy as Cancel does
		Click("Choose Roster/Positions/PITCHER/Grid/ava");
		Click(panel + "Skill0/PlusMinus/Plus");
		// The check follows at once, with no step between hiding the screen and reading the
		// profile.
		Ui("Choose Roster").SetActive(false);
		Assert.Equal(new[] { 90, 20 }, new[] { Profile.instance.actionPoints, pitching.Extra });
		Assert.Empty(Host.Exceptions);
	}
}
