using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Runs a baseball match: builds the human (home) and AI (away) teams, takes each at-bat from the
/// pitch to the swing or the catcher, keeps the count, the outs and the innings, and changes sides
/// until a winner is shown on the innings screen. Field positions are the markers under the field's
/// "Positions" object, named after Global.POSITION; the screens are found under "/UI Root".
/// </summary>
public class BaseballGame : Singleton<BaseballGame>
{
	public enum WINNING_TEAM { WINNING_NONE, WINNING_HOME, WINNING_AWAY }

	[System.Serializable]
	public class AnimListEntry
	{
		public string name;
		public float time;
		public bool catchAnim;

		public AnimListEntry(string name, float time, bool catchAnim)
		{
			this.name = name;
			this.time = time;
			this.catchAnim = catchAnim;
		}
	}

	enum STATE { WAIT_TEAMS, AT_BAT, PITCH, PITCH_OVER, BALL_IN_PLAY, GAME_OVER }

	// The poses whose hand positions the players cache: the catches in Baseball.CATCH order, then
	// the right and left pitching hands at 5 and 6.
	public AnimListEntry[] animList = new AnimListEntry[]
	{
		new AnimListEntry("CatchGroundBall", 0.5f, true),
		new AnimListEntry("CatchDiveRight", 0.4f, true),
		new AnimListEntry("CatchMid", 0.5f, true),
		new AnimListEntry("CatchHigh", 0.5f, true),
		new AnimListEntry("CatchHighFumble", 0.5f, true),
		new AnimListEntry("PitchRight", 0.6f, false),
		new AnimListEntry("PitchLeft", 0.6f, false),
	};

	// scene references
	internal BaseballBall ball;
	internal BallSpline[] pitchSplines;	// indexed by PITCH
	internal BallSpline[] fakeSplines;	// the two decoys of the split pitch
	internal Camera mainCamera;
	internal Camera playCamera;
	internal Camera featureCamera;
	internal Camera skyCamera;
	internal GameObject strikeZone;
	internal GameObject ballZone;
	internal GameObject hitIndicator;
	internal GameObject pitchLocator;
	internal GameObject swipeTrail;
	internal GameObject bat;
	public GameObject homeRunParticles;
	public GameObject winGameParticles;

	// tuning
	public float powerAngle = 25f;
	public float powerMultiplier = 1f;
	public float lineDriveAngle = 8f;
	public float lineDriveMultiplier = 1f;
	public float buntAngle = -10f;
	public float buntMultiplier = 0.4f;
	public float arcadePowerAngle = 30f;
	public float arcadePowerMultiplier = 1.2f;
	public bool SoftAudioSurface = true;
	public bool EveryoneIsAGenius = false;

	public Announcements announcements;
	public BaseballAudioSupport audioSupport;
	public List<ArcadeProps> ArcadePropsList = new List<ArcadeProps>();
	public GameObject TutorialObject;
	public bool errorThisPlay;

	private STATE state;
	private TouchInput touchInput;
	private GameObject positions;
	private GameObject hud;
	private GameObject options;
	private GameObject inningsScreen;
	private GameObject currentBat;
	private GameObject selectedBall;

	private int balls;
	private int strikes;
	private int outs;
	private int outsThisPlay;
	private int score;
	private bool pitchChosen;
	private bool batterDone;
	private bool strikeZoneEntered;
	private bool foul;
	private bool changeSides;
	private bool swinging;
	private bool followBall;
	private float swipeTime;
	private Vector3 hitDelta;
	private float hitPower;
	private Vector3 hitPoint;
	private float humanFieldingTimer;
	private float timeMultiplierTimer;
	private float[] throwTimers = new float[5];
	private EventDelegate[] optionCalls = new EventDelegate[3];

	public BaseballTeam HumanTeam { get; private set; }
	public BaseballTeam AITeam { get; private set; }
	public BaseballTeam OffensiveTeam { get; private set; }
	public BaseballTeam DefensiveTeam { get; private set; }
	public bool Initialised { get; private set; }
	public int Inning { get; private set; }
	public int InningHalf { get; private set; }
	public WINNING_TEAM WinningTeam { get; private set; }
	public Baseball.HIT HitType { get; private set; }
	public bool PickOff { get; private set; }
	public bool ReadyToBat { get; private set; }
	public bool RunOff { get; private set; }
	public bool HumanFieldingLock { get; private set; }
	public bool HumanClosestValid { get; private set; }
	public Vector3 HumanClosestPoint { get; private set; }
	public bool HumanFielding { get; set; }
	public bool HomeRunMode { get; set; }
	public bool AutomaticDoubleMode { get; set; }
	public bool NewBatterToPlate { get; set; }
	public bool NoCatchPersist { get; set; }
	public bool AllowBattingCountAudio { get; set; }
	public bool DidStrikeVO { get; set; }
	public bool SwingAtBall { get; set; }
	public bool ValidSwipe { get; set; }
	public float FumbleCount { get; set; }
	public Global.POSITION ClickedBase { get; set; }

	public int GetBalls { get { return balls; } }
	public int GetStrikes { get { return strikes; } }
	public int GetOuts { get { return outs; } }

	public float HumanFieldingTimer
	{
		get { return humanFieldingTimer; }
		set { humanFieldingTimer = value; }
	}

	public float TimeMultiplier
	{
		get { return GameTime.TimeMultiplier; }
		set { GameTime.TimeMultiplier = value; }
	}

	#region set-up
	/// <summary>
	/// The field and "BaseballUI" are loaded by LoadBaseballField in the first frame, so the match
	/// is set up once the UI root is there.
	/// </summary>
	IEnumerator Start()
	{
		while (GameObject.Find("/UI Root") == null)
		{
			yield return null;
		}

		Baseball.ball = ball;
		Baseball.lastInnings = Profile.instance.numberOfInnings;
		touchInput = gameObject.AddComponent<TouchInput>();
		audioSupport = gameObject.AddComponent<BaseballAudioSupport>();
		announcements = new Announcements(gameObject);
		hud = gameObject.FindChild("/UI Root/Hud");
		options = gameObject.FindChild("/UI Root/Select Play");
		inningsScreen = gameObject.FindChild("/UI Root/Innings");
		TutorialObject = gameObject.FindChild("/UI Root/Tutorial");
		currentBat = bat;
		AllowBattingCountAudio = true;
		ClickedBase = Global.POSITION.NONE;
		HitType = Baseball.HIT.POWER;

		ball.SelectPitch(PITCH.FAST, pitchSplines[(int)PITCH.FAST]);
		ball.SetFakePaths(fakeSplines[0], fakeSplines[1]);
		ball.SelectPowerUp(POWERUPS.NONE);

		HumanTeam = new BaseballTeam();
		HumanTeam.IsHuman = true;
		HumanTeam.Team = Global.homeTeam;
		AITeam = new BaseballTeam();
		AITeam.IsHuman = false;
		AITeam.Team = Global.awayTeam;

		// The away side bats first, except in arcade mode where only the human bats.
		OffensiveTeam = Global.arcade ? HumanTeam : AITeam;
		DefensiveTeam = OtherTeam(OffensiveTeam);

		HumanTeam.Init();
		AITeam.Init();
		OffensiveTeam.SetStrategy(STRATEGY.OFFENSIVE);
		DefensiveTeam.SetStrategy(STRATEGY.DEFENSIVE);

		state = STATE.WAIT_TEAMS;
		Initialised = true;
		Debug.Log("Baseball match: " + AITeam.name + " at " + HumanTeam.name);
		if (!Global.arcade)
		{
			Singleton<Events>.Instance.TriggerEvent(EVENT.START_GAME);
		}
	}
	#endregion

	#region update
	void Update()
	{
		if (!Initialised)
		{
			return;
		}

		HumanTeam.Update();
		AITeam.Update();
		announcements.UpdateAnnouncements();

		for (int i = 0; i < throwTimers.Length; i++)
		{
			Global.CountDown(ref throwTimers[i]);
		}
		if (Global.NormalCountDown(ref timeMultiplierTimer))
		{
			GameTime.TimeMultiplier = 1f;
		}
		if (HumanFielding)
		{
			Global.CountDown(ref humanFieldingTimer);
		}
		if (selectedBall != null)
		{
			selectedBall.transform.position = Baseball.ball.Position;
		}

		if (changeSides && state != STATE.GAME_OVER)
		{
			ChangeSides();
			return;
		}

		switch (state)
		{
		case STATE.WAIT_TEAMS:
			if (OffensiveTeam.GetState() == TEAM_STATE.READY && DefensiveTeam.GetState() == TEAM_STATE.READY)
			{
				NextBatter();
			}
			break;

		case STATE.AT_BAT:
			if (PickOff)
			{
				UpdatePickOff();
			}
			else if (!pitchChosen && DefensiveTeam.GetState() == TEAM_STATE.PITCHER_WIND_UP && OffensiveTeam.GetState() == TEAM_STATE.BATTER_READY)
			{
				// A human pitcher chooses from the options menu the batter opened.
				pitchChosen = true;
				if (DefensiveTeam.IsAI && !Global.arcade)
				{
					AIPitch();
				}
			}
			else if (DefensiveTeam.IsHuman && DefensiveTeam.GetState() == TEAM_STATE.WAIT_STRIKEZONE_TAP)
			{
				StrikeZoneTap();
			}
			break;

		case STATE.PITCH:
			UpdateSwing();
			break;

		case STATE.PITCH_OVER:
			if (OffensiveTeam.IsReadyState())
			{
				if (batterDone)
				{
					NextBatter();
				}
				else
				{
					NextPitch();
				}
			}
			break;

		case STATE.BALL_IN_PLAY:
			UpdateHumanFielding();
			if (foul && Baseball.ball.HasBounced())
			{
				FoulBall();
			}
			else if (OffensiveTeam.FinishedRound() && DefensiveTeam.FinishedRound())
			{
				NextBatter();
			}
			break;
		}
	}

	void LateUpdate()
	{
		if (followBall && playCamera != null && playCamera.enabled)
		{
			playCamera.transform.rotation = Quaternion.LookRotation(Baseball.ball.Position - playCamera.transform.position);
		}
	}
	#endregion

	#region at-bat
	void NextBatter()
	{
		balls = 0;
		strikes = 0;
		batterDone = false;
		OffensiveTeam.NextBatterUp();
		Singleton<Events>.Instance.TriggerEvent(EVENT.NEXT_BATTER);
		NextPitch();
	}

	void NextPitch()
	{
		pitchChosen = false;
		swinging = false;
		foul = false;
		ReadyToBat = true;
		HumanFielding = false;
		HomeRunMode = false;
		AutomaticDoubleMode = false;
		OffensiveTeam.BatterStrike(false);
		if (!batterDone)
		{
			// The batter steps in again and chooses his swing for the next pitch.
			OffensiveTeam.GetBatter().SetState(Global.arcade ? PLAYER_STATE.ARCADE_BATTER : PLAYER_STATE.READY);
			OffensiveTeam.SetState(TEAM_STATE.WAIT_BATTER_UP);
		}
		DefensiveTeam.PitcherPrepToThrow();
		state = STATE.AT_BAT;
	}

	void AIPitch()
	{
		switch (Random.Range(0, 3))
		{
		case 0:
			SelectCurve();
			break;
		case 1:
			SelectSlider();
			break;
		default:
			SelectFastBall();
			break;
		}
		// The pitcher aims at the middle of the zone; his skill decides how far the ball strays.
		Baseball.ball.SetPitchTarget(strikeZone.transform.position);
		DefensiveTeam.PitchSelected();
	}

	/// <summary>
	/// A human pitcher aims by touching the screen over the strike zone's plane; the pitch goes on
	/// that touch.
	/// </summary>
	void StrikeZoneTap()
	{
		TouchItem touch = TouchGet();
		if (touch != null && !UICamera.isOverUI)
		{
			Baseball.ball.SetPitchTarget(ScreenToWorldPoint(TouchToScreen(touch.endPos)));
			DefensiveTeam.SetState(TEAM_STATE.STRIKEZONE_TAPPED);
		}
	}

	public void PitchThrown()
	{
		if (!Initialised || DefensiveTeam.GetState() != TEAM_STATE.BALL_PITCHED || state != STATE.AT_BAT)
		{
			return;
		}
		strikeZoneEntered = false;
		errorThisPlay = false;
		outsThisPlay = 0;
		ReadyToBat = false;
		OffensiveTeam.ClearTagUp();
		Baseball.ball.Pitch();
		state = STATE.PITCH;
	}

	public void BallEnterStrikeZone()
	{
		if (state == STATE.PITCH)
		{
			strikeZoneEntered = true;
		}
	}

	/// <summary>
	/// The human swing meets the ball when the ball comes within half a metre of the point it was
	/// swiped at, if the swipe began between minSwipeTime and maxSwipeTime before.
	/// </summary>
	void UpdateSwing()
	{
		if (!swinging)
		{
			return;
		}
		swipeTime += GameTime.DeltaTime;
		if (Baseball.ball.Position.z >= Baseball.ball.GetSwipeTarget().z - 0.6f)
		{
			swinging = false;
			if (ValidSwipe && swipeTime >= Baseball.minSwipeTime && swipeTime <= Baseball.maxSwipeTime)
			{
				BatAnimTriggerEnter();
			}
		}
		else if (swipeTime > Baseball.maxSwipeTime)
		{
			swinging = false;
		}
	}

	public void StartSwipeTimer()
	{
		swinging = true;
		swipeTime = 0f;
	}

	/// <summary>
	/// The bat meets the ball. An AI batter first picks its hit and swings, and may miss.
	/// </summary>
	public void BatAnimTriggerEnter()
	{
		if (state != STATE.PITCH || Baseball.ball.GetBallHitStatus())
		{
			return;
		}
		if (IsAIBatting())
		{
			BaseballPlayer batter = OffensiveTeam.GetBatter();
			AIChooseHit(batter.kid);
			OffensiveTeam.BatterTriggerAnimHitBall();
			if (Random.Range(0f, 1f) > Baseball.randomChanceHit + batter.kid.Batting * (1f - Baseball.randomChanceHit))
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + batter.kid.DisplayName + " swings and misses");
				return;
			}
		}
		swinging = false;
		Baseball.ball.Hit(hitDelta * hitPower * Baseball.hitDistanceMultiplier);
		// A bunt starts the run when its animation ends (BuntFinished).
		if (HitType != Baseball.HIT.BUNT)
		{
			BatterStartRun();
		}
		OffensiveTeam.BallInPlay();
		DefensiveTeam.BallInPlay();
		HumanFielding = DefensiveTeam.IsHuman;
		humanFieldingTimer = HumanFielding ? Baseball.humanFieldingTime : 0f;
		HumanFieldingLock = true;
		HumanClosestValid = false;
		foul = false;
		state = STATE.BALL_IN_PLAY;
	}

	void AIChooseHit(Kid kid)
	{
		float angle;
		float multiplier;
		if (kid.Power * 10f < Baseball.powerLevelForBunt)
		{
			HitType = Baseball.HIT.BUNT;
			angle = buntAngle;
			multiplier = buntMultiplier;
		}
		else if (Random.Range(0f, 1f) < kid.Power)
		{
			HitType = Baseball.HIT.POWER;
			angle = powerAngle;
			multiplier = powerMultiplier;
		}
		else
		{
			HitType = Baseball.HIT.LINE_DRIVE;
			angle = lineDriveAngle;
			multiplier = lineDriveMultiplier;
		}
		hitDelta = Quaternion.Euler(0f, Random.Range(-45f, 45f), 0f) * (Quaternion.Euler(angle, 0f, 0f) * Vector3.back);
		hitPower = (1f + kid.Power * (1f - Baseball.randomAIPower + Random.Range(0f, Baseball.randomAIPower))) * multiplier;
	}

	/// <summary>
	/// The pitch reached the catcher unhit: a swing or a pitch through the zone is a strike,
	/// anything else a ball. The ball stays there until the next pitch gives it to the pitcher.
	/// </summary>
	public void InBallZone()
	{
		if (state != STATE.PITCH || Baseball.ball.GetBallHitStatus())
		{
			return;
		}
		swinging = false;
		if (SwingAtBall || strikeZoneEntered)
		{
			Strike();
		}
		else
		{
			Ball();
		}
		Baseball.ball.Reset();
		Baseball.ball.SetPosition(Baseball.ball.Position);
		state = STATE.PITCH_OVER;
	}

	void Strike()
	{
		strikes++;
		OffensiveTeam.BatterStrike(true);
		switch (strikes)
		{
		case 1:
			Singleton<Events>.Instance.TriggerEvent(EVENT.STRIKE_ONE);
			break;
		case 2:
			Singleton<Events>.Instance.TriggerEvent(EVENT.STRIKE_TWO);
			break;
		default:
			Singleton<Events>.Instance.TriggerEvent(EVENT.STRIKE_THREE);
			DidStrikeVO = true;
			batterDone = true;
			OffensiveTeam.BatterIsOut();
			break;
		}
	}

	void Ball()
	{
		balls++;
		switch (balls)
		{
		case 1:
			Singleton<Events>.Instance.TriggerEvent(EVENT.BALL_ONE);
			break;
		case 2:
			Singleton<Events>.Instance.TriggerEvent(EVENT.BALL_TWO);
			break;
		case 3:
			Singleton<Events>.Instance.TriggerEvent(EVENT.BALL_THREE);
			break;
		default:
			Singleton<Events>.Instance.TriggerEvent(RunnersOnBase() == 3 ? EVENT.BALL_FOUR_LOADED : EVENT.BALL_FOUR);
			batterDone = true;
			OffensiveTeam.BatterStartWalk();
			break;
		}
	}

	int RunnersOnBase()
	{
		int count = 0;
		for (int i = 0; i < OffensiveTeam.GetPlayerCount(); i++)
		{
			switch (OffensiveTeam.GetPlayer(i).GetState())
			{
			case PLAYER_STATE.AT_FIRST:
			case PLAYER_STATE.AT_SECOND:
			case PLAYER_STATE.AT_THIRD:
			case PLAYER_STATE.STEAL_SECOND:
			case PLAYER_STATE.STEAL_THIRD:
			case PLAYER_STATE.STEAL_FOURTH:
				count++;
				break;
			}
		}
		return count;
	}

	public void StartArcadePitch(float delay)
	{
		StartCoroutine(ArcadePitch(delay));
	}

	IEnumerator ArcadePitch(float delay)
	{
		yield return new WaitForSeconds(delay);
		AIPitch();
	}
	#endregion

	#region ball in play
	public void FoulTrigger()
	{
		if (state == STATE.BALL_IN_PLAY && Baseball.ball.IsLocked() == null && !HomeRunMode && !AutomaticDoubleMode)
		{
			foul = true;
		}
	}

	public bool IsFoul()
	{
		return foul;
	}

	public void ResetFoul()
	{
		foul = false;
	}

	/// <summary>
	/// A foul that lands is a dead ball: a strike unless there are two, and everyone back where the
	/// at-bat began.
	/// </summary>
	void FoulBall()
	{
		if (strikes < 2)
		{
			strikes++;
		}
		Singleton<Events>.Instance.TriggerEvent(EVENT.FOUL);
		OffensiveTeam.BatterStopRun();
		HumanTeam.LoadState(Baseball.LOAD_TYPE.FOUL);
		AITeam.LoadState(Baseball.LOAD_TYPE.FOUL);
		Baseball.ball.Reset();
		NextPitch();
	}

	public void HomeRunTrigger()
	{
		if (state != STATE.BALL_IN_PLAY || HomeRunMode || foul || !Baseball.ball.GetBallHitStatus())
		{
			return;
		}
		HomeRunMode = true;
		HumanFielding = false;
		switch (RunnersOnBase())
		{
		case 0:
			Singleton<Events>.Instance.TriggerEvent(EVENT.HOMERUN_SINGLE);
			break;
		case 1:
			Singleton<Events>.Instance.TriggerEvent(EVENT.HOMERUN_TWOSHOT);
			break;
		case 2:
			Singleton<Events>.Instance.TriggerEvent(EVENT.HOMERUN_THREESHOT);
			break;
		default:
			Singleton<Events>.Instance.TriggerEvent(EVENT.HOMERUN_GRANDSLAM);
			break;
		}
	}

	/// <summary>
	/// A fair ball that bounces out of the park is an automatic double: the batter goes to second
	/// and every runner two bases on, from where they stood when the at-bat began. One that leaves
	/// it on the fly is a home run.
	/// </summary>
	public void OutOfBoundsTrigger()
	{
		if (state != STATE.BALL_IN_PLAY || HomeRunMode || AutomaticDoubleMode || foul)
		{
			return;
		}
		if (!Baseball.ball.HasBounced())
		{
			HomeRunTrigger();
			return;
		}
		AutomaticDoubleMode = true;
		HumanFielding = false;
		OffensiveTeam.BatterStopRun();
		OffensiveTeam.LoadState(Baseball.LOAD_TYPE.AUTOMATIC_DOUBLE);
		OffensiveTeam.SetState(TEAM_STATE.BALL_IN_PLAY);
		Singleton<Events>.Instance.TriggerEvent(EVENT.GROUNDRULE_DOUBLE);
	}

	public void IncreaseOuts()
	{
		outs++;
		outsThisPlay++;
		switch (outsThisPlay)
		{
		case 2:
			Singleton<Events>.Instance.TriggerEvent(EVENT.DOUBLEPLAY);
			break;
		case 3:
			Singleton<Events>.Instance.TriggerEvent(EVENT.TRIPLEPLAY);
			break;
		default:
			Singleton<Events>.Instance.TriggerEvent(EVENT.OUT);
			break;
		}
		if (outs >= 3)
		{
			changeSides = true;
		}
	}

	/// <summary>
	/// Called when a run scores. Returns 0 when the run wins the game for the human (home) side in
	/// the bottom of the last inning or later, 1 for the AI side, and -1 while there is no winner.
	/// </summary>
	public int CheckWinRun()
	{
		if (WinningTeam == WINNING_TEAM.WINNING_NONE && HomeLeadsInLastBottom())
		{
			WinningTeam = WINNING_TEAM.WINNING_HOME;
			state = STATE.GAME_OVER;
			return 0;
		}
		return -1;
	}

	/// <summary>
	/// The home side bats last, so a lead in the bottom half of the last inning (or later) wins.
	/// </summary>
	bool HomeLeadsInLastBottom()
	{
		return InningHalf == 1 && Inning >= Baseball.lastInnings - 1 && HumanTeam.Score > AITeam.Score;
	}

	/// <summary>
	/// Three outs: the next half begins, unless the last one decided the game. The innings screen
	/// shows the score with the sides already changed.
	/// </summary>
	void ChangeSides()
	{
		changeSides = false;
		outs = 0;
		balls = 0;
		strikes = 0;
		DefensiveTeam.GetPlayer(Global.POSITION.PITCHER).AddPitchedInning();

		InningHalf++;
		if (InningHalf > 1)
		{
			InningHalf = 0;
			Inning++;
		}
		if (HomeLeadsInLastBottom())
		{
			WinningTeam = WINNING_TEAM.WINNING_HOME;
		}
		else if (InningHalf == 0 && Inning >= Baseball.lastInnings && HumanTeam.Score != AITeam.Score)
		{
			WinningTeam = (HumanTeam.Score > AITeam.Score) ? WINNING_TEAM.WINNING_HOME : WINNING_TEAM.WINNING_AWAY;
		}

		if (WinningTeam != WINNING_TEAM.WINNING_NONE)
		{
			state = STATE.GAME_OVER;
		}
		else
		{
			BaseballTeam batting = DefensiveTeam;
			DefensiveTeam = OffensiveTeam;
			OffensiveTeam = batting;
			RunOff = true;
			PickOff = false;
			HumanFielding = false;
			HomeRunMode = false;
			AutomaticDoubleMode = false;
			foul = false;
			Baseball.ball.InningsReset();
			OffensiveTeam.SetState(TEAM_STATE.READY_TO_GO);
			OffensiveTeam.SetStrategy(STRATEGY.OFFENSIVE);
			DefensiveTeam.SetState(TEAM_STATE.READY_TO_GO);
			DefensiveTeam.SetStrategy(STRATEGY.DEFENSIVE);
			state = STATE.WAIT_TEAMS;
		}
		ShowEndOfInningsScreen();
	}

	public void ShowEndOfInningsScreen()
	{
		SetDisplayOptions(false);
		if (hud != null)
		{
			hud.SetActive(false);
		}
		GameObject alwaysVisible = gameObject.FindChild("/UI Root/Always Visible");
		if (alwaysVisible != null)
		{
			alwaysVisible.SetActive(false);
		}
		inningsScreen.SetActive(true);
	}
	#endregion

	#region pick-off and base taps
	/// <summary>
	/// Called each frame of the pitcher's wind-up: an AI pitcher may throw behind a runner who
	/// leads off too far.
	/// </summary>
	public void CheckForPickOff()
	{
		if (PickOff || DefensiveTeam.IsHuman || !DefensiveTeam.IsPickOfValid())
		{
			return;
		}
		BaseballPlayer runner = OffensiveTeam.GetPlayer(PLAYER_STATE.STEAL_SECOND);
		if (runner != null && runner.CheckPick())
		{
			StartPickOff(Global.POSITION.BASE_1);
			return;
		}
		runner = OffensiveTeam.GetPlayer(PLAYER_STATE.STEAL_THIRD);
		if (runner != null && runner.CheckPick())
		{
			StartPickOff(Global.POSITION.BASE_2);
			return;
		}
		runner = OffensiveTeam.GetPlayer(PLAYER_STATE.STEAL_FOURTH);
		if (runner != null && runner.CheckPick())
		{
			StartPickOff(Global.POSITION.BASE_3);
		}
	}

	/// <summary>
	/// The pick-off throw is a live ball for the fielders, so the pitcher no longer holds it for
	/// the wind-up.
	/// </summary>
	void StartPickOff(Global.POSITION target)
	{
		PickOff = true;
		DefensiveTeam.PickOff(target);
		DefensiveTeam.SetState(TEAM_STATE.BALL_IN_PLAY);
		OffensiveTeam.StartPickOff();
	}

	/// <summary>
	/// The pick-off is over once a baseman holds the ball and no runner is still running or being
	/// tagged; the pitcher then gets the ball back.
	/// </summary>
	void UpdatePickOff()
	{
		BaseballPlayer holder = Baseball.ball.IsLocked();
		if (holder != null && holder.GetID() != Global.POSITION.PITCHER && OffensiveTeam.IsReadyState() &&
			DefensiveTeam.GetPlayer(PLAYER_STATE.TAG) == null && DefensiveTeam.GetPlayer(PLAYER_STATE.PICKLE) == null)
		{
			PickOff = false;
			pitchChosen = false;
			DefensiveTeam.PitcherPrepToThrow();
		}
	}

	/// <summary>
	/// A base tap throws there while the human fields, tries a pick-off while the human pitches,
	/// and leads the runner off toward that base while the human bats.
	/// </summary>
	void BaseClicked(Global.POSITION target)
	{
		if (!Initialised)
		{
			return;
		}
		if (HumanFielding)
		{
			ClickedBase = target;
		}
		else if (DefensiveTeam.IsHuman)
		{
			if (!PickOff && target != Global.POSITION.PITCHER && DefensiveTeam.IsPickOfValid())
			{
				StartPickOff(target);
			}
		}
		else
		{
			BaseballPlayer runner = null;
			switch (target)
			{
			case Global.POSITION.BASE_2:
				runner = OffensiveTeam.GetPlayer(PLAYER_STATE.AT_FIRST) ?? OffensiveTeam.GetPlayer(PLAYER_STATE.STEAL_SECOND);
				break;
			case Global.POSITION.BASE_3:
				runner = OffensiveTeam.GetPlayer(PLAYER_STATE.AT_SECOND) ?? OffensiveTeam.GetPlayer(PLAYER_STATE.STEAL_THIRD);
				break;
			case Global.POSITION.PLATE:
				runner = OffensiveTeam.GetPlayer(PLAYER_STATE.AT_THIRD) ?? OffensiveTeam.GetPlayer(PLAYER_STATE.STEAL_FOURTH);
				break;
			}
			if (runner != null)
			{
				runner.IncreaseLeadOff();
				SetHudStealColor();
			}
		}
	}

	public void FirstBaseClicked()
	{
		BaseClicked(Global.POSITION.BASE_1);
	}

	public void SecondBaseClicked()
	{
		BaseClicked(Global.POSITION.BASE_2);
	}

	public void ThirdBaseClicked()
	{
		BaseClicked(Global.POSITION.BASE_3);
	}

	public void FourthBaseClicked()
	{
		BaseClicked(Global.POSITION.PLATE);
	}

	public void PitchersMoundClicked()
	{
		BaseClicked(Global.POSITION.PITCHER);
	}

	/// <summary>
	/// Tints the HUD's base buttons ("Base 1" to "Base 3") from white to red with the lead of the
	/// runner leaving that base.
	/// </summary>
	public void SetHudStealColor()
	{
		if (hud == null || OffensiveTeam == null)
		{
			return;
		}
		PLAYER_STATE[] leads = { PLAYER_STATE.STEAL_SECOND, PLAYER_STATE.STEAL_THIRD, PLAYER_STATE.STEAL_FOURTH };
		for (int i = 0; i < leads.Length; i++)
		{
			GameObject button = hud.FindChild("Base " + (i + 1));
			if (button != null && button.GetComponent<UISprite>() != null)
			{
				BaseballPlayer runner = OffensiveTeam.GetPlayer(leads[i]);
				float lead = (runner != null) ? runner.CurrentLeadOff / Baseball.maxLeadOff : 0f;
				button.GetComponent<UISprite>().color = new Color(1f, 1f - lead, 1f - lead);
			}
		}
	}

	void UpdateHumanFielding()
	{
		if (!HumanFielding || humanFieldingTimer == 0f || Baseball.ball.IsLocked() != null)
		{
			return;
		}
		TouchItem touch = TouchGet();
		if (touch != null && !UICamera.isOverUI && Cast(playCamera.ScreenPointToRay(TouchToScreen(touch.endPos)), 1 << Global.groundLayer))
		{
			HumanClosestPoint = hitPoint;
			HumanClosestValid = true;
			HumanFieldingLock = false;
		}
	}
	#endregion

	#region teams
	public BaseballTeam OtherTeam(BaseballTeam team)
	{
		return (team == HumanTeam) ? AITeam : HumanTeam;
	}

	public bool IsHumanBatting()
	{
		return OffensiveTeam != null && OffensiveTeam.IsHuman;
	}

	public bool IsAIBatting()
	{
		return OffensiveTeam != null && OffensiveTeam.IsAI;
	}

	public bool IsHumanPitching()
	{
		return DefensiveTeam != null && DefensiveTeam.IsHuman;
	}

	public BaseballPlayer GetBatterRunner()
	{
		return OffensiveTeam.GetBatterRunner();
	}

	public void BatterIdleFinished()
	{
		OffensiveTeam.BatterIdleFinished();
	}

	public void BatterStartRun()
	{
		OffensiveTeam.BatterStartRun();
	}

	public void TagUpPlayers()
	{
		OffensiveTeam.TagUpPlayers();
	}

	/// <summary>
	/// Runners must tag up while a catchable fly ball is in the air (not one over the fence).
	/// </summary>
	public bool TagUp()
	{
		return Baseball.ball.IsFlyBall() && !HomeRunMode;
	}

	public bool Urgent()
	{
		return OffensiveTeam.IsUrgent();
	}

	public void ClearCatchFlags()
	{
		DefensiveTeam.ClearCatchFlags();
	}

	public void ClearPickle()
	{
		DefensiveTeam.ClearPickle();
	}

	public void ClearTaggingPlayer(BaseballPlayer player)
	{
		DefensiveTeam.ClearTaggingPlayer(player);
	}

	public void SaveState()
	{
		HumanTeam.SaveState();
		AITeam.SaveState();
	}

	public void SetStrike(bool strike)
	{
		OffensiveTeam.BatterStrike(strike);
	}
	#endregion

	#region field
	public Vector3 GetPosition(Global.POSITION position)
	{
		if (position == Global.POSITION.BALL)
		{
			return Baseball.ball.Position;
		}
		if (positions == null)
		{
			positions = GameObject.Find("Positions");
		}
		GameObject marker = (positions != null) ? positions.FindChild(position.ToString()) : null;
		if (marker == null)
		{
			Debug.LogError("No field position " + position);
			return Vector3.zero;
		}
		return marker.transform.position;
	}

	public Vector3 RandomOutFieldPosition()
	{
		Vector3 side = Vector3.Lerp(GetPosition(Global.POSITION.LEFT_FIELD), GetPosition(Global.POSITION.RIGHT_FIELD), Random.Range(0f, 1f));
		return Vector3.Lerp(side, GetPosition(Global.POSITION.CENTER_FIELD), Random.Range(0f, 1f));
	}

	public float GetDistanceBetweenTwo(Vector3 a, Vector3 b)
	{
		return (a - b).magnitude;
	}

	public bool Cast(Ray ray, int layerMask)
	{
		RaycastHit hit;
		if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000f, layerMask))
		{
			hitPoint = hit.point;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Distance from point to the segment lineStart-lineEnd; the nearest point of the segment is
	/// kept for GetHitPoint.
	/// </summary>
	public float ClosestPointOnLine(Vector3 point, Vector3 lineStart, Vector3 lineEnd)
	{
		Vector3 line = lineEnd - lineStart;
		float t = (line.sqrMagnitude > 0f) ? Mathf.Clamp01(Vector3.Dot(point - lineStart, line) / line.sqrMagnitude) : 0f;
		hitPoint = lineStart + line * t;
		return (point - hitPoint).magnitude;
	}

	public Vector3 GetHitPoint()
	{
		return hitPoint;
	}

	/// <summary>
	/// The world point under a screen point, on the plane of the strike zone.
	/// </summary>
	public Vector3 ScreenToWorldPoint(Vector3 screen)
	{
		Ray ray = mainCamera.ScreenPointToRay(screen);
		float t = (strikeZone.transform.position.z - ray.origin.z) / ray.direction.z;
		return ray.origin + ray.direction * t;
	}

	public Vector3 GetCameraPosition()
	{
		return mainCamera.transform.position;
	}
	#endregion

	#region touch
	public TouchItem TouchGet()
	{
		return touchInput.TouchGet();
	}

	public float TouchGetSpeed()
	{
		return touchInput.TouchGetSpeed();
	}

	public Vector3 TouchToScreen(Vector3 touch)
	{
		return touchInput.TouchToScreen(touch);
	}
	#endregion

	#region batting and pitching choices
	public void SetPowerBall()
	{
		HitType = Baseball.HIT.POWER;
	}

	public void SetLineDrive()
	{
		HitType = Baseball.HIT.LINE_DRIVE;
	}

	public void SetBunt()
	{
		HitType = Baseball.HIT.BUNT;
	}

	public ANIM GetBatAnim()
	{
		return (HitType == Baseball.HIT.BUNT) ? ANIM.BATTER_SWING_BUNT : ANIM.BATTER_SWING_LINEDRIVE;
	}

	public void SetDelta(Vector3 delta)
	{
		hitDelta = delta;
	}

	public void SetHitPower(float power)
	{
		hitPower = power;
	}

	public void SelectCurve()
	{
		Baseball.ball.SelectPitch(PITCH.CURVE, pitchSplines[(int)PITCH.CURVE]);
		Singleton<Events>.Instance.TriggerEvent(EVENT.CURVEBALL_SELECTED);
	}

	public void SelectSlider()
	{
		Baseball.ball.SelectPitch(PITCH.SLIDER, pitchSplines[(int)PITCH.SLIDER]);
		Singleton<Events>.Instance.TriggerEvent(EVENT.SLIDER_SELECTED);
	}

	public void SelectFastBall()
	{
		Baseball.ball.SelectPitch(PITCH.FAST, pitchSplines[(int)PITCH.FAST]);
		Singleton<Events>.Instance.TriggerEvent(EVENT.FASTBALL_SELECTED);
	}
	#endregion

	#region throws
	public void SetThrowFirst(float t)
	{
		throwTimers[0] = t;
	}

	public void SetThrowSecond(float t)
	{
		throwTimers[1] = t;
	}

	public void SetThrowThird(float t)
	{
		throwTimers[2] = t;
	}

	public void SetThrowFourth(float t)
	{
		throwTimers[3] = t;
	}

	public void SetThrowPitcher(float t)
	{
		throwTimers[4] = t;
	}

	public float GetThrowToFirst()
	{
		return throwTimers[0];
	}

	public float GetThrowToSecond()
	{
		return throwTimers[1];
	}

	public float GetThrowToThird()
	{
		return throwTimers[2];
	}

	public float GetThrowToFourth()
	{
		return throwTimers[3];
	}

	public float GetThrowToPitcher()
	{
		return throwTimers[4];
	}
	#endregion

	#region display
	public void SetDisplayHud(bool show)
	{
		if (hud != null)
		{
			hud.SetActive(show);
		}
	}

	public void SetDisplayOptions(bool show)
	{
		if (options == null)
		{
			return;
		}
		if (show)
		{
			options.SetActive(true);
			SetOptionCalls();
		}
		else if (options.activeSelf)
		{
			options.GetComponent<BaseballSelectPlay>().Dismiss();
		}
	}

	/// <summary>
	/// The options are power hit, line drive and bunt while the human bats, and curve, slider and
	/// fastball while he pitches: each tap goes on to the HUD's handler for the mode.
	/// </summary>
	void SetOptionCalls()
	{
		BaseballHud buttons = hud.GetComponent<BaseballHud>();
		EventDelegate.Callback[] calls = IsHumanBatting() ?
			new EventDelegate.Callback[] { buttons.OnFlyClicked, buttons.OnDriveClicked, buttons.OnBuntClicked } :
			new EventDelegate.Callback[] { buttons.OnCurveClicked, buttons.OnSliderClicked, buttons.OnFastBallClicked };
		string side = options.GetComponent<BaseballSelectPlay>().handed == Handed.Right ? "Right/" : "Left/";
		string[] panels = { "Top", "Middle", "Bottom" };
		for (int i = 0; i < panels.Length; i++)
		{
			List<EventDelegate> onClick = options.FindChild(side + panels[i] + " Panel/Button").GetComponent<UIButton>().onClick;
			onClick.Remove(optionCalls[i]);
			optionCalls[i] = new EventDelegate(calls[i]);
			onClick.Add(optionCalls[i]);
		}
	}

	public void ShowRunner(BaseballPlayer runner)
	{
		foreach (BaseballRunnerHud marker in hud.GetComponentsInChildrenRecursive<BaseballRunnerHud>())
		{
			if (marker.player == null)
			{
				marker.player = runner;
				marker.gameObject.SetActive(true);
				return;
			}
		}
	}

	public void StrikeZoneEnable(bool enable)
	{
		if (strikeZone.renderer != null)
		{
			strikeZone.renderer.enabled = enable;
		}
	}

	public void BallZoneEnable(bool enable)
	{
		ballZone.SetActive(enable);
	}

	public void PitchLocatorEnable(bool enable)
	{
		if (pitchLocator != null)
		{
			pitchLocator.SetActive(enable);
		}
	}

	public void HitIndicatorEnable(bool enable)
	{
		if (hitIndicator != null)
		{
			hitIndicator.SetActive(enable);
		}
	}

	public void HitIndicatorPosition(Vector3 position, float scale)
	{
		if (hitIndicator != null)
		{
			hitIndicator.transform.position = position;
			hitIndicator.transform.localScale = new Vector3(scale * Baseball.hitIndicatorScale, scale * Baseball.hitIndicatorScale, 1f);
		}
	}

	public void SwipeTrailEnable(bool enable)
	{
		if (swipeTrail != null)
		{
			swipeTrail.SetActive(enable);
		}
	}

	public void SwipeTrailPosition(Vector3 position)
	{
		if (swipeTrail != null)
		{
			swipeTrail.transform.position = position;
		}
	}

	public void SelectBall(GameObject model)
	{
		if (selectedBall != null)
		{
			selectedBall.SetActive(false);
		}
		selectedBall = model;
		if (selectedBall != null)
		{
			selectedBall.SetActive(true);
		}
	}

	public void SelectBat(GameObject model)
	{
		GameObject next = (model != null) ? model : bat;
		if (currentBat != null && currentBat != next)
		{
			currentBat.SetActive(false);
		}
		currentBat = next;
	}

	public void SetCurrentBatVisible(bool visible)
	{
		if (currentBat != null)
		{
			currentBat.SetActive(visible);
		}
	}

	public bool GetBatVisible()
	{
		return currentBat != null && currentBat.activeSelf;
	}

	public Vector3 GetBatPosition()
	{
		return currentBat.transform.position;
	}

	public Quaternion GetBatRotation()
	{
		return currentBat.transform.rotation;
	}

	public void SetBatTransform(Transform hand)
	{
		if (currentBat != null)
		{
			currentBat.transform.position = hand.position;
			currentBat.transform.rotation = hand.rotation;
		}
	}

	public void SetBatTransform(Transform gripHand, Transform otherHand)
	{
		if (currentBat != null)
		{
			currentBat.transform.position = gripHand.position;
			currentBat.transform.rotation = Quaternion.LookRotation(otherHand.position - gripHand.position);
		}
	}
	#endregion

	#region cameras and time
	void SwitchCamera(Camera active)
	{
		Camera[] cameras = { mainCamera, playCamera, featureCamera, skyCamera };
		foreach (Camera c in cameras)
		{
			if (c != null)
			{
				c.enabled = (c == active);
			}
		}
	}

	public void SwitchToMainCamera()
	{
		SwitchCamera(mainCamera);
	}

	/// <summary>
	/// The play camera follows the ball; without follow it keeps its last view.
	/// </summary>
	public void SwitchToPlayCamera(bool follow = true)
	{
		SwitchCamera(playCamera);
		followBall = follow;
	}

	public void SwitchToFeatureCamera()
	{
		SwitchCamera(featureCamera);
	}

	public void SwitchToSkyCamera()
	{
		SwitchCamera(skyCamera);
	}

	/// <summary>
	/// Slow motion: the multiplier holds for time seconds of real time, or until changed when time
	/// is 0.
	/// </summary>
	public void SetTimeMultiplier(float multiplier, float time)
	{
		GameTime.TimeMultiplier = multiplier;
		timeMultiplierTimer = time;
	}
	#endregion

	public void AddScore(int points)
	{
		score += points;
		Debug.Log("Arcade score " + score);
	}

	public string GetDebug()
	{
		if (!Initialised)
		{
			return string.Empty;
		}
		return "Inning " + (Inning + 1) + (InningHalf == 0 ? " top" : " bottom") + "  B" + balls + " S" + strikes + " O" + outs + "  " + state +
			"\nOFFENSE " + OffensiveTeam.name + "\n" + OffensiveTeam.GetDebug() + "DEFENSE " + DefensiveTeam.name + "\n" + DefensiveTeam.GetDebug() + Baseball.ball.GetDebug();
	}
}
