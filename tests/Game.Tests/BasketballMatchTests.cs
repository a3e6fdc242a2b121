/*
 * Plays whole basketball matches through the shared scene fixture, using simulated screen presses,
 * drags and taps and stepping frames until a condition holds or a frame limit runs out. Each test
 * starts a match with two three-kid rosters and waits for a player to hold the ball. It then
 * checks one part of play: the tip-off, moving and passing, points by distance, the dunk ball's
 * blend, AI play, rebounds, sideline and backcourt calls, quarter screens or the shot clock.
 * ScoreFrom repeats a shot until one scores, and the fixture's shotEvents list tells who shot.
 */
using UnityEngine;
using Xunit;

public class BasketballMatchTests : BasketballScene
{
	/// <summary>
	/// Order within each roster matters: the second ID becomes player index 1 of its team, the
	/// player the tip-off test expects to jump.
	/// </summary>
	static readonly string[] shooters = { "chloe", "felix", "curry" };
	static readonly string[] weak = { "amara", "dario", "eva" };

	[Fact]
	public void K1_TwoTeamsOfThreeAndTheTipOffIsCaught()
	{
		StartMatch(shooters, weak);

		// The ball that fell while the teams walked on was not caught before the drop-in.
		Assert.False(caughtBeforeDropIn);
		Assert.Equal(3, game.HumanTeam.GetPlayerCount());
		Assert.Equal(3, game.AITeam.GetPlayerCount());
		// Roster order carries through, so the second kid ID is player 1 of each team.
		Assert.Equal("felix", game.HumanTeam.GetPlayer(1).kid.ID);
		Assert.Equal("dario", game.AITeam.GetPlayer(1).kid.ID);
		// The human team takes the home team, which StartMatch loads from team entry 0.
		Assert.Equal(Global.homeTeam.ID, game.HumanTeam.id);

		// Up to 300 frames for either jumper to lock the ball.
		Assert.True(Play(() => Basketball.ball.IsLocked() != null, 300), "the drop-in was not caught");
		var jumper = Basketball.ball.IsLocked();
		// Only the two index-1 players may catch it, and the catch must be within 0.5 of the court
		// centre, on the ground plane under the ball's drop point at (0, 8, 0).
		Assert.True(jumper == game.HumanTeam.GetPlayer(1) || jumper == game.AITeam.GetPlayer(1));
		Assert.True(Global.CloseEnoughXZ(jumper.GetPosition(), Vector3.zero, 0.5f));
		Assert.Equal(TEAM_STATE.BALL_IN_PLAY, game.HumanTeam.GetState());
		Assert.Equal(TEAM_STATE.BALL_IN_PLAY, game.AITeam.GetState());
		Assert.Equal(PLAYER_STATE.LEAD_PLAYER, jumper.GetState());
	}

	[Fact]
	public void K2_TheDraggedPlayerMovesAndATappedTeammateCatchesThePass()
	{
		StartMatch(shooters, weak);
		Assert.True(Play(() => game.HumanHasBall(), 300));
		var holder = Basketball.ball.IsLocked();

		// Dragging moves the holder without giving up the ball; DragTo lets go once he is within
		// 0.3 of the target.
		var target = new Vector3(4.5f, 0, -0.5f);
		DragTo(target);
		Assert.True(Global.CloseEnoughXZ(holder.GetPosition(), target, 0.3f), "the player did not move");
		Assert.Equal(holder, Basketball.ball.IsLocked());

		// Tapping the player who has the ball only selects him again.
		Tap(holder);
		Assert.Equal(holder, Basketball.ball.IsLocked());

		// OpenTeammate picks the mate whose passing lane is farthest from every opponent.
		var receiver = OpenTeammate(holder);
		Tap(receiver);
		// Straight after the tap the holder no longer has the ball, before the catch is awaited.
		Assert.NotEqual(holder, Basketball.ball.IsLocked());
		Assert.True(Play(() => Basketball.ball.IsLocked() != null, 120), "the pass was not caught");
		Assert.Equal(receiver, Basketball.ball.IsLocked());
		// Catching the pass also moves the human team's selection to the receiver.
		Assert.Equal(receiver, game.HumanTeam.SelectedPlayer);
	}

	[Fact]
	public void K2_TheDraggedPlayerEasesRoundToANewHeadingToHisLeft()
	{
		StartMatch(shooters, weak);
		Assert.True(Play(HumanHasBallInPlay, 3000));
		var holder = Basketball.ball.IsLocked();
		DragTo(new Vector3(3, 0, -2));
		// heading is the unsigned angle between his facing and +Z, from 0 to 180 degrees.
		System.Func<float> heading = () => Vector3.Angle(holder.transform.forward, Vector3.forward);
		// Dragged toward (3, 0, -2) he ends up facing more than 110 degrees away from +Z.
		Assert.True(heading() > 110);

		// Sent on up the court he turns left, by a share of the angle each frame.
		Host.SetMouse(true, Camera.main.WorldToScreenPoint(new Vector3(3, 0, 2)));
		// Within 10 frames the heading must drop below 100 yet stay above 30, so he turns over
		// several frames rather than at once; within 30 more it must be under 5.
		Assert.True(Play(() => heading() < 100, 10));
		Assert.True(heading() > 30, "the turn snapped");
		Assert.True(Play(() => heading() < 5, 30));
	}

	[Fact]
	public void K3_ShotsScoreTwoOrThreeByPositionAndAHeldTapDunks()
	{
		StartMatch(shooters, weak);
		Assert.True(Play(() => game.HumanHasBall(), 300));
		var shooter = Basketball.ball.IsLocked();
		DragTo(new Vector3(4.5f, 0, 0.5f));

		// The hoop the other team attacks is not this player's to shoot at.
		Touch(game.AITeam.GetHoop());
		// Fifteen frames give a shot time to start; the holder still has the ball and is not
		// shooting.
		Play(15);
		Assert.Equal(shooter, Basketball.ball.IsLocked());
		Assert.False(shooter.Shooting);

		// The human team's hoop is at (7.5, 2.6, 0): from (4.5, 0, 0.5), about 3.04 away on the
		// ground, a basket counts 2, and from (2, 0, -1.5), about 5.70 away, it counts 3.
		Assert.Equal(2, ScoreFrom(new Vector3(4.5f, 0, 0.5f), 1));
		// The fixture recorded this shooter when his clip's Shoot event was sent.
		Assert.Contains(shooter, shotEvents);
		Assert.Equal(3, ScoreFrom(new Vector3(2, 0, -1.5f), 1));

		// Held on the hoop near it, the tap becomes a dunk.
		Assert.Equal(2, ScoreFrom(new Vector3(5.5f, 0, 0), 15));
		Assert.True(game.TakingADunk);
	}

	[Fact]
	public void K3_TheDunkedBallBlendsBetweenItsClipSamplesToTheClipEnd()
	{
		StartMatch(shooters, weak);
		// The clip's second sample is raised to 1.5 while the first stays at 1.1, so the ball's
		// height shows how far it has blended between them.
		Basketball.ball.ballAnims[0].ballAnim[1].offset = new Vector3(0, 1.5f, 0.45f);
		Assert.True(Play(HumanHasBallInPlay, 3000));
		var dunker = Basketball.ball.IsLocked();
		DragTo(new Vector3(5.5f, 0, 0));
		Touch(game.HumanTeam.GetHoop(), 15);
		var clip = dunker.GetComponentInChildren<Animator>();
		float highest = 0, latest = 0;
		Assert.True(Play(() =>
		{
			if (Basketball.ball.IsLocked() == dunker && dunker.CurrentAnimName == "o_Dunk_01_R")
			{
				// Ball height over the hips, divided by the dunker's scale so it compares with the
				// sample offsets.
				float height = (Basketball.ball.transform.position.y - dunker.GetHips().position.y) / dunker.ScaleFactor;
				highest = System.Math.Max(highest, height);
				// normalizedTime modulo 1 is the position within the clip's current loop, 0 to 1;
				// latest keeps the furthest reached.
				latest = System.Math.Max(latest, clip.GetCurrentAnimatorStateInfo(0).normalizedTime % 1);
			}
			// Sampling stops once the dunker lets go of the ball.
			return Basketball.ball.IsLocked() != dunker;
		}, 300));
		// In the clip's last segment the ball blends from the last sample toward the first, never
		// beyond the last.
		Assert.True(latest > 0.5f, "no frame in the clip's last segment");
		// With samples at 1.1 and 1.5, every height seen must lie between them, allowing 0.001
		// above 1.5.
		Assert.InRange(highest, 1.1f, 1.5f + 0.001f);
	}

	[Fact]
	public void K4_TheAiGuardsThenBringsTheBallUpAndShoots()
	{
		StartMatch(shooters, weak);
		Assert.True(Play(() => game.HumanHasBall(), 300));
		var holder = Basketball.ball.IsLocked();
		DragTo(new Vector3(3, 0, -1));
		// After 30 frames at (3, 0, -1), at least one of the three AI players must be within 2.5
		// of the holder.
		Play(30);
		float guard = float.MaxValue;
		for (int i = 0; i < 3; i++)
		{
			guard = System.Math.Min(guard, (game.AITeam.GetPlayer(i).GetPosition() - holder.GetPosition()).magnitude);
		}
		Assert.True(guard < 2.5f, "nobody guards the player with the ball");

		// A human basket hands the ball to the AI team, which then inbounds and attacks.
		Assert.Equal(2, ScoreFrom(new Vector3(4.5f, 0, 0.5f), 1));
		float deepest = 0;
		Assert.True(Play(() =>
		{
			var aiHolder = Basketball.ball.IsLocked();
			// aiHolder is a Unity object, so this test is false when it is null.
			if (aiHolder && aiHolder.GetTeam() == game.AITeam)
			{
				// deepest is the largest x that any AI holder reached before the AI's shot.
				deepest = System.Math.Max(deepest, aiHolder.GetPosition().x);
			}
			return shotEvents.Exists(p => p.GetTeam() == game.AITeam);
		}, 1500), "the AI did not shoot");

		// Inbounded from under the hoop it defends, the ball is shot in its front court.
		Assert.True(deepest > 6);
		// The last AI shot was taken at negative x, the half of the left hoop at x -7.5.
		Assert.True(shotEvents.FindLast(p => p.GetTeam() == game.AITeam).GetPosition().x < 0);
		Assert.True(Play(() => Basketball.ball.IsLocked() == null, 30), "the shot was not released");
	}

	[Fact]
	public void K5_AMissedShotIsRebounded()
	{
		// Here the human team gets the weak roster; up to ten shots from (1.5, 0, -1), about 6.08
		// from the hoop on the ground, are tried until one misses.
		StartMatch(weak, shooters);
		for (int i = 0; i < 10; i++)
		{
			Assert.True(Play(HumanHasBallInPlay, 3000), "the ball did not come back");
			var shooter = Basketball.ball.IsLocked();
			DragTo(new Vector3(1.5f, 0, -1));
			int before = game.HumanTeam.score;
			Touch(game.HumanTeam.GetHoop());
			// Up to 60 frames for the shot to leave his hands.
			Assert.True(Play(() => Basketball.ball.IsLocked() == null, 60), "no shot");

			// The shooter cannot go for his own rebound.
			Touch(game.HumanTeam.GetHoop() + new Vector3(0.35f, 0.5f, 0));
			Assert.DoesNotContain("REBOUND", shooter.GetStateString());
			// Waits for either a basket or any player taking the ball.
			Assert.True(Play(() => game.HumanTeam.score != before || Basketball.ball.IsLocked() != null, 600));
			// An unchanged score with the ball held means the shot missed and was rebounded in
			// open play, not from a set piece.
			if (game.HumanTeam.score == before)
			{
				Assert.Contains(shooter, shotEvents);
				Assert.False(game.IsSetPieceActive);
				return;
			}
		}
		Assert.Fail("no missed shot");
	}

	[Fact]
	public void K6_OutOfBoundsAndBackcourtGiveTheOtherTeamAnInbound()
	{
		StartMatch(shooters, weak);
		Assert.True(Play(() => game.HumanHasBall(), 300));
		var holder = Basketball.ball.IsLocked();

		// Carried over the sideline the ball is not called; passed back in over it, it is out.
		DragTo(new Vector3(1, 0, -6));
		Assert.False(game.OutOfBounds);
		Tap(OpenTeammate(holder));
		// The pass from beyond the sideline is called within 60 frames and gives a throw-in.
		Assert.True(Play(() => game.OutOfBounds, 60), "no out of bounds");
		Assert.Equal(SET_PIECE.THROW_IN, game.SetPiece);
		Assert.True(Play(() => !game.IsSetPieceActive && Basketball.ball.IsLocked() != null, 600), "no throw-in");
		// Once the set piece ends, the AI team holds the ball.
		Assert.Equal(game.AITeam, Basketball.ball.IsLocked().GetTeam());
		Assert.False(game.OutOfBounds);

		// Back over half court after crossing it: the other team inbounds from the sideline there.
		Assert.True(Play(HumanHasBallInPlay, 3000), "the ball did not come back");
		holder = Basketball.ball.IsLocked();
		// Going to x -3 and then to 1.5 takes him over half court at x 0; dragging back to -1.5
		// returns the ball behind it.
		DragTo(new Vector3(-3, 0, 0));
		DragTo(new Vector3(1.5f, 0, 0));
		Assert.Equal(holder, Basketball.ball.IsLocked());
		DragTo(new Vector3(-1.5f, 0, 0));
		Assert.Equal(SET_PIECE.INBOUND_SIDELINE, game.SetPiece);
		var label = GameObject.Find("/UI Root/Announcements/Container/Panel/Background/Label");
		Assert.Equal("Backcourt Violation!", label.GetComponent<UILabel>().text);
		BasketballPlayer thrower = null;
		Assert.True(Play(() =>
		{
			// While the set piece runs, the last player with the ball is taken as the thrower;
			// once it ends the last value is kept.
			thrower = game.IsSetPieceActive ? Basketball.ball.LastPlayerWithBall : thrower;
			return !game.IsSetPieceActive && Basketball.ball.IsLocked() != null;
		}, 900), "no inbound");
		Assert.Equal(game.AITeam, thrower.GetTeam());
		// The inbound comes from the SIDELINE marker the scene places at (0, 0, 4.7).
		Assert.True(Global.CloseEnoughXZ(thrower.GetPosition(), new Vector3(0, 0, 4.7f), 0.5f));
	}

	[Fact]
	public void K8_QuartersEndOnTheQuarterTimeScreenAndTheLastNamesTheWinner()
	{
		// Short quarters, as a game setting would make them.
		Basketball.QuarterLength = 5;
		StartMatch(shooters, weak);
		// The human team scores 2 before the quarters are played out.
		Assert.Equal(2, ScoreFrom(new Vector3(4.5f, 0, 0.5f), 1));
		var heading = quarterTime.FindChild("Background/MenuHeading/Background/Name").GetComponent<UILabel>();
		for (int quarter = 0; quarter < 4; quarter++)
		{
			// Each quarter must end and show the quarter-time screen within 900 frames.
			Assert.True(Play(() => quarterTime.activeSelf, 900), "the quarter did not end");
			Assert.True(GameTime.Paused);
			// Quarter is counted from 0, so the first screen shows quarter 0.
			Assert.Equal(quarter, game.Quarter);
			Assert.Equal(game.AITeam.score.ToString(), quarterTime.FindChild("Background/AwayTeam/AwayScore/Score/Score").GetComponent<UILabel>().text);
			Assert.Equal(game.HumanTeam.score.ToString(), quarterTime.FindChild("Background/HomeTeam/HomeScore/Score/Score").GetComponent<UILabel>().text);
			// The fourth screen is left open and checked after the loop for the result heading.
			if (quarter == 3)
			{
				break;
			}
			// QuarterText, indexed by the same zero-based quarter, gives the heading.
			Assert.Equal(game.QuarterText[quarter], heading.text);

			// A click in the first three seconds is ignored.
			NGUIHost.Click(quarterTime);
			Assert.True(quarterTime.activeSelf);
			// 95 more frames take the screen past its first three seconds, after which a click
			// closes it, unpauses and advances the quarter.
			Play(95);
			NGUIHost.Click(quarterTime);
			Assert.False(quarterTime.activeSelf);
			Assert.False(GameTime.Paused);
			Assert.Equal(quarter + 1, game.Quarter);
		}

		int human = game.HumanTeam.score, ai = game.AITeam.score;
		// The heading names the winner from the two scores, or a drawn game when they are equal.
		Assert.Equal(human > ai ? "Gulls Win!" : human < ai ? "Meteors Win!" : "Drawn Game!", heading.text);
		// The profile's basketball win count must be 1 after a human win and 0 otherwise.
		Assert.Equal(human > ai ? 1 : 0, Profile.instance.basketballWins);
		Play(95);
		NGUIHost.Click(quarterTime);
		// Two frames after the last click, the host has loaded the loading level.
		Host.Step(2);
		Assert.Equal("loadingBasketball", Host.LoadedLevel);
	}

	[Fact]
	public void ShotClockRulesAndPointsByPosition()
	{
		StartMatch(shooters, weak);
		var hoop = game.HumanTeam.GetHoop();
		// An offset of 4.4 along x and 2.6 down from the hoop counts 2; 3 along x and 3.4 along z,
		// about 4.53 on the ground, counts 3.
		game.CalcScorePoints(hoop, hoop + new Vector3(-4.4f, -2.6f, 0));
		Assert.Equal(2, game.NextPoints);
		game.CalcScorePoints(hoop, hoop + new Vector3(-3, 0, 3.4f));
		Assert.Equal(3, game.NextPoints);

		// Holding the ball for the whole shot clock gives it to the other team.
		Assert.True(Play(() => game.HumanHasBall(), 300));
		int start = Host.Frame;
		Assert.True(Play(() => game.IsSetPieceActive, 900));
		// Frames times FrameTime gives the game seconds held; the violation must come within half
		// a second of 24.
		Assert.InRange((Host.Frame - start) * Host.FrameTime, 23.5f, 24.5f);
		Assert.Equal(SET_PIECE.INBOUND_SIDELINE, game.SetPiece);
		// Two frames let the announcement label be set.
		Play(2);
		var label = GameObject.Find("/UI Root/Announcements/Container/Panel/Background/Label");
		Assert.Equal("Shot Clock Violation!", label.GetComponent<UILabel>().text);

		// A shot let go before the clock runs out is no violation, though it lands after.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(Play(HumanHasBallInPlay, 3000), "the ball did not come back");
			start = Host.Frame;
			DragTo(new Vector3(0.5f, 0, 0));
			// From (0.5, 0, 0), 7 from the hoop, he waits until more than 23 s have passed since
			// he first held the ball, so the shot goes up just before the clock runs out.
			Play(() => (Host.Frame - start) * Host.FrameTime > 23, 900);
			int before = game.HumanTeam.score;
			Touch(game.HumanTeam.GetHoop());
			// Ends on a basket, a violation's set piece or the AI holding the ball.
			Play(() => game.HumanTeam.score != before || game.IsSetPieceActive || !game.HumanHasBall() && Basketball.ball.IsLocked() != null, 300);
			if (game.HumanTeam.score != before)
			{
				// A counted basket must come after ShotClockTime has passed since he first held
				// the ball.
				Assert.True((Host.Frame - start) * Host.FrameTime > Basketball.ShotClockTime);
				return;
			}
		}
		Assert.Fail("no basket");
	}

	/// <summary>
	/// Shoots from the spot, pressing the hoop for the given frames, until a shot scores (a
	/// defender may block one); returns the points.
	/// </summary>
	int ScoreFrom(Vector3 spot, int press)
	{
		// Up to five tries; each first waits until the human team holds the ball in play.
		for (int i = 0; i < 5; i++)
		{
			Assert.True(Play(HumanHasBallInPlay, 3000), "the ball did not come back");
			DragTo(spot);
			int before = game.HumanTeam.score;
			Touch(game.HumanTeam.GetHoop(), press);
			// Up to 300 frames for the ball to leave the shooter's hands.
			Play(() => Basketball.ball.IsLocked() == null, 300);
			// Any press longer than one frame must have turned into a dunk.
			if (press > 1)
			{
				Assert.True(game.Dunking());
			}
			// Ends on a basket or when anyone holds the ball again, as after a miss or a block.
			Play(() => game.HumanTeam.score != before || Basketball.ball.IsLocked() != null, 600);
			if (game.HumanTeam.score != before)
			{
				return game.HumanTeam.score - before;
			}
		}
		// 0 when all five tries fail, so a caller expecting 2 or 3 fails.
		return 0;
	}
}
