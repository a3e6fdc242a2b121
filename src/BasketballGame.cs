/*
 * Drives one basketball match from Update: after the pause check it eases the time multiplier,
 * ticks the catch and call-for-ball timers, reads touches, updates both teams, shows a one-time
 * tutorial, starts the drop-in once both teams are ready, queues the inbound after a completed
 * score and runs the clocks. Players and the ball report back through public calls such as
 * HasBall, CheckForScore, BallBouncedOrCaught and TriggerOutOfBounds. These calls set the shared
 * possession, touch-team, shot and scoring state that the clocks and inbounds then read. Each
 * quarter runs StartQuarter, then StartDropIn, then EndQuarter, which hides the HUD for the
 * quarter-time screen.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Runs a basketball match: the human and AI teams of three, the drop-in, touch control of the
/// human team, shots and scoring, set pieces, the shot clock and the quarters.
/// </summary>
public class BasketballGame : Singleton<BasketballGame>
{
	public enum WINNING_TEAM
	{
		WINNING_NONE,
		WINNING_HOME,
		WINNING_AWAY,
		WINNING_DRAW,
	}

	/// <summary>
	/// Compared with the flat distance from hoop to shooter in CalcScorePoints: 5.1 gives 3 points,
	/// but exactly 4.5 gives 2, since the test is strictly greater.
	/// </summary>
	const float threePointDistance = 4.5f;
	/// <summary>
	/// How far from the hoop centre, in x and z, the ball may cross rim height and still score; the
	/// edge itself counts.
	/// </summary>
	const float rimRadius = 0.3f;

	// Hidden while the quarter-time screen shows; BasketballQuarterTime brings them back.
	static string[] hudPanels = { "Hud", "Always Visible", "Away Team", "Home Team", "Game Panel", "Powerups" };

	public string[] QuarterText = { "End of 1st Quarter", "Half Time", "End of 3rd Quarter" };
	public float SupportOffsetX = 2f;
	public float SupportOffsetZ = 2.5f;

	public Announcements announcements { get; private set; }
	public BasketballAudioSupport audioSupport { get; private set; }
	public BasketballAudioSupport Audio { get { return audioSupport; } }
	public GameObject dunkTrail { get; private set; }
	public BasketballTeam HumanTeam { get; private set; }
	public BasketballTeam AITeam { get; private set; }
	public int Quarter { get; private set; }
	public WINNING_TEAM WinningTeam { get; set; }
	public SET_PIECE SetPiece { get; private set; }
	public Basketball.DIRECTION InboundSide { get; private set; }
	public BasketballTeam LastThrowTeam { get; set; }
	/// <summary>
	/// Points the current shot is worth, set by CalcScorePoints; Score adds it as an int, and
	/// BallBouncedOrCaught compares it with 3 to pick the missed-shot line.
	/// </summary>
	public float NextPoints { get; private set; }
	public bool OutOfBounds { get; private set; }
	public Vector3 OutOfBoundsPosition { get; private set; }
	public bool RestartAfterBackcourt { get; set; }
	public bool ShotTaken { get; set; }
	public bool TakingADunk { get; set; }
	public float ShootHeld { get; private set; }
	public bool PlayerWithBallClicked { get; private set; }
	public float DebugDistance { get; set; }

	BasketballPowerUpController powerUpController;
	Camera gameCamera;
	GameObject tutorialObject;
	Dictionary<Global.POSITION, Transform> markers = new Dictionary<Global.POSITION, Transform>();

	/// <summary>
	/// Team whose shot clock runs; null after a drop-in until HasBall names a team, and the shot
	/// clock does not tick while it is null.
	/// </summary>
	BasketballTeam possession;
	/// <summary>
	/// During an inbound, the only team allowed to touch the ball; null after a drop-in.
	/// </summary>
	BasketballTeam touchTeam;
	/// <summary>
	/// Set by Score; Update starts the other team's baseline inbound only once this team reports
	/// ScoreCompleted, then clears it.
	/// </summary>
	BasketballTeam scoringTeam;
	BasketballPlayer playerWithBall;
	/// <summary>
	/// Gate for CheckForScore, set through SetScoringBall; Score, StartDropIn and StartInbound
	/// clear it, so one shot scores at most once.
	/// </summary>
	bool scoringBall;
	/// <summary>
	/// Previous CheckForScore sample, used to find where the ball crossed hoop height.
	/// </summary>
	Vector3 lastBallPosition;
	float lastBallTime;
	float quarterClock;
	float shotClock;
	float stopCatchTimer;
	float callForBallTimer;
	/// <summary>
	/// Ease state for SetTimeMultiplier: timeMultiplierTimer counts down from timeMultiplierTime
	/// while Update blends from timeMultiplierFrom to timeMultiplierTo.
	/// </summary>
	float timeMultiplierFrom = 1f;
	float timeMultiplierTo = 1f;
	float timeMultiplierTime;
	float timeMultiplierTimer;

	/// <summary>
	/// touching holds from the first frame of a press whose ray hits something until release;
	/// touchKilled ignores the rest of a press; dragging marks a press that began on open court.
	/// </summary>
	bool touching;
	bool touchKilled;
	bool dragging;

	public bool IsSetPieceActive
	{
		get { return SetPiece != SET_PIECE.NONE; }
	}

	public bool CanCallForBall
	{
		// CountDown leaves an expired timer at exactly 0, so the exact test holds once the wait is
		// over.
		get { return callForBallTimer == 0; }
	}

	public float CourtLength
	{
		// Distance along x from the origin to the right baseline marker; TriggerOutOfBounds uses
		// it as the bound at both ends.
		get { return Mathf.Abs(GetPosition(Global.POSITION.BASELINE_RIGHT).x); }
	}

	public float TimeMultiplier
	{
		get { return GameTime.TimeMultiplier; }
		// Writes the shared GameTime value, so every reader of GameTime.DeltaTime speeds up or
		// slows with it.
		set { GameTime.TimeMultiplier = value; }
	}

	void Awake()
	{
		// Set in Awake so the ball is known before Start runs on the scene's objects, including
		// this one.
		Basketball.ball = GameObject.Find("Ball_Default").GetComponent<BasketballBall>();
	}

	void Start()
	{
		announcements = new Announcements(gameObject);
		audioSupport = GetComponent<BasketballAudioSupport>();
		powerUpController = GetComponent<BasketballPowerUpController>();
		// Found while still active, since GameObject.Find skips inactive objects; from here on it
		// is only switched on and off.
		dunkTrail = GameObject.Find("Dunk Trail");
		dunkTrail.SetActive(false);
		gameCamera = Camera.main;
		tutorialObject = gameObject.FindChild("/UI Root/Tutorial");

		HumanTeam = CreateTeam(true, Global.homeTeam);
		AITeam = CreateTeam(false, Global.awayTeam);

		Singleton<Events>.Instance.TriggerEvent(EVENT.BASKET_START_GAME);

		// StartQuarter increments first, so the opening quarter is 0; messages show Quarter + 1.
		Quarter = -1;
		StartQuarter();
	}

	BasketballTeam CreateTeam(bool human, Team team)
	{
		BasketballTeam t = new BasketballTeam();
		t.IsHuman = human;
		t.Team = team;
		t.ZoneDefence = GameObject.Find("Zone Defence");
		t.Init();
		return t;
	}

	void Update()
	{
		announcements.UpdateAnnouncements();

		// While paused only announcements advance; touches, teams and clocks all freeze.
		if (GameTime.Paused)
			return;

		if (timeMultiplierTimer > 0)
		{
			// The ease uses unscaled Time.deltaTime, so it is not slowed by the multiplier it
			// sets. The weight runs from 1 to 0: easing from 1 to 0.2 over 0.5 s gives 0.6 after
			// 0.25 s. Once the timer passes 0, Lerp clamps to the target.
			timeMultiplierTimer -= Time.deltaTime;
			TimeMultiplier = Mathf.Lerp(timeMultiplierTo, timeMultiplierFrom, timeMultiplierTimer / timeMultiplierTime);
		}
		Global.CountDown(ref stopCatchTimer);
		Global.CountDown(ref callForBallTimer);

		UpdateTouches();

		HumanTeam.Update();
		AITeam.Update();

		// After the teams' update, so a shot begun this frame already counts as Shooting.
		BasketballPlayer holder = Basketball.ball.IsLocked();
		// Flag 2 goes with BASK_OFFENSE and 3 with BASK_DEFENSE below; each is marked shown at
		// once, so it appears once per profile. Without a holder the test below fails.
		int tutorial = holder && holder.GetTeam() == HumanTeam ? 2 : 3;
		if (holder && !holder.Shooting && !IsSetPieceActive && !Profile.instance.HasTutorialShown(tutorial))
		{
			Global.currentTutorial = tutorial == 2 ? Global.TUTORIAL.BASK_OFFENSE : Global.TUTORIAL.BASK_DEFENSE;
			Profile.instance.SetTutorialShown(tutorial);
			if (tutorialObject != null)
				tutorialObject.SetActive(true);
		}

		if (SetPiece == SET_PIECE.STARTUP && HumanTeam.GetState() == TEAM_STATE.READY_TO_PLAY && AITeam.GetState() == TEAM_STATE.READY_TO_PLAY)
		{
			StartDropIn();
		}

		// The inbound waits until a dunk has landed.
		if (scoringTeam != null && scoringTeam.ScoreCompleted)
		{
			StartInbound(OtherTeam(scoringTeam), SET_PIECE.INBOUND_BASELINE);
			scoringTeam = null;
		}

		UpdateClocks();
	}

	/// <summary>
	/// Touch control of the human team: drag on the court to move the selected player, tap a
	/// teammate to select or pass to them, tap the hoop to shoot (hold it to dunk), tap the
	/// backboard to rebound and hold on the opponent with the ball to block.
	/// </summary>
	void UpdateTouches()
	{
		if (!Input.GetMouseButton(0))
		{
			// Release clears all press state, so the next press starts fresh.
			touching = false;
			touchKilled = false;
			dragging = false;
			ShootHeld = 0;
			PlayerWithBallClicked = false;
			return;
		}

		// A killed press and presses over the UI do nothing until release.
		if (touchKilled || UICamera.isOverUI)
			return;

		// A drag looks through the players' tap targets at the court.
		Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// No hit leaves everything as it was, including whether this press has begun.
		if (!Physics.Raycast(ray.origin, ray.direction, out hit, 1000f, (int)(dragging ? Layer.Default : Layer.Default | Layer.Players)))
			return;

		Vector3 ground = hit.point;
		// Projected to the floor so the selected player is sent to court height.
		ground.y = Basketball.groundHeight;

		if (touching)
		{
			// Later frames of a press: a drag keeps steering the selected player and a shot press
			// adds to ShootHeld; other presses do nothing more.
			if (dragging)
				HumanTeam.SelectedToPosition(ground);
			else if (ShootHeld > 0)
				ShootHeld += GameTime.DeltaTime;
			return;
		}
		touching = true;

		string name = hit.collider.name;
		// Tap targets CollisionObject1 to CollisionObject3 select players 0 to 2.
		for (int i = 0; i < 3; ++i)
		{
			if (name == "CollisionObject" + (i + 1))
			{
				HumanTeam.SelectPlayer(i);
				return;
			}
		}

		if (name == "basketballHoop_1" || name == "basketballBackboard_1")
		{
			// The half of the court the hit lands in picks the hoop: positive x is the right one.
			Basketball.DIRECTION dir = hit.point.x > 0 ? Basketball.DIRECTION.SCORE_ON_RIGHT : Basketball.DIRECTION.SCORE_ON_LEFT;
			if (HumanTeam.SelectedPlayerHasBall)
			{
				// Starts at one frame's time, so the ShootHeld > 0 test keeps it growing while
				// held.
				ShootHeld = GameTime.DeltaTime;
				HumanTeam.SelectedShoot(dir);
			}
			else
			{
				HumanTeam.SelectedRebound(dir);
			}
		}
		else if (playerWithBall && playerWithBall.GetTeam() == AITeam && Global.CloseEnoughXZ(ground, playerWithBall.GetPosition(), Basketball.humanClickTolerance))
		{
			PlayerWithBallClicked = true;
		}
		else
		{
			dragging = true;
			HumanTeam.SelectedToPosition(ground);
		}
	}

	/// <summary>
	/// Ends the current press early; touching stays set, and UpdateTouches clears touchKilled only
	/// on release.
	/// </summary>
	public void KillTouches()
	{
		touchKilled = true;
		dragging = false;
		ShootHeld = 0;
		PlayerWithBallClicked = false;
	}

	void UpdateClocks()
	{
		// The clocks run in open play only.
		if (IsSetPieceActive || Basketball.ball.DropIn)
			return;

		// Ending the quarter skips the shot clock this frame.
		if (Global.CountDown(ref quarterClock))
		{
			EndQuarter();
			return;
		}

		// A shot in the air runs no shot clock: touching the rim starts a new one.
		if (possession != null && !ShotTaken && Global.CountDown(ref shotClock))
		{
			Debug.Log("Shot clock violation by " + possession.id);
			Singleton<Events>.Instance.TriggerEvent(possession.IsHuman ? EVENT.BASKET_SHOTCLOCK : EVENT.BASKET_SHOTCLOCK_AI);
			// StartInbound starts a set piece, so the clocks stop from the next frame.
			Basketball.ball.Reset();
			StartInbound(OtherTeam(possession), SET_PIECE.INBOUND_SIDELINE);
		}
	}

	public void ResetShotClock()
	{
		shotClock = Basketball.ShotClockTime;
	}

	public void StartQuarter()
	{
		Quarter++;
		quarterClock = Basketball.QuarterLength;
		scoringTeam = null;
		Basketball.ball.Reset();

		HumanTeam.ResetAll();
		AITeam.ResetAll();
		// Every quarter puts the human team on the left and the AI on the right.
		HumanTeam.SetLeft();
		AITeam.SetRight();
		HumanTeam.SetState(TEAM_STATE.UNINITIALISED);
		AITeam.SetState(TEAM_STATE.UNINITIALISED);

		// The teams walk to their start positions; the ball drops in once both are ready.
		StartSetPiece(SET_PIECE.STARTUP);
	}

	public void StartDropIn()
	{
		// Set directly rather than through StartSetPiece, so neither team is told BallInPlay yet;
		// DropInCaughtBy does that when the ball is caught.
		SetPiece = SET_PIECE.NONE;
		possession = null;
		HumanTeam.ResetBackcourt();
		AITeam.ResetBackcourt();
		touchTeam = null;
		LastThrowTeam = null;
		scoringBall = false;
		ShotTaken = false;
		ResetShotClock();

		HumanTeam.SetState(TEAM_STATE.DROP_IN);
		AITeam.SetState(TEAM_STATE.DROP_IN);
		HumanTeam.StartQuarter();
		AITeam.StartQuarter();

		Basketball.ball.StartDropIn();

		// The human starts in control of the centre player, who jumps for the ball.
		HumanTeam.SelectPlayer(1);
	}

	public void DropInCaughtBy(BasketballTeam team)
	{
		Debug.Log("Drop-in caught by " + team.id);
		HumanTeam.BallInPlay();
		AITeam.BallInPlay();
	}

	void EndQuarter()
	{
		Debug.Log("End of quarter " + (Quarter + 1));

		// Quarter counts from 0, so this is the last quarter; a tie is not a win.
		if (Quarter == Basketball.MaxQuarters - 1)
		{
			if (HumanTeam.score > AITeam.score)
			{
				Trophies.Award(BasketballTrophy.WonAGame);
				// The count rises before the test, so the condition holds on the 20th win and on
				// every one after.
				if (++Profile.instance.basketballWins >= 20)
					Trophies.Award(BasketballTrophy.Won20Games);
			}
			Profile.Save();
		}

		foreach (string panel in hudPanels)
		{
			GameObject go = gameObject.FindChild("/UI Root/" + panel);
			if (go != null)
				go.SetActive(false);
		}
		// The quarter-time screen runs without the game camera; SwitchToGameCamera turns it back
		// on.
		gameCamera.enabled = false;

		GameObject screen = gameObject.FindChild("/UI Root/Quarter Time");
		BaseScreen.current = screen.GetComponent<BaseScreen>();
		screen.SetActive(true);
	}

	public void SwitchToGameCamera()
	{
		gameCamera.enabled = true;
	}

	public void StartSetPiece(SET_PIECE setPiece)
	{
		SetPiece = setPiece;
		// Ending a set piece this way tells both teams the ball is live.
		if (setPiece == SET_PIECE.NONE)
		{
			HumanTeam.BallInPlay();
			AITeam.BallInPlay();
		}
	}

	/// <summary>
	/// Gives the ball to team: only it may touch the ball until one of its players catches it.
	/// </summary>
	void StartInbound(BasketballTeam team, SET_PIECE setPiece)
	{
		BasketballTeam other = OtherTeam(team);

		touchTeam = team;
		// InboundSide follows the direction the inbounding team attacks.
		InboundSide = team.GetAttackDirection();
		scoringBall = false;
		ShotTaken = false;
		StartSetPiece(setPiece);

		// Other set pieces only set SetPiece and touchTeam here.
		switch (setPiece)
		{
		case SET_PIECE.INBOUND_BASELINE:
			team.SetState(TEAM_STATE.INBOUND_FROM_BASELINE_INIT);
			other.SetState(TEAM_STATE.RETREAT_INIT);
			break;
		case SET_PIECE.INBOUND_SIDELINE:
			team.SetState(TEAM_STATE.INBOUND_FROM_SIDELINE_INIT);
			other.SetState(TEAM_STATE.RETREAT_INIT);
			break;
		case SET_PIECE.THROW_IN:
			team.SetState(TEAM_STATE.THROW_IN);
			other.SetState(TEAM_STATE.OTHER_TEAM_THROW_IN);
			break;
		}
	}

	public void TriggerOutOfBounds(ref Collider col)
	{
		BasketballPlayer last = Basketball.ball.LastPlayerWithBall;
		// With no player yet to blame, the call is ignored.
		if (!last)
			return;

		Debug.Log("Out of bounds off " + last.GetTeam().id);
		OutOfBounds = true;
		float sideline = Mathf.Abs(GetPosition(Global.POSITION.SIDELINE).z);
		Vector3 pos = Basketball.ball.Position;
		// The throw-in spot is the ball clamped onto the court: with a CourtLength of 14, a ball
		// at x = 16 is thrown in from x = 14.
		pos.x = Mathf.Clamp(pos.x, -CourtLength, CourtLength);
		pos.y = Basketball.groundHeight;
		pos.z = Mathf.Clamp(pos.z, -sideline, sideline);
		OutOfBoundsPosition = pos;
		StartInbound(OtherTeam(last.GetTeam()), SET_PIECE.THROW_IN);
	}

	public void OutOfBoundsReset()
	{
		OutOfBounds = false;
	}

	public void RestartAfterBackcourtViolation()
	{
		// Needs a player holding the ball; that player's team loses it to a sideline inbound.
		BasketballTeam team = Basketball.ball.IsLocked().GetTeam();
		Debug.Log("Backcourt violation by " + team.id);
		RestartAfterBackcourt = true;
		Basketball.ball.Reset();
		StartInbound(OtherTeam(team), SET_PIECE.INBOUND_SIDELINE);
	}

	public void ResetInbound()
	{
		HumanTeam.ResetInbound();
		AITeam.ResetInbound();
	}

	public void HasBall(BasketballTeam team)
	{
		// A null team tells both sides they lack the ball and leaves possession as it was.
		HumanTeam.HasBall(team == HumanTeam);
		AITeam.HasBall(team == AITeam);

		// A change of possession restarts the shot clock and both teams' backcourt checks.
		if (team != null && team != possession)
		{
			HumanTeam.ResetBackcourt();
			AITeam.ResetBackcourt();
			possession = team;
			ResetShotClock();
		}
	}

	public bool HumanHasBall()
	{
		return playerWithBall && playerWithBall.GetTeam() == HumanTeam;
	}

	public void SetPlayerWithBall(BasketballPlayer player)
	{
		playerWithBall = player;
	}

	public BasketballTeam GetTouchTeam()
	{
		return touchTeam;
	}

	public void SetNextTouchTeam(BasketballTeam team)
	{
		touchTeam = team;
	}

	public bool CanCatch()
	{
		// No catches during STARTUP or while a StopCatch wait is running.
		return stopCatchTimer == 0 && SetPiece != SET_PIECE.STARTUP;
	}

	public void StopCatch(float time)
	{
		stopCatchTimer = time;
	}

	public void ResetCallForBall()
	{
		callForBallTimer = Basketball.timeBetweenCallForBalls;
	}

	public bool Dunking()
	{
		return HumanTeam.Dunking() || AITeam.Dunking();
	}

	public void DisableTrail()
	{
		dunkTrail.SetActive(false);
	}

	/// <summary>
	/// Called by the Shoot event of the shooting clip: the shooter lets the ball go.
	/// </summary>
	public void Shoot()
	{
		BasketballPlayer shooter = Basketball.ball.IsLocked();
		// Only a shooter waiting for this clip event moves to SHOOT; otherwise the event does
		// nothing.
		if (shooter && shooter.GetState() == PLAYER_STATE.WAIT_SHOOT)
			shooter.SetState(PLAYER_STATE.SHOOT);
	}

	public void CalcScorePoints(Vector3 hoop, Vector3 shotPosition)
	{
		// Vector3 is a value type, so flattening here leaves the caller's vectors alone. Hoop
		// (13,3,0) and shot (8,0,1) are 5.1 apart on the floor, worth 3.
		hoop.y = shotPosition.y = 0;
		NextPoints = (hoop - shotPosition).magnitude > threePointDistance ? 3 : 2;
	}

	public void SetScoringBall(bool scoring)
	{
		scoringBall = scoring;
	}

	/// <summary>
	/// Called each frame while the ball falls: falling through a hoop scores for the team
	/// attacking that hoop.
	/// </summary>
	public void CheckForScore(Vector3 ballPosition)
	{
		Vector3 last = lastBallPosition;
		// Counts as a consecutive sample only if the previous call came within 1.5 frames; after a
		// gap, the first call just records the position.
		bool falling = Time.time - lastBallTime < Time.deltaTime * 1.5f;
		lastBallPosition = ballPosition;
		lastBallTime = Time.time;
		if (!scoringBall || !falling)
			return;

		BasketballTeam[] teams = { HumanTeam, AITeam };
		foreach (BasketballTeam team in teams)
		{
			Vector3 hoop = team.GetHoop();
			// The ball crossed this hoop's height going down between the two samples.
			if (last.y >= hoop.y && ballPosition.y < hoop.y)
			{
				// Fraction of the way down where y equals hoop height: last.y 3.2, now 2.9 and
				// hoop 3.05 give 0.5, the midpoint. The divisor is positive, since last.y >=
				// hoop.y > ballPosition.y.
				Vector3 through = Vector3.Lerp(last, ballPosition, (last.y - hoop.y) / (last.y - ballPosition.y));
				if (Global.CloseEnoughXZ(through, hoop, rimRadius))
					Score(team);
			}
		}
	}

	void Score(BasketballTeam team)
	{
		int points = (int)NextPoints;
		team.score += points;
		Debug.Log(team.id + " score " + points + " points: " + HumanTeam.score + "-" + AITeam.score);
		// Cleared at once, so the same shot cannot score again or also count as a miss.
		scoringBall = false;
		ShotTaken = false;
		audioSupport.Score(points, team.IsHuman, Basketball.ball.LastPlayerWithBall);

		if (team.IsHuman && TakingADunk)
		{
			Trophies.Award(BasketballTrophy.SlamDunk);
			if (++Profile.instance.slamDunks >= 200)
				Trophies.Award(BasketballTrophy.SlamDunk200);
		}
		// Short-circuit: the counter rises only for human three-pointers.
		if (team.IsHuman && points == 3 && ++Profile.instance.threePointers >= 2000)
			Trophies.Award(BasketballTrophy.ThreePointer2000);

		// Update starts the inbound from this once the score completes.
		scoringTeam = team;
	}

	/// <summary>
	/// A shot ends at its first bounce or catch below the rim; if it did not score it is a miss.
	/// </summary>
	public void BallBouncedOrCaught()
	{
		// Returns while no shot is taken or the ball is above a point 0.5 below the left hoop;
		// that hoop's height serves both ends.
		if (!ShotTaken || Basketball.ball.Position.y > GetPosition(Global.POSITION.HOOP_LEFT).y - 0.5f)
			return;

		ShotTaken = false;
		BasketballPlayer shooter = Basketball.ball.LastPlayerWithBall;
		Debug.Log(shooter.name + " missed");
		if (TakingADunk)
			audioSupport.MissedADunk(shooter);
		else if (NextPoints == 3)
			audioSupport.MissedA3PointShot(shooter);
		else
			audioSupport.MissedAShot(shooter);
	}

	public void SetTimeMultiplier(float multiplier, float time)
	{
		// Starts an ease from the current multiplier; a time of 0 or less sets it at once, and
		// Update does no easing.
		timeMultiplierFrom = TimeMultiplier;
		timeMultiplierTo = multiplier;
		timeMultiplierTime = timeMultiplierTimer = time;
		if (time <= 0)
			TimeMultiplier = multiplier;
	}

	public BasketballTeam OtherTeam(BasketballTeam team)
	{
		// Any team other than HumanTeam, null included, gives HumanTeam.
		return team == HumanTeam ? AITeam : HumanTeam;
	}

	public int GetTeamIndex(BasketballTeam team)
	{
		// 0 and 1 match the team argument of GetPlayer.
		return team == HumanTeam ? 0 : 1;
	}

	public BasketballPlayer GetPlayer(int team, int index)
	{
		return (team == 0 ? HumanTeam : AITeam).GetPlayer(index);
	}

	/// <summary>
	/// The court's markers are found by the name of their position; the ball positions follow the
	/// ball.
	/// </summary>
	public Vector3 GetPosition(Global.POSITION position)
	{
		switch (position)
		{
		case Global.POSITION.BALL:
			return Basketball.ball.Position;
		case Global.POSITION.BALL_FLAT:
			Vector3 ball = Basketball.ball.Position;
			ball.y = Basketball.groundHeight;
			return ball;
		}

		Transform marker;
		// Each marker is found once by the enum value's name and cached, so the scene object must
		// carry exactly that name.
		if (!markers.TryGetValue(position, out marker))
		{
			marker = GameObject.Find(position.ToString()).transform;
			markers[position] = marker;
		}
		return marker.position;
	}

	public float DistanceToBallXZ(Vector3 position)
	{
		Vector3 d = Basketball.ball.Position - position;
		d.y = 0;
		return d.magnitude;
	}

	/// <summary>
	/// Distance on the court from point to the segment from start to end.
	/// </summary>
	public float ClosestDistanceToLine(Vector3 point, Vector3 start, Vector3 end)
	{
		Vector3 line = end - start;
		Vector3 toPoint = point - start;
		line.y = toPoint.y = 0;
		// t is the clamped projection onto the segment, so points past an end are measured to that
		// end. Start (0,0,0), end (4,0,0) and point (6,0,3) give t = 1 and a distance of 3.6. A
		// zero-length segment measures to start.
		float t = line.sqrMagnitude > 0 ? Mathf.Clamp01(Vector3.Dot(toPoint, line) / line.sqrMagnitude) : 0;
		return (toPoint - line * t).magnitude;
	}

	/// <summary>
	/// Returns the receiver when no opponent stands in the passing lane, otherwise null.
	/// </summary>
	public BasketballPlayer InLineOfSight(BasketballPlayer from, BasketballPlayer to)
	{
		BasketballTeam other = OtherTeam(from.GetTeam());
		for (int i = 0; i < other.GetPlayerCount(); ++i)
		{
			// Any opponent within lineOfSightRadius of the lane blocks the pass.
			if (ClosestDistanceToLine(other.GetPlayer(i).GetPosition(), from.GetPosition(), to.GetPosition()) < Basketball.lineOfSightRadius)
				return null;
		}
		return to;
	}

	/// <summary>
	/// Keeps a moving player out of the other players' collision circles.
	/// </summary>
	public void CollideAndMove(ref BasketballPlayer player, ref Vector3 moveVec)
	{
		Vector3 from = player.GetPosition();
		Vector3 to = from + moveVec;
		float minimum = Basketball.collisionRadius * 2;

		// Checks all six players, three per team, pushing the target out to exactly two collision
		// radii from each one it overlaps, in turn.
		for (int t = 0; t < 2; ++t)
		{
			for (int i = 0; i < 3; ++i)
			{
				BasketballPlayer other = GetPlayer(t, i);
				Vector3 away = to - other.GetPosition();
				away.y = 0;
				// Players at exactly the target's x and z give no push direction and are skipped.
				if (other != player && away.sqrMagnitude < minimum * minimum && away.sqrMagnitude > 0)
				{
					away.Normalize();
					to = other.GetPosition() + away * minimum;
					to.y = from.y;
				}
			}
		}
		moveVec = to - from;
	}

	public bool ActivateDunk720()
	{
		// Only the human team's ball carrier can start it.
		if (!HumanHasBall())
			return false;
		return playerWithBall.StartDunk720();
	}

	public void SelectPowerUp(BASK_POWERUPS powerUp, float time)
	{
		powerUpController.SelectPowerUp(powerUp, time);
	}

	public BASK_POWERUPS GetCurrentPowerUp()
	{
		return powerUpController.GetCurrentPowerUp();
	}

	public BasketballPowerUp GetCurrentPowerUpClass()
	{
		return powerUpController.GetCurrentPowerUpClass();
	}

	public string GetDebug()
	{
		return "Quarter " + (Quarter + 1) + " " + quarterClock.ToString("0") + "s  Shot clock " + shotClock.ToString("0") + "s  " + SetPiece + "\n"
			+ HumanTeam.id + " " + HumanTeam.score + "\n" + HumanTeam.GetDebug()
			+ AITeam.id + " " + AITeam.score + "\n" + AITeam.GetDebug();
	}
}
