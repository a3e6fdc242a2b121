/*
 * Builds the test world for a basketball match and drives it frame by frame. StartMatch boots,
 * rigs the avatar bodies, loads the teams and rosters into Global, builds every object the game
 * code looks up by name, path, tag or layer, then plays until the drop-in starts. Play steps the
 * host, fails on any collected exception, and watches each player's shoot and shootRun animator
 * parameters so that the Shoot message is sent nine frames after either turns true, recording the
 * shooter in shotEvents. Touch, Tap and DragTo turn world points into screen presses through the
 * main camera, so all helpers need StartMatch first.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The host's part of a basketball match: the gameplay scene (court markers, hoops, ground,
/// out-of-bounds volumes, zones, ball, camera, UI) and the kid rigs that the pack's avatars load;
/// frames are stepped with the Shoot event sent when a shooting clip would send it.
/// </summary>
public abstract class BasketballScene : GameTest
{
	/// <summary>
	/// The BasketballGame component added last in BuildScene; null until StartMatch has run.
	/// </summary>
	protected BasketballGame game;
	protected GameObject quarterTime;
	/// <summary>
	/// True if any frame before the drop-in found the ball locked to a player; it only accumulates
	/// by OR.
	/// </summary>
	protected bool caughtBeforeDropIn;
	/// <summary>
	/// Players in the order their Shoot events were sent; the fixture never clears it, so it grows
	/// through a test.
	/// </summary>
	protected readonly List<BasketballPlayer> shotEvents = new List<BasketballPlayer>();
	/// <summary>
	/// Frame at which each animator's shoot or shootRun flag was first seen true; the entry is
	/// removed once both are false, which re-arms the event for the next shot.
	/// </summary>
	readonly Dictionary<Animator, int> shooting = new Dictionary<Animator, int>();

	/// <summary>
	/// More of the gameplay scene's UI that a test's job needs, built with it.
	/// </summary>
	protected System.Action moreUI;

	/// <summary>
	/// Boots, picks the teams and rosters as the menus would, builds the gameplay scene and runs
	/// until the ball is dropped in.
	/// </summary>
	protected void StartMatch(string[] human, string[] ai)
	{
		Boot(GameType.Basketball);
		// The sound manager the menus leave running.
		Assert.NotNull(GlobalSingleton<Quadarel.AudioManager>.Instance);
		Host.Step();
		// Each of these bodies gets the same blank rig.
		foreach (var body in new[] { "ashley.body", "dante.body", "ricky.body", "achmed.body" })
		{
			Rig(body);
		}
		Global.homeTeam = LoadTeam(0);
		Global.awayTeam = LoadTeam(1);
		// Each roster is added to its positions dictionary in order.
		Roster(Global.playerPositions, human);
		Roster(Global.aiPositions, ai);
		BuildScene();
		// Up to 600 frames until the AI team exists and no set piece is active, which marks the
		// drop-in's start.
		Assert.True(Play(() =>
		{
			caughtBeforeDropIn |= Basketball.ball.IsLocked() != null;
			return game.AITeam != null && !game.IsSetPieceActive;
		}, 600), "the drop-in did not start");
	}

	static Team LoadTeam(int i)
	{
		var team = new Team();
		team.Deserialize(Global.teams[i].Pack, Global.teams[i].Name);
		return team;
	}

	static void Roster(Dictionary<Kid, int> positions, string[] ids)
	{
		foreach (var id in ids)
		{
			var kid = new Kid();
			// Every kid is read by ID from the first kid pack.
			kid.Deserialize(Global.kids[0].Pack, id);
			// The slot is the dictionary's current size, so an empty dictionary gets 0, 1 and 2;
			// one already holding entries continues from its size.
			positions[kid] = positions.Count;
		}
	}

	static GameObject Child(GameObject parent, string name, float x, float y, float z)
	{
		var go = new GameObject(name);
		// A null parent makes a root object, whose local position is then its world position.
		go.transform.parent = parent != null ? parent.transform : null;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		var box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// A blank kid: an animated model with the bones the player code looks up.
	/// </summary>
	static void Rig(string name)
	{
		var root = Host.NewPrefab(name);
		var model = Child(root, "Model", 0, 0, 0);
		// Hips is bones[0]; the hands and finger bones hang off it.
		var bones = new List<Transform> { Child(model, "Hips", 0, 0.5f, 0).transform };
		foreach (var side in new[] { "Right", "Left" })
		{
			// Right hand at x 0.2, left at -0.2, both 0.5 above the hips and 0.15 forward.
			float x = side == "Right" ? 0.2f : -0.2f;
			var hand = Child(bones[0].gameObject, side + "HandLocator", x, 0.5f, 0.15f);
			bones.Add(hand.transform);
			bones.Add(Child(hand, side + "Middle3", 0, 0.08f, 0.02f).transform);
			bones.Add(Child(hand, side + "Pinky3", -0.04f, 0.02f, 0).transform);
			bones.Add(Child(hand, side + "Thumb2", 0.04f, 0.02f, 0).transform);
		}
		model.AddComponent<Animator>();
		model.AddComponent<AnimTriggers>();
		// The renderer's bone list gets Hips, then for each side the hand locator and its three
		// finger bones, in that order.
		model.AddComponent<SkinnedMeshRenderer>().bones = bones.ToArray();
	}

	void BuildScene()
	{
		var positions = new Dictionary<Global.POSITION, Vector3>
		{
			{ Global.POSITION.COURT_CENTER, Vector3.zero },
			{ Global.POSITION.COURT_CENTER_START, new Vector3(0, 8, 0) },
			{ Global.POSITION.DUGOUT, new Vector3(0, 0, -5.5f) },
			{ Global.POSITION.TEAM1_1, new Vector3(-0.35f, 0, 0) },
			{ Global.POSITION.TEAM1_2, new Vector3(-3, 0, 2) },
			{ Global.POSITION.TEAM1_3, new Vector3(-3, 0, -2) },
			{ Global.POSITION.TEAM2_1, new Vector3(0.35f, 0, 0) },
			{ Global.POSITION.TEAM2_2, new Vector3(3, 0, -2) },
			{ Global.POSITION.TEAM2_3, new Vector3(3, 0, 2) },
			{ Global.POSITION.BASELINE_LEFT, new Vector3(-8.7f, 0, 1) },
			{ Global.POSITION.BASELINE_RIGHT, new Vector3(8.7f, 0, 1) },
			{ Global.POSITION.SIDELINE, new Vector3(0, 0, 4.7f) },
		};
		foreach (var p in positions)
		{
			// Each court marker becomes a root object named after its POSITION value.
			Child(null, p.Key.ToString(), p.Value.x, p.Value.y, p.Value.z);
		}
		foreach (var side in new[] { -1, 1 })
		{
			// Hoops at x -7.5 and 7.5, 2.6 high; the backboard sits 0.35 and the stand 0.65
			// farther out than the hoop.
			var hoop = Child(null, side < 0 ? "HOOP_LEFT" : "HOOP_RIGHT", 7.5f * side, 2.6f, 0);
			Box(Child(hoop, "basketballHoop_1", 0, 0, 0), new Vector3(0.5f, 0.05f, 0.5f)).gameObject.AddComponent<BasketballHoopCollide>();
			Box(Child(hoop, "basketballBackboard_1", 0.35f * side, 0.45f, 0), new Vector3(0.1f, 1.1f, 1.8f)).gameObject.AddComponent<BasketballHoopCollide>();
			Box(Child(hoop, "Hoop Stand", 0.65f * side, -0.9f, 0), new Vector3(0.3f, 3.4f, 1.2f));
			// Out-of-bounds triggers on layer 8: baselines 1 thick centred at x -9 and 9,
			// sidelines 1 thick centred at z -5 and 5 and 19 long.
			var baseline = Child(null, "Out Of Bounds", 9 * side, 2, 0);
			var sideline = Child(null, "Out Of Bounds", 0, 2, 5 * side);
			Box(baseline, new Vector3(1, 6, 11), true);
			Box(sideline, new Vector3(19, 6, 1), true);
			foreach (var volume in new[] { baseline, sideline })
			{
				volume.layer = 8;
				volume.AddComponent<BasketballOutOfBounds>();
			}
		}
		// Ground's top face is at -0.01 and ClickGround's at 0, so the two boxes sit 0.01 apart.
		Box(Child(null, "Ground", 0, -0.51f, 0), new Vector3(30, 1, 20));
		Box(Child(null, "ClickGround", 0, -0.5f, 0), new Vector3(30, 1, 20));
		for (int i = 1; i <= 3; i++)
		{
			var target = Child(null, "CollisionObject" + i, 0, 0, 0);
			target.layer = 9;
			// Three 0.8 by 1.8 by 0.8 triggers on layer 9, their centre raised 0.9 so each box
			// stands on the ground.
			Box(target, new Vector3(0.8f, 1.8f, 0.8f), true).center = new Vector3(0, 0.9f, 0);
		}
		var space = Child(null, "Open Space Markers", 0, 0, 0);
		// Open-space markers lie in the +x half, mirrored across z.
		foreach (var z in new[] { -1, 1 })
		{
			Child(space, "Space", 2, 0, 2.5f * z);
			Child(space, "Space", 4, 0, 3 * z);
			Child(space, "Space", 5.5f, 0, 1.5f * z);
		}
		var zones = Child(null, "Zone Defence", 0, 0, 0);
		Child(zones, "Zone0", -5.5f, 0, -1.8f).transform.localScale = new Vector3(3, 1, 2.5f);
		Child(zones, "Zone1", -6.5f, 0, 0).transform.localScale = new Vector3(2, 1, 2);
		Child(zones, "Zone2", -5.5f, 0, 1.8f).transform.localScale = new Vector3(3, 1, 2.5f);
		Child(null, "Dunk Trail", 0, 0, 0);
		// Twenty up and turned to look straight down, so screen points map straight onto the
		// court.
		var camera = Child(null, "Main Camera", 0, 20, 0);
		camera.tag = "MainCamera";
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		camera.AddComponent<Camera>();

		// The ball starts at (0, 8, 0), the same point as COURT_CENTER_START.
		var ball = Child(null, "Ball_Default", 0, 8, 0);
		ball.tag = "BasketBall";
		ball.layer = 13;
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<SphereCollider>().radius = 0.12f;
		ball.AddComponent<BallCollision>();
		var basketball = ball.AddComponent<BasketballBall>();
		basketball.debugBall = Child(null, "Debug Ball", 0, 0, 0);
		var dunk = ScriptableObject.CreateInstance<BallAnimObject>();
		dunk.name = "o_Dunk_01_R";
		dunk.samples = 2;
		// Both samples of this dunk clip start at the same offset; a test may move one to see the
		// blend.
		dunk.ballAnim = new[] { new BallAnim { offset = new Vector3(0, 1.1f, 0.45f) }, new BallAnim { offset = new Vector3(0, 1.1f, 0.45f) } };
		basketball.ballAnims = new[] { dunk };
		Child(null, "AnimBall", 0, 0, 0).AddComponent<MeshRenderer>();

		foreach (var part in new[] { "", "/Halftone 1", "/Halftone 2", "/Dark Fill 1", "/Dark Fill 2" })
		{
			Make("/UI Root/Announcements/Container/Panel/Background" + part).AddComponent<UISprite>();
		}
		Make("/UI Root/Announcements/Container/Panel/Background/Label").AddComponent<UILabel>();
		Make("/UI Root/Hud").AddComponent<BasketballHud>();
		quarterTime = Make("/UI Root/Quarter Time");
		// The quarter-time screen starts hidden; tests wait for it to become active.
		quarterTime.SetActive(false);
		quarterTime.AddComponent<BasketballQuarterTime>();
		foreach (var team in new[] { "Away", "Home" })
		{
			Make("/UI Root/Quarter Time/Background/" + team + "Team/" + team + " Team Cell/Background/Name").AddComponent<UILabel>();
			Make("/UI Root/Quarter Time/Background/" + team + "Team/" + team + " Logo").AddComponent<UITexture>();
			Make("/UI Root/Quarter Time/Background/" + team + "Team/" + team + "Score/Score/Score").AddComponent<UILabel>();
		}
		Make("/UI Root/Quarter Time/Background/MenuHeading/Background/Name").AddComponent<UILabel>();
		if (moreUI != null)
		{
			moreUI();
		}

		new GameObject("Events").AddComponent<Events>();
		var director = new GameObject("Basketball Game");
		director.AddComponent<BasketballAudioSupport>();
		director.AddComponent<BasketballPowerUpController>();
		// The director object comes last, after all the scene objects above exist, with
		// BasketballGame its final component.
		game = director.AddComponent<BasketballGame>();
	}

	/// <summary>
	/// Steps frames until done; a shooting clip sends its Shoot event 0.3 s after it starts.
	/// </summary>
	protected bool Play(System.Func<bool> done, int maxFrames)
	{
		for (int i = 0; i < maxFrames; i++)
		{
			// done is checked before each step, so a condition already true costs no frame; after
			// maxFrames steps it is checked once more for the result.
			if (done())
			{
				return true;
			}
			Host.Step();
			// Any exception the host collected during the step fails the test at once.
			Assert.Empty(Host.Exceptions);
			foreach (var team in new[] { game.HumanTeam, game.AITeam })
			{
				// A team may still be null early in the match, so it is skipped.
				for (int p = 0; team != null && p < team.GetPlayerCount(); p++)
				{
					var animator = team.GetPlayer(p).GetComponentInChildren<Animator>();
					object shoot, shootRun;
					animator.parameters.TryGetValue("shoot", out shoot);
					animator.parameters.TryGetValue("shootRun", out shootRun);
					// true.Equals is false for a missing or non-bool value, so an absent parameter
					// counts as off.
					if (!true.Equals(shoot) && !true.Equals(shootRun))
					{
						shooting.Remove(animator);
					}
					else if (!shooting.ContainsKey(animator))
					{
						shooting[animator] = Host.Frame;
					}
					else if (Host.Frame - shooting[animator] == 9)
					{
						shotEvents.Add(team.GetPlayer(p));
						Host.SendMessage(animator.gameObject, "Shoot");
					}
				}
			}
		}
		return done();
	}

	protected void Play(int frames)
	{
		// With a condition that never holds, this steps exactly the given number of frames.
		Play(() => false, frames);
	}

	/// <summary>
	/// Presses the screen where the point shows, for a number of frames, then lets go.
	/// </summary>
	protected void Touch(Vector3 world, int frames = 1)
	{
		var screen = Camera.main.WorldToScreenPoint(world);
		Host.SetMouse(true, screen);
		Play(frames);
		Host.SetMouse(false, screen);
		// One more frame after the release so the game sees the press end.
		Play(1);
	}

	protected void Tap(BasketballPlayer player)
	{
		// Presses 1.8 above the player's feet.
		Touch(player.GetPosition() + new Vector3(0, 1.8f, 0));
	}

	protected void DragTo(Vector3 target)
	{
		// The holder is read before the press, which stays down until he is within 0.3 of the
		// target on the ground plane or 300 frames pass.
		var holder = Basketball.ball.IsLocked();
		var screen = Camera.main.WorldToScreenPoint(target);
		Host.SetMouse(true, screen);
		Play(() => Global.CloseEnoughXZ(holder.GetPosition(), target, 0.3f), 300);
		Host.SetMouse(false, screen);
		Play(1);
	}

	/// <summary>
	/// The teammate whose passing lane is farthest from any opponent.
	/// </summary>
	protected BasketballPlayer OpenTeammate(BasketballPlayer holder)
	{
		BasketballPlayer open = null;
		float best = -1;
		for (int i = 0; i < 3; i++)
		{
			var mate = holder.GetTeam().GetPlayer(i);
			float clear = float.MaxValue;
			for (int j = 0; mate != holder && j < 3; j++)
			{
				var opponent = game.OtherTeam(holder.GetTeam()).GetPlayer(j).GetPosition();
				// clear is the smallest distance from any opponent to the line from holder to
				// mate; the mate with the largest clear wins.
				clear = System.Math.Min(clear, game.ClosestDistanceToLine(opponent, holder.GetPosition(), mate.GetPosition()));
			}
			// The holder himself is skipped, so he is never returned; null only if no mate differs
			// from him.
			if (mate != holder && clear > best)
			{
				best = clear;
				open = mate;
			}
		}
		return open;
	}

	protected bool HumanHasBallInPlay()
	{
		return game.HumanHasBall() && !game.IsSetPieceActive;
	}
}
