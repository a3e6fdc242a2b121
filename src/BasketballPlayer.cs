/*
 * Runs one basketball player each frame. It moves the player toward a target and turns it to face
 * one, feeds the animator, catches the ball, and runs a state machine for lead play, support,
 * retreat, inbounds, shooting, dunking, rebounding and blocking. Update works in a fixed order:
 * timers and steal rolls, then the fall or dunk flight, then catching, then the state handlers
 * (skipped while a delay runs), and last the MOVE_TO step that moves the transform. MoveTo and
 * SafeMoveTo only set moveToTarget and the substate, and that last step does the moving. Players
 * change each other's fields directly, such as cantCatch, runStealStats and blockPosition.
 * LateUpdate applies head look-at and places the power-up and dunk-trail effects.
 */
using UnityEngine;

public class BasketballPlayer : Player
{
	/// <summary>
	/// Shared by every player instance and only ever incremented, so each Init hands out the next
	/// id, starting at 1.
	/// </summary>
	private static int globalID = 0;
	private int playerID;
	/// <summary>
	/// Id of the opponent this player is marking. Update sets it to -1 at the start of each frame,
	/// and the support and retreat handlers set it again.
	/// </summary>
	private int markedPlayer;
	private BasketballTeam team;
	private float pointEnabled;
	/// <summary>
	/// Locomotion blend inputs for the animator. The MOVE_TO step derives them from the angle
	/// between the facing direction and the travel direction.
	/// </summary>
	private float forwardBackward;
	private float leftRight;
	/// <summary>
	/// Counts down the block jump. The block can only land while this value is between 0.918 and
	/// 1.31.
	/// </summary>
	private float blockTimer;

	private GameObject collision;

	private Vector3 passFromMarker;
	private Vector3 passToMarker;

	private float throwInTimer;
	private float shootTimer;
	private float retreatSelected;
	/// <summary>
	/// Seconds during which CatchBall will not give this player the ball. Other players set it
	/// directly after steals, blocks and inbounds. While it is non-zero, the player is also left
	/// out of steal checks.
	/// </summary>
	private float cantCatch = 0f;
	/// <summary>
	/// The ball holder's cone check sets this when the player enters a steal cone, so one entry
	/// arms only one steal roll. It is cleared again when the player leaves the cones.
	/// </summary>
	private bool stealToggle = false;
	/// <summary>
	/// Arms a single steal roll, which this player's own Update uses up and clears.
	/// </summary>
	private bool runStealStats = false;
	/// <summary>
	/// Ground point blockDistance ahead of this player, toward the hoop its team attacks,
	/// recomputed every frame. Defenders move to the ball holder's copy of this point.
	/// </summary>
	private Vector3 blockPosition;
	/// <summary>
	/// True while this player holds the ball within threatDistance of its hoop on XZ. The opposing
	/// lead player reads it to decide whether to go for a block.
	/// </summary>
	private bool threat;
	private Vector3 playerDunkVelocity = Vector3.zero;
	private float shootStartTimer;
	private float dunkTimer;
	private float dunkStartDelay;
	private float animationSpeed = 1.0f;
	private float dunkFlightTime;
	private float dunkLandingTimer;
	private bool dunkLandingFlag;
	/// <summary>
	/// While true, the next LateUpdate copies the hips position into scaleVector and restarts the
	/// animator that Init froze.
	/// </summary>
	private bool setupScale = true;
	private Vector3 scaleVector;
	private Vector3 velocity = Vector3.zero;
	/// <summary>
	/// Ball holder a defender latched onto when it started blocking. lastShootTimer keeps that
	/// choice for one second before the holder is read again.
	/// </summary>
	private BasketballPlayer lastShootPlayer;
	private float lastShootTimer;
	private float waitShootDelay;
	private bool reboundJump = false;
	private float reboundTimer;
	/// <summary>
	/// Cooldown between block repositioning steps, so the defender retargets the shooter only every
	/// timeBeforeNextPositionAdjustment.
	/// </summary>
	private float lastBlockAdjust;

	/// <summary>
	/// Start point, end point and launch velocity of the current dunk arc, kept so the gizmo can
	/// draw the path.
	/// </summary>
	private Vector3 dunkStart;
	private Vector3 dunkEnd;
	private Vector3 dunkStartVelocity;

	/// <summary>
	/// True during drop-in and the two pre-play team states. While it holds, Update skips all state
	/// handlers and the player just walks back to defaultTarget.
	/// </summary>
	public bool DropIn
	{
		get
		{
			return (team.GetState() == TEAM_STATE.DROP_IN ||
			team.GetState() == TEAM_STATE.WAIT_START_POSITIONS ||
			team.GetState() == TEAM_STATE.READY_TO_PLAY);
		}
	}


	public bool Marked
	{
		set
		{
			marked = value;
		}
		get
		{
			return marked;
		}
	}

	public bool Moving
	{
		get
		{
			return GetSubState() != PLAYER_SUBSTATE.NONE;
		}
	}
	public bool StealOK
	{
		get
		{
			return runStealStats;
		}
	}

	/// <summary>
	/// Relative size taken from the hips height sampled once after Init. scaleVector is the zero
	/// vector until that first LateUpdate, so this reads 0 before then.
	/// </summary>
	public float ScaleFactor
	{
		get{return scaleVector.y / Basketball.scaleMagicNumber;}
	}

	public bool Shooting
	{
		get
		{
			return GetBitState(BIT_FLAGS.SHOOT);
		}
	}

	public bool Dunking
	{
		get
		{
			return dunk || dunk720;
		}
	}

	/// <summary>
	/// Box into which GetTarget clamps defensive and retreat targets. Its centre is stored after
	/// the team's left-right flip.
	/// </summary>
	private Vector3 zonePosition;
	private Vector3 zoneScale;

	private bool marked=false;
	/// <summary>
	/// Seconds since this player last caught the ball. The AI holder waits until it reaches 1
	/// before passing its way out of a blocked path.
	/// </summary>
	private float timeWithBall;
	/// <summary>
	/// Pivot move state: pivotPoint is the circle centre, pivotVector is the unit direction from it
	/// to the player, pivotTimer is the time left, and pivotAttempts counts pivots since the catch.
	/// </summary>
	private float pivotTimer;
	private int pivotAttempts;
	private Vector3 pivotPoint;
	private Vector3 pivotVector;

	/// <summary>
	/// Head look-at state: headTargetWeight is the wanted IK weight, the dampened weight eases
	/// toward it, and the two timers take turns looking and not looking.
	/// </summary>
	private float headTargetWeight;
	private float headTargetDampenedWeight;
	private float headTimerLook;
	private float headTimerDontLook;

	private Vector3 headTarget;

	/// <summary>
	/// Animation flags copied into animator bools each frame by UpdateAnimationSystem. shoot and
	/// shootRun clear themselves once animDelay runs out. blockShot is cleared every frame after it
	/// is sent.
	/// </summary>
	bool shoot=false;
	bool shootRun=false;
	bool blockShot=false;
	bool blockJump=false;
	bool throwIn=false;
	bool dunk=false;
	bool dunk720=false;
	bool blockOut=false;

	protected string currentAnimName;

	public string CurrentAnimName
	{
		get
		{
			return currentAnimName;
		}
		set
		{
			currentAnimName = value;
		}
	}

	private float testTimer;

	public float DistanceToHoop
	{
		get
		{
			// Full 3D distance from the player's root to the hoop its team attacks. Dunk flight
			// time is derived from this value.
			return (team.GetHoop() - this.gameObject.transform.position).magnitude;
		}
	}

	public float DistanceToHoopXZ
	{
		get
		{
			Vector3 dir = team.GetHoop();
			dir.y = 0;
			Vector3 d = this.gameObject.transform.position;
			d.y = 0;
			return (dir - d).magnitude;
		}
	}
	
	public float DistanceToBall
	{
		get
		{
			// Measured from the throwing hand, so height counts in the result.
			Vector3 h = GetHandThrow();
			return (Basketball.ball.Position - h).magnitude; 
		}
	}

	public float DistanceToBallXZ
	{
		get
		{
			// Measured from the hips on the ground plane only. The block window uses it to check
			// that the ball is close overhead.
			Vector3 h = GetHips().transform.position;
			h.y = 0;
			Vector3 ball = Basketball.ball.Position;
			ball.y = 0;
			return (ball - h).magnitude;
		}
	}
	
	public void SetZone(Vector3 pos, Vector3 scale)
	{
		// Mirrors the zone centre for the team's side of the court. The scale is stored unchanged.
		zonePosition = team.FlipLeftRight(pos);
		zoneScale = scale;
	}

	public float DistanceToTargetSquared(Vector3 target)
	{
		Vector3 player = GetHandThrow();
		return (target - player).sqrMagnitude;	
	}

	void OnDrawGizmos()
	{
		// In the editor, draws the predicted dunk arc while a dunk is in flight.
		ShowDunkPath();				
	}

	/// <summary>
	/// Prepares the player for a new game. It takes a fresh id, resets all state, shows the
	/// renderers and freezes the animator until the first LateUpdate.
	/// </summary>
	public void Init()
	{
		moveToTarget.Set(0,0,0);
		facingDirection = 0;
		// ResetPlayer leaves the state at READY, and the SetState below then overrides it to
		// UNINITIALISED, so these two calls must stay in this order.
		ResetPlayer();
		playerID = ++globalID;		

		markedPlayer = -1;

		SetState (PLAYER_STATE.UNINITIALISED);
		minimumSafeDistance = Basketball.minSafeDistanceDefault;

		gameObject.layer = 9;
		watched = false;
		SetLookAtTarget(0,0,0);

		Visible(true);

		// The animator starts on a fixed state at speed 0. It stays frozen until LateUpdate
		// captures the hips height into scaleVector and sets the speed back to 1.
		animator.SetBool("basketball", true);
		animator.speed = 0f;
		animator.Play("test", -1, 0f);
		setupScale = true;
	}
	
	/// <summary>
	/// Returns the player to a neutral READY state: it clears substate, AI substate, delays,
	/// throw-in and dunk velocities and head look, then drops all ball-related state through
	/// ResetBallControl.
	/// </summary>
	public void ResetPlayer()
	{
		SetState (PLAYER_STATE.READY);	
		SetSubState (PLAYER_SUBSTATE.NONE);	
		SetAIState (AI_SUBSTATE.NONE);	
		delay = 0;
		animDelay = 0;
		throwInTimer = 0;
		throwIn = false;
		testTimer = 0;
		playerDunkVelocity = Vector3.zero;
		velocity = Vector3.zero;		
		animationSpeed = 1;
        lastBlockAdjust = 0;
        headTargetWeight = 0;
        headTargetDampenedWeight = 0;
        headTimerDontLook = headTimerLook = 0;

		ResetBallControl();
	}

	/// <summary>
	/// Drops possession and clears every shoot, dunk, block, rebound and pivot timer. It also
	/// clears this team's exclusion zone and restores the game's normal time multiplier, which
	/// dunks slow down.
	/// </summary>
	public void ResetBallControl()
	{
		hasBall = false;
		shootTimer = 0;
		shootStartTimer = 0;
		dunkTimer = 0;
		dunkFlightTime = 0;
		dunk = false;
		dunk720 = false;
		dunkLandingFlag = false;
		blockOut = false;
		dunkLandingTimer = 0;
		ResetBlock();
		waitShootDelay = 0;
		lastShootTimer = 0;

		timeWithBall = 0;
		pivotTimer = 0;
		pivotAttempts = 0;

		ResetRebound ();
		SetExclusionZone(Vector3.zero, 0);
		
		Singleton<BasketballGame>.Instance.SetTimeMultiplier(1.0f, 0.8f);
	}
	
	/// <summary>
	/// Runs after animation so that head look-at and effect placement use the final pose. It does
	/// nothing while the game is paused.
	/// </summary>
	void LateUpdate()
	{
		if (GameTime.Paused)
			return;
		// Applies the head target and the eased weight that UpdateHeadLookAt worked out during
		// Update.
		animator.SetLookAtPosition(headTarget);
		animator.SetLookAtWeight(headTargetDampenedWeight);
		if (setupScale)
		{
			// First LateUpdate after Init only: the hips position is captured once for ScaleFactor
			// and the dunk end height, and the animator is restarted.
			scaleVector = GetHips().position;
			setupScale = false;
			animator.speed = 1f;
		}
		BasketballPowerUp power = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		if (power != null)
		{
			// Effect prefabs are placed 0.075 units ahead of the player, along the flat direction
			// to moveToTarget. When the player is already on its target, Normalize gives a zero
			// vector and the prefab sits on the player.
			float moveSpeed = 0.075f;
			float moveSpeedAI = 0.075f;
			switch (power.id)
			{
			// Speed shoes mark only human-team players, and ice shoes only AI-team players. Each
			// of the three team slots owns one of the three prefabs, whichever team it is on.
			case BASK_POWERUPS.SPEED_SHOES:
				switch (id)
				{
				case Global.POSITION.TEAM1_1:
				case Global.POSITION.TEAM2_1:
					if (team.IsHuman)
					{
						power.prefab0.transform.position = gameObject.transform.position;
						Vector3 look = (moveToTarget - gameObject.transform.position);
						look.Normalize();
						look *= moveSpeed;
						look.y = 0;
						power.prefab0.transform.position += look;
					}
					break;
				case Global.POSITION.TEAM1_2:
				case Global.POSITION.TEAM2_2:
					if (team.IsHuman)
					{
						power.prefab1.transform.position = gameObject.transform.position;
						Vector3 look = (moveToTarget - gameObject.transform.position);
						look.Normalize();
						look *= moveSpeed;
						look.y = 0;
						power.prefab1.transform.position += look;
					}
					break;
				case Global.POSITION.TEAM1_3:
				case Global.POSITION.TEAM2_3:
					if (team.IsHuman)
					{
						power.prefab2.transform.position = gameObject.transform.position;
						Vector3 look = (moveToTarget - gameObject.transform.position);
						look.Normalize();
						look *= moveSpeed;
						look.y = 0;
						power.prefab2.transform.position += look;
					}
					break;
				}
				break;
			case BASK_POWERUPS.ICE_SHOES:
				switch (id)
				{
				case Global.POSITION.TEAM1_1:
				case Global.POSITION.TEAM2_1:
					if (team.IsAI)
					{
						power.prefab0.transform.position = gameObject.transform.position;
						Vector3 look = (moveToTarget - gameObject.transform.position);
						look.Normalize();
						look *= moveSpeedAI;
						look.y = 0;
						power.prefab0.transform.position += look;
					}
					break;
				case Global.POSITION.TEAM1_2:
				case Global.POSITION.TEAM2_2:
					if (team.IsAI)
					{
						power.prefab1.transform.position = gameObject.transform.position;
						Vector3 look = (moveToTarget - gameObject.transform.position);
						look.Normalize();
						look *= moveSpeedAI;
						look.y = 0;
						power.prefab1.transform.position += look;
					}
					break;
				case Global.POSITION.TEAM1_3:
				case Global.POSITION.TEAM2_3:
					if (team.IsAI)
					{
						power.prefab2.transform.position = gameObject.transform.position;
						Vector3 look = (moveToTarget - gameObject.transform.position);
						look.Normalize();
						look *= moveSpeedAI;
						look.y = 0;
						power.prefab2.transform.position += look;
					}
					break;
				}
				break;
			// While a human-team dunk is in flight, the trail follows the player 0.65 units above
			// its root. The same happens when no power-up is active.
			case BASK_POWERUPS.DUNK_720:
				if (team.IsHuman && Singleton<BasketballGame>.Instance.TakingADunk && dunkTimer > 0)
				{
					Singleton<BasketballGame>.Instance.dunkTrail.transform.position = gameObject.transform.position;
					Singleton<BasketballGame>.Instance.dunkTrail.transform.position += new Vector3(0, 0.65f, 0);
				}
				break;
			}
		}
		else
		{
			if (team.IsHuman && Singleton<BasketballGame>.Instance.TakingADunk && dunkTimer > 0)
			{
				Singleton<BasketballGame>.Instance.dunkTrail.transform.position = gameObject.transform.position;
				Singleton<BasketballGame>.Instance.dunkTrail.transform.position += new Vector3(0, 0.65f, 0);
			}
		}
	}

	/// <summary>
	/// Per-frame pipeline. Steps run in a fixed order because later steps read what earlier ones
	/// wrote: timers, then motion, then catching, then state handlers, then the MOVE_TO step, then
	/// facing. The base Update runs last.
	/// </summary>
	protected override void Update()
	{
		// Cleared every frame so a player keeps marking someone only if a handler chooses it again
		// this frame.
		markedPlayer = -1;
		// Set before the pause check, so the game's time multiplier reaches the animator even
		// while paused.
		if (animator != null)
			animator.speed = this.animationSpeed * GameTime.TimeMultiplier;

		if (GameTime.Paused) 
			return;
		UpdateAICones();

		// Resolves a steal armed by the opposing ball holder's cone check. The roll has a 50%
		// gate, then needs rnd1 in [0.5, 1.2) below Steals*0.27+0.5. With Steals 1, rnd2 is 0.77,
		// giving about 39% after the gate and about 19% overall.
		if (StealOK)
		{			
			runStealStats = false;
			float rnd1 = UnityEngine.Random.Range(0.5f, 1.2f);
			float rnd2 = kid.Steals * 0.5f * 0.54f + 0.5f;
			bool successfulSteal = false;
			if (UnityEngine.Random.Range(0f, 1f) < 0.5f)
				successfulSteal = rnd1 < rnd2;
			Global.Log("Steal if: " + rnd1 + " < " + rnd2 + " " + kid.DisplayName);
			Global.Log(Global.DEBUG_GAMEPLAY, "RUNNING STATS!!!!!!!!!!!!!!!!!!!!!!!!!");
			if (successfulSteal && Basketball.ball && Basketball.ball.IsLocked() != null)
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " steals the ball from " + Basketball.ball.IsLocked().name);
				BasketballPlayer other = Basketball.ball.IsLocked();
				// The robbed player cannot catch for one second and pauses for half a second, so
				// it cannot win the ball straight back.
				other.cantCatch = 1.0f;
				other.delay = 0.5f;
				Basketball.ball.Reset();
				ResetBallControl();
				LockBall();
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBallStealBall();
			}
		}

		Global.CountDown(ref animDelay);
		Global.CountUp(ref testTimer);
		Global.CountUp(ref shootTimer);
		Global.CountUp(ref timeWithBall);
		Global.CountDown(ref cantCatch);
		Global.CountDown(ref lastShootTimer);
		Global.CountDown(ref blockTimer);

		// When the rebound timer runs out, the jump flag drops so the animator leaves the rebound
		// jump.
		if (Global.CountDown(ref reboundTimer))
		{
			ResetRebound();
		}

		Vector3 target = GetHandThrow();		
		// During a dunk flight or landing, the dunk arc moves the player. Otherwise the simple
		// fall below applies.
		if (dunkTimer != 0 || dunkLandingFlag)
		{
			UpdateDunkMovement();
		}
		else
		{
			if (!Shooting)
			{
				// Simple ballistic fall: position moves by velocity, then gravity is added.
				// Reaching the ground clamps the height and zeroes all velocity. It is skipped
				// while shooting so the shot keeps the player in place.
				Vector3 pos = gameObject.transform.position;
				pos += velocity * GameTime.DeltaTime;
				if (pos.y < Basketball.groundHeight)
				{
					pos.y = Basketball.groundHeight;
					velocity = Vector3.zero;
				}
				velocity += Global.gravity * GameTime.DeltaTime;
				gameObject.transform.position = pos;
			}
		}
		UpdateBackCourtStatus();
		UpdateAnimationSystem();
		UpdateHumanControls();

		// A player standing still at the dugout spot is hidden. Visible only changes the renderers
		// when the value changes.
		if (subState == PLAYER_SUBSTATE.NONE && Global.CloseEnoughXZ(transform.position, Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.DUGOUT), Basketball.initialMovingTolerance))
		{
			Visible(false);
		}

		// A player waiting for a pass stops moving, so the thrower's aim point stays valid.
		if (inboundBall)
			SetSubState(PLAYER_SUBSTATE.NONE);
		
		// Catching runs before the state handlers, so a catch this frame is seen by them straight
		// away.
		CatchBall();

		int interceptingPlayer = 0, receivingPlayer = 0;

		Basketball.ball.GetClosestPlayer(team, ref interceptingPlayer, ref receivingPlayer);
		if (receivingPlayer != -1)
		{
			BasketballPlayer player = team.GetPlayer(receivingPlayer);
			Singleton<BasketballGame>.Instance.InLineOfSight(this, player);
		}
		
		// While a delay runs, no AI state handler runs and the blend inputs decay.
		if (delay != 0)
		{
			Global.CountDown(ref delay);
			forwardBackward *= 0.5f * GameTime.DeltaTime;
			leftRight *= 0.5f * GameTime.DeltaTime;
		}
		else
		{			
			UpdateReset();
			// Each handler acts only in its own states. A state change made by an earlier handler
			// is still seen by the later ones in the same frame.
			if (!DropIn)
			{
				UpdateRetreat();
				UpdateLeadPlayer();
				UpdateSupport();

				UpdateInbound();
				UpdateDunkAndShoot();
				UpdateRebound();

                UpdateBlocking();

                UpdateHeadLookAt();
			}
			else
			{
				// During drop-in the player just heads back to defaultTarget, the spot stored by
				// the last MoveTo called with ret set.
				MoveTo(defaultTarget, false, true);
			}
			switch (GetState())
			{
			case PLAYER_STATE.UNINITIALISED:
				break;
			
			// Once a scripted move finishes, the player becomes READY.
			case PLAYER_STATE.WAIT_MOVE:
				if (subState == PLAYER_SUBSTATE.NONE)
					SetState (PLAYER_STATE.READY);
				break;
			
			// A READY player decides between leading and supporting, and keeps facing the ball
			// unless it holds it.
			case PLAYER_STATE.READY:
				CheckSupportRequired();
				if (Basketball.ball.IsLocked() != this)
					SetLookAtTarget(Global.POSITION.BALL);
				break;
			}
		}

		switch (subState)
		{
		// Run speed is MaxRunSpeed plus half the Speed stat. With Speed 0.8 it is MaxRunSpeed +
		// 0.4, before the power-up modifier and the with-ball or without-ball factor scale the
		// step.
		case PLAYER_SUBSTATE.MOVE_TO:
			float speed = kid.Speed;
			speed *= 0.5f;
			runSpeed = Basketball.MaxRunSpeed + speed;
			float speedMod = 1f;
		
			BasketballPowerUp power = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
			// Speed shoes give human-team players 1.75 times the speed, and ice shoes give AI-team
			// players half speed.
			if (power != null)
			{
				switch (power.id)
				{
				case BASK_POWERUPS.SPEED_SHOES:
					if (team.IsHuman)
					{
						speedMod = 1.75f;
					}
					break;
				case BASK_POWERUPS.FIRE_BALL:
					break;
				case BASK_POWERUPS.DUNK_720:
					break;
				case BASK_POWERUPS.BUTTER_BALL:
					break;
				case BASK_POWERUPS.ICE_SHOES:
					if (team.IsAI)
					{
						speedMod = 0.5f;
					}
					break;
				case BASK_POWERUPS.COVER_BASKET:
					break;
				}
			}
			
			Vector3 lookat = moveToTarget - gameObject.transform.position;
			float distance = lookat.magnitude;
			lookat.Normalize();
			float moveDistance = runSpeed * speedMod * GameTime.DeltaTime;

			if (Basketball.ball.IsLocked() == this)
				moveDistance *= Basketball.withBallMoveSpeed;
			else
				moveDistance *= Basketball.withoutBallMoveSpeed;

			
			Vector3 moveVec = lookat * moveDistance;
			// If the step would pass the target, or the player is already within movingTolerance,
			// it snaps onto the target (pushed out of any exclusion zone) and the move ends.
			if (moveDistance > distance || distance < Basketball.movingTolerance)
			{
				CheckExclusionZone(ref moveToTarget);
				gameObject.transform.position = moveToTarget;
								
				// Players arriving in READY, LEAD_FIELDER or BACKUP_FIELDER take the
				// ready-to-catch pose.
				if (GetSubState() != PLAYER_SUBSTATE.NONE)
				{
					if (GetState() == PLAYER_STATE.READY
					    || GetState() == PLAYER_STATE.LEAD_FIELDER
					    || GetState() == PLAYER_STATE.BACKUP_FIELDER)
					{
						TriggerAnim(ANIM.READY_TO_CATCH);
					}
				}
				SetLookAtTarget(Basketball.ball.Position);
	
				SetSubState(PLAYER_SUBSTATE.NONE);
			}
			else
			{				
				// Game-wide player collision can bend the step, except during drop-in.
				BasketballPlayer me = this;
				if (!DropIn)
					Singleton<BasketballGame>.Instance.CollideAndMove(ref me, ref moveVec);
				
				Vector3 beforeVec = gameObject.transform.position;
				Vector3 futureVec = gameObject.transform.position + moveVec;
								
				CheckExclusionZone(ref futureVec);

				lookat = futureVec - beforeVec;
				float lookatLength = lookat.magnitude;
				// The exclusion push can lengthen the step, so the real displacement is capped at
				// moveDistance. This stops a zone from speeding the player up.
				if (lookatLength > moveDistance)
				{
					lookat.Normalize();
					lookat *= moveDistance;
					gameObject.transform.position = beforeVec + lookat;
				}
				else
				{
					gameObject.transform.position = futureVec;
				}
			}
			// Blend inputs come from the unsigned angle between the facing direction and the
			// travel direction. Moving straight at the look target gives forwardBackward 1. Moving
			// directly away gives -1 and leftRight 0. leftRight is never negative.
			Vector3 position = gameObject.transform.position;
			Vector3 moveToLook = moveToTarget - position;
			Vector3 faceLook = lookAtTarget - position;
			moveToLook.y = 0;
			faceLook.y = 0;
			moveToLook.Normalize();
			faceLook.Normalize();
			float angle = Vector3.Angle(faceLook, moveToLook);
			Vector3 moveToVector = Vector3.forward;
			moveToVector = Quaternion.Euler(0, angle, 0) * moveToVector;
			forwardBackward = moveToVector.z;
			leftRight = moveToVector.x;
			break;
		    
			
		default:		
		        // An idle player is re-targeted to its own position after the exclusion check. One
		        // standing inside a zone is therefore sent out of it.
		        Vector3 newPosition = this.gameObject.transform.position;
		        CheckExclusionZone(ref newPosition);
		        MoveTo(newPosition, false, true);
		        
			forwardBackward *= 0.5f * GameTime.DeltaTime;
			leftRight *= 0.5f * GameTime.DeltaTime;
			runSpeed = 0;
			break;
		}
		SetLookatFromState();		
		base.Update();
	}

	/// <summary>
	/// Like MoveTo, but first keeps the target away from every other player.
	/// </summary>
	public bool SafeMoveTo(Global.POSITION loc, bool ret = false, bool exact = false)
	{
		moveToTarget = Singleton<BasketballGame>.Instance.GetPosition(loc);
		bool result = SafeMoveTo(moveToTarget, ret, exact);
		return result;
	}

	/// <summary>
	/// Pushes the target out of a safeMoveInaccuracy circle on XZ around each of the six players,
	/// skipping this one, then starts the move.
	/// </summary>
	private bool SafeMoveTo(Vector3 target, bool ret = false, bool exact = false)
	{
		GetAdjustedTarget(GetPlayer(0,0), ref target);
		GetAdjustedTarget(GetPlayer(0,1), ref target);
		GetAdjustedTarget(GetPlayer(0,2), ref target);
		GetAdjustedTarget(GetPlayer(1,0), ref target);
		GetAdjustedTarget(GetPlayer(1,1), ref target);
		GetAdjustedTarget(GetPlayer(1,2), ref target);
		
		GetAdjustedTarget(GetPlayer(0,0), ref target);
		GetAdjustedTarget(GetPlayer(0,1), ref target);
		GetAdjustedTarget(GetPlayer(0,2), ref target);
		GetAdjustedTarget(GetPlayer(1,0), ref target);
		GetAdjustedTarget(GetPlayer(1,1), ref target);
		GetAdjustedTarget(GetPlayer(1,2), ref target);

		// Kept for debug markers drawn by the support and retreat handlers.
		this.lastTarget = target;
		return MoveTo(target, ret, exact);
	}

	/// <summary>
	/// Exclusion zones are stored per team. This writes this player's team zone,
	/// SetOtherTeamExclusionZone writes the opponents' zone, and a zero radius clears it.
	/// </summary>
	void SetExclusionZone(Vector3 pos, float radius)
	{
		team.SetExclusionZone(pos, radius);		
	}

	void SetOtherTeamExclusionZone(Vector3 pos, float radius)
	{
		Singleton<BasketballGame>.Instance.OtherTeam(team).SetExclusionZone(pos, radius);
	}
	
	void CheckExclusionZone(ref Vector3 target)
	{		
		team.CheckExclusionZone(ref target);		
	}

	Vector3 lastTarget;

	/// <summary>
	/// If the target lies closer than safeMoveInaccuracy to the given player on XZ, it is moved
	/// along the same flat direction to exactly that distance. With a radius of 1 and a target 0.5
	/// away, the target moves to 1 away.
	/// </summary>
	void GetAdjustedTarget(BasketballPlayer player, ref Vector3 target)
	{
		if (player == this)
		   return;
		
		Vector3 opponent = player.gameObject.transform.position;
		Vector3 look = target - opponent;
		look.y = 0;
		float distanceSqrd = look.sqrMagnitude;
		if (distanceSqrd < Basketball.safeMoveInaccuracy * Basketball.safeMoveInaccuracy)
		{
			look.Normalize();
			look *= Basketball.safeMoveInaccuracy;
			target = opponent + look;
			Vector3 start = opponent;
			Vector3 end = target;
			start.y = end.y = 0.2f;
			Global.DrawMarker(opponent, Color.black, 2.0f);
			Debug.DrawLine(start, end, Color.yellow);			
		}
	}

	/// <summary>
	/// Index 0 or 1 picks the team, and 0 to 2 picks the slot, so three players per team are
	/// assumed.
	/// </summary>
	BasketballPlayer GetPlayer(int team, int index)
	{
		return Singleton<BasketballGame>.Instance.GetPlayer(team, index);
	}

	/// <summary>
	/// Dunk arc from the current position to a point set by dunkEndX on the hoop's side. Its height
	/// is lowered by the player's scale. Normal dunks add random z error: distance is capped at 4
	/// and scaled to 0..1, times distanceInaccuracyMultiplier, plus 1.
	/// </summary>
	private void CalcDunkParabola(float time, bool d720)
	{
		dunkStart = base.gameObject.transform.position;
		dunkEnd = team.GetHoop();
		dunkEnd.x = Basketball.dunkEndX * Mathf.Sign(dunkEnd.x);
		dunkEnd.y = Basketball.dunkEndY - Basketball.scaleMagicNumberHoop * this.scaleVector.y;
		if (!d720)
		{
			float distance = (dunkEnd - dunkStart).magnitude;
			if (distance > 4)
				distance = 4;
			distance *= 0.25f;
			distance *= Basketball.distanceInaccuracyMultiplier;
			distance += 1;
			float lateralDistance = Basketball.normalInaccuracy;
			BasketballPowerUp currentPowerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
			
			if (currentPowerUp != null)
			{
				switch (currentPowerUp.id)
				{
				case BASK_POWERUPS.FIRE_BALL:
					lateralDistance = 0;
					break;
				case BASK_POWERUPS.BUTTER_BALL:
					lateralDistance = 1.75f;
					break;
				}
			}
			// Spread is normalInaccuracy (0 with fire ball, 1.75 with butter ball) times (1.15 -
			// Dunking), then times 0.425. With 1.75 and Dunking 0.5, the offset range is ±0.48
			// before the distance factor.
			lateralDistance *= 1.15f - kid.Dunking;
			lateralDistance -= lateralDistance * 0.575f;
			float newDistance = Random.Range(-lateralDistance, lateralDistance);
			newDistance *= distance;
			dunkEnd.z += newDistance;
		}
		playerDunkVelocity = dunkStartVelocity = GetDunkVelocity(dunkStart, dunkEnd, time);
	}

	/// <summary>
	/// Launch velocity that reaches finalPosition in time under airTimeGravity. It uses a flat
	/// velocity of displacement over time and vy = dy/t - g*t/2. With t 1, dy 1 and g -9.81, vy is
	/// 5.905.
	/// </summary>
	public Vector3 GetDunkVelocity(Vector3 startPosition, Vector3 finalPosition, float time)
	{
		Vector3 velocity = finalPosition - startPosition;
		velocity.y = 0;
		velocity /= time;
		float heightDiff = finalPosition.y - startPosition.y;
		float gravity = Global.airTimeGravity.y * time;		
		velocity.y = -gravity * 0.5f + (heightDiff / time);
		return velocity;
	}

	/// <summary>
	/// Takes a free ball when the hand is near enough. A rule for this player can refuse the catch,
	/// but none of them changes the ball.
	/// </summary>
	void CatchBall()
	{
		if (Global.debugLogic && team.IsAI)
			return;

		// For aiReactionTime after a throw, only the throwing team may catch.
		if (Basketball.ball.ThrowTimer < Basketball.aiReactionTime &&
		    team != Singleton<BasketballGame>.Instance.LastThrowTeam)
			return;
			
		if (cantCatch == 0 && Basketball.ball.IsLocked() == null && id != Global.POSITION.DUGOUT && team != null && GetState() != PLAYER_STATE.WAIT_SHOOT 
		    && !Singleton<BasketballGame>.Instance.Dunking() && team.GetState() != TEAM_STATE.STARTUP && team.GetState() != TEAM_STATE.UNINITIALISED &&
			Singleton<BasketballGame>.Instance.DistanceToBallXZ(GetHandCatch()) < Basketball.pickupDistanceSquared)
		{ 
			// The ball must be within pickupDistanceY of the hand, or below it.
			if (DistanceToBallY() < Basketball.pickupDistanceY || Basketball.ball.Position.y < GetHandCatch().y)
			{
				Vector3 ball = Basketball.ball.Position;
				// Balls within the cylinder radius of either hoop cannot be caught, so shots at
				// the rim are left alone.
				float dist = (ball - team.GetHoop()).sqrMagnitude;
				if (dist < Basketball.cylinderRadiusSquared)
					return;
				dist = (ball - team.GetOtherHoop()).sqrMagnitude;
				if (dist < Basketball.cylinderRadiusSquared)
					return;
					
				// The game-wide catch gate is skipped for the intended receiver of a pass.
				if (!Singleton<BasketballGame>.Instance.CanCatch() && !inboundBall)
					return;


				// After a touch, only the touching team may catch.
				if (Singleton<BasketballGame>.Instance.GetTouchTeam() != null
				    && team != Singleton<BasketballGame>.Instance.GetTouchTeam())
				{
					Global.Log(Global.DEBUG_GAMEPLAY, "  Debug: Failed on GetTouchTeam");
				    return;
				}

				lastShootTimer = 0;
				if (team.GetState () == TEAM_STATE.DROP_IN)
				{
					Singleton<BasketballGame>.Instance.DropInCaughtBy(team);
				}
				LockBall();				
			}
		}
	}

	/// <summary>
	/// Hands the ball to this player if the ball accepts it. It resets possession timers and any
	/// pending inbound. Outside set pieces, the catcher becomes lead player and pauses for
	/// delayAfterCatch.
	/// </summary>
	void LockBall()
	{
		if (Basketball.ball.LockBallToPlayer(this))
		{
			ResetAIOnLockedBall();
			GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBallCatch();
			Singleton<BasketballGame>.Instance.ResetInbound();
			if (!Singleton<BasketballGame>.Instance.IsSetPieceActive)
			{
				Global.Log ("LockBall");
				team.SetLeadPlayer(this);
				delay = Basketball.delayAfterCatch;
			}
		}
	}

	/// <summary>
	/// Turns toward lookAtTarget every frame. While moving, it faces the move target. While lining
	/// up at the start, it faces the court centre and becomes READY once turned.
	/// </summary>
	void SetLookatFromState()
	{
		looking = LookAt(lookAtTarget, Basketball.turnOnSpotSpeed);
		
		if (subState == PLAYER_SUBSTATE.NONE)
		{
			switch (team.GetState ())
			{
				case TEAM_STATE.WAIT_START_POSITIONS:
					SetLookAtTarget(Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.COURT_CENTER));
					if (looking)
						SetState(PLAYER_STATE.READY);
					break;
			}
		}
		else
		{
			SetLookAtTarget(moveToTarget);
		}		
	}

	/// <summary>
	/// looking is reset only when the target really changes, so setting the same target each frame
	/// does not undo a finished turn.
	/// </summary>
	public void SetLookAtTarget(Vector3 t)
	{
		if (t != lookAtTarget)
		{
			lookAtTarget = t;
			looking = false;
		}
	}

	void SetLookAtTarget(float x, float y, float z)
	{
		Vector3 p = new Vector3();
		p.Set(x, y, z);
		SetLookAtTarget(p);
	}

	void SetLookAtTarget(Global.POSITION p)
	{
		SetLookAtTarget(Singleton<BasketballGame>.Instance.GetPosition(p));
	}
	
	public void SetTeam(BasketballTeam t)
	{
		team = t;
	}

	/// <summary>
	/// Eases facingDirection toward the yaw of pos by the fraction turnSpeed*dt of the gap,
	/// snapping when that fraction passes 1. For a gap of 90, speed 5 and dt 0.02, it turns 9
	/// degrees. A target within movingTolerance snaps without rotating. Returns whether the gap is
	/// under facingTolerance.
	/// </summary>
	public bool LookAt(Vector3 pos, float turnSpeed)
	{
		Vector3 lookat = this.transform.position - pos;
		float angle = Vector3.Angle(Vector3.back, lookat);
		if (lookat.sqrMagnitude < Basketball.movingTolerance * Basketball.movingTolerance)
		{
			facingDirection = angle;
			return true;
		}
		// Vector3.Angle is unsigned. The sign of the dot product with left decides between
		// clockwise and anticlockwise yaw.
		angle *= Mathf.Sign(Vector3.Dot(lookat, Vector3.left));

		float rem = angle - facingDirection;		
		float modTurnSpeed = turnSpeed * GameTime.DeltaTime;
		if (modTurnSpeed > 1)
			facingDirection = angle;
		else
			facingDirection += rem * modTurnSpeed;
			
		transform.rotation = Quaternion.Euler(0, facingDirection, 0);
		float deltaAngle = Mathf.Abs(angle-facingDirection);
		

		return deltaAngle < Basketball.facingTolerance;
	}

	public bool MoveTo(Global.POSITION loc, bool ret = false, bool exact = false)
	{
		moveToTarget = Singleton<BasketballGame>.Instance.GetPosition(loc);		
		return MoveTo(moveToTarget, ret, exact);
	}

	/// <summary>
	/// Picks the arrival tolerance: initialMovingTolerance when still, movingTolerance when already
	/// moving, and exactTolerance when exact is set.
	/// </summary>
	public bool MoveTo(Vector3 pos, bool ret = false, bool exact = false)
	{
	    float range = Basketball.initialMovingTolerance;
	    if (Moving)
	    {
    	    range = Basketball.movingTolerance;
    	}
    	if (exact)
    	{
    	    range = Basketball.exactTolerance;
    	}
    	
    	return MoveTo(pos, range, ret, exact);
    }

	/// <summary>
	/// Sets the target after the exclusion check. Returns true and clears the substate once within
	/// moveRange, snapping if exact. Otherwise it starts MOVE_TO and returns false. With ret set,
	/// the target also becomes defaultTarget.
	/// </summary>
	public bool MoveTo(Vector3 move, float moveRange, bool ret = false, bool exact = false)
	{
		CheckExclusionZone(ref move);
		moveToTarget = move;
		if (!Global.CloseEnoughXZ(transform.position, moveToTarget, moveRange))
		{
			if (ret)
				defaultTarget = moveToTarget;

			SetSubState(PLAYER_SUBSTATE.MOVE_TO);
			return false;
		}
		if (exact)
			transform.position = moveToTarget;

		SetSubState(PLAYER_SUBSTATE.NONE);
		return true;
	}

	/// <summary>
	/// Starts an animation by setting flags, timers and animator state. animDelay sets how long
	/// shoot flags stay raised. Jump from idle also sets a 1.2 s delay. Both dunks turn on the dunk
	/// trail and play a left or right clip for the throwing hand.
	/// </summary>
	public void TriggerAnim(ANIM anm)
	{
		switch (anm)
		{
		case ANIM.JUMP_FROM_IDLE:
			animator.SetBool ("jumpFromIdle", true);
			lastAnim = anm;
			animDelay = 0.2f;
			delay = 1.2f;
			break;
		case ANIM.CATCH_INBOUND_HIGH:
			animator.SetTrigger ("catchInboundHigh");
			lastAnim = anm;
			break;
		case ANIM.READY_TO_CATCH:
			lastAnim = anm;
			animDelay = 0.5f;
			break;
		case ANIM.SHOOT:
			this.shoot = true;
			lastAnim = anm;
			animDelay = 1.4f;
			testTimer = 0;
			shootTimer = 0;
			break;
		case ANIM.SHOOT_RUN:
			this.shootRun = true;
			lastAnim = anm;
			animDelay = 0.49f;
			testTimer = 0;
			shootTimer = 0;
			break;
		case ANIM.DUNK:
			dunk = true;
			lastAnim = anm;
			animDelay = 2f;
			shootTimer = 0;
			Singleton<BasketballGame>.Instance.TakingADunk = true;
			Singleton<BasketballGame>.Instance.dunkTrail.gameObject.SetActive(true);
			if (IsLeftHandedThrow())
			{
				animator.Play("o_Dunk_01_L", -1, 0f);
			}
			else
			{
				animator.Play("o_Dunk_01_R", -1, 0f);
			}
			break;
		case ANIM.DUNK720:
			dunk720 = true;
			lastAnim = anm;
			animDelay = 0;
			shootTimer = 0;
			Singleton<BasketballGame>.Instance.TakingADunk = true;
			Singleton<BasketballGame>.Instance.dunkTrail.gameObject.SetActive(true);
			if (IsLeftHandedThrow())
			{
				animator.Play("o_Dunk_04_L", -1, 0f);
			}
			else
			{
				animator.Play("o_Dunk_04_R", -1, 0f);
			}
			break;
		}
	}

	/// <summary>
	/// Turns all skinned renderers under the animator on or off, only when the value changes.
	/// </summary>
	public void Visible(bool enable)
	{
		if (visible != enable)
		{
			visible = enable;
			SkinnedMeshRenderer[] smrs = animator.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>() as SkinnedMeshRenderer[];
			foreach (SkinnedMeshRenderer smr in smrs)
			{
				smr.enabled = enable;
			}
		}
	}

	public void SetPosition(Global.POSITION loc)
	{
		transform.position = Singleton<BasketballGame>.Instance.GetPosition(loc);
	}

	public BasketballTeam GetTeam()
	{
		return team;
	}

	/// <summary>
	/// Sets the ball state, the name of the current clip and all animator parameters from this
	/// frame's flags, then clears flags whose time is up.
	/// </summary>
	void UpdateAnimationSystem()
	{
		if (Basketball.ball.IsLocked() == this)
		{
			Singleton<BasketballGame>.Instance.HasBall(team);
			HasBall(true);
			// A ball holder above run speed 2 uses the dribble-run clip, and any slower holder
			// uses idle dribbling.
			if (this.runSpeed > 2f)
			{
				CurrentAnimName = "o_DribbleRun_R";
			}
			else
			{
				CurrentAnimName = "o_IdleDribbling_R";
			}
		}
		else
		{
			CurrentAnimName = string.Empty;
			HasBall (false);
		}
		// Later checks win: throw-in beats 720 dunk, which beats dunk, which beats running shot,
		// which beats shot.
		if (shoot)
			CurrentAnimName = "o_Shoot_R";
		if (shootRun)
			CurrentAnimName = "o_Shoot_Run_R";
		if (dunk)
			CurrentAnimName = "o_Dunk_01_R";
		if (dunk720)
			CurrentAnimName = "o_Dunk_04_R";
		if (throwIn)
			currentAnimName = "o_IdleWithBall_R";

		if (animator != null)
		{
			animator.SetBool ("throwLeft", IsLeftHandedThrow ());
			animator.SetBool ("moveWithoutBall", true);
		    animator.SetFloat("Velocity",runSpeed);
            animator.SetFloat("forwardBackward", forwardBackward);
            animator.SetFloat("leftRight", leftRight);
            animator.SetBool("shoot", shoot);
            animator.SetBool("shootRun", shootRun);
            animator.SetBool("dunk", dunk);
            animator.SetBool("dunk720", dunk720);
            animator.SetBool("blockJump", blockJump);
            animator.SetBool("blockShot", blockShot);
            animator.SetBool("throwIn", throwIn);
            animator.SetBool("reboundJump", reboundJump);
            animator.SetBool("blockOut", blockOut);
		}
		
		// The jump-from-idle bool drops once its 0.2 s animDelay has run out.
		if (lastAnim == ANIM.JUMP_FROM_IDLE && animDelay == 0)
		{
			animator.SetBool("jumpFromIdle", false);
			lastAnim = ANIM.NONE;
		}
		if (shoot && animDelay == 0)
		{
			shoot = false;
		}
		if (shootRun && animDelay == 0)
		{
			shootRun = false;
		}

		// blockShot is sent to the animator for only the frame it was raised.
		blockShot = false;
	}

	public void DribbleStart()
	{

	}

	public void SetCollision(GameObject col)
	{
		collision = col;
	}

	/// <summary>
	/// Keeps a human player's collision object on the player.
	/// </summary>
	void UpdateHumanControls()
	{		
		if (team.IsHuman && collision)
		{
			collision.transform.position = gameObject.transform.position;
		}
	}

	/// <summary>
	/// Starts a shot request for the ball holder unless it is already shooting, dunking, landing or
	/// in a set piece. The shoot states in UpdateDunkAndShoot then decide between a dunk and a jump
	/// shot.
	/// </summary>
	public void Shoot()
	{
		if (!Shooting && Basketball.ball.IsLocked() && Basketball.ball.IsLocked() == this)
		{
			if (dunkTimer != 0 || dunkLandingFlag || Singleton<BasketballGame>.Instance.IsSetPieceActive)
				return;
			
		    SetState(PLAYER_STATE.READY_TO_SHOOT);
		}
	}
	
	/// <summary>
	/// Sends the player after a rebound, unless it is mid-dunk, in a set piece, or within
	/// halfCourtLength of the hoop its team attacks.
	/// </summary>
	public void Rebound()
	{
		if (dunkTimer != 0 || dunkLandingFlag || Singleton<BasketballGame>.Instance.IsSetPieceActive)
			return;
																											
		if (Global.CloseEnoughXZ(team.GetHoop(), gameObject.transform.position, Basketball.halfCourtLength))
		{
			return;
		}
		SetState(PLAYER_STATE.CATCH_REBOUND);
	}
		
	/// <summary>
	/// Rebound check for AI players only: the ball must not be held by an AI player, the human team
	/// must be shooting, and this player must be within reboundDistance of the rebound hoop.
	/// </summary>
	bool IsGoodToRebound()
	{
		if (team.IsHuman)
		    return false;

		if (Basketball.ball.IsLocked() && (Basketball.ball.IsLocked().team.IsAI))
		{
			return false;
		}

		if (!Singleton<BasketballGame>.Instance.HumanTeam.Shooting())
			return false;

		Vector3 hoop = team.GetReboundHoop(gameObject.transform.position);
		if (!Global.CloseEnoughXZ(gameObject.transform.position, hoop, Basketball.reboundDistance))
		    return false;
		    
		return true;
	}

	/// <summary>
	/// AI ball holders shoot once past courtSafeX on the side they attack, or within
	/// minSafeDistanceToShoot plus ThreePointShooting of the hoop. With 5 and 0.8, that is 5.8
	/// units.
	/// </summary>
	bool IsGoodToShoot()
	{
		if (Basketball.ball.IsLocked() != this)
			return false;

		if (team.IsHuman)
			return false;

		Vector3 me = gameObject.transform.position;
		Vector3 hoop = team.GetHoop();
		if (team.GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT)
		{
			if (me.x < -Basketball.courtSafeX)
				return true;
		}
		else
		{
			if (me.x > Basketball.courtSafeX)
				return true;
		}

		float distance = (hoop - me).magnitude;
		if (distance < Basketball.minSafeDistanceToShoot + kid.ThreePointShooting)
			return true;
		
		return false;
	}

	/// <summary>
	/// Throws at the receiver's hips as they are now, without leading a moving player. The receiver
	/// is flagged so it stops, and so it may catch past the game's catch gate.
	/// </summary>
	public void PassTo(BasketballPlayer bp)
	{
		Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " passes to " + bp.name);
		passFromMarker = Basketball.ball.Position;
		passToMarker = bp.GetHips().transform.position;
		bp.inboundBall = true;
		Singleton<BasketballGame>.Instance.LastThrowTeam = team;
		Basketball.ball.ThrowTo(passToMarker, 1.0f);
		Singleton<BasketballGame>.Instance.Audio.AudioPass(kid.ID);
	}

	/// <summary>
	/// Vertical gap between the ball and the catching hand, used by the catch height check.
	/// </summary>
	float DistanceToBallY()
	{		
	    Vector3 h = GetHandCatch();
	    return DistanceToBallY(h);
	}
	
	float DistanceToBallY(Vector3 pos)
	{
		return Mathf.Abs(Basketball.ball.Position.y - pos.y);
	}

	public Vector3 GetDirectionVector()
	{
		Vector3 dirVector = Vector3.forward;
		dirVector = gameObject.transform.rotation * dirVector;
		return dirVector;
	}

	public Vector3 GetAttackVector()
	{
		Vector3 attackVector;
		if (team.GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT)
		{
			attackVector = Vector3.left;
		}
		else
		{
			attackVector = Vector3.right;
		}
		return attackVector;
	}

	public void ResetInbound()
	{
		inboundBall = false;
	}

	/// <summary>
	/// Moves along the dunk arc under airTimeGravity. Once landing starts, normal gravity applies,
	/// horizontal speed is damped, and height is clamped at the ground. While still flying, the
	/// height is not clamped.
	/// </summary>
	void UpdateDunkMovement()
	{
		Vector3 pos = gameObject.transform.position;
		pos += playerDunkVelocity * GameTime.DeltaTime;
		if (dunkLandingFlag)
		{
			playerDunkVelocity.x *= 0.7f * GameTime.DeltaTime;
			playerDunkVelocity.z *= 0.7f * GameTime.DeltaTime;
		}
		if (pos.y <= Basketball.groundHeight)
		{
			if (dunkLandingFlag)
			{
				animationSpeed = 1f;
				pos.y = Basketball.groundHeight;
			}
		}
		gameObject.transform.position = pos;
		if (dunkLandingFlag)
		{
			playerDunkVelocity += Global.gravity * GameTime.DeltaTime;
		}
		else
		{
			playerDunkVelocity += Global.airTimeGravity * GameTime.DeltaTime;
		}
	}
	
	/// <summary>
	/// Gizmo preview: steps the launch velocity 1000 times with the current frame time, drawing a
	/// sphere at each step.
	/// </summary>
	private void ShowDunkPath()
	{
		if (dunkTimer == 0)
			return;
		Vector3 velocity = dunkStartVelocity;
		Vector3 pos = dunkStart;
		for (int i = 0; i < 1000; ++i)
		{
			Gizmos.DrawSphere(pos, 0.1f);
			pos += velocity * GameTime.DeltaTime;
			velocity += Global.airTimeGravity * GameTime.DeltaTime;
		}	
	}
	
	/// <summary>
	/// Queues a 720 dunk. UpdateDunkAndShoot picks up DUNK720_INIT on the next handler pass.
	/// </summary>
	public bool StartDunk720()
	{
		SetState(PLAYER_STATE.DUNK720_INIT);
		return true;
	}

	/// <summary>
	/// Backcourt rule for the ball holder. Scoring on the left, the front court is x &lt; 0.
	/// Scoring on the right, it is x &gt; 0. Once FrontCourt is set, crossing back raises the human
	/// or AI backcourt event and restarts play.
	/// </summary>
	void UpdateBackCourtStatus()
	{
		if (!Basketball.ball.IsLocked())
			return;
		if (Basketball.ball.IsLocked() != this)
			return;
		// While a backcourt restart is pending, no more violations are raised. The sideline
		// inbound clears the flag.
		if (Singleton<BasketballGame>.Instance.RestartAfterBackcourt)
			return;
		
		if (team.GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT)
		{
			if (transform.position.x < 0)
			{
				if (!Singleton<BasketballGame>.Instance.IsSetPieceActive)
				{
					team.FrontCourt = true;
				}
			}
			else
			{
				if (team.FrontCourt)
				{
					if (Basketball.ball.IsLocked().GetTeam().IsHuman)
					{
						Singleton<Events>.Instance.TriggerEvent (EVENT.BASKET_BACKCOURT);
					}
					else
					{
						Singleton<Events>.Instance.TriggerEvent (EVENT.BASKET_BACKCOURT_AI);
					}
					Singleton<BasketballGame>.Instance.RestartAfterBackcourtViolation();
				}
				team.FrontCourt = false;
			}
		}
		else
		{
			if (transform.position.x > 0)
			{
				if (!Singleton<BasketballGame>.Instance.IsSetPieceActive)
				{
					team.FrontCourt = true;
				}
			}
			else
			{
				if (team.FrontCourt)
				{
					if (Basketball.ball.IsLocked().GetTeam().IsHuman)
					{
						Singleton<Events>.Instance.TriggerEvent (EVENT.BASKET_BACKCOURT);
					}
					else
					{
						Singleton<Events>.Instance.TriggerEvent (EVENT.BASKET_BACKCOURT_AI);
					}
					Singleton<BasketballGame>.Instance.RestartAfterBackcourtViolation();
				}
				team.FrontCourt = false;
			}
		}
	}

	/// <summary>
	/// Ends a dunk. A 720 dunk also uses up the active power-up.
	/// </summary>
	void StopDunk()
	{
		if (dunk720)
		{
			Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.NONE, 0);
			dunk720 = false;
		}
		dunk = false;
		animationSpeed = 1f;
	}

	/// <summary>
	/// Draws debug cones and works out blockPosition for every player. For the ball holder only, it
	/// handles nearby opponents: those behind are shut out, and those beside are armed for a steal
	/// roll.
	/// </summary>
	void UpdateAICones()
	{
		bool debug = true;
		const float distance = 45f;
		const float playerDistance = 60f;
		const float playerDistanceSteal = 45f;
		Vector3 direction = this.gameObject.transform.rotation * (Vector3.forward);
		{
			Quaternion rot = Quaternion.Euler(0, distance, 0);
			Vector3 look = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + look, Color.yellow);
		}

		{
			Quaternion rot = Quaternion.Euler(0, -distance, 0);
			Vector3 look = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + look, Color.yellow);
		}
		{
			Quaternion rot = Quaternion.Euler(0, 180 - playerDistance, 0);
			Vector3 look = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + look, Color.cyan);
		}
		{
			Quaternion rot = Quaternion.Euler(0, -180 + playerDistance, 0);
			Vector3 look = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + look, Color.cyan);
		}
		Vector3 backLook;
		{
			Quaternion rot = Quaternion.Euler(0, -180, 0);
			backLook = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + backLook, Color.black);
		}
		Vector3 rightLook;
		{
			Quaternion rot = Quaternion.Euler(0, 90, 0);
			rightLook = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + rightLook, Color.yellow);
		}
		Vector3 leftLook;
		{
			Quaternion rot = Quaternion.Euler(0, -90, 0);
			leftLook = rot * direction;
			if (debug)
				Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + leftLook, Color.yellow);
		}

		// Computed before the holder check so defenders can always read the blockPosition of any
		// player.
		Vector3 position = this.gameObject.transform.position;
		Vector3 hoopPos = team.GetHoop();
		Vector3 dir = hoopPos - position;
		dir.y = 0;
		float length = dir.magnitude;
		dir /= length;
		dir *= Basketball.blockDistance;
		blockPosition = position + dir;
		blockPosition.y = Basketball.groundHeight;

		int myTeam = Singleton<BasketballGame>.Instance.GetTeamIndex(team);
		int otherTeam = 1 - myTeam;	
		blockOut = false;
		
		// Everything below runs only for the ball holder.
		if (Basketball.ball && Basketball.ball.IsLocked() != this)
		{
			return;			
		}

		for (int i = 0; i < 3; ++i)
		{			
			BasketballPlayer oplayer = GetPlayer(otherTeam, i);
			
			Vector3 relativePos = oplayer.gameObject.transform.position - this.gameObject.transform.position;
			float distanceVec = relativePos.magnitude;
			relativePos /= distanceVec;
			float theta = Vector3.Angle(relativePos, backLook);
			// Opponents within maximumBackConeDistance and within 60 degrees of straight behind
			// get cantCatch 1. They cannot steal from behind this frame.
			if (distanceVec < Basketball.maximumBackConeDistance)
			{
				if (theta < playerDistance)
				{
					if (debug)
						Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.red);
					oplayer.cantCatch = 1;
				}
				else
				{
					if (debug)
						Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.black);					
				}
			}   
			// The 45 degree front cone only draws debug lines.
			theta = Vector3.Angle(relativePos, direction);
			if (theta < distance)
			{
				if (debug)
					Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.red);
			}
			else
			{
				if (debug)
					Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.black);					
			}
			
			// No steals during a shot, during set pieces, or against opponents already barred from
			// catching, including those just put in the back cone.
			bool canSteal = true;
			if (Shooting || Singleton<BasketballGame>.Instance.IsSetPieceActive || oplayer.cantCatch != 0)
			{
				canSteal = false;
			}
			
			bool cones = false;
			// The side cones cover 45 to 135 degrees on each side, within maximumStealDistance.
			// The band from 120 to 135 overlaps the back cone, which blocks steals there.
			if (distanceVec < Basketball.maximumStealDistance)
			{
				theta = Vector3.Angle(relativePos, rightLook);
				if (theta < playerDistanceSteal)
				{
					if (debug)
						Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.red);
					cones = true;
				}
				else
				{
					if (debug)
						Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.black);					
				}
				
				
				theta = Vector3.Angle(relativePos, leftLook);
				if (theta < playerDistanceSteal)
				{
					if (debug)
						Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.red);
					cones = true;
				}
				else
				{
					if (debug)				
						Debug.DrawLine(this.gameObject.transform.position, this.gameObject.transform.position + relativePos, Color.black);					
				}
			}
			
			// Only the first frame of an opponent being in a cone arms a roll. Leaving the cones
			// disarms it and allows the next entry to arm again.
			if (cones)
			{
				if (!oplayer.stealToggle && canSteal)
				{
					oplayer.runStealStats = true;
					oplayer.stealToggle = true;
					Global.Log(Global.DEBUG_GAMEPLAY, "SETUP STATS!!!!!!!!!!!!!!!!!!!!!!!!!");
				}
			}
			else
			{
				oplayer.stealToggle = false;
				oplayer.runStealStats = false;
			}
		}
	}
	
	/// <summary>
	/// A READY player takes the lead if the team has none. On the human team the selected player
	/// takes it. On the AI team this player takes it. Otherwise it becomes a supporter of the
	/// matching kind.
	/// </summary>
	public void CheckSupportRequired()
	{
		if (GetState() == PLAYER_STATE.LEAD_PLAYER)
		{
			return;
		}		

		if (Singleton<BasketballGame>.Instance.IsSetPieceActive)
			return;

		if (team.FindLeadPlayer() == null)
		{
			if (team.IsHuman)
			{
				Global.Log("CheckSupportRequired Human");
				team.SetLeadPlayer (team.SelectedPlayer);
			}
			else
			{
				Global.Log ("CheckSupportRequired AI");
				team.SetLeadPlayer(this);
			}
		}
		else
		{
			if (team.IsHuman)
				SetState(PLAYER_STATE.SUPPORT);
			else
				SetState(PLAYER_STATE.SUPPORT_AI);				
		}
	}

	/// <summary>
	/// Leaving the rebound jump or block jump clears its flags, so the animator bools never linger
	/// into the next state.
	/// </summary>
	public override bool SetState(PLAYER_STATE s)
	{
		if (s != GetState())
		{
		    switch (GetState())
		    {
		    case PLAYER_STATE.CATCH_REBOUND_JUMP:
		        ResetRebound();
		        break;
		    case PLAYER_STATE.BLOCK_JUMP:
                ResetBlock();
                break;
            }
		}
		return base.SetState(s);
	}

	void ResetBlock() {
		blockJump = false;
		blockShot = false;
		blockTimer = 0;
		lastShootTimer = 0;
	}

	void ResetRebound() {
		reboundJump = false;
		reboundTimer = 0;
	}

	/// <summary>
	/// Clamps each opponent into the safe x and z box for throw-ins and walks it there exactly.
	/// </summary>
	void MoveOtherTeamBack()
	{
		BasketballTeam otherTeam = Singleton<BasketballGame>.Instance.OtherTeam(team);
		for (int i = 0 ; i < 3; ++i)
		{
			Vector3 pos = otherTeam.GetPlayer(i).GetPosition();
			if (pos.x > Basketball.safeXForBaselineThrowIn)
				pos.x = Basketball.safeXForBaselineThrowIn;
			if (pos.x < - Basketball.safeXForBaselineThrowIn)
				pos.x = - Basketball.safeXForBaselineThrowIn;
			if (pos.z > Basketball.safeZForSidelineThrowIn)
				pos.z = Basketball.safeZForSidelineThrowIn;
			if (pos.z < - Basketball.safeZForSidelineThrowIn)
				pos.z = - Basketball.safeZForSidelineThrowIn;
			otherTeam.GetPlayer(i).SafeMoveTo(pos, false, true);
		}		
	}

	/// <summary>
	/// Lead player logic: defend by blocking or positioning, chase a loose ball, or, when holding
	/// the ball as AI, shoot, pivot, advance or pass.
	/// </summary>
	void UpdateLeadPlayer()
	{
		PLAYER_STATE state = GetState ();
		switch (state)
		{
		case PLAYER_STATE.LEAD_PLAYER:
			BasketballPlayer ballHolder = Basketball.ball.IsLocked();

			// Refreshed every frame for the opposing lead player to read.
			threat = ballHolder && ballHolder == this && DistanceToHoopXZ < Basketball.threatDistance;

			// Same reaction gate as catching: for a moment after an opponent's throw, the lead
			// player waits.
			if (Basketball.ball.ThrowTimer < Basketball.aiReactionTime && (team != Singleton<BasketballGame>.Instance.LastThrowTeam))
				break;

			if (Singleton<BasketballGame>.Instance.GetTouchTeam() != null
			    && team != Singleton<BasketballGame>.Instance.GetTouchTeam())
			{
				team.PlayerBackInPlay(this);
			}
			else
			{
				if (!DropIn && !Singleton<BasketballGame>.Instance.IsSetPieceActive)
				{
					// For a human defender, clicking the ball holder starts a block.
					if (ballHolder && ballHolder.team != team && team.IsHuman && Singleton<BasketballGame>.Instance.PlayerWithBallClicked)
					{
						Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " set to BLOCK_SHOT");
						SetState (PLAYER_STATE.BLOCK_SHOT);
					}
					else if (ballHolder && ballHolder.team == team && ballHolder != this)
					{
						team.PlayerBackInPlay(this);
					}
					else
					{
						// Human lead players are steered by input, so the AI choices below are
						// skipped.
						if (team.IsHuman)
							break;
						if (IsGoodToShoot())
						{
							Shoot();
						}
						else if (IsGoodToRebound())
						{
							Rebound();
						}
						else if (ballHolder == null)
						{
							if (SafeMoveTo(Global.POSITION.BALL_FLAT, false, true))
							{
								SetLookAtTarget(Basketball.ball.Position);
							}
						}
						else if (ballHolder.team != team)
						{
							if (ballHolder.Shooting || ballHolder.threat)
							{
								if (GetState() != PLAYER_STATE.BLOCK_JUMP && cantCatch == 0)
									SetState (PLAYER_STATE.BLOCK_SHOT);
							}
							else
							{
                                // Guards a point 20% of the way from the holder toward the hoop
                                // this team defends, at least 1.2 units away. A holder 10 units
                                // out gives 2 units. One 4 units out gives 0.8, stretched to 1.2.
                                Vector3 hoop = team.GetOtherHoop();
                                hoop.y = Basketball.groundHeight;
                                Vector3 whereBall = ballHolder.GetGroundPosition();
                                float dangerArea = 0.2f;
                                Vector3 defendVec = (hoop - whereBall) * dangerArea;
                                float distance = defendVec.magnitude;
                                if (distance < 1.2f)
                                {
                                    defendVec /= distance;
                                    defendVec *= 1.2f;
                                }
                                Vector3 moveTo = whereBall + defendVec;

								Vector3 pos = GetPosition();
								Vector3 look = whereBall;
								pos.y = (playerID * 0.1f) - 0.05f;
								look.y = pos.y;
								Debug.DrawLine(pos, look, Color.magenta);

								// If a teammate is closer to that point, the lead passes to them
								// instead of moving.
								BasketballPlayer pl = team.GetClosestPlayerOnThisTeam(moveTo);
								if (pl != this)
								{
									Global.Log ("player != this");
									team.SetLeadPlayer(pl);
								}
                                else if (SafeMoveTo(moveTo))
                                {
                                    SetLookAtTarget(ballHolder.GetPosition());
                                }
							}
						}
						else if (ballHolder == this)
						{
							// While a pivot runs, the pivot steers the holder and advancing is
							// skipped.
							if (UpdateLeadPlayerSubState ())
							{
								break;
							}

							// An idle holder tries to advance 2 units toward its hoop if the path
							// keeps more than minDistanceToOpposingPlayer of clearance. Otherwise
							// it handles the blocked path.
							float runningDistance = 2f;
							Vector3 runningNewPos = GetAttackVector () * runningDistance;
							Vector3 runningPos = this.gameObject.transform.position;
							if (!Moving)
							{
								if (team.SafeToMoveInDirection(runningPos, runningNewPos) > Basketball.minDistanceToOpposingPlayer)
								{
									runningPos += runningNewPos;
									SafeMoveTo(runningPos);
								}
								else
								{
									HandleOpponentBlockingPath(runningPos + runningNewPos);
								}
							}
						}
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Runs the pivot AI substate and returns true while it owns the holder's movement.
	/// </summary>
	bool UpdateLeadPlayerSubState()
	{
		switch (stateAI)
		{
		case AI_SUBSTATE.PIVOT_INIT:
			Vector3 position = GetPosition();
			pivotPoint = position;
			AI_SUBSTATE ai;
			// Near a z edge, the pivot centre goes pivotSize toward the middle. Otherwise a random
			// side is chosen. The direction is mirrored when scoring on the left.
			if (position.z > Basketball.pivotEdge)
			{
				pivotPoint.z -= Basketball.pivotSize;
				ai = AI_SUBSTATE.PIVOT_COUNTER_CLOCKWISE;
			}
			else if (position.z < - Basketball.pivotEdge)
			{
				pivotPoint.z += Basketball.pivotSize;
				ai = AI_SUBSTATE.PIVOT_CLOCKWISE;
			}
			else if (Random.Range (0f, 1f) > 0.5f)
			{
				pivotPoint.z += Basketball.pivotSize;
				ai = AI_SUBSTATE.PIVOT_CLOCKWISE;
			}
			else
			{
				pivotPoint.z -= Basketball.pivotSize;
				ai = AI_SUBSTATE.PIVOT_COUNTER_CLOCKWISE;
			}

			if (team.GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT)
			{
				switch (ai)
				{
				case AI_SUBSTATE.PIVOT_CLOCKWISE:
					ai = AI_SUBSTATE.PIVOT_COUNTER_CLOCKWISE;
					break;
				case AI_SUBSTATE.PIVOT_COUNTER_CLOCKWISE:
					ai = AI_SUBSTATE.PIVOT_CLOCKWISE;
					break;
				}
			}
			SetAIState(ai);
			// Unit vector from the pivot centre to the player. The player walks the circle of
			// radius pivotSize.
			pivotVector = position - pivotPoint;
			pivotVector.Normalize();
			pivotTimer = 0.6f;
			return true;
		case AI_SUBSTATE.PIVOT_CLOCKWISE:
			{
				Vector3 move = pivotPoint + pivotVector * Basketball.pivotSize;
				// EulerRotation takes radians, so the player sweeps 3 rad/s, about 1.8 rad over
				// the 0.6 s pivot. Each finished pivot counts as an attempt.
				float moveAngle = 3 * GameTime.DeltaTime;
				Quaternion rot = Quaternion.EulerRotation(0, moveAngle, 0);
				pivotVector = rot * pivotVector;
				SafeMoveTo(move);
				if (Global.CountDown(ref pivotTimer) || pivotTimer == 0)
				{
					SetAIState (AI_SUBSTATE.NONE);
					pivotAttempts++;
				}
			}
			return true;
		case AI_SUBSTATE.PIVOT_COUNTER_CLOCKWISE:
			{
				Vector3 move = pivotPoint + pivotVector * Basketball.pivotSize;
				float moveAngle = 3 * GameTime.DeltaTime;
				Quaternion rot = Quaternion.EulerRotation(0, -moveAngle, 0);
				pivotVector = rot * pivotVector;				
				SafeMoveTo(move);
				if (Global.CountDown(ref pivotTimer) || pivotTimer == 0)
				{
					SetAIState (AI_SUBSTATE.NONE);
					pivotAttempts++;
				}
			}
			return true;
		}		
		return false;
	}

	void ResetAIOnLockedBall()
	{
		timeWithBall = 0;
		pivotTimer = 0;
		pivotAttempts = 0;
	}

	/// <summary>
	/// In midcourt (within pivotSafeX), with no pivot running, the holder tries up to two pivots
	/// first. After that it passes to a supporter: p1 if p1 is closer to its hoop and in line of
	/// sight, otherwise p2.
	/// </summary>
	void HandleOpponentBlockingPath(Vector3 target)
	{
		Vector3 position = GetPosition();
		if (pivotTimer == 0 && pivotAttempts < 2 && position.x < Basketball.pivotSafeX && position.x > - Basketball.pivotSafeX)
		{
			SetAIState (AI_SUBSTATE.PIVOT_INIT);
			return;
		}
		BasketballPlayer p1, p2;
		bool result = team.GetSupportingPlayers(out p1, out p2);

		if (result)
		{
			if (p1.DistanceToHoop < p2.DistanceToHoop && Singleton<BasketballGame>.Instance.InLineOfSight(this, p1) != null)
			{
				// The pass waits until the ball has been held for a second. Until then the holder
				// only turns to face the receiver.
				if (timeWithBall >= 1)
				{
					Singleton<BasketballGame>.Instance.StopCatch(0.2f);
					PassTo(p1);
					delay = 0.2f;
				}
				else
				{
					SetLookAtTarget(p1.GetPosition());
				}
			}
			else
			{
				if (timeWithBall >= 1)
				{
					Singleton<BasketballGame>.Instance.StopCatch(0.2f);				
					PassTo(p2);
					delay = 0.2f;
				}
				else
				{
					SetLookAtTarget(p2.GetPosition());
				}
			}
		}
	}

	/// <summary>
	/// Clears the marked flag on all three opponents. The Vector3.zero argument only serves to
	/// fetch the list.
	/// </summary>
	void UpdateReset()
	{
		BasketballPlayer[] players = team.GetClosestPlayerOnOtherTeam(Vector3.zero);
		players[0].Marked = false;
		players[1].Marked = false;
		players[2].Marked = false;
	}

	/// <summary>
	/// Supporters of the holder's team move to the team's best point and may call for the ball.
	/// Against the opponents or a loose ball, they cover the nearest opponent who is neither the
	/// holder nor marked.
	/// </summary>
	void UpdateSupport()
	{
		switch (GetState ())
		{
		case PLAYER_STATE.SUPPORT:
		case PLAYER_STATE.SUPPORT_AI:
			SetLookAtTarget(Basketball.ball.Position);
			if (DropIn || Singleton<BasketballGame>.Instance.IsSetPieceActive || inboundBall)
			{
				SetState(PLAYER_STATE.READY);
			}
			else
			{
				BasketballPlayer ballHolder = Basketball.ball.IsLocked();

				if (inboundBall)
				{
					// Wait for inbound to be caught
				}
				else if (ballHolder && ballHolder.team == team)
				{
					Vector3 bestMovePoint = team.FindBestMovePoint(this);
					SafeMoveTo(bestMovePoint);
					CallForBall();
				}
				else if (ballHolder == null || (ballHolder && ballHolder.team != team))
				{	// Move to point closest to next opponent near ball.
					// At most two players are skipped: first the holder, then one marked player.
					BasketballPlayer[] players = team.GetClosestPlayerOnOtherTeam(GetPosition());
					Vector3 pos = players[0].GetPosition();
					int index = 0;
					if (players[index] == ballHolder)
						index++;
					if (players[index].Marked)
						index++;
					pos = players[index].GetPosition();
					markedPlayer = players[index].playerID;
					float yPos = playerID * 0.1f;
					Vector3 pos1 = Vector3.zero;
					if (ballHolder != null)
						pos1 = ballHolder.GetPosition();
					else 
						pos1 = Basketball.ball.Position;
					
					// The wanted spot is halfway between the ball (or its holder) and the covered
					// opponent. The debug lines are stacked at heights set by playerID.
					float percent = 0.5f;
					Vector3 diff = (pos - pos1) * percent;
					Vector3 start1 = pos1;
					Vector3 start2 = pos;
					start1.y = yPos;
					start2.y = yPos;
					Debug.DrawLine(start1, start2, Color.cyan);
					Global.DrawMarker(start1 + diff, Color.gray, 0.2f);

					Vector3 start = GetPosition();
					start2 = pos;
					start.y = yPos - 0.02f;
					start2.y = yPos - 0.02f;
					Debug.DrawLine(start, start2, Color.magenta);

					// The wanted spot is clamped into the zone, then moved 10% back toward the
					// unclamped point. Wanting (4,0,2) with the zone edge at x 3 gives (3.1,
					// ground, 2).
					Vector3 wantTarget = pos1 + diff;
					Vector3 actualTarget = GetTarget(wantTarget);
					Vector3 drawWantTarget = actualTarget;
					drawWantTarget.y = yPos - 0.04f;
					float mixPercent = 0.1f;
					actualTarget += (wantTarget - actualTarget) * mixPercent;

					Vector3 startActual = actualTarget;
					Vector3 endActual = wantTarget;
					startActual.y = yPos - 0.04f;
					endActual.y = yPos - 0.04f;
					Debug.DrawLine(startActual, endActual, Color.red);

					Vector3 point1 = actualTarget;
					point1.y = yPos - 0.04f;
					Debug.DrawLine(drawWantTarget, point1, Color.white);
					SafeMoveTo(actualTarget);
					lastTarget.y = yPos - 0.06f;
					Global.DrawMarker(lastTarget, Color.yellow, 0.2f);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Clamps a point on XZ into the zone box centred on zonePosition with size zoneScale, and puts
	/// it on the ground.
	/// </summary>
	Vector3 GetTarget(Vector3 pos)
	{
		Vector3 start = zonePosition - zoneScale * 0.5f;
		Vector3 end = zonePosition + zoneScale * 0.5f;
		Vector3 point = Vector3.zero;
		point.x = Mathf.Clamp(pos.x, start.x, end.x);
		point.y = Basketball.groundHeight;
		point.z = Mathf.Clamp(pos.z, start.z, end.z);
		return point;
	}

	

	/// <summary>
	/// RETREAT_INIT becomes RETREAT one frame later. In RETREAT the player drops any held ball and
	/// falls back between the ball and the nearest unmarked opponent, inside its zone.
	/// </summary>
	void UpdateRetreat()
	{
		switch (GetState())
		{
		case PLAYER_STATE.RETREAT_INIT:
			SetState(PLAYER_STATE.RETREAT);
			break;

		case PLAYER_STATE.RETREAT:
			if (Basketball.ball && Basketball.ball.IsLocked() == this)
				Basketball.ball.Reset();
			BasketballPlayer[] players = team.GetClosestPlayerOnOtherTeam(GetPosition());
			Vector3 pos = players[0].GetPosition();
			int index = 0;
			if (players[index].Marked)
				index++;
			
			pos = players[index].GetPosition();
			markedPlayer = players[index].playerID;
			float yPos = playerID * 0.1f;
			Vector3 pos1 = Basketball.ball.Position;
			float percent = 0.5f;
			
			
			
			// Halfway offset, pushed out to 3 units when shorter than 2. An offset of length 1
			// becomes 3.
			Vector3 diff = (pos - pos1) * percent;
			float dist = diff.magnitude;
			if (dist < 2f)
			{
				diff /= dist;
				diff *= 3f;
			}
			
			Vector3 wantTarget = pos1 + diff;
			Vector3 actualTarget = GetTarget(wantTarget);

			SafeMoveTo(actualTarget);
			lastTarget.y = yPos - 0.06f;
			Global.DrawMarker(lastTarget, Color.yellow, 0.2f);
			break;
		}
	}	

	/// <summary>
	/// Inbound flow: walk to the ball, then take it to the baseline or sideline point, wait with
	/// the opponents held back by an exclusion zone, then throw to the second closest teammate.
	/// </summary>
	void UpdateInbound()
	{
		switch (GetState ())
		{
		case PLAYER_STATE.SUPPORT_INBOUND:
			if (team.GetState() != TEAM_STATE.INBOUND_FROM_BASELINE && team.GetState() != TEAM_STATE.INBOUND_FROM_BASELINE_INIT && team.GetState() != TEAM_STATE.INBOUND_FROM_SIDELINE_INIT)
			{			
				SetState(PLAYER_STATE.READY);
				team.NominateLeadPlayer();
			}
			else
			{
				// A supporter who ends up holding the ball drops it and cannot catch it again for
				// one second.
				if (Basketball.ball.IsLocked() != null)
				{
					if (Basketball.ball.IsLocked() == this)
					{
						Basketball.ball.IsLocked().cantCatch = 1;
						Basketball.ball.Reset();
						break;
					}
					
					Vector3 target = Vector3.zero;
					bool found = team.FindBestSupportPosition(this, ref target);
					if (found)
					{
						
						SafeMoveTo(target);
					}
				}
			}
			break;

		// Walks to the ball. A ball resting at ground level is reset first.
		case PLAYER_STATE.INBOUND_MOVE_TO_BALL_SIDELINE:
			if (Basketball.ball.IsLocked() == this)
			{
				SetState(PLAYER_STATE.INBOUND_MOVE_TO_SIDELINE);
			}
			else
			{
				if (Basketball.ball.Position.y < Basketball.groundHeight + 0.01f)
				{
					Basketball.ball.Reset();
				}
				SafeMoveTo(Global.POSITION.BALL_FLAT, false, true);
			}
			break;

		case PLAYER_STATE.INBOUND_MOVE_TO_BALL_BASELINE:
			if (Basketball.ball.IsLocked() == this)
			{
				SetState(PLAYER_STATE.INBOUND_MOVE_TO_BASELINE);
			}
			else
			{
				if (Basketball.ball.Position.y < Basketball.groundHeight + 0.01f)
				{
					Basketball.ball.Reset();
				}
				SafeMoveTo(Global.POSITION.BALL_FLAT, false, true);

				// The opponents are also clamped inside safeXForBaselineThrowIn while the ball is
				// fetched.
				BasketballTeam otherTeam = Singleton<BasketballGame>.Instance.OtherTeam(team);
				for (int i = 0 ; i < 3; ++i)
				{
					Vector3 pos = otherTeam.GetPlayer(i).GetPosition();
					if (pos.x > Basketball.safeXForBaselineThrowIn)
						pos.x = Basketball.safeXForBaselineThrowIn;
					if (pos.x < - Basketball.safeXForBaselineThrowIn)
						pos.x = - Basketball.safeXForBaselineThrowIn;
					otherTeam.GetPlayer(i).SafeMoveTo(pos, false, true);
				}
			}
			break;

		// Once stopped with the ball, the thrower goes to the baseline opposite InboundSide and
		// keeps opponents 3 units away.
		case PLAYER_STATE.INBOUND_MOVE_TO_BASELINE:
			if (!Moving)
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " moves to the baseline ready for the inbound");
				Global.POSITION whichBaseline;
				if (Singleton<BasketballGame>.Instance.InboundSide == Basketball.DIRECTION.SCORE_ON_LEFT)
				{
					whichBaseline = Global.POSITION.BASELINE_RIGHT;
				}
				else
				{
					whichBaseline = Global.POSITION.BASELINE_LEFT;
				}
				Vector3 baselinePosition = Singleton<BasketballGame>.Instance.GetPosition(whichBaseline);
				MoveTo(baselinePosition);
				SetOtherTeamExclusionZone(baselinePosition, 3f);
				SetState(PLAYER_STATE.MOVE_TO_INBOUND_POINT);
			}
			break;

		// Sideline spot: the ball's x, clamped to ±freeThrowLineExtended, or x 0 after a backcourt
		// restart, which also clears that flag. z is set to the sideline.
		case PLAYER_STATE.INBOUND_MOVE_TO_SIDELINE:
			if (!Moving)
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " moves to the sideline ready for the inbound");
				Vector3 dest = Basketball.ball.Position;
				if (Singleton<BasketballGame>.Instance.RestartAfterBackcourt)
				{
					dest.x = 0;
					Singleton<BasketballGame>.Instance.RestartAfterBackcourt = false;
				}
				else
				{
					if (dest.x < - Basketball.freeThrowLineExtended)
					{
						dest.x = -Basketball.freeThrowLineExtended;
					}
					if (dest.x > Basketball.freeThrowLineExtended)
					{
						dest.x = Basketball.freeThrowLineExtended;
					}
				}
				dest.y = Basketball.groundHeight;
				Vector3 sideline = Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.SIDELINE);
				dest.z = sideline.z;
				MoveTo(dest);
				SetOtherTeamExclusionZone(dest, 3f);
				SetState(PLAYER_STATE.MOVE_TO_INBOUND_POINT);
			}
			break;

		// Keeps the opponents' 3-unit zone on the ball. Any other holder loses the ball, and the
		// thrower walks to it.
		case PLAYER_STATE.MOVE_TO_INBOUND_POINT:
			SetOtherTeamExclusionZone(Basketball.ball.Position, 3f);
			if (Basketball.ball.IsLocked() && Basketball.ball.IsLocked() != this)
			{
				Basketball.ball.IsLocked().cantCatch = 1f;
				Basketball.ball.Reset();
			}
			if (Basketball.ball.IsLocked() != this)
			{
				MoveTo(Global.POSITION.BALL_FLAT, false, true);
			}
			if (Basketball.ball.IsLocked() == this)
			{
				// Holds the ball for a random 0.5 to 1.5 s before throwing.
				throwInTimer = 0.5f + Random.Range(0f, 1f);
				SetState(PLAYER_STATE.INBOUND_THROW);
			}

			break;
		case PLAYER_STATE.INBOUND_THROW:
			// If someone else took the ball, go back to collecting it, with no throw this frame.
			if (Basketball.ball.IsLocked() && Basketball.ball.IsLocked() != this)
			{
				throwIn = false;
				SetState(PLAYER_STATE.MOVE_TO_INBOUND_POINT);
				break;
			}
			if (Moving)
				break;
			// Wait a bit.
			throwIn = true;
			{
			// Faces the intended receiver while waiting.
			BasketballPlayer secondClosest = team.GetSecondClosestPlayer();
			if (secondClosest)
			{
				SetLookAtTarget(secondClosest.gameObject.transform.position);
			}
			// When the wait ends, the zone and out-of-bounds state are cleared and the ball is
			// thrown. cantCatch 0.6 keeps the thrower off its own pass. Any inbound set piece then
			// ends and the thrower rejoins play.
			if (Global.CountDown(ref throwInTimer))
			{					
				SetOtherTeamExclusionZone(Vector3.zero, 0);
				Singleton<BasketballGame>.Instance.OutOfBoundsReset();
				
				secondClosest = team.GetSecondClosestPlayer();						
				if (secondClosest)
				{
					Global.Log("  " + name + " throws to " + secondClosest.name);
					cantCatch = 0.6f;
					secondClosest.inboundBall = true;
					Singleton<BasketballGame>.Instance.LastThrowTeam = team;
					Basketball.ball.ThrowTo(secondClosest.gameObject.transform.position, 1.0f);
					Singleton<BasketballGame>.Instance.Audio.AudioThrowIn();
				}
				else
				{
					Global.Log("ERROR:  " + name + " has nobody to throw to!");
					Global.Log(Global.DEBUG_GAMEPLAY, "  No second closest player");
				}
				if (Singleton<BasketballGame>.Instance.SetPiece == SET_PIECE.INBOUND_BASELINE
				    || Singleton<BasketballGame>.Instance.SetPiece == SET_PIECE.INBOUND_SIDELINE
				    || Singleton<BasketballGame>.Instance.SetPiece == SET_PIECE.THROW_IN)
				{
					Singleton<BasketballGame>.Instance.StartSetPiece(SET_PIECE.NONE);
				}
				team.PlayerBackInPlay(this);
				delay = 0.5f;
				throwIn = false;
			}
			break;
			}
		}
	}

	/// <summary>
	/// Shot and dunk state machine: READY_TO_SHOOT, then WAIT_BEFORE_SHOOT, then either a dunk
	/// (WAIT_DUNK_START, WAIT_DUNK, WAIT_FOR_LANDING) or a jump shot (WAIT_SHOOT). The SHOOT state
	/// releases the ball.
	/// </summary>
	void UpdateDunkAndShoot()
	{
		switch (GetState())
		{

		case PLAYER_STATE.DUNK720_INIT:
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " Triggered a 720 dunk");
			shootStartTimer = 0;

			SetLookAtTarget(team.GetHoop());
			TriggerAnim(ANIM.DUNK720);
			// Flight time is distance over dunkMetersPerSecond. A 720 flies straight at its end
			// point without random error.
			dunkFlightTime = DistanceToHoop / Basketball.dunkMetersPerSecond;
			CalcDunkParabola(dunkFlightTime, true);
			float timeMultipler = 0.2f;
			float timeMultipler2 = 0.5f;
			// Flights under 1.5 s use a stronger slowdown setting.
			if (dunkFlightTime < 1.5f)
			{
				timeMultipler2 = 0.95f;
				timeMultipler = 0.1f;
			}
			Singleton<BasketballGame>.Instance.SetTimeMultiplier(timeMultipler, timeMultipler2);
			dunkStartDelay = Basketball.dunk720StartTime;
			SetSubState(PLAYER_SUBSTATE.NONE);
			SetState(PLAYER_STATE.WAIT_DUNK_START);

			break;

		// Opens a 0.5 s window in which holding shoot can turn the shot into a dunk.
		case PLAYER_STATE.READY_TO_SHOOT:
			shootStartTimer = 0.5f;
			SetState(PLAYER_STATE.WAIT_BEFORE_SHOOT);
			// AI players within 1.5 units of the hoop first step out to minSafeDistanceToShoot
			// plus 1 on their own side of x.
			if (team.IsAI && DistanceToHoopXZ < 1.5f)
			{
				Vector3 safePosition = gameObject.transform.position;
				if (safePosition.x < 0)
				{
					safePosition.x = - Basketball.minSafeDistanceToShoot;
					safePosition.x -= 1;
				}
				else
				{
					safePosition.x = Basketball.minSafeDistanceToShoot;
					safePosition.x += 1;
				}
				SafeMoveTo(safePosition);
			}

			break;

		case PLAYER_STATE.WAIT_BEFORE_SHOOT:
			Singleton<BasketballGame>.Instance.TakingADunk = false;
			Singleton<BasketballGame>.Instance.DisableTrail();
			Singleton<BasketballGame>.Instance.CalcScorePoints(team.GetHoop(), transform.position);
			float distance = (team.GetHoop() - transform.position).magnitude;
			// Holding shoot for more than 0.30 s within safeToShootDistance dunks. Otherwise,
			// releasing shoot or letting the window end lines up a jump shot, a running shot if
			// still moving.
			if (Singleton<BasketballGame>.Instance.ShootHeld > 0.30f && distance < Basketball.safeToShootDistance)			
			{
				if (team.IsHuman)
					FPHelper.Metric("Player_GamePlay_ShotStart", "Dunk");
				Singleton<BasketballGame>.Instance.Audio.AudioDunk(kid.ID);					
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " Goes for a dunk");
				shootStartTimer = 0;
				SetLookAtTarget(team.GetHoop());
					
				TriggerAnim(ANIM.DUNK);
				dunkFlightTime = DistanceToHoop / Basketball.dunkMetersPerSecond;
				CalcDunkParabola(dunkFlightTime, false);
				Singleton<BasketballGame>.Instance.SetTimeMultiplier(0.1f, 0.8f);
				dunkStartDelay = Basketball.dunkStartTime01;
				SetSubState(PLAYER_SUBSTATE.NONE);
				SetState(PLAYER_STATE.WAIT_DUNK_START);
				Singleton<BasketballGame>.Instance.KillTouches();
			}
			else if (Global.CountDown(ref shootStartTimer) || Singleton<BasketballGame>.Instance.ShootHeld == 0)
			{
				shootStartTimer = 0;
				
				if (team.IsHuman)
					FPHelper.Metric("Player_GamePlay_ShotStart", Singleton<BasketballGame>.Instance.NextPoints.ToString() + "Points");
				
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " lines up a shot");
				SetLookAtTarget(team.GetHoop());
				if (GetSubState() == PLAYER_SUBSTATE.MOVE_TO)
				{
					TriggerAnim(ANIM.SHOOT_RUN);
					waitShootDelay = 1.5f;
					SetState(PLAYER_STATE.WAIT_SHOOT);						
				}
				else
				{
					TriggerAnim(ANIM.SHOOT);
					waitShootDelay = 1.5f;
					SetState(PLAYER_STATE.WAIT_SHOOT);						
				}
				Singleton<BasketballGame>.Instance.KillTouches();
			}
			break;	

		// After the take-off delay, the airborne clip speed is set so the clip's length fits the
		// flight. An air time of 1.0 over a 2.0 s flight plays at 0.5.
		case PLAYER_STATE.WAIT_DUNK_START:
			if (Global.CountDown(ref dunkStartDelay))
			{										
				dunkTimer = dunkFlightTime;
				dunkLandingFlag = false;
				dunkLandingTimer = 0f;
				if (dunk720)
					animationSpeed = Basketball.dunk720AirTime / dunkTimer;
				else
					animationSpeed = Basketball.dunkAirTime01 / dunkTimer;
				SetState(PLAYER_STATE.WAIT_DUNK);
			}					
			break;
		
		// At the end of the flight, a 720 puts the ball over the hoop. The ball is then dropped
		// 0.1 down and counted as a shot taken, and the landing starts.
		case PLAYER_STATE.WAIT_DUNK:
			if (Global.CountDown(ref dunkTimer))
			{						
				if (dunk720)
				{
					Singleton<BasketballGame>.Instance.CalcScorePoints(team.GetHoop(), transform.position);
					Vector3 hoopPosition = team.GetHoop();
					Vector3 ballSet = Basketball.ball.Position;
					ballSet.x = hoopPosition.x;
					ballSet.z = hoopPosition.z;
					Basketball.ball.SetPosition(ballSet);
					dunkLandingTimer = Basketball.dunk720LandingTime;
				}
				else
				{
					
					Basketball.ball.SetPosition(Basketball.ball.Position);
					dunkLandingTimer = Basketball.dunkLandingTime01 + Basketball.dunkStandUpTime01;
				}
				dunkLandingFlag = true;
				CurrentAnimName = string.Empty;
				Vector3 target = Basketball.ball.Position;
				target.y -= 0.1f;
				Singleton<BasketballGame>.Instance.LastThrowTeam = team;
				Basketball.ball.ThrowTo(target, 1.0f);
				Singleton<BasketballGame>.Instance.ShotTaken = true;
				Singleton<BasketballGame>.Instance.HasBall(null);
				// Landing clip speed is landing time over fall time, where fall time is
				// sqrt(2h/g). A 1.25 drop at g 9.81 falls in about 0.505 s.
				float fallHeight = gameObject.transform.position.y - Basketball.groundHeight;
				float gravity = -Global.gravity.y;
				float timeOfReturn = Mathf.Sqrt(2 * fallHeight / gravity);
				animationSpeed = Basketball.dunkLandingTime01 / timeOfReturn;
				Singleton<BasketballGame>.Instance.SetTimeMultiplier(1f, 0f);
				SetState(PLAYER_STATE.WAIT_FOR_LANDING);
			}
			
			break;
		
		case PLAYER_STATE.WAIT_FOR_LANDING:
			Singleton<BasketballGame>.Instance.DisableTrail();
			if (dunkLandingTimer != 0)
			{			
				// The landing timer runs in animation time, scaled by animationSpeed, so it ends
				// with the clip.
				dunkLandingTimer -= animationSpeed * GameTime.DeltaTime;
				if (dunkLandingTimer <= 0)
				{						
					dunkLandingFlag = false;
					StopDunk();
				}
			}
			break;
		
		// Releases the shot unless someone else has taken the ball. z error is normalInaccuracy (0
		// with fire ball, 1.75 with butter ball) times (1.2 - skill), halved. Three-pointers use
		// ThreePointShooting and others use Accuracy. With skill 0.7 the range is ±0.25 times the
		// base.
		case PLAYER_STATE.SHOOT:
			if (Basketball.ball.IsLocked() && Basketball.ball.IsLocked() != this)
			{
				team.PlayerBackInPlay(this);
				break;
			}
			Global.Log("  " + name + " Shoots!");
			Vector3 hoop = team.GetHoop();
			SetLookAtTarget(hoop);
			
			Singleton<BasketballGame>.Instance.StopCatch(0.2f);
			
			Singleton<BasketballGame>.Instance.CalcScorePoints(team.GetHoop(), transform.position);
			float lateralDistanceMultiply = Basketball.normalInaccuracy;
			BasketballPowerUp currentPowerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
			
			if (currentPowerUp != null)
			{
				switch (currentPowerUp.id)
				{
				case BASK_POWERUPS.FIRE_BALL:
					lateralDistanceMultiply = 0;
					break;
				case BASK_POWERUPS.BUTTER_BALL:
					lateralDistanceMultiply = 1.75f;
					break;
				}
			}
			if (Singleton<BasketballGame>.Instance.NextPoints == 3)
			{
				lateralDistanceMultiply *= 1.2f - kid.ThreePointShooting;
			}
			else
			{
				lateralDistanceMultiply *= 1.2f - kid.Accuracy;
			}
			
			lateralDistanceMultiply -= lateralDistanceMultiply * 0.5f;
			float newShotDistance = Random.Range(-lateralDistanceMultiply, lateralDistanceMultiply);
			hoop.z += newShotDistance;
			
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " shoots...");
			Basketball.ball.Shoot(hoop); 
			Singleton<BasketballGame>.Instance.Audio.AudioShoot(kid.ID);
			waitShootDelay = 0.2f;
			SetState(PLAYER_STATE.WAIT_SHOOT);			
			break;
		
		// Keeps facing the hoop until waitShootDelay ends, then rejoins play.
		case PLAYER_STATE.WAIT_SHOOT:			
			SetLookAtTarget(team.GetHoop());
			if (Global.CountDown(ref waitShootDelay))
			{
				team.PlayerBackInPlay(this);	
			}
			break;
		}
	}

	/// <summary>
	/// Rebounding: walk under the ball, then jump for one second. A failed roll still jumps but
	/// cannot catch.
	/// </summary>
	void UpdateRebound()
	{
		switch (GetState())
		{
		case PLAYER_STATE.CATCH_REBOUND:
			Vector3 pos = Basketball.ball.Position;
			pos.y = Basketball.groundHeight;
			
			if (MoveTo(pos, Basketball.reboundRange))
			{
				// Success needs rnd1 in [0.5, 1.2) below 0.5 + Rebounding*0.5. With Rebounding 1
				// that is 1.0, about a 71% chance.
				float rnd1 =  UnityEngine.Random.Range(0.5f, 1.2f);
				float rnd2 = 0.5f + kid.Rebounding * 0.5f;		
				bool successfulRebound = rnd1 < rnd2;
				if (!successfulRebound)
					cantCatch = Basketball.cantCatchOnReboundTime;
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " close enough to catch rebound"); 
				reboundTimer = 1f;
				reboundJump = true;
				SetState (PLAYER_STATE.CATCH_REBOUND_JUMP);
			}
			break;
		case PLAYER_STATE.CATCH_REBOUND_JUMP:
			Vector3 target = Basketball.ball.Position;
			target.y = Basketball.groundHeight;
			MoveTo(target, Basketball.reboundJumpRange);
			if (reboundTimer == 0)
			{								
				team.PlayerBackInPlay(this);
			}
			break;
		}
	}

	/// <summary>
	/// Blocking: latch the ball holder, step to its blockPosition at set intervals, and jump only
	/// if the holder is shooting.
	/// </summary>
	void UpdateBlocking()
	{
		switch (GetState ())
		{
		case PLAYER_STATE.BLOCK_SHOT:			
			// The holder is latched for a second, so the block keeps its target through the catch
			// and the shot.
			if (Basketball.ball.IsLocked() && lastShootTimer == 0)
			{
				lastShootPlayer = Basketball.ball.IsLocked();
				lastShootTimer = 1;
			}

			if (!lastShootPlayer)
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "Block cancelled as nobody has the ball");
				team.PlayerBackInPlay(this);
				ResetBlock();
			}
			else
			{
				SetLookAtTarget(lastShootPlayer.GetPosition());

				Global.CountDown(ref lastBlockAdjust);
				if (lastBlockAdjust != 0)
					break;

				if (MoveTo(lastShootPlayer.blockPosition, Basketball.blockingPositionAdjustRange))
				{
					Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " attempting to block");
					blockShot = false;
					if (lastShootPlayer.Shooting)
					{
						blockJump = true;
						animator.Play("d_JumpBlock_R", -1, 0f);
						blockTimer = 1.53f;
						SetState (PLAYER_STATE.BLOCK_JUMP);
					}
					else
					{
						ResetBlock();
						team.PlayerBackInPlay(this);
					}
				}
				lastBlockAdjust = Basketball.timeBeforeNextPositionAdjustment;
			}
			break;
		// While jumping, the player tracks the shooter and cannot catch. Contact is only possible
		// in the 0.918 to 1.31 timer window with the ball within blockShotDistance on XZ.
		case PLAYER_STATE.BLOCK_JUMP:
			SetLookAtTarget(lastShootPlayer.GetPosition());
			MoveTo(lastShootPlayer.blockPosition, Basketball.closeBlockingRange);
			cantCatch = 1;
			if (blockTimer < 1.31f && blockTimer > 0.918f
			    && DistanceToBallXZ < Basketball.blockShotDistance)
			{
				// Success needs rnd1 in [0.5, 1.2) below 0.5 + Blocking*0.35. With Blocking 1 that
				// is 0.85, a 50% chance. Dunks can never be blocked.
				float rnd1 =  UnityEngine.Random.Range(0.5f, 1.2f);
				float rnd2 = 0.5f + kid.Blocking * 0.5f * 0.7f;
				bool successfulBlock = rnd1 < rnd2;

				if (Singleton<BasketballGame>.Instance.Dunking())
					successfulBlock = false;

				if (successfulBlock)
				{	
					Global.Log(Global.DEBUG_GAMEPLAY, "  " + name + " successfully blocks the shot!");
					Singleton<BasketballGame>.Instance.HasBall(team);
					BasketballPlayer p = lastShootPlayer;
					p.cantCatch = 1;
					p.delay = 0.5f;
					Basketball.ball.Reset();
					ResetBallControl();
					// The ball is knocked 0.2 units toward the shooter, turned by a random angle
					// within ±45 degrees, and counted as this team's throw.
					Vector3 pos = Basketball.ball.Position;
					Vector3 dir = p.transform.position - transform.position;
					dir.Normalize();
					Quaternion rot = Quaternion.Euler(0, UnityEngine.Random.Range (-45f, 45f), 0);
					dir = rot * dir;
					dir *= 0.2f;
					Singleton<BasketballGame>.Instance.LastThrowTeam = team;
					Basketball.ball.ThrowTo(pos + dir, 1f);
					GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBallStealBall ();
				}
				else
				{
					if (team.IsAI)
						delay = 0.5f;			
				}
				team.PlayerBackInPlay(this);
			}

			if (blockTimer == 0)
			{
				team.PlayerBackInPlay(this);
			}
			break;
		}
	}

	/// <summary>
	/// When calling for the ball is allowed and the team has the ball, there is a 50% chance per
	/// call to shout and restart the cooldown.
	/// </summary>
	void CallForBall() {
	    if (Singleton<BasketballGame>.Instance.CanCallForBall && team.HasBall () && UnityEngine.Random.Range(0f, 1f) > 0.5f) {
			Singleton<BasketballGame>.Instance.Audio.CallForBall (this, 0.5f);
			Singleton<BasketballGame>.Instance.ResetCallForBall();
		}
	}
	
	/// <summary>
	/// Works out the head IK weight for LateUpdate. There is no look while holding the ball, while
	/// the ball is too close, or while the ball is below 0. Otherwise random 1 to 5 s spells of
	/// looking and not looking alternate.
	/// </summary>
	void UpdateHeadLookAt()
	{
        BasketballPlayer holder = Basketball.ball.IsLocked();
        
        if (holder == this)
        {
            headTargetWeight = 0;
            headTargetDampenedWeight = 0;
            return;
        }

        if (Global.GetSqrDistance(gameObject.transform.position, Basketball.ball.Position) < Basketball.minimumLookAtDistance)
        {
            headTargetWeight = 0;
            headTargetDampenedWeight = 0;
            return;
        }
        
        if (Basketball.ball.Position.y < 0)
        {
            headTargetWeight = 0;
            headTargetDampenedWeight = 0;
            return;
        }

        // A lead player without the ball always looks for at least a second.
        if (GetState() == PLAYER_STATE.LEAD_PLAYER && holder != this)
        {
            headTimerLook = 1.0f;
            headTimerDontLook = 0.1f;
        }
		
		// In a not-looking spell, the weights drop to 0 at once. New random spell lengths are
		// drawn when the not-looking timer ends.
		if (headTimerLook == 0)
		{
			if (headTimerDontLook == 0 || Global.CountDown(ref headTimerDontLook))
			{
				headTimerLook = Random.Range(1f, 5f);
				headTimerDontLook = Random.Range(1f, 5f);
			}
			headTargetWeight = 0;
			headTargetDampenedWeight = 0;
		}
		else
		{
			Global.CountDown(ref headTimerLook);
			headTarget = Basketball.ball.Position;
			if (Basketball.ball.IsLocked() != this)
			{
				if (team.GetState() == TEAM_STATE.BALL_IN_PLAY)
				{
					// While the ball is in play, the weight is 0.4 within 2 units (squared
					// distance 4) and 0.8 further away.
					if ((headTarget - transform.position).sqrMagnitude < 4f)
					{
						headTargetWeight = 0.4f;
					}
					else
					{
						headTargetWeight = 0.8f;
					}
				}
				else
				{					
					headTargetWeight = 0;
				}
			}
			else
			{
				headTargetWeight = 0;
			}

		}

		// The dampened weight closes 30% of the gap each frame, so a look toward 0.8 rises 0.24,
		// 0.408, 0.526. The cut-off above stays instant.
		if (Basketball.ball.IsLocked() != this)
		{
			headTargetDampenedWeight += (headTargetWeight - headTargetDampenedWeight) * 0.3f;
		}
		else
		{
			headTargetDampenedWeight = 0;
		}
	}
}
