/*
 * Builds the simulated match that the baseball tests play. StartMatch boots the host, sets up the
 * teams, kid rigs and field prefab, and registers BuildUI to run when the "BaseballUI" level
 * loads. It then creates the gameplay level's objects in code and steps until the first batter is
 * up. The protected fields game, hud and mainCamera are set during that setup and read by the
 * derived tests, so StartMatch must come before Play or Swing. Play is the per-frame input driver,
 * and Swing uses it to wait for a pitch before dragging the mouse through the ball's swipe target.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's baseball match: the gameplay level (game, ball, splines, strike and ball zones,
/// cameras), the field prefab LoadBaseballField instantiates (position markers, ground, foul, home
/// run and out-of-bounds volumes), blank kid rigs registered under the bodies the pack's kids use,
/// and the "BaseballUI" level (HUD, options menu, innings screen, announcements).
/// </summary>
public abstract class BaseballTest : GameTest
{
	/// <summary>
	/// Set by StartMatch; null until then.
	/// </summary>
	protected BaseballGame game;
	/// <summary>
	/// Set by BuildUI when the "BaseballUI" level loads.
	/// </summary>
	protected BaseballHud hud;
	protected Camera mainCamera;

	/// <summary>
	/// More of the "BaseballUI" level that a test's job needs, built with it.
	/// </summary>
	protected Action moreUI;

	protected static Vector3 V(float x, float y, float z)
	{
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// When T is BoxCollider, the box is solid with no extra component; any other T makes it a
	/// trigger and adds T to handle it. For example, "Ground" is solid, while "Foul Left" is a
	/// trigger carrying FoulTrigger.
	/// </summary>
	static GameObject Box<T>(Transform parent, string name, int layer, Vector3 centre, Vector3 size) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.layer = layer;
		go.transform.position = centre;
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = typeof(T) != typeof(BoxCollider);
		if (box.isTrigger)
		{
			go.AddComponent<T>();
		}
		return go;
	}

	static GameObject Field()
	{
		// LoadBaseballField instantiates this prefab, which is why the tests look for
		// "steele(Clone)".
		var field = Host.NewPrefab("Baseball/Fields/steele");
		var positions = new GameObject("Positions");
		positions.transform.parent = field.transform;
		// Marks in metres: the plate is at the origin and the field runs toward negative z. First
		// base lies on the -x side and third on +x. The pitcher is 12 m out, and second base with
		// its runner is 22.6 m out.
		var marks = new[]
		{
			Tuple.Create(Global.POSITION.PLATE, V(0, 0, 0)), Tuple.Create(Global.POSITION.CATCHER, V(0, 0, 1.2f)),
			Tuple.Create(Global.POSITION.BATTER_RH, V(-0.6f, 0, 0)), Tuple.Create(Global.POSITION.BATTER_LH, V(0.6f, 0, 0)),
			Tuple.Create(Global.POSITION.PITCHER, V(0, 0, -12)), Tuple.Create(Global.POSITION.BALL_START, V(0, 1, -12)),
			Tuple.Create(Global.POSITION.PITCHER_LOOK_LEFT, V(5, 0, -12)), Tuple.Create(Global.POSITION.PITCHER_LOOK_RIGHT, V(-5, 0, -12)),
			Tuple.Create(Global.POSITION.BASE_1, V(-11.3f, 0, -11.8f)), Tuple.Create(Global.POSITION.BASE_1_RUNNER, V(-11.3f, 0, -11.3f)),
			Tuple.Create(Global.POSITION.BASE_2, V(-6, 0, -19)), Tuple.Create(Global.POSITION.BASE_2_PLATE, V(0.5f, 0, -22.6f)),
			Tuple.Create(Global.POSITION.BASE_2_RUNNER, V(0, 0, -22.6f)), Tuple.Create(Global.POSITION.SHORT_STOP, V(6, 0, -19)),
			Tuple.Create(Global.POSITION.BASE_3, V(11.3f, 0, -11.8f)), Tuple.Create(Global.POSITION.BASE_3_RUNNER, V(11.3f, 0, -11.3f)),
			Tuple.Create(Global.POSITION.LEFT_FIELD, V(12, 0, -28)), Tuple.Create(Global.POSITION.CENTER_FIELD, V(0, 0, -32)),
			Tuple.Create(Global.POSITION.RIGHT_FIELD, V(-12, 0, -28)), Tuple.Create(Global.POSITION.DUGOUT, V(10, 0, 2)),
		};
		foreach (var mark in marks)
		{
			// Each mark is named by the enum's ToString; a position with no mark here, such as
			// TEAM1_1, has none to find.
			var m = new GameObject(mark.Item1.ToString());
			m.transform.parent = positions.transform;
			m.transform.position = mark.Item2;
		}
		// The ground's top face is at y = 0 (centre -0.5, height 1), and it spans x -150 to 150
		// and z 110 to -190.
		Box<BoxCollider>(field.transform, "Ground", 0, V(0, -0.5f, -40), V(300, 1, 300));
		// The foul volumes span x 10 to 150 and x -10 to -150, with z between -10 and 10,
		// alongside the plate.
		Box<FoulTrigger>(field.transform, "Foul Left", 13, V(80, 2, 0), V(140, 4, 20));
		Box<FoulTrigger>(field.transform, "Foul Right", 13, V(-80, 2, 0), V(140, 4, 20));
		// y 2 to 41 and z -45 to -105: anything entering above 2 m over the outfield wall line.
		Box<HomeRunTrigger>(field.transform, "Home Run", 13, V(0, 21.5f, -75), V(200, 39, 60));
		// Same footprint as the Home Run volume but only y -1 to 1.5, leaving a 0.5 m gap below
		// the home-run volume.
		Box<OutOfBoundsTrigger>(field.transform, "Stands", 13, V(0, 0.25f, -75), V(200, 2.5f, 60));
		Object("Second Base", field.transform).transform.position = V(0, 0, -22.6f);
		return field;
	}

	/// <summary>
	/// A body prefab with a "Rig" child carrying Animator, AnimTriggers and two hand locators used
	/// as the skinned mesh's bones.
	/// </summary>
	static GameObject KidRig(string body)
	{
		var root = Host.NewPrefab(body);
		var rig = new GameObject("Rig");
		rig.transform.parent = root.transform;
		rig.AddComponent<Animator>();
		rig.AddComponent<AnimTriggers>();
		var bones = new Transform[2];
		foreach (var side in new[] { -1, 1 })
		{
			var hand = new GameObject(side < 0 ? "LeftHandLocator" : "RightHandLocator");
			hand.transform.parent = rig.transform;
			hand.transform.localPosition = V(0.25f * side, 0.9f, 0.2f);
			// (side + 1) / 2 maps -1 to 0 (left) and 1 to 1 (right).
			bones[(side + 1) / 2] = hand.transform;
		}
		rig.AddComponent<SkinnedMeshRenderer>().bones = bones;
		return root;
	}

	static GameObject Object(string name, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	static Camera Cam(string name, Vector3 at, Vector3 lookAt)
	{
		var cam = Object(name).AddComponent<Camera>();
		cam.transform.position = at;
		// Points the camera from at toward lookAt.
		cam.transform.rotation = Quaternion.LookRotation(lookAt - at);
		return cam;
	}

	static T Ui<T>(string path) where T : Component
	{
		return Make(path).AddComponent<T>();
	}

	/// <summary>
	/// Builds the UI hierarchy the game's scripts and the tests reach by path. Select Play and
	/// Innings start inactive until the game shows them.
	/// </summary>
	void BuildUI()
	{
		foreach (var part in new[] { "Background", "Background/Halftone 1", "Background/Halftone 2", "Background/Dark Fill 1", "Background/Dark Fill 2" })
		{
			Ui<UISprite>("/UI Root/Announcements/Container/Panel/" + part);
		}
		Ui<UILabel>("/UI Root/Announcements/Container/Panel/Background/Label");

		var hudObject = Make("/UI Root/Hud");
		hud = hudObject.AddComponent<BaseballHud>();
		// Adds a UIButton at the path and binds the callback to its onClick.
		Action<string, EventDelegate.Callback> button = (path, call) => Ui<UIButton>(path).onClick.Add(new EventDelegate(call));
		button("/UI Root/Hud/Base 1", hud.FirstBaseClicked);
		button("/UI Root/Hud/Base 2", hud.SecondBaseClicked);
		button("/UI Root/Hud/Base 3", hud.ThirdBaseClicked);
		button("/UI Root/Hud/Home", hud.HomeBaseClicked);
		foreach (var b in new[] { "Base 1", "Base 2", "Base 3" })
		{
			Ui<UISprite>("/UI Root/Hud/" + b);
		}
		UISprite home = Ui<UISprite>("/UI Root/Hud/Runners/Home"), second = Ui<UISprite>("/UI Root/Hud/Runners/Second");
		// At height 0.226 the Second sprite lines up with a runner at z = -22.6 under the -0.01
		// scale the runner markers use, and Home stays at the origin.
		second.transform.position = V(0, 0.226f, 0);
		for (int i = 1; i <= 3; i++)
		{
			var marker = Ui<BaseballRunnerHud>("/UI Root/Hud/Runners/Runner " + i);
			marker.homeBaseUI = home;
			marker.secondBaseUI = second;
			// Runner markers start hidden; the game shows one when a runner is on base.
			marker.gameObject.SetActive(false);
		}

		var options = Make("/UI Root/Select Play");
		options.SetActive(false);
		Make("/UI Root/Select Play/Left");
		foreach (var panel in new[] { "Top", "Middle", "Bottom" })
		{
			Ui<UIPanel>("/UI Root/Select Play/Right/" + panel + " Panel");
			Ui<UISprite>("/UI Root/Select Play/Right/" + panel + " Panel/Button/Shadow");
		}
		for (int i = 1; i <= 3; i++)
		{
			string p = "/UI Root/Select Play/Right/Bottom Panel/Powerup Panel " + i;
			Ui<UIPanel>(p);
			Ui<UISprite>(p + "/Button/Shadow");
			Ui<UISprite>(p + "/Button/Icon");
			Ui<UILabel>(p + "/Button/Icon Background/Label");
		}
		var selectPlay = options.AddComponent<BaseballSelectPlay>();
		button("/UI Root/Select Play/Right/Bottom Panel/Powerup Panel 1/Button", selectPlay.OnPowerup1Clicked);
		button("/UI Root/Select Play/Right/Bottom Panel/Powerup Panel 2/Button", selectPlay.OnPowerup2Clicked);
		button("/UI Root/Select Play/Right/Bottom Panel/Powerup Panel 3/Button", selectPlay.OnPowerup3Clicked);
		button("/UI Root/Select Play/Right/Top Panel/Button", selectPlay.OnTopClicked);
		button("/UI Root/Select Play/Right/Middle Panel/Button", selectPlay.OnMiddleClicked);
		button("/UI Root/Select Play/Right/Bottom Panel/Button", selectPlay.OnBottomClicked);

		var innings = Make("/UI Root/Innings");
		innings.SetActive(false);
		string table = "/UI Root/Innings/Background/Teams Container/Table/";
		foreach (var label in new[] { "Away Team Cell/Background/Name", "Home Team Cell/Background/Name", "Away Inning Score Cell R/Score/Score",
			"Away Inning Score Cell H/Score/Score", "Away Inning Score Cell E/Score/Score", "Home Inning Score Cell R/Score/Score",
			"Home Inning Score Cell H/Score/Score", "Home Inning Score Cell E/Score/Score" })
		{
			Ui<UILabel>(table + label);
		}
		// Ten inning columns, 0 to 9.
		for (int i = 0; i < 10; i++)
		{
			Ui<UILabel>(table + "Inning Column Header " + i + "/Label");
			Ui<UILabel>(table + "Away Inning Score Cell " + i + "/Score/Score");
			Ui<UILabel>(table + "Home Inning Score Cell " + i + "/Score/Score");
		}
		foreach (var slot in new[] { "Due Up", "On Deck", "In Hole" })
		{
			foreach (var label in new[] { "Avg Background/Avg", "Name Background/Field Position", "Name Background/Name", "Today Background/Today" })
			{
				Ui<UILabel>("/UI Root/Innings/Background/" + slot + "/" + label);
			}
			Ui<UITexture>("/UI Root/Innings/Background/" + slot + "/Avatar");
		}
		Ui<UILabel>("/UI Root/Innings/Background/Pitcher/ERA Background/ERA");
		Ui<UILabel>("/UI Root/Innings/Background/Pitcher/Name Background/Name");
		Ui<UITexture>("/UI Root/Innings/Background/Offense Logo");
		Ui<UITexture>("/UI Root/Innings/Background/Defense Logo");
		foreach (var label in new[] { "Away/Score", "Home/Score", "Winning Team" })
		{
			Ui<UILabel>("/UI Root/Innings/Background/End Innings/" + label);
		}
		Ui<UITexture>("/UI Root/Innings/Background/End Innings/Away Logo");
		Ui<UITexture>("/UI Root/Innings/Background/End Innings/Home Logo");
		innings.AddComponent<BaseballInningsScreen>();
		// Invoked after every built-in part exists.
		if (moreUI != null)
		{
			moreUI();
		}
	}

	/// <summary>
	/// Boots, picks the first two teams of the pack and the innings as the menus would, builds the gameplay level
	/// and steps until the first batter has come to the plate.
	/// </summary>
	protected void StartMatch(string field = "steele", int innings = 9)
	{
		Boot(GameType.Baseball);
		// Set before the teams and levels so that the match reads it when it starts.
		Profile.instance.numberOfInnings = innings;
		var teams = new Team[2];
		for (int i = 0; i < 2; i++)
		{
			teams[i] = new Team();
			// Loads the pack's first two teams; the first becomes the home team and the second the
			// away team.
			teams[i].Deserialize(Global.teams[i].Pack, Global.teams[i].Name);
		}
		Global.homeTeam = teams[0];
		Global.awayTeam = teams[1];
		Global.selectedField = field;
		foreach (var body in new[] { "achmed.body", "ashley.body", "dante.body", "ricky.body" })
		{
			KidRig(body);
		}
		Field();
		// BuildUI runs when the game loads the "BaseballUI" level, not here.
		Host.RegisterScene("BaseballUI", BuildUI);
		// The front end has the audio manager running before any match.
		Assert.NotNull(GlobalSingleton<Quadarel.AudioManager>.Instance);
		Application.LoadLevel("gameplayBaseball");
		Host.Step();

		Object("Level").AddComponent<LoadBaseballField>();
		Object("Events").AddComponent<Events>();
		Object("Player Drop Shadow").AddComponent<MeshRenderer>();
		Object("Glove_Left_Low");
		Object("Glove_Right_Low");

		var points = new Transform[4];
		var splines = Object("Splines");
		for (int i = 0; i < 4; i++)
		{
			points[i] = Object(i == 1 ? "Spline Pitcher Right Hand" : "Spline Point " + i, splines.transform).transform;
			// The points lie on one straight line: (0,1.3,-11.5) + (i-1)(0,-0.7,16.5) gives
			// (0,2,-28), (0,1.3,-11.5), (0,0.6,5) and (0,-0.1,21.5). At z = 0 the line is 1.3 -
			// 0.7 × 11.5/16.5 ≈ 0.81 high, close to the strike zone's centre.
			points[i].position = V(0, 1.3f, -11.5f) + (i - 1) * V(0, -0.7f, 16.5f);
		}
		var pitches = new BallSpline[3];
		for (int i = 0; i < 3; i++)
		{
			pitches[i] = splines.AddComponent<BallSpline>();
			pitches[i].points = points;
			// The three speeds are 0.8, 0.95 and 1.1.
			pitches[i].speed = 0.8f + 0.15f * i;
		}

		var ballObject = Object("Ball_Default");
		// Layer 8 matches the Ball Zone trigger created below.
		ballObject.layer = 8;
		ballObject.AddComponent<SphereCollider>().radius = 0.1f;
		ballObject.AddComponent<Rigidbody>().isKinematic = true;
		ballObject.AddComponent<MeshRenderer>();
		ballObject.AddComponent<PowerUpController>().powerUps = new GameObject[0];
		Object("Ball_TrickPitch", ballObject.transform);
		var ball = ballObject.AddComponent<BaseballBall>();
		ball.ballShadow = Object("Ball Shadow");
		ball.ghostBall = Object("Ghost Ball");
		ball.fakeBall0 = Object("Fake Ball 0");
		ball.fakeBall1 = Object("Fake Ball 1");
		ball.hitIndicatorFake0 = Object("Fake Indicator 0");
		ball.hitIndicatorFake1 = Object("Fake Indicator 1");

		// 0.6 by 0.6 across, centred 0.8 high over the plate and 1 deep along z, on layer 12.
		var strikeZone = Box<StrikeZoneTrigger>(null, "Strike Zone", 12, V(0, 0.8f, 0), V(0.6f, 0.6f, 1f));
		strikeZone.AddComponent<MeshRenderer>();
		ball.strikeZoneCenter = strikeZone;
		// Behind the plate at z = 4, eye height 1.7, looking out toward (0, 0.8, -6); Play and
		// Swing map world points to the screen through it.
		mainCamera = Cam("Main Camera", V(0, 1.7f, 4), V(0, 0.8f, -6));

		game = Object("Game").AddComponent<BaseballGame>();
		game.ball = ball;
		game.pitchSplines = pitches;
		game.fakeSplines = new[] { pitches[0], pitches[1] };
		game.strikeZone = strikeZone;
		// Spans x -3 to 3, y -1 to 3 and z 1.5 to 3.5, just behind the catcher's mark at z = 1.2.
		game.ballZone = Box<BallZoneTrigger>(null, "Ball Zone", 8, V(0, 1, 2.5f), V(6, 4, 2));
		game.mainCamera = mainCamera;
		game.playCamera = Cam("Play Camera", V(0, 12, 10), V(0, 0, -20));
		game.featureCamera = Cam("Feature Camera", V(15, 3, 0), V(0, 1, -10));
		game.skyCamera = Cam("Sky Camera", V(0, 40, -10), V(0, 0, -20));
		game.hitIndicator = Object("Hit Indicator");
		game.pitchLocator = Object("Pitch Locator");
		game.swipeTrail = Object("Swipe Trail");
		game.bat = Object("Bat_Wooden");
		game.homeRunParticles = Object("Home Run Particles");
		game.homeRunParticles.AddComponent<ParticleSystem>();
		game.winGameParticles = Object("Win Particles");
		game.winGameParticles.AddComponent<ParticleSystem>();

		// Gives setup at most 900 frames to finish and bring a batter up.
		Assert.True(Host.RunUntil(() => game.Initialised && game.OffensiveTeam.GetBatter() != null, 900), "the match was not set up");
	}

	protected BaseballPlayer Pitcher
	{
		get { return game.DefensiveTeam.GetPlayer(Global.POSITION.PITCHER); }
	}

	protected bool PitchInFlight
	{
		// True once the pitched ball has left the pitcher and is more than a metre in front of the
		// pitcher's mark at z = -12.
		get { return game.DefensiveTeam.GetState() == TEAM_STATE.BALL_PITCHED && Baseball.ball.IsLocked() == null && Baseball.ball.Position.z > -11f; }
	}

	protected static string Announced
	{
		get { return Make("/UI Root/Announcements/Container/Panel/Background/Label").GetComponent<UILabel>().text; }
	}

	/// <summary>
	/// The host's part until done: the human's choice in the play menu (the fastball when pitching,
	/// a swing of the given button when batting), a touch at aim while the human pitcher aims,
	/// PitchThrown when the pitcher's throw is on, and a click that closes the innings screen; while
	/// a tutorial is up, only the click on it.
	/// </summary>
	protected void Play(System.Func<bool> done, Vector3 aim, string swing = "Top", int frames = 12000)
	{
		// done is checked before each frame, so the loop stops on the frame it first holds; after
		// frames steps the final assert fails the test.
		for (int i = 0; i < frames && !done(); i++)
		{
			// While a tutorial is open, the only input that frame is the click on it.
			GameObject tutorial = GameObject.Find("/UI Root/Tutorial/Background");
			if (tutorial != null)
			{
				NGUIHost.Click(tutorial);
				Host.Step();
				continue;
			}
			var batter = game.OffensiveTeam.GetBatter();
			if (game.IsHumanPitching() && game.DefensiveTeam.GetState() == TEAM_STATE.PITCHER_WIND_UP && game.OffensiveTeam.GetState() == TEAM_STATE.BATTER_READY)
			{
				NGUIHost.Click(Make("/UI Root/Select Play/Right/Bottom Panel/Button"));
			}
			if (game.IsHumanBatting() && batter != null && batter.GetState() == PLAYER_STATE.BATTER_PREP_SWING)
			{
				NGUIHost.Click(Make("/UI Root/Select Play/Right/" + swing + " Panel/Button"));
			}
			// The mouse is held down only while the defence waits for a strike-zone tap, at the
			// screen point of aim.
			Host.SetMouse(game.DefensiveTeam.GetState() == TEAM_STATE.WAIT_STRIKEZONE_TAP, mainCamera.WorldToScreenPoint(aim));
			var pitch = Pitcher.GetComponentInChildren<Animator>().parameters;
			// Delivers the PitchThrown message the pitcher's animation triggers receive, once the
			// pitch parameter is set and the pitcher still holds the ball.
			if (game.DefensiveTeam.GetState() == TEAM_STATE.BALL_PITCHED && Baseball.ball.IsLocked() == Pitcher && pitch.ContainsKey("pitch") && (bool)pitch["pitch"])
			{
				Host.SendMessage(Pitcher.GetComponentInChildren<AnimTriggers>().gameObject, "PitchThrown");
			}
			// The innings screen is clicked every frame, so it closes as soon as it opens; the
			// result is not checked.
			NGUIHost.Click(Make("/UI Root/Innings"));
			Host.Step();
		}
		Assert.True(done(), "the match did not get there");
	}

	/// <summary>
	/// The human batter's swipe (after choosing the swing button) through the hit indicator over
	/// three frames, started when the pitch is lead metres short of it; down and right are the parts
	/// of the screen's height and width it crosses, so its speed and direction.
	/// </summary>
	protected void Swing(float lead, float down, float right = 0f, string swing = "Top")
	{
		// The aim is unused while the human bats; the extra step lets the ball's swipe target
		// update.
		Play(() => PitchInFlight, Vector3.zero, swing);
		Host.Step();
		Vector3 target = Baseball.ball.GetSwipeTarget();
		// For example, with the target at z = 0 and a lead of 7, the swipe starts once the ball
		// reaches z = -7.
		Assert.True(Host.RunUntil(() => Baseball.ball.Position.z >= target.z - lead, 300));
		Vector3 at = mainCamera.WorldToScreenPoint(target);
		// Four samples with factors -0.5, -1/6, 1/6 and 0.5 drag the mouse across the target,
		// centred on it. With down 0.3 on a 1080-pixel screen, the drag runs from 162 px above the
		// target to 162 px below it; a positive right moves it from left to right.
		for (int i = 0; i <= 3; i++)
		{
			Host.SetMouse(true, at + V(Screen.width * right, -Screen.height * down, 0) * (i / 3f - 0.5f));
			Host.Step();
		}
		// Releasing the mouse ends the swipe.
		Host.SetMouse(false, at);
	}
}
