/*
 * Drives a whole simulated baseball match through the BaseballTest base class. Each test calls
 * StartMatch to build the levels and step to the first batter. It then advances frames with Play,
 * which answers the play menu, aims pitches, fires PitchThrown and closes the innings screen.
 * Swing injects a mouse swipe. Asserts cover game state, ball state, UI labels and
 * Host.Exceptions. Several tests seed Unity's Random so the AI's pitches and fielding follow a
 * repeatable course, and the Rules tests skip play by calling IncreaseOuts and editing scores
 * directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BaseballMatchTests : BaseballTest
{
	[Fact]
	public void B1_SetsUpAMatch()
	{
		// Passes null for the field name instead of the default "steele"; the asserts below still
		// expect the steele clone under Level.
		StartMatch(null);

		Assert.Contains("BaseballUI", Host.LevelsLoaded);
		Assert.NotNull(GameObject.Find("Level/steele(Clone)/Positions"));
		Assert.Same(game.ball, Baseball.ball);
		Assert.True(game.HumanTeam.IsHuman && game.AITeam.IsAI);
		// The AI team bats in the top half, so it starts on offence while the human team fields.
		Assert.Same(game.AITeam, game.OffensiveTeam);
		Assert.Equal(9, game.HumanTeam.GetPlayerCount());
		Assert.Equal(9, game.AITeam.GetPlayerCount());
		Assert.Equal(9, Global.playerPositions.Count);

		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		// RunUntil steps the host for at most 600 frames and reports whether the condition came
		// true; the batter has to walk to the plate first.
		Assert.True(Host.RunUntil(() => batter.GetState() == PLAYER_STATE.BATTER_IDLE_READY, 600));
		Assert.Equal(Global.POSITION.BATTER, batter.GetID());
		// The mark depends on the bat hand: BATTER_LH is placed at x = 0.6 and BATTER_RH at x =
		// -0.6 by Field().
		Vector3 plate = game.GetPosition(batter.IsLeftHandedBat() ? Global.POSITION.BATTER_LH : Global.POSITION.BATTER_RH);
		Assert.True(Global.CloseEnoughXZ(batter.transform.position, plate, 0.2f));
		foreach (var position in new[] { Global.POSITION.PITCHER, Global.POSITION.CATCHER, Global.POSITION.CENTER_FIELD })
		{
			BaseballPlayer fielder = game.DefensiveTeam.GetPlayer(position);
			Assert.True(Global.CloseEnoughXZ(fielder.transform.position, game.GetPosition(position), 0.2f), position.ToString());
		}
		// IsLocked returns the player holding the ball, so the pitcher has it at the start.
		Assert.Same(game.DefensiveTeam.GetPlayer(Global.POSITION.PITCHER), Baseball.ball.IsLocked());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B2_PitchesMakeTheCount()
	{
		StartMatch();
		// The strike zone is centred at (0, 0.8) and is 0.6 wide, spanning x -0.3 to 0.3, so
		// aiming at x = 1.5 is outside it, while middle is its centre.
		Vector3 wide = V(1.5f, 0.8f, 0), middle = V(0, 0.8f, 0);
		BaseballPlayer first = game.OffensiveTeam.GetBatter();

		// Play checks done before acting, so it stops in the wind-up without making its own Bottom
		// click, leaving the Top button to be chosen here.
		Play(() => game.DefensiveTeam.GetState() == TEAM_STATE.PITCHER_WIND_UP && game.OffensiveTeam.GetState() == TEAM_STATE.BATTER_READY, wide);
		Assert.True(NGUIHost.Click(Make("/UI Root/Select Play/Right/Top Panel/Button")));
		Assert.Contains(Fingerprint.Metrics, m => m.Key == "Player_GamePlay_ChoosePitch" && m.Value.ContainsKey("Curve"));
		// From here Play pitches with the Bottom button, aimed wide, so each pitch adds a ball.
		Play(() => game.GetBalls == 1, wide);
		Assert.Equal(0, game.GetStrikes);
		Play(() => Announced == "Ball!", wide);
		// After four balls the first batter walks: a new batter comes up, first stands at first
		// base, and the count of balls is back to zero.
		Play(() => game.OffensiveTeam.GetBatter() != first, wide);
		Assert.Equal(PLAYER_STATE.AT_FIRST, first.GetState());
		Assert.Equal(0, game.GetBalls);

		// The human bats in the bottom half (InningHalf 1), aiming the AI's pitches is irrelevant,
		// but Play still needs an aim.
		Play(() => game.InningHalf == 1 && game.OffensiveTeam.GetBatter() != null, middle);
		Assert.True(game.IsHumanBatting());
		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		// A lead of 14 m starts each swipe too early, so all three count as strikes and the third
		// puts the batter out.
		for (int strike = 1; strike <= 3; strike++)
		{
			Swing(14f, 0.3f);
			// The lambda reads this iteration's strike; on the third pass it is the out that ends
			// the wait.
			Play(() => game.GetStrikes == strike || game.GetOuts == 1, middle);
		}
		Assert.Equal(1, game.GetOuts);
		Assert.Equal(Global.POSITION.DUGOUT, batter.GetID());
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Elevation of a vector above the ground plane in degrees, asin(y / |v|); for example (0, 1,
	/// 1) gives asin(0.707) = 45. A zero vector divides by zero and gives NaN.
	/// </summary>
	static float Angle(Vector3 v)
	{
		return (float)(System.Math.Asin(v.y / v.magnitude) * 180.0 / System.Math.PI);
	}

	[Fact]
	public void B3_BatsWithTheSwipe()
	{
		StartMatch();
		// Seeded: on some courses the AI's half inning runs on past the frames given.
		Random.InitState(4);
		Vector3 middle = V(0, 0.8f, 0);
		Play(() => game.InningHalf == 1 && game.OffensiveTeam.GetBatter() != null, middle);
		// Summing the nine AI players' at-bats shows the AI actually batted in the top half.
		Assert.True(Enumerable.Range(0, 9).Sum(i => game.AITeam.GetPlayer(i).today.atBats) > 0);

		// A lead of only 1 m starts the swipe late: the swing is registered, but the ball is not
		// hit and it becomes strike one.
		Swing(1f, 0.3f);
		Play(() => game.GetStrikes == 1, middle);
		Assert.True(game.SwingAtBall && !Baseball.ball.GetBallHitStatus());

		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		// A lead of 7 m with a 0.3-height swipe gives a power hit whose launch angle must be
		// within 1 degree of game.powerAngle.
		Swing(7f, 0.25f);
		Play(() => Baseball.ball.GetBallHitStatus(), middle);
		Vector3 power = Baseball.ball.Velocity;
		Assert.Equal(Baseball.HIT.POWER, game.HitType);
		Assert.InRange(Angle(power), game.powerAngle - 1f, game.powerAngle + 1f);
		// Negative z points out into the field, where the pitcher stands at z = -12 and centre
		// field at -32.
		Assert.True(power.z < 0f);
		Play(() => batter.GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST, middle);

		// A taller swipe (0.6) with the Middle button gives a line drive, which must leave more
		// than 1.5 times as fast as the power hit.
		Swing(7f, 0.6f, 0f, "Middle");
		Play(() => Baseball.ball.GetBallHitStatus(), middle);
		Vector3 drive = Baseball.ball.Velocity;
		Assert.Equal(Baseball.HIT.LINE_DRIVE, game.HitType);
		Assert.InRange(Angle(drive), game.lineDriveAngle - 1f, game.lineDriveAngle + 1f);
		Assert.True(drive.magnitude > power.magnitude * 1.5f);
		Assert.True(game.IsHumanBatting());

		// Play with "Bottom" keeps choosing the Bottom swing button until a pitch is bunted,
		// within 900 frames.
		Play(() => game.HitType == Baseball.HIT.BUNT, middle, "Bottom", 900);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B4_BallInPlayFoulHomeRunAndDouble()
	{
		StartMatch();
		// Seeded: on some courses the AI's half inning runs on past the frames given.
		Random.InitState(4);
		Vector3 middle = V(0, 0.8f, 0);
		Play(() => game.InningHalf == 1 && game.OffensiveTeam.GetBatter() != null, middle);
		// Seeded for the pitches: a frozen or slowed pitch (an AI power-up) makes a swipe miss.
		Random.InitState(8);

		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		// A sideways swipe (half the screen width) sends the ball foul, and it is still moving as
		// a hit ball.
		Swing(7f, 0f, 0.5f, "Middle");
		Play(() => game.IsFoul(), middle);
		Assert.True(Baseball.ball.GetBallHitStatus() && Baseball.ball.IsMoving());
		Play(() => game.GetStrikes == 1, middle);
		// A foul only adds a strike, so the same batter stays up.
		Assert.Equal(Global.POSITION.BATTER, batter.GetID());

		// A full-height swipe (down 1) gives the home run.
		Swing(7f, 1f);
		Play(() => game.HomeRunMode, middle);
		// The Home Run volume spans y 2 to 41 (21.5 ± 19.5) and z -45 to -105 (-75 ± 30), so these
		// bounds put the ball at or beyond its front face.
		Assert.True(Baseball.ball.Position.y > 2f && Baseball.ball.Position.z < -45f);
		Play(() => game.HumanTeam.Score == 1, middle);
		// scores[0] holds the runs of the first inning.
		Assert.Equal(1, game.HumanTeam.scores[0]);
		Assert.Equal(Global.POSITION.DUGOUT, batter.GetID());

		Play(() => game.OffensiveTeam.GetBatter() != batter, middle);
		batter = game.OffensiveTeam.GetBatter();
		Swing(7f, 0.3f, 0.2f, "Middle");
		// The Stands volume under the home-run volume spans y -1 to 1.5, so a ball reaching it low
		// is announced as a ground rule double.
		Play(() => Announced == "Ground Rule Double!", middle);
		Assert.Equal(PLAYER_STATE.AT_SECOND, batter.GetState());
		// The batter is placed on the BASE_2_RUNNER mark at (0, 0, -22.6) within 0.01.
		Assert.True(Global.CloseEnoughXZ(game.GetPosition(Global.POSITION.BASE_2_RUNNER), batter.transform.position, 0.01f));
		Assert.False(game.HomeRunMode);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Rules_ABallIntoTheStandsOnTheFlyIsAHomeRun()
	{
		StartMatch();
		// Waits for an AI hit still in the air, not held by anyone and past z = -15, which is
		// beyond the pitcher's mark at -12.
		Play(() => game.OffensiveTeam.GetState() == TEAM_STATE.BALL_IN_PLAY && Baseball.ball.IsLocked() == null && !Baseball.ball.HasBounced() && Baseball.ball.Position.z < -15f, V(0, 0.8f, 0));
		// A low drive that enters the stands under the home-run volume
		GameObject.Find("Level/steele(Clone)/Stands").transform.position = Baseball.ball.Position;
		// One step lets the moved Stands trigger meet the ball; because the ball has not bounced,
		// the result is a home run and not an automatic double.
		Host.Step();
		Assert.True(game.HomeRunMode);
		Assert.False(game.AutomaticDoubleMode);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B5_FieldsCatchesAndThrowsOut()
	{
		StartMatch();
		Vector3 middle = V(0, 0.8f, 0);
		BaseballPlayer thrower = null;
		// Waits until the human is fielding and some fielder other than the pitcher holds the
		// ball.
		Play(() => game.HumanFielding && Baseball.ball.IsLocked() != null && Baseball.ball.IsLocked() != Pitcher, middle);
		thrower = Baseball.ball.IsLocked();
		// Clicking Base 1 orders a throw to first; the second condition ends the wait if the ball
		// leaves the thrower some other way, so that the assert below can report it.
		Assert.True(NGUIHost.Click(Make("/UI Root/Hud/Base 1")));
		Play(() => game.GetThrowToFirst() > 0f || Baseball.ball.IsLocked() != thrower, middle);
		Assert.True(game.GetThrowToFirst() > 0f);
		Play(() => game.InningHalf == 1 && game.OffensiveTeam.GetBatter() != null, middle);

		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		// A 0.2 swipe gives a fly ball caught on the fly (no bounces) by a fielder other than the
		// catcher, which is one out.
		Swing(7f, 0.2f);
		Play(() => Baseball.ball.GetBallHitStatus(), middle);
		Play(() => Baseball.ball.IsLocked() != null, middle);
		Assert.Equal(0, Baseball.ball.BounceCount);
		Assert.NotEqual(Global.POSITION.CATCHER, Baseball.ball.IsLocked().GetID());
		Assert.Equal(1, game.GetOuts);
		Assert.Equal(Global.POSITION.DUGOUT, batter.GetID());

		Play(() => game.OffensiveTeam.GetBatter() != batter, middle);
		batter = game.OffensiveTeam.GetBatter();
		// A grounder to the shortstop, thrown across to first (seeded for the pitch).
		Random.InitState(2);
		Swing(7f, 0.15f, 0.1f, "Middle");
		Play(() => game.GetOuts == 2, middle);
		Assert.True(Baseball.ball.HasBounced());
		// The out is made by the first baseman holding the ball after the throw.
		Assert.Equal(Global.POSITION.BASE_1, Baseball.ball.IsLocked().GetID());
		Assert.Equal(Global.POSITION.DUGOUT, batter.GetID());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B5_FieldsAGroundBallThatStops()
	{
		StartMatch();
		// On this course a ground ball stops within a second of the time an earlier catch was
		// aimed at. That catch's pull toward the glove must not bend the new path under the
		// ground, where no fielder goes for the ball and the half inning never ends.
		Random.InitState(9);
		// Only asserts that the half inning ends within Play's default 12000 frames without
		// exceptions.
		Play(() => game.InningHalf == 1, V(0, 0.8f, 0));
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The host's catch poses: every catch clip but the high fumble holds the hand out of reach,
	/// so a fielder under the ball goes for the high catch that can be fumbled.
	/// </summary>
	static void CatchPoses(float deltaTime)
	{
		// The animators are copied with ToArray before the loop changes their children.
		foreach (Animator animator in Host.behaviours.OfType<Animator>().ToArray())
		{
			// The hands of these four clips go to y = 5; any other clip gets y = 0.9 and z = 0.2,
			// which matches the rest pose KidRig gives the hands.
			bool away = new[] { "CatchGroundBall", "CatchDiveRight", "CatchMid", "CatchHigh" }.Contains(animator.currentState);
			foreach (string hand in new[] { "LeftHandLocator", "RightHandLocator" })
			{
				Transform t = animator.gameObject.FindChild(hand).transform;
				t.localPosition = V(t.localPosition.x, away ? 5f : 0.9f, 0.2f);
			}
		}
	}

	[Fact]
	public void B5_AFumbledHighCatchDropsTheBall()
	{
		// CatchPoses runs after every host step; the finally block unsubscribes it even when an
		// assert fails, so it does not stay attached after this test.
		Host.Stepped += CatchPoses;
		try
		{
			StartMatch();
			for (int i = 0; i < 9; i++)
			{
				game.HumanTeam.GetPlayer(i).kid.skills.skill3.Actual = 0;
			}
			BaseballPlayer fielder = null;
			// The assignment inside the lambda keeps the first human player with an error, so it
			// is available after Play returns.
			Play(() => (fielder = Enumerable.Range(0, 9).Select(i => game.HumanTeam.GetPlayer(i)).FirstOrDefault(p => p.today.errors > 0)) != null, V(0, 0.8f, 0));
			Assert.Equal(1, fielder.today.errors);
			// The fumble keeps the ball out of the glove while its clip plays (0.85 s).
			Assert.False(Host.RunUntil(() => Baseball.ball.IsLocked() == fielder, 25));
			// The ball is picked up again by someone afterwards.
			Play(() => Baseball.ball.IsLocked() != null, V(0, 0.8f, 0));
		}
		finally
		{
			Host.Stepped -= CatchPoses;
		}
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B6_RunsTheBases()
	{
		StartMatch();
		Vector3 wide = V(1.5f, 0.8f, 0), middle = V(0, 0.8f, 0);
		BaseballPlayer runner = game.OffensiveTeam.GetBatter();
		// The wide pitches walk the first batter, who is then on first base as a runner.
		Play(() => game.OffensiveTeam.GetBatter() != runner, wide);
		// Waits up to 600 frames for the runner to try to steal second while a pickoff is allowed.
		Assert.True(Host.RunUntil(() => runner.GetState() == PLAYER_STATE.STEAL_SECOND && game.DefensiveTeam.IsPickOfValid(), 600));
		BaseballRunnerHud marker = Make("/UI Root/Hud/Runners/Runner 1").GetComponent<BaseballRunnerHud>();
		Assert.True(marker.gameObject.activeSelf && marker.player == runner);
		// The marker's height is -0.01 times the runner's z, checked to 2 decimals; at first base
		// (z = -11.3) that is 0.113, and at second (z = -22.6) it is 0.226, the height BuildUI
		// gives the Second sprite.
		Assert.Equal(runner.transform.position.z * -0.01f, marker.transform.position.y, 2);
		// Clicking Base 1 during the steal orders the pitcher's pickoff throw to first.
		Assert.True(NGUIHost.Click(Make("/UI Root/Hud/Base 1")));
		Assert.True(game.PickOff);
		Assert.Equal(PLAYER_STATE.THROW_TO_FIRST, Pitcher.GetState());
		Play(() => Baseball.ball.IsLocked() == game.DefensiveTeam.GetPlayer(Global.POSITION.BASE_1), wide);
		Play(() => !game.PickOff, wide);
		// The pickoff fails, so there are no outs and the runner keeps the RUNNER position.
		Assert.Equal(0, game.GetOuts);
		Assert.Equal(Global.POSITION.RUNNER, runner.GetID());

		Play(() => game.AITeam.Score > 0, middle);
		// One more step lets the scored runner's marker be hidden.
		Host.Step();
		Assert.False(marker.gameObject.activeSelf);
		Assert.Equal(1, game.AITeam.scores[0]);
		Assert.Equal(1, Enumerable.Range(0, 9).Sum(i => game.AITeam.GetPlayer(i).today.runs));
		Play(() => game.InningHalf == 1 && game.OffensiveTeam.GetBatter() != null, middle);

		runner = game.OffensiveTeam.GetBatter();
		// The swipe here can end with the batter on first, on second or out; the asserts below
		// only accept a base.
		Swing(7f, 0.2f, 0.2f, "Top");
		Play(() => runner.GetState() == PLAYER_STATE.AT_FIRST || runner.GetState() == PLAYER_STATE.AT_SECOND || runner.GetID() == Global.POSITION.DUGOUT, middle);
		bool first = runner.GetState() == PLAYER_STATE.AT_FIRST;
		Assert.True(first || runner.GetState() == PLAYER_STATE.AT_SECOND);
		// Waits until the runner is on base with a new batter up and the pitcher winding up.
		Play(() => game.DefensiveTeam.GetState() == TEAM_STATE.PITCHER_WIND_UP && game.OffensiveTeam.GetBatter() != runner, middle);
		// Clicking the next base orders a steal, which must start within 60 frames.
		Assert.True(NGUIHost.Click(Make(first ? "/UI Root/Hud/Base 2" : "/UI Root/Hud/Base 3")));
		Assert.True(Host.RunUntil(() => runner.GetState() == (first ? PLAYER_STATE.STEAL_SECOND : PLAYER_STATE.STEAL_THIRD), 60));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B7_InningsAndResult()
	{
		StartMatch(innings: 1);
		// Seeded: on some courses the AI's half inning runs on past the frames given.
		Random.InitState(4);
		Vector3 middle = V(0, 0.8f, 0);
		GameObject innings = Make("/UI Root/Innings");
		// The innings screen opens once the top half ends.
		Play(() => innings.activeSelf, middle);
		Assert.Equal(1, game.InningHalf);
		Assert.Same(game.HumanTeam, game.OffensiveTeam);
		Assert.True(GameTime.Paused);
		string table = "Background/Teams Container/Table/";
		Assert.Equal(game.AITeam.scores[0].ToString(), innings.FindChild(table + "Away Inning Score Cell 0/Score/Score").GetComponent<UILabel>().text);
		// The home half of the first inning has not been played, so its cell shows "-".
		Assert.Equal("-", innings.FindChild(table + "Home Inning Score Cell 0/Score/Score").GetComponent<UILabel>().text);
		Assert.Equal(Enumerable.Range(0, 9).Sum(i => game.AITeam.GetPlayer(i).today.baseHits).ToString(), innings.FindChild(table + "Away Inning Score Cell H/Score/Score").GetComponent<UILabel>().text);
		// A PitchThrown message sent while the screen is up must not throw; Host.Exceptions is
		// checked at the end.
		Host.SendMessage(Pitcher.GetComponentInChildren<AnimTriggers>().gameObject, "PitchThrown");
		Assert.True(NGUIHost.Click(innings));
		Assert.False(innings.activeSelf || GameTime.Paused);

		// Each pass swings at full height when the human bats, then waits until the batter changes
		// or the innings screen shows.
		while (game.WinningTeam == BaseballGame.WINNING_TEAM.WINNING_NONE)
		{
			BaseballPlayer batter = game.OffensiveTeam.GetBatter();
			if (game.IsHumanBatting() && batter != null)
			{
				Swing(7f, 1f);
			}
			Play(() => innings.activeSelf || game.OffensiveTeam.GetBatter() != batter, middle);
		}
		bool home = game.HumanTeam.Score > game.AITeam.Score;
		Assert.Equal(home ? BaseballGame.WINNING_TEAM.WINNING_HOME : BaseballGame.WINNING_TEAM.WINNING_AWAY, game.WinningTeam);
		// A finished match cannot be tied.
		Assert.NotEqual(game.HumanTeam.Score, game.AITeam.Score);
		Assert.True(innings.activeSelf && innings.FindChild("Background/End Innings").activeSelf);
		Assert.False(innings.FindChild("Background/Due Up").activeSelf);
		Assert.Equal(game.HumanTeam.Score.ToString(), innings.FindChild("Background/End Innings/Home/Score").GetComponent<UILabel>().text);
		Assert.Equal(game.AITeam.Score.ToString(), innings.FindChild("Background/End Innings/Away/Score").GetComponent<UILabel>().text);
		// baseballWins reads 1 only when the human team won.
		Assert.Equal(home ? 1 : 0, Profile.instance.baseballWins);
		Assert.True(NGUIHost.Click(innings));
		// After the click closes the final screen, one step goes back to the main menu through the
		// "loadingBaseball" level.
		Host.Step();
		Assert.True(Loading.MainMenu);
		Assert.Equal("loadingBaseball", Host.LoadedLevel);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Ends the current half inning without play: three IncreaseOuts calls, one step to show the
	/// innings screen with the outs reset, then a click to close it.
	/// </summary>
	void ThreeOuts()
	{
		GameObject innings = Make("/UI Root/Innings");
		for (int i = 0; i < 3; i++)
		{
			game.IncreaseOuts();
		}
		Host.Step();
		Assert.True(innings.activeSelf);
		Assert.Equal(0, game.GetOuts);
		NGUIHost.Click(innings);
	}

	[Fact]
	public void Rules_ExtraInningAndWalkOff()
	{
		StartMatch(innings: 1);
		ThreeOuts();
		Assert.Equal(1, game.InningHalf);
		Assert.Same(game.HumanTeam, game.OffensiveTeam);
		// In the bottom of the only inning with the score 0 to 0, CheckWinRun returns -1.
		Assert.Equal(-1, game.CheckWinRun());
		ThreeOuts();
		// A tie after the last inning starts an extra one: Inning 1 is the second inning, top
		// half, with the AI batting.
		Assert.Equal(1, game.Inning);
		Assert.Equal(0, game.InningHalf);
		Assert.Same(game.AITeam, game.OffensiveTeam);
		// scores[1] is the extra inning; the AI leads 1 to 0, yet ending the top half decides
		// nothing because the home team still bats.
		game.AITeam.scores[1] = 1;
		ThreeOuts();
		Assert.Equal(BaseballGame.WINNING_TEAM.WINNING_NONE, game.WinningTeam);
		game.HumanTeam.scores[1] = 1;
		// Tying at 1 gives -1, and taking a 2 to 1 lead gives 0 and an immediate home win.
		Assert.Equal(-1, game.CheckWinRun());
		game.HumanTeam.scores[1] = 2;
		Assert.Equal(0, game.CheckWinRun());
		Assert.Equal(BaseballGame.WINNING_TEAM.WINNING_HOME, game.WinningTeam);
		// Outs after the win do not advance the match to another half inning.
		game.IncreaseOuts();
		game.IncreaseOuts();
		game.IncreaseOuts();
		Host.Step();
		Assert.Equal(1, game.InningHalf);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void Rules_EventsOutOfTurnAndWinAfterTheTopHalf()
	{
		StartMatch(innings: 2);
		// These events are fired before any pitch; the asserts below check that none changed the
		// count, the foul, home-run or double modes, or the ball's hit status.
		game.InBallZone();
		game.BallEnterStrikeZone();
		game.BatAnimTriggerEnter();
		game.FoulTrigger();
		game.HomeRunTrigger();
		game.OutOfBoundsTrigger();
		game.PitchThrown();
		Host.Step();
		Assert.Equal(0, game.GetBalls + game.GetStrikes);
		Assert.False(game.IsFoul() || game.HomeRunMode || game.AutomaticDoubleMode || Baseball.ball.GetBallHitStatus());
		// No mark named TEAM1_1 exists, so GetPosition returns zero and logs the missing position.
		Assert.Equal(Vector3.zero, game.GetPosition(Global.POSITION.TEAM1_1));
		Assert.Contains(Host.Logs, l => l.Contains("No field position TEAM1_1"));

		ThreeOuts();
		// With two innings, a home lead after the bottom of the first is not yet a win, so
		// CheckWinRun gives -1.
		game.HumanTeam.scores[0] = 1;
		Assert.Equal(-1, game.CheckWinRun());
		ThreeOuts();
		Assert.Equal(BaseballGame.WINNING_TEAM.WINNING_NONE, game.WinningTeam);
		ThreeOuts();
		// The home side leads after the top of the last inning, so it wins without batting in the
		// bottom half.
		Assert.Equal(BaseballGame.WINNING_TEAM.WINNING_HOME, game.WinningTeam);
		Assert.Equal(1, game.Inning);
		Assert.Equal(1, game.InningHalf);
		Assert.Empty(Host.Exceptions);
	}
}
