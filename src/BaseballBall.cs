/*
 * Moves a baseball in two ways: along a pitch spline, or along a path of timed nodes that is
 * computed ahead of time. Pitch puts the ball in spline mode, and Update moves it along the curved
 * spline each frame, with optional aim, hand, curve and error offsets. Hit and ThrowTo set a
 * velocity, and CalcBallMovementArray then runs SingleBallUpdate frame by frame to fill
 * ballPoints. Update plays those nodes back by time and applies power-up effects through countdown
 * timers. LockBallToPlayer and StopLock decide who holds the ball. The fielding queries search the
 * nodes that have not been played back yet.
 */
using System;
using Quadarel;
using UnityEngine;

/// <summary>
/// Position, velocity, the node arrays, bounceCount, lockRelease and moveMode are used here without
/// being declared, so they come from the Ball base class.
/// </summary>
public class BaseballBall : Ball
{
	/// <summary>
	/// Set while a player holds the ball. While it is set, Update only pins the shadow and scale
	/// and does no movement.
	/// </summary>
	protected BaseballPlayer lockedToPlayer;

	/// <summary>
	/// Holds the previous holder. LockBallToPlayer refuses this player until lockRelease runs out,
	/// so a thrower cannot catch its own throw at once.
	/// </summary>
	protected BaseballPlayer lastLockedToPlayer;

	/// <summary>
	/// Spline time left before an AI batter swings. Pitch sets it to Baseball.timeToStrikePlane,
	/// and zero means no swing is pending.
	/// </summary>
	private float hitTimer;

	/// <summary>
	/// Random x/y pitch error. GetBallSplinePoint scales it by spline time, so it is zero at
	/// release and full at the end.
	/// </summary>
	private Vector3 inaccuracy;

	private float pitchSkill;

	private Vector3 pitchTarget;

	/// <summary>
	/// Sideways bend of the pitch. GetBallSplinePoint adds it with a triangular weight that peaks
	/// at spline time 0.35.
	/// </summary>
	private Vector3 pitchCurve;

	/// <summary>
	/// While true, Update draws the aiming preview line and recomputes pitchTargetOffset.
	/// </summary>
	private bool pitchTargetEnable;

	private float pitchTargetTime;

	public GameObject ghostBall;

	public GameObject strikeZoneCenter;

	/// <summary>
	/// Distance from the strike zone centre to pitchTarget. It is added in proportion to spline
	/// time, so the pitch ends on the target.
	/// </summary>
	private Vector3 pitchTargetOffset;

	/// <summary>
	/// Distance from the named spline start object to the pitcher's real hand. It fades out by
	/// spline time 0.7.
	/// </summary>
	private Vector3 handTargetOffset;

	private PITCH pitchType;

	private float hitSkill;

	/// <summary>
	/// Where the hit indicator sits and where a swipe is aimed. It is valid only while Update
	/// refreshes it in spline mode.
	/// </summary>
	private Vector3 indicatorPoint;

	private float indicatorScale;

	private bool updateIndicator;

	private LineRenderer lines;

	/// <summary>
	/// Means "a bounce node was passed this frame". Update clears it every frame before playback,
	/// and ResetBallParams clears it too.
	/// </summary>
	private bool bounced;

	/// <summary>
	/// Set by SingleBallUpdate when its raycast hit something during the step just taken.
	/// </summary>
	private bool singleBounce;

	private PowerUpController puc;

	private bool cappedHeight;

	private float ballHitPowerMultiplier;

	private float ballThrowPowerMultiplier;

	private float ballMoveSpeedMultiplier;

	/// <summary>
	/// Countdown that ends the never-rolls and never-loses-momentum modes. Update decrements it on
	/// each bounce node it plays back.
	/// </summary>
	private float ballMomentumTimer;

	/// <summary>
	/// After the first bounce of a sticky ball, pins its height to the ground and sets its bounce
	/// factor to 0.95.
	/// </summary>
	private bool lockToGround;

	/// <summary>
	/// Set by SingleBallUpdate when a stop-dead bounce happens. It changes how the path ends and
	/// when simulation stops.
	/// </summary>
	private bool stopDead;

	private bool isBall;

	/// <summary>
	/// World position of the "Spline Pitcher Right Hand" object when Start runs. It is the
	/// reference for handTargetOffset.
	/// </summary>
	private Vector3 originalSplineStart;

	private BallSpline fakePath0;

	private BallSpline fakePath1;

	public GameObject fakeBall0;

	public GameObject fakeBall1;

	public GameObject hitIndicatorFake0;

	public GameObject hitIndicatorFake1;

	private Vector3 ballTeleportPosition;

	/// <summary>
	/// Index of the path node at which a pending teleport fires.
	/// </summary>
	private int ballTeleportIndex;

	private bool ballTeleport;

	/// <summary>
	/// Teleport timers. The first waits out the slowed time after a jump, and the second keeps
	/// checking whether to clear the power-up.
	/// </summary>
	private float teleportWait;

	private float teleportWait2;

	private Vector3 ballGopherPosition;

	private bool ballGopher;

	/// <summary>
	/// Gopher timers. The first hides the ball underground before it pops out, and the second
	/// clears the power-up after that.
	/// </summary>
	private float gopherWait;

	private float gopherWait2;

	/// <summary>
	/// Extra throw power used by the next ThrowTo only. ThrowTo sets it back to zero after adding
	/// it.
	/// </summary>
	private float fieldingSkill;

	/// <summary>
	/// Set by Hit when the ORANGECRUSH power-up is active. It fires once, on the first played-back
	/// bounce.
	/// </summary>
	private bool orangeCrush;

	private bool ballCatchEnable;

	/// <summary>
	/// Offset that bends the played-back path toward a fielder's hands around ballCatchArrivalTime.
	/// </summary>
	private Vector3 ballCatchOffset;

	private float ballCatchArrivalTime;

	/// <summary>
	/// Running slow-motion timers. Hit copies them from the initial values set through
	/// SlowMoOnTimer and SlowMoOffTimer.
	/// </summary>
	private float slowMoOffTimer;

	private float slowMoOnTimer;

	private float initialSlowMoOffTimer;

	private float initialSlowMoOnTimer;

	private bool slowMoEnable;

	private float slowMoSpeed;

	/// <summary>
	/// Ball position in the previous frame. It feeds the rolling rotation and extractedVelocity.
	/// </summary>
	private Vector3 lastBallPosition;

	private Vector3 ballRotation;

	/// <summary>
	/// The trick-pitch mesh. SetVisible shows it in place of this renderer when the profile selects
	/// ball 1.
	/// </summary>
	private GameObject alternateBall;

	private bool ballRandomDirectionChange;

	private float directionChangeTimer;

	/// <summary>
	/// Number of direction changes left before the random-direction mode turns itself off.
	/// </summary>
	private int directionChangeCounter;

	private bool ballNeverLosesMomentum;

	private bool ballSticksToGround;

	private bool ballStopDead;

	private bool ballRandomBounce;

	private bool ballNeverRolls;

	private bool ballHitGround;

	private float ballPitchSplineSpeedMultiplier;

	private float ballHitErrorMultiplier;

	/// <summary>
	/// Ends of the segment that Pitch tested for the ball/strike call. Update draws it red for a
	/// ball and black otherwise.
	/// </summary>
	private Vector3 debugStart;

	private Vector3 debugEnd;

	private bool debugBall;

	public BaseballPlayer IsLocked()
	{
		return lockedToPlayer;
	}

	public bool BallInPlay
	{
		get
		{
			return ballInPlay;
		}
	}

	public bool Flyball
	{
		get
		{
			return flyball;
		}
	}

	public float SlowMoSpeed
	{
		get
		{
			return slowMoSpeed;
		}
		set
		{
			slowMoSpeed = value;
		}
	}

	public bool SlowMoEnable
	{
		get
		{
			return slowMoEnable;
		}
		set
		{
			slowMoEnable = value;
		}
	}

	/// <summary>
	/// Stores only the initial value. The running timer starts when Hit copies it.
	/// </summary>
	public float SlowMoOnTimer
	{
		set
		{
			initialSlowMoOnTimer = value;
		}
	}

	public float SlowMoOffTimer
	{
		set
		{
			initialSlowMoOffTimer = value;
		}
	}

	/// <summary>
	/// True while the slow-motion end timer is still running.
	/// </summary>
	public bool SlowMoMode
	{
		get
		{
			return slowMoOffTimer != 0f;
		}
	}

	public bool BallTeleportEnable
	{
		get
		{
			return ballTeleport;
		}
		set
		{
			ballTeleport = value;
		}
	}

	public bool BallGopherEnable
	{
		get
		{
			return ballGopher;
		}
		set
		{
			ballGopher = value;
		}
	}

	public bool BallCatchEnable
	{
		get
		{
			return ballCatchEnable;
		}
	}

	/// <summary>
	/// Arming the mode also allows five direction changes, with the timer reset to 1 between
	/// changes.
	/// </summary>
	public bool BallRandomDirectionChange
	{
		get
		{
			return ballRandomDirectionChange;
		}
		set
		{
			ballRandomDirectionChange = value;
			directionChangeTimer = 1f;
			directionChangeCounter = 5;
		}
	}

	public bool BallNeverLosesMomentum
	{
		get
		{
			return ballNeverLosesMomentum;
		}
		set
		{
			ballNeverLosesMomentum = value;
			// The momentum timer restarts here only if sticks-to-ground is also set, whereas
			// BallNeverRolls always restarts it.
			if (ballSticksToGround)
			{
				ballMomentumTimer = 10f;
			}
		}
	}

	public bool BallSticksToGround
	{
		get
		{
			return ballSticksToGround;
		}
		set
		{
			ballSticksToGround = value;
		}
	}

	public bool BallStopDead
	{
		get
		{
			return ballStopDead;
		}
		set
		{
			ballStopDead = value;
		}
	}

	public bool BallRandomBounce
	{
		get
		{
			return ballRandomBounce;
		}
		set
		{
			ballRandomBounce = value;
		}
	}

	public bool BallNeverRolls
	{
		get
		{
			return ballNeverRolls;
		}
		set
		{
			ballNeverRolls = value;
			ballMomentumTimer = 10f;
		}
	}

	public bool BallHitGround
	{
		get
		{
			return ballHitGround;
		}
		set
		{
			ballHitGround = value;
		}
	}

	public float BallPitchSplineSpeedMultiplier
	{
		get
		{
			return ballPitchSplineSpeedMultiplier;
		}
		set
		{
			ballPitchSplineSpeedMultiplier = value;
		}
	}

	public float BallHitErrorMultiplier
	{
		get
		{
			return ballHitErrorMultiplier;
		}
		set
		{
			ballHitErrorMultiplier = value;
		}
	}

	public bool GetBallHitStatus()
	{
		return ballHit;
	}

	/// <summary>
	/// Needs both the per-frame bounce flag and a nonzero bounce count.
	/// </summary>
	public bool Bounced
	{
		get
		{
			return bounced && BounceCount != 0;
		}
	}

	public bool FirstBounce
	{
		get
		{
			return BounceCount == 1;
		}
	}

	/// <summary>
	/// Puts the ball at its start spot, clears all play state and multipliers, and builds the
	/// 20-point LineRenderer used for the pitch preview.
	/// </summary>
	private void Start()
	{
		SetPosition(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL_START));
		ballHit = false;
		ballInPlay = false;
		BallStart();
		ballMovement = true;
		SetInaccuracy(1f);
		pitchTargetTime = 0f;
		pitchTargetEnable = false;
		hitSkill = 0.5f;
		indicatorScale = 0f;
		updateIndicator = false;
		ballPositions = 0;
		currentBallPosition = 0;
		ballTime = 0f;
		currentBallNodeTime = 0f;
		bounced = false;
		puc = base.gameObject.GetComponent<PowerUpController>();
		ballHitPowerMultiplier = 1f;
		ballThrowPowerMultiplier = 1f;
		ballMoveSpeedMultiplier = 1f;
		ballHitErrorMultiplier = 1f;
		ballPitchSplineSpeedMultiplier = 1f;
		lockToGround = false;
		stopDead = false;
		teleportWait = 0f;
		teleportWait2 = 0f;
		gopherWait = 0f;
		gopherWait2 = 0f;
		fieldingSkill = 0f;
		ballCatchEnable = false;
		slowMoOffTimer = 0f;
		slowMoOnTimer = 0f;
		slowMoEnable = false;
		flyball = false;
		lastBallPosition = Vector3.zero;
		ballRotation = Vector3.zero;
		extractedVelocity = Vector3.zero;
		lines = base.gameObject.AddComponent<LineRenderer>();
		Shader shader = Shader.Find("Particles/Additive");
		lines.material = new Material(shader);
		lines.SetColors(Color.red, Color.blue);
		lines.SetWidth(0.02f, 0.02f);
		lines.SetVertexCount(20);
		// Looked up by name. A missing object would throw here, before the trick-ball lookup runs.
		originalSplineStart = GameObject.Find("Spline Pitcher Right Hand").transform.position;
		alternateBall = GameObjectExtensions.FindChild(base.gameObject, "Ball_TrickPitch");
		alternateBall.SetActive(false);
	}

	/// <summary>
	/// The spline was authored from a fixed start point. This offset shifts the early part of the
	/// pitch to the pitcher's real hand.
	/// </summary>
	public void SetPitchHandPosition(Vector3 p)
	{
		handTargetOffset = p - originalSplineStart;
	}

	/// <summary>
	/// Each of x and y is uniform in plus or minus pitchInaccuracyRadius times
	/// ballHitErrorMultiplier, then scaled by kidRange, and z is zero. An argument of 0 gives no
	/// error at all, and 0.5 halves the spread.
	/// </summary>
	private void SetInaccuracy(float kidRange)
	{
		inaccuracy.Set(UnityEngine.Random.Range(-Baseball.pitchInaccuracyRadius * ballHitErrorMultiplier, Baseball.pitchInaccuracyRadius * ballHitErrorMultiplier) * kidRange, UnityEngine.Random.Range(-Baseball.pitchInaccuracyRadius * ballHitErrorMultiplier, Baseball.pitchInaccuracyRadius * ballHitErrorMultiplier) * kidRange, 0f);
	}

	/// <summary>
	/// Runs the power-up and slow-motion timers, the pitch preview, and then either spline or node
	/// playback for a ball no one is holding.
	/// </summary>
	private void Update()
	{
		if (debugBall)
		{
			Debug.DrawLine(debugStart, debugEnd, Color.red);
		}
		else
		{
			Debug.DrawLine(debugStart, debugEnd, Color.black);
		}
		// When the delayed slow-motion start that Hit armed comes due, switch to the feature
		// camera at slowMoSpeed.
		if (Global.NormalCountDown(ref slowMoOnTimer))
		{
			Singleton<BaseballGame>.Instance.SwitchToFeatureCamera();
			Singleton<BaseballGame>.Instance.SetTimeMultiplier(slowMoSpeed, 0f);
		}
		if (Global.NormalCountDown(ref slowMoOffTimer))
		{
			Singleton<BaseballGame>.Instance.SetTimeMultiplier(1f, 0f);
			Singleton<BaseballGame>.Instance.SwitchToPlayCamera(true);
		}
		// A teleport slowed time to 0.01. This restores normal time and starts the repeating
		// one-second check below.
		if (Global.NormalCountDown(ref teleportWait))
		{
			Singleton<BaseballGame>.Instance.SetTimeMultiplier(1f, 0f);
			teleportWait2 = 1f;
		}
		if (Global.NormalCountDown(ref teleportWait2))
		{
			Singleton<BaseballGame>.Instance.SetTimeMultiplier(1f, 0f);
			// The power-up is cleared only once it is VORTEX and the ball is moving faster than
			// smallVelocity horizontally. Otherwise the check re-arms, until LockBallToPlayer
			// zeroes the timer.
			if (puc.GetPowerUp() == POWERUPS.VORTEX && xzVelocity > Baseball.smallVelocity)
			{
				SelectPowerUp(POWERUPS.NONE);
			}
			else
			{
				teleportWait2 = 1f;
			}
		}
		// The gopher bounce left the ball 20 units under its spot. Now it is placed on the ground
		// there and popped up with a weak 0.8-power throw to a point 0.1 up and 0.1 off diagonally
		// in a random direction.
		if (Global.NormalCountDown(ref gopherWait))
		{
			puc.GopherCallBack();
			Vector3 gopherExit = ballGopherPosition;
			gopherExit.y = Baseball.groundHeight + Baseball.radius;
			base.gameObject.transform.position = gopherExit;
			Vector3 end = gopherExit;
			float offsetX = -0.1f;
			if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
			{
				offsetX = 0.1f;
			}
			float offsetZ = -0.1f;
			if (UnityEngine.Random.Range(0f, 1f) > 0.5f)
			{
				offsetZ = 0.1f;
			}
			end.x += offsetX;
			end.y += 0.1f;
			end.z += offsetZ;
			ThrowTo(end, 0.8f);
			Singleton<BaseballGame>.Instance.SetTimeMultiplier(1f, 0f);
			gopherWait2 = 2f;
		}
		if (Global.NormalCountDown(ref gopherWait2))
		{
			SelectPowerUp(POWERUPS.NONE);
		}
		// The preview samples the spline at times 0, 0.05 … 0.95 without inaccuracy, so the drawn
		// line leaves out the random error added when the pitch is thrown.
		if (pitchTargetEnable)
		{
			pitchTargetTime += GameTime.DeltaTime;
			if (pitchTargetTime >= 1f)
			{
				pitchTargetTime -= 1f;
			}
			Vector3 position = strikeZoneCenter.gameObject.transform.position;
			pitchTargetOffset = pitchTarget - position;
			int vertexCount = 20;
			float step = 1f / (float)vertexCount;
			float splineTime = 0f;
			lines.SetVertexCount(vertexCount);
			for (int i = 0; i < vertexCount; i++)
			{
				Vector3 ballSplinePoint = GetBallSplinePoint(splineTime, false);
				splineTime += step;
				lines.SetPosition(i, ballSplinePoint);
			}
			base.renderer.enabled = false;
		}
		else
		{
			ghostBall.SetActive(false);
		}
		Singleton<BaseballGame>.Instance.PitchLocatorEnable(pitchTargetEnable);
		if (Singleton<BaseballGame>.Instance.Initialised)
		{
			TEAM_STATE state = Singleton<BaseballGame>.Instance.DefensiveTeam.GetState();
			// The line and this renderer stay visible only for a defensive team that is aiming,
			// before or during the pitch. Otherwise they are hidden every frame.
			if (Singleton<BaseballGame>.Instance.DefensiveTeam.GetStrategy() != STRATEGY.DEFENSIVE || !pitchTargetEnable || (state != TEAM_STATE.WAIT_STRIKEZONE_TAP && state != TEAM_STATE.BALL_PITCHED))
			{
				base.renderer.enabled = false;
				lines.SetVertexCount(0);
			}
			else
			{
				base.renderer.enabled = true;
			}
		}
		if (lockedToPlayer != null)
		{
			base.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
			Vector3 shadowPosition = base.gameObject.transform.position;
			shadowPosition.y = Baseball.groundHeight;
			ballShadow.transform.position = shadowPosition;
			fakeBall0.SetActive(false);
			fakeBall1.SetActive(false);
			hitIndicatorFake0.SetActive(false);
			hitIndicatorFake1.SetActive(false);
		}
		else
		{
			base.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			// When the release countdown ends, the previous holder may catch the ball again.
			if (Global.CountDown(ref lockRelease))
			{
				lastLockedToPlayer = null;
			}
			bounced = false;
			if (ballMovement)
			{
				// moved is the previous position minus the current one, so subtracting it adds up
				// forward travel. Scaled x and z travel become rotation angles about the z and x
				// axes, which makes the ball look like it rolls.
				Vector3 moved = lastBallPosition - base.gameObject.transform.position;
				moved.x *= 947.36847f;
				moved.z *= 947.36847f;
				ballRotation -= moved;
				base.gameObject.transform.rotation = Quaternion.Euler(ballRotation.z, 0f, ballRotation.x);
				lastBallPosition = base.gameObject.transform.position;
				float speedScale = 1f;
				if (moveMode == MOVEMENT_MODE.SPLINE)
				{
					Vector3 splinePoint = GetBallSplinePoint(currentTime, true);
					base.gameObject.transform.position = splinePoint;
					// The split decoys follow their own splines at the same spline time as the
					// real ball.
					if (GetPowerUp() == POWERUPS.SPLIT)
					{
						splinePoint = fakePath0.Interp(currentTime);
						fakeBall0.gameObject.transform.position = splinePoint;
						fakeBall0.SetActive(true);
						splinePoint = fakePath1.Interp(currentTime);
						fakeBall1.gameObject.transform.position = splinePoint;
						fakeBall1.SetActive(true);
						if (Singleton<BaseballGame>.Instance.IsHumanBatting())
						{
							hitIndicatorFake0.SetActive(true);
							hitIndicatorFake1.SetActive(true);
						}
					}
					else
					{
						fakeBall0.SetActive(false);
						fakeBall1.SetActive(false);
						hitIndicatorFake0.SetActive(false);
						hitIndicatorFake1.SetActive(false);
					}
					// The indicator shrinks linearly from 1 at release to 0 at the end of the
					// spline.
					indicatorScale = 1f - currentTime;
					switch (GetPowerUp())
					{
					// Between spline times 0.52 and 0.55 the ball advances at 2% speed, so that
					// short stretch takes 50 times longer. SLOWMO uses 5% from 0.5, which is 20
					// times longer.
					case POWERUPS.FREEZE:
						if (currentTime > 0.52f && currentTime < 0.55f)
						{
							speedScale = 0.02f;
						}
						break;
					case POWERUPS.SLOWMO:
						if (currentTime > 0.5f && currentTime < 0.55f)
						{
							speedScale = 0.05f;
						}
						break;
					// The elevator pitch keeps the indicator full until time 0.4, then shrinks it
					// to 0.4 at time 1.
					case POWERUPS.ELEVATOR:
						if (currentTime < 0.4f)
						{
							indicatorScale = 1f;
						}
						else
						{
							indicatorScale = 1f - (currentTime - 0.4f);
						}
						break;
					}
					if (updateIndicator && Singleton<BaseballGame>.Instance.IsHumanBatting())
					{
						// The indicator is sampled at a fixed spline time with the full
						// inaccuracy, not the time-scaled amount. Skill scales it by 0.5 plus half
						// of hitSkill: at time 0.4 with hitSkill 0.5 the scale is 0.6 × 0.75 =
						// 0.45.
						float indicatorTime = 0.7f;
						if (puc.GetPowerUp() == POWERUPS.ELEVATOR)
						{
							indicatorTime = 0.82f;
						}
						indicatorPoint = ballSpline.Interp(indicatorTime);
						indicatorPoint += inaccuracy;
						indicatorPoint.z += 0.1f;
						indicatorScale *= hitSkill * 0.5f + 0.5f;
						if (GetPowerUp() == POWERUPS.SPLIT)
						{
							hitIndicatorFake0.transform.localScale = new Vector3(indicatorScale * Baseball.hitIndicatorScale, indicatorScale * Baseball.hitIndicatorScale, 1f);
							hitIndicatorFake1.transform.localScale = new Vector3(indicatorScale * Baseball.hitIndicatorScale, indicatorScale * Baseball.hitIndicatorScale, 1f);
						}
						Singleton<BaseballGame>.Instance.HitIndicatorPosition(indicatorPoint, indicatorScale);
						Singleton<BaseballGame>.Instance.HitIndicatorEnable(true);
					}
					// Spline time advances by frame time times spline speed, the pitch speed
					// multiplier and any freeze or slow-motion factor.
					currentTime += GameTime.DeltaTime * ballSpline.speed * ballPitchSplineSpeedMultiplier * speedScale;
					// hitTimer counts down at the same rate. When it reaches the swing lead time,
					// the AI bat animation starts once and the timer is zeroed.
					if (Singleton<BaseballGame>.Instance.IsAIBatting() && hitTimer != 0f)
					{
						Global.Log(Global.DEBUG_GAMEPLAY, "  hitTimer Valid: " + hitTimer.ToString());
						hitTimer -= GameTime.DeltaTime * ballSpline.speed * ballPitchSplineSpeedMultiplier * speedScale;
						if (hitTimer <= Baseball.standardSwingToImpact * ballSpline.speed * ballPitchSplineSpeedMultiplier * speedScale)
						{
							hitTimer = 0f;
							Singleton<BaseballGame>.Instance.BatAnimTriggerEnter();
						}
					}
					// Past the end, the spline time wraps back and keeps looping until the ball is
					// hit or reset.
					if (currentTime > 1f)
					{
						currentTime -= 1f;
					}
				}
				else
				{
					if (Singleton<BaseballGame>.Instance.IsAIBatting() && hitTimer != 0f)
					{
						Global.Log(Global.DEBUG_GAMEPLAY, "  hitTimer Valid: " + hitTimer.ToString());
						hitTimer -= GameTime.DeltaTime * ballSpline.speed * ballPitchSplineSpeedMultiplier * speedScale;
						if (hitTimer <= Baseball.standardSwingToImpact * ballSpline.speed * ballPitchSplineSpeedMultiplier * speedScale)
						{
							hitTimer = 0f;
							Singleton<BaseballGame>.Instance.BatAnimTriggerEnter();
						}
					}
					fakeBall0.SetActive(false);
					fakeBall1.SetActive(false);
					Singleton<BaseballGame>.Instance.HitIndicatorEnable(false);
					Vector3 ballPosition = base.gameObject.transform.position;
					float stepTime = 0f;
					// Simulates live when there is no path or playback is finished. Velocity comes
					// from the frame's displacement, and a NaN result, such as 0/0 on a
					// zero-length frame, is not written back.
					if (ballPositions == 0 || currentBallPosition >= LastBall)
					{
						extractedVelocity = (ballPosition - lastBallPosition) * 1f / GameTime.DeltaTime;
						SingleBallUpdate(ref ballPosition, ref extractedVelocity, ref stepTime);
						if (!float.IsNaN(ballPosition.x))
						{
							base.gameObject.transform.position = ballPosition;
						}
					}
					else if (ballPositions != 0 && currentBallPosition < LastBall)
					{
						ballTime += GameTime.DeltaTime;
						// Steps through every node whose time has passed. SingleBallUpdate runs
						// for its side effects, because the interpolation below replaces its
						// position.
						while (currentBallPosition < LastBall && ballTime >= ballPoints[currentBallPosition + 1].time)
						{
							currentBallNodeTime = ballPoints[currentBallPosition + 1].time;
							currentBallPosition++;
							SingleBallUpdate(ref ballPosition, ref velocity, ref stepTime);
							if (ballPoints[currentBallPosition].bounce)
							{
								bounceCount++;
								bounced = true;
								// The first bounce clears ballHit, which ends IsFlyBall, and turns
								// on ground locking for a sticky ball.
								if (bounceCount == 1)
								{
									ballHit = false;
									if (ballSticksToGround)
									{
										lockToGround = true;
									}
								}
								if (ballNeverRolls || ballNeverLosesMomentum)
								{
									if (Global.CountDown(ref ballMomentumTimer))
									{
										ballNeverRolls = false;
										ballNeverLosesMomentum = false;
									}
								}
								// Landing volume is speed/7 capped at 1: speed 3.5 gives 0.5, and
								// 10 gives 1.
								float landVolume = Velocity.magnitude / 7f;
								if (landVolume > 1f)
								{
									landVolume = 1f;
								}
								POWERUPS powerUp = Baseball.ball.GetPowerUp();
								if (powerUp == POWERUPS.NONE)
								{
									GlobalSingleton<AudioManager>.Instance.BallLand3D(ballPosition, 0f, landVolume);
								}
								// The fielding tutorial appears once, on the first landing
								// recorded in the profile.
								if (!Profile.instance.HasTutorialShown(2))
								{
									Global.currentTutorial = Global.TUTORIAL.FIELDING;
									Profile.instance.SetTutorialShown(2);
									if (Singleton<BaseballGame>.Instance.TutorialObject != null)
									{
										Singleton<BaseballGame>.Instance.TutorialObject.SetActive(true);
									}
								}
							}
						}
						float startTime = ballPoints[currentBallPosition].time;
						float endTime = ballPoints[currentBallPosition + 1].time;
						float invSpan = 1f / (endTime - startTime);
						// blend is the fraction of the way between the current node and the next.
						// With nodes at 0.10 and 0.12 and ballTime 0.115, blend is 0.75.
						float blend = invSpan * (ballTime - startTime);
						ballPosition = blend * ballPoints[currentBallPosition + 1].position + (1f - blend) * ballPoints[currentBallPosition].position;
						extractedVelocity = (ballPosition - lastBallPosition) * 1f / GameTime.DeltaTime;
						if (ballCatchEnable)
						{
							// The catch offset has full weight when the node time equals the
							// arrival time and fades linearly to zero one unit either side. A gap
							// of 0.25 applies 75%.
							float catchDelta = ballCatchArrivalTime - ballPoints[currentBallPosition].time;
							if (catchDelta <= 1f && catchDelta >= -1f)
							{
								if (catchDelta < 0f)
								{
									ballPosition += ballCatchOffset * (1f + catchDelta);
								}
								else
								{
									ballPosition += ballCatchOffset * (1f - catchDelta);
								}
							}
						}
						// Saves the displayed position, offset included, so the gizmos can show it
						// apart from the raw path.
						ballPoints[currentBallPosition].positionOffset = ballPosition;
						base.gameObject.transform.position = ballPosition;
						// After reaching the teleport node, the ball jumps to the teleport spot,
						// time slows to 0.01, and a new throw starts toward a point about 3 units
						// back in z, with random jitter of plus or minus 1.
						if (ballTeleport && currentBallPosition >= ballTeleportIndex)
						{
							ballTeleport = false;
							ballPosition = ballTeleportPosition;
							currentBallPosition = ballPositions - 1;
							Singleton<BaseballGame>.Instance.SetTimeMultiplier(0.01f, 0f);
							teleportWait = 2f;
							teleportWait2 = 0f;
							base.gameObject.transform.position = ballPosition;
							Vector3 teleportTarget = ballPosition;
							teleportTarget.z -= 3f + UnityEngine.Random.Range(-1f, 1f);
							teleportTarget.x += UnityEngine.Random.Range(-1f, 1f);
							ThrowTo(teleportTarget);
						}
						// On the frame of a bounce, playback jumps to the last node and the ball
						// hides 20 units under the gopher spot until gopherWait runs out.
						if (ballGopher && bounced)
						{
							ballGopher = false;
							currentBallPosition = ballPositions - 1;
							Singleton<BaseballGame>.Instance.SetTimeMultiplier(0.01f, 0f);
							gopherWait = 2f;
							gopherWait2 = 0f;
							ballPosition = ballGopherPosition;
							ballPosition.y -= 20f;
							base.gameObject.transform.position = ballPosition;
						}
						// On the first bounce of a fair ball, the ball is thrown to height 30,
						// with x within plus or minus 3 and z between -5 and -8.
						if (orangeCrush && bounced)
						{
							orangeCrush = false;
							if (!Singleton<BaseballGame>.Instance.IsFoul())
							{
								currentBallPosition = ballPositions - 1;
								Vector3 crushTarget = ballPosition;
								crushTarget.y = 30f;
								crushTarget.x = UnityEngine.Random.Range(-3f, 3f);
								crushTarget.z = UnityEngine.Random.Range(-5f, -8f);
								ThrowTo(crushTarget);
							}
						}
					}
				}
			}
			Vector3 shadowPosition = base.gameObject.transform.position;
			// The shadow is projected to the ground while the ball is above height 0, and hidden
			// otherwise.
			if (shadowPosition.y > 0f)
			{
				shadowPosition.y = Baseball.groundHeight;
				ballShadow.transform.position = shadowPosition;
				ballShadow.SetActive(true);
			}
			else
			{
				ballShadow.SetActive(false);
			}
		}
	}

	public float SpeedAdjust
	{
		get
		{
			// Sum of the reciprocals of the spline speed and the pitch speed multiplier. Speed 2
			// with multiplier 1 gives 0.5 + 1 = 1.5.
			float adjust = 1f / ballSpline.speed;
			adjust += 1f / ballPitchSplineSpeedMultiplier;
			return adjust;
		}
	}

	/// <summary>
	/// Builds the displayed pitch point from the base spline plus hand, error, target and curve
	/// offsets. The preview leaves out the error.
	/// </summary>
	private Vector3 GetBallSplinePoint(float time, bool includeInaccuracy)
	{
		Vector3 point = ballSpline.Interp(time);
		// The hand weight falls from 1 at time 0 to 0 at time 0.7. At time 0.35 it is 0.5.
		float handBlend = 0.7f - time;
		handBlend = Mathf.Clamp(handBlend, 0f, 0.7f);
		handBlend *= 1.4285715f;
		point += handTargetOffset * handBlend;
		if (includeInaccuracy)
		{
			point += inaccuracy * time;
		}
		point += pitchTargetOffset * time;
		// The curve weight rises from 0 to 1 at time 0.35 and falls to 0 by time 0.7, then is
		// scaled by 0.35. At time 0.5 that gives (0.2 × 2.857) × 0.35 ≈ 0.2 of pitchCurve.
		float curveBlend = 0f;
		if (time >= 0.35f)
		{
			if (time >= 0.7f)
			{
				curveBlend = 0f;
			}
			else
			{
				curveBlend = (0.7f - time) * 2.85714f;
			}
		}
		else
		{
			curveBlend = time * 2.85714f;
		}
		curveBlend *= 0.35f;
		Vector3 curveOffset = pitchCurve * curveBlend;
		point += curveOffset;
		return point;
	}

	public Vector3 GetSwipeTarget()
	{
		return indicatorPoint;
	}

	public float GetSwipeRadius()
	{
		return indicatorScale * Baseball.swipeIndicatorRadius;
	}

	/// <summary>
	/// Fills ballPoints with a precomputed path from pos, using the current velocity. Each node
	/// holds a position, a cumulative time and a bounce flag, and Update then plays the nodes back.
	/// </summary>
	public void CalcBallMovementArray(Vector3 pos)
	{
		Vector3 launchVelocity = velocity;
		// If the launch points more than 0.15 upward, the vertical part is clamped to 0.15 of the
		// speed and half the excess is added to x and z. A direction y of 0.35 adds 0.1 of the
		// speed to each.
		if (cappedHeight)
		{
			Vector3 direction = launchVelocity.normalized;
			if (direction.y >= 0.15f)
			{
				float excess = direction.y - 0.15f;
				float speed = launchVelocity.magnitude;
				launchVelocity.x = speed * (direction.x + excess * 0.5f);
				launchVelocity.z = speed * (direction.z + excess * 0.5f);
				launchVelocity.y = speed * 0.15f;
			}
		}
		// Applies the same reshaping with a 0.1 threshold, but forces the launch downward. It is
		// one-shot and cleared after use.
		if (ballHitGround)
		{
			Vector3 direction = launchVelocity.normalized;
			if (direction.y >= 0.1f)
			{
				float excess = direction.y - 0.1f;
				float speed = launchVelocity.magnitude;
				launchVelocity.x = speed * (direction.x + excess * 0.5f);
				launchVelocity.z = speed * (direction.z + excess * 0.5f);
				launchVelocity.y = speed * -0.1f;
			}
			ballHitGround = false;
		}
		bounceCount = 0;
		ballTime = 0f;
		currentBallNodeTime = 0f;
		ballPositions = 0;
		currentBallPosition = 0;
		// A catch offset was set for the old path's nodes, so it must not bend the new one.
		ballCatchEnable = false;
		float stepTime = 0f;
		float pointTime = 0f;
		bool savedNeverRolls = ballNeverRolls;
		bool savedNeverLosesMomentum = ballNeverLosesMomentum;
		bool firstBounce = true;
		flyball = false;
		// The node count is capped two short of the array size, because the stop-dead ending
		// writes two nodes. Each node is spaced by the frame time at the moment of the call.
		while (ballPositions < Baseball.maxBallPositions - 2)
		{
			ballPoints[ballPositions].position = pos;
			if (pos.y > Baseball.flyballHeight)
			{
				flyball = true;
			}
			// A false return means the ball has come to rest. A stop-dead ball ends on two bounce
			// nodes, so playback finishes on the resting point.
			if (!SingleBallUpdate(ref pos, ref launchVelocity, ref stepTime, true))
			{
				if (stopDead)
				{
					firstBouncePosition = pos;
					firstBounce = false;
					ballPoints[ballPositions].bounce = true;
					ballPoints[ballPositions++].time = pointTime;
					pointTime += stepTime;
					ballPoints[ballPositions].position = pos;
					ballPoints[ballPositions].bounce = true;
					ballPoints[ballPositions++].time = pointTime;
					pointTime += stepTime;
				}
				break;
			}
			if (singleBounce && firstBounce)
			{
				firstBouncePosition = pos;
				firstBounce = false;
			}
			ballPoints[ballPositions].bounce = singleBounce;
			ballPoints[ballPositions++].time = pointTime;
			pointTime += stepTime;
		}
		// The mode flags are restored after the loop so that playback, not this dry run, uses them
		// up.
		ballNeverRolls = savedNeverRolls;
		ballNeverLosesMomentum = savedNeverLosesMomentum;
		// Clears the bounce count and the ground and stop-dead flags set during the dry run, so
		// playback starts fresh.
		ResetBallParams();
	}

	private void ResetBallParams()
	{
		bounceCount = 0;
		bounced = false;
		lockToGround = false;
		stopDead = false;
	}

	public bool HasBounced()
	{
		return BounceCount >= 1;
	}

	/// <summary>
	/// Moves pos one frame by v, bounces off whatever the raycasts hit, then adds gravity. It
	/// returns false when the ball should stop. time receives the unscaled frame time, while the
	/// movement uses ballMoveSpeedMultiplier.
	/// </summary>
	protected bool SingleBallUpdate(ref Vector3 pos, ref Vector3 v, ref float time, bool precalc = false)
	{
		float deltaTime = time = GameTime.DeltaTime;
		deltaTime *= ballMoveSpeedMultiplier;
		Vector3 step = v * deltaTime;
		float stepLength = Vector3.Magnitude(step);
		singleBounce = false;
		int layerMask = -602369;
		if (stepLength > float.Epsilon)
		{
			Vector3 direction = step * (1f / stepLength);
			Vector3 propDirection = Vector3.zero;
			bool collided = false;
			int iterations = 0;
			float nearestDistance = Baseball.maxNearestDistance;
			RaycastHit hitInfo;
			// Each hit moves the ball to the contact point, shortens the step to the remaining
			// fraction times the bounce factor and redirects it. After six contacts in one step it
			// gives up.
			while (stepLength > float.Epsilon && UnityEngine.Physics.Raycast(pos, direction, out hitInfo, stepLength, layerMask))
			{
				collided = true;
				singleBounce = true;
				pos = hitInfo.point;
				// Arcade props react only during live updates, never in the dry run, so they
				// cannot shape the precomputed path.
				if (Global.arcade && hitInfo.collider.transform.tag == "Arcade" && !precalc)
				{
					if (hitInfo.collider.name == "Arcade_BlockerUnshatterable" || hitInfo.collider.name == "Arcade_BlockerShatterable")
					{
						step *= (1f - hitInfo.distance / stepLength) * bounciness;
						step = Vector3.Reflect(step, hitInfo.normal);
						v = Vector3.Reflect(v, hitInfo.normal) * bounciness;
					}
					else
					{
						foreach (ArcadeProps prop in Singleton<BaseballGame>.Instance.ArcadePropsList)
						{
							if (prop.renderer.enabled)
							{
								float distanceSq = (prop.transform.position - pos).sqrMagnitude;
								// Chooses the nearest visible prop more than 1 unit away whose
								// direction is nearly at right angles to the reflected path (dot
								// product within plus or minus 0.3). Otherwise the bounce reflects
								// normally.
								if (distanceSq < nearestDistance && distanceSq > 1f)
								{
									Vector3 reflected = Vector3.Reflect(step, hitInfo.normal).normalized;
									Vector3 toProp = (prop.transform.position - pos).normalized;
									float alignment = Vector3.Dot(reflected, toProp);
									if (alignment < 0.3f && alignment > -0.3f)
									{
										propDirection = prop.transform.position - pos;
										nearestDistance = distanceSq;
									}
									else
									{
										step *= (1f - hitInfo.distance / stepLength) * bounciness;
										step = Vector3.Reflect(step, hitInfo.normal);
										v = Vector3.Reflect(v, hitInfo.normal) * bounciness;
									}
								}
							}
						}
					}
					GameObject hitObject = hitInfo.collider.gameObject;
					ArcadeProps arcadeProp = hitObject.GetComponent<ArcadeProps>();
					if (!arcadeProp.ArcadeHasCollided)
					{
						arcadeProp.ArcadeCollide();
					}
				}
				else
				{
					// Order of precedence for the bounce factor: the default bounciness, then 0.95
					// for a ground-locked ball, then 0 for stop-dead, and finally 1 for the
					// never-rolls or never-momentum modes, which beats all of them.
					float bounceFactor = bounciness;
					if (lockToGround)
					{
						bounceFactor = 0.95f;
					}
					if (ballStopDead)
					{
						stopDead = true;
						bounceFactor = 0f;
					}
					if (ballNeverRolls || ballNeverLosesMomentum)
					{
						bounceFactor = 1f;
					}
					if (ballNeverLosesMomentum)
					{
						float speed = v.magnitude;
						if (speed > Baseball.maxMomentum)
						{
							v /= speed;
							v *= Baseball.maxMomentum;
						}
					}
					// The surface normal is tilted by up to 0.5 in x and z, and the ball leaves
					// along that tilted normal instead of reflecting.
					if (ballRandomBounce)
					{
						step *= (1f - hitInfo.distance / stepLength) * bounceFactor;
						Vector3 jitter = new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), 0f, UnityEngine.Random.Range(-0.5f, 0.5f));
						Vector3 bounceNormal = hitInfo.normal + jitter;
						bounceNormal.Normalize();
						step = bounceNormal * step.magnitude;
						v = bounceNormal * v.magnitude * bounceFactor;
					}
					else
					{
						step *= (1f - hitInfo.distance / stepLength) * bounceFactor;
						// A stop-dead ball loses its velocity. If the step would end below 0.01,
						// it is pushed down one radius so the ground test ends the path.
						if (stopDead)
						{
							v = Vector3.zero;
							if (pos.y + step.y < 0.01f)
							{
								step.y -= Baseball.radius;
							}
						}
						else
						{
							step = Vector3.Reflect(step, hitInfo.normal);
							v = Vector3.Reflect(v, hitInfo.normal) * bounceFactor;
						}
					}
				}
				stepLength = Vector3.Magnitude(step);
				direction = step * (1f / stepLength);
				iterations++;
				if (iterations > 5)
				{
					break;
				}
			}
			if (Global.arcade)
			{
				// When this step hit nothing, every prop is re-armed so it can react to its next
				// contact.
				foreach (ArcadeProps prop in Singleton<BaseballGame>.Instance.ArcadePropsList)
				{
					if (!collided)
					{
						prop.ArcadeHasCollided = false;
					}
				}
			}
			// A chosen prop redirects the ball toward it at speed 4 through Hit, which rebuilds
			// the path.
			if (nearestDistance != Baseball.maxNearestDistance)
			{
				Vector3 propKick = propDirection.normalized;
				propKick *= 4f;
				Hit(propKick);
				step = propKick * deltaTime;
			}
		}
		pos += step;
		if (lockToGround)
		{
			pos.y = Baseball.groundHeight + Baseball.radius;
		}
		if (ballRandomDirectionChange && Global.CountDown(ref directionChangeTimer))
		{
			if (--directionChangeCounter <= 0)
			{
				ballRandomDirectionChange = false;
			}
			// Keeps vertical velocity and gives the same horizontal speed a random heading.
			// (3,1,4) becomes horizontal speed 5 in a new direction with y still 1. If the random
			// vector is zero, the horizontal speed becomes zero.
			Vector3 newDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f));
			newDirection.Normalize();
			Vector3 flatVelocity = v;
			flatVelocity.y = 0f;
			float flatSpeed = flatVelocity.magnitude;
			newDirection *= flatSpeed;
			v.x = 0f;
			v.z = 0f;
			v = v + newDirection;
			AudioPlayChangeDirSound();
			directionChangeTimer = 1f;
		}
		// The ball stops if it is stop-dead and on the ground, or if its speed is below
		// minBallVelocity (vertical speed ignored when on the ground) and it is not stop-dead.
		if (stopDead && pos.y < Baseball.ballOnGround)
		{
			return false;
		}
		Vector3 checkVelocity = v;
		if (pos.y < Baseball.ballOnGround)
		{
			checkVelocity.y = 0f;
		}
		if (checkVelocity.sqrMagnitude < Baseball.minBallVelocity * Baseball.minBallVelocity && !stopDead)
		{
			return false;
		}
		// Gravity is added after the move, so this step moved with the velocity it had at the
		// start.
		v = v + gravity * deltaTime;
		return true;
	}

	/// <summary>
	/// Flight time is the horizontal distance over the throw speed. Vertical speed solves h = vy·T
	/// + ½·g·T². For 20 units at 20 per second, T is 1 and vy is h plus 2.45 under gravity of -4.9.
	/// </summary>
	private Vector3 findInitialVelocity(Vector3 startPosition, Vector3 finalPosition, float power = 1f)
	{
		Vector3 initial = finalPosition - startPosition;
		initial.y = 0f;
		float flightTime = initial.magnitude / (Baseball.throwMetersPerSecond * power);
		initial /= flightTime;
		float heightDelta = finalPosition.y - startPosition.y;
		float gravityDrop = gravity.y * flightTime;
		initial.y = -gravityDrop * 0.5f + heightDelta / flightTime;
		return initial;
	}

	/// <summary>
	/// Throws from the holder's hand, or from the ball itself if no one holds it. It releases the
	/// holder with a 4-unit re-catch lock and builds the new path.
	/// </summary>
	public void ThrowTo(Vector3 pos, float throwMultiplier = 1f)
	{
		BaseballPlayer holder = IsLocked();
		Vector3 start;
		if (holder)
		{
			start = holder.GetHandThrow();
		}
		else
		{
			start = Baseball.ball.Position;
		}
		Reset();
		float power = 1f;
		// Fielding skill is used once: a skill of 0.5 with both multipliers at 1 gives power 1.5,
		// so the flight is 1.5 times faster.
		power += fieldingSkill;
		fieldingSkill = 0f;
		power *= ballThrowPowerMultiplier;
		power *= throwMultiplier;
		velocity = findInitialVelocity(start, pos, power);
		float speed = velocity.magnitude;
		if (speed > Baseball.MaxThrowVelocity)
		{
			velocity /= speed;
			velocity *= Baseball.MaxThrowVelocity;
		}
		// The throw power multiplier scales the velocity here a second time, after the cap.
		velocity *= ballThrowPowerMultiplier;
		CalcBallMovementArray(start);
		GlobalSingleton<AudioManager>.Instance.BallThrow(base.transform.position);
	}

	public BaseballPlayer LastLocked()
	{
		return lastLockedToPlayer;
	}

	/// <summary>
	/// Gives the ball to p unless p has just released it and the lock has not run out, which
	/// alwaysLock overrides. It stops the ball and cancels pending teleport and gopher timers.
	/// </summary>
	public bool LockBallToPlayer(BaseballPlayer p, bool alwaysLock = false)
	{
		if (!alwaysLock && p == lastLockedToPlayer && lockRelease != 0f)
		{
			return false;
		}
		if (lastLockedToPlayer != null)
		{
			lastLockedToPlayer.HasBall(false);
		}
		if (lockedToPlayer != p)
		{
			if (GetBounceCount() == 0)
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + p.name + " catches the ball before it bounces");
			}
			else
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + p.name + " catches the ball on the " + GetBounceCount().ToString() + "bounce");
			}
		}
		lockedToPlayer = p;
		lockRelease = 0.3f;
		velocity = new Vector3(0f, 0f, 0f);
		p.HasBall(true);
		ballHit = false;
		ballInPlay = false;
		teleportWait = 0f;
		teleportWait2 = 0f;
		gopherWait = 0f;
		gopherWait2 = 0f;
		Singleton<BaseballGame>.Instance.ClearCatchFlags();
		// A catch during live play also ends the power-up and the special bounce modes. When the
		// catcher is the pitcher, the power-up controller is told as well.
		if (Singleton<BaseballGame>.Instance.OffensiveTeam.GetState() == TEAM_STATE.BALL_IN_PLAY)
		{
			if (p.GetID() == Global.POSITION.PITCHER)
			{
				BackWithPitcher();
			}
			puc.SelectPowerUp(POWERUPS.NONE);
			ballTeleport = false;
			ballGopher = false;
			lockToGround = false;
			stopDead = false;
		}
		return true;
	}

	public void BackWithPitcher()
	{
		puc.BackWithPitcher();
	}

	public void NoValidCatch()
	{
		ballHit = false;
		ballInPlay = false;
	}

	public void SetPitchTarget(Vector3 target)
	{
		pitchTarget = target;
		pitchTargetEnable = true;
	}

	public void SetPitchCurve(Vector3 curve)
	{
		pitchCurve = curve;
	}

	public void SetPitchSkill(float skill)
	{
		pitchSkill = skill;
	}

	/// <summary>
	/// Starts a pitch in spline mode. It rolls the error, arms the AI swing timer and decides
	/// whether the pitch is a ball.
	/// </summary>
	public void Pitch()
	{
		indicatorScale = 0f;
		updateIndicator = true;
		lockedToPlayer = null;
		pitchTargetEnable = false;
		base.renderer.enabled = false;
		Singleton<BaseballGame>.Instance.SetStrike(false);
		Singleton<BaseballGame>.Instance.BallZoneEnable(true);
		Singleton<BaseballGame>.Instance.SetDisplayOptions(false);
		Singleton<BaseballGame>.Instance.NewBatterToPlate = false;
		if (GetPowerUp() == POWERUPS.SPLIT)
		{
			Vector3 fakeTarget = strikeZoneCenter.gameObject.transform.position;
			fakeTarget.x += UnityEngine.Random.Range(-0.5f, 0.5f);
			fakeTarget.y += UnityEngine.Random.Range(-0.2f, 0.2f);
			hitIndicatorFake0.transform.position = fakeTarget;
			fakeTarget = strikeZoneCenter.gameObject.transform.position;
			fakeTarget.x += UnityEngine.Random.Range(-0.5f, 0.5f);
			fakeTarget.y += UnityEngine.Random.Range(-0.2f, 0.2f);
			hitIndicatorFake1.transform.position = fakeTarget;
		}
		Global.Log(Global.DEBUG_GAMEPLAY, "  There's the pitch...");
		puc.OnPitch();
		// The order matters: the genius setting runs last and overrides the arcade or skill-based
		// error with none.
		if (Global.arcade)
		{
			SetInaccuracy(0.5f);
		}
		else
		{
			SetInaccuracy(pitchSkill);
		}
		if (Singleton<BaseballGame>.Instance.EveryoneIsAGenius)
		{
			SetInaccuracy(0f);
		}
		AudioPlayPitchSound();
		moveMode = MOVEMENT_MODE.SPLINE;
		currentTime = 0f;
		hitTimer = Baseball.timeToStrikePlane;
		gravity = new Vector3(0f, -4.9f, 0f);
		velocity = new Vector3(0f, 2.5f, 8.5f);
		// The pitch is a ball when the segment between spline times 0.65 and 0.85 crosses no
		// collider on the masked layer.
		Vector3 checkStart = GetBallSplinePoint(0.65f, true);
		Vector3 checkEnd = GetBallSplinePoint(0.85f, true);
		debugStart = checkStart;
		debugEnd = checkEnd;
		Vector3 checkDirection = checkEnd - checkStart;
		float checkDistance = checkDirection.magnitude;
		Singleton<BaseballGame>.Instance.SwingAtBall = false;
		int layerMask = 4096;
		RaycastHit hitInfo;
		if (UnityEngine.Physics.Raycast(checkStart, checkDirection, out hitInfo, checkDistance, layerMask))
		{
			isBall = false;
			debugBall = false;
		}
		else
		{
			isBall = true;
			debugBall = true;
		}
		if (isBall)
		{
			Global.DB("Is a Ball");
			if (Singleton<BaseballGame>.Instance.IsAIBatting())
			{
				BaseballPlayer batter = Singleton<BaseballGame>.Instance.OffensiveTeam.GetBatter();
				if (batter != null)
				{
					// An AI batter takes the ball, with no swing, with probability 0.5 + 0.5 ×
					// Batting, or always when the target is wider than 0.35. Batting 0.6 takes it
					// 80% of the time. Otherwise the pitch counts as not a ball.
					if (UnityEngine.Random.Range(0f, 1f) < 0.5f + batter.kid.Batting * 0.5f || pitchTarget.x > 0.35f || pitchTarget.x < -0.35f)
					{
						hitTimer = 0f;
						Global.DB("Kid batting stats cancelled swing at ball");
					}
					else
					{
						isBall = false;
					}
				}
			}
		}
	}

	/// <summary>
	/// Switches to path mode, scales v by the hit power multiplier and precomputes the path from
	/// the current position. It also arms slow motion and orange crush and plays the hit sounds.
	/// </summary>
	public void Hit(Vector3 v)
	{
		Singleton<BaseballGame>.Instance.BallZoneEnable(false);
		POWERUPS powerUp = Baseball.ball.GetPowerUp();
		orangeCrush = (powerUp == POWERUPS.ORANGECRUSH);
		if (slowMoEnable)
		{
			slowMoOffTimer = initialSlowMoOffTimer;
			slowMoOnTimer = initialSlowMoOnTimer;
			// With no start delay, slow motion begins at once instead of waiting for Update's
			// countdown.
			if (slowMoOnTimer == 0f)
			{
				Singleton<BaseballGame>.Instance.SwitchToFeatureCamera();
				Singleton<BaseballGame>.Instance.SetTimeMultiplier(slowMoSpeed, 0f);
			}
		}
		moveMode = MOVEMENT_MODE.STANDARD;
		lockedToPlayer = null;
		velocity = v;
		ballHit = true;
		ballInPlay = true;
		velocity *= ballHitPowerMultiplier;
		CalcBallMovementArray(base.transform.position);
		if (powerUp == POWERUPS.NONE)
		{
			if (!Global.arcade)
			{
				float chance = UnityEngine.Random.Range(0f, 1f);
				// A commentary line plays 60% of the time, and only for speeds in (14, 20) or [20,
				// 25). Faster hits get none.
				if (chance < 0.6f)
				{
					if (velocity.magnitude > 14f && velocity.magnitude < 20f)
					{
						GlobalSingleton<AudioManager>.Instance.VOHitBig();
					}
					else if (velocity.magnitude >= 20f && velocity.magnitude < 25f)
					{
						GlobalSingleton<AudioManager>.Instance.VOHitHuge();
					}
				}
			}
			switch (Singleton<BaseballGame>.Instance.HitType)
			{
			case Baseball.HIT.POWER:
				GlobalSingleton<AudioManager>.Instance.BatHitPower();
				break;
			case Baseball.HIT.LINE_DRIVE:
				GlobalSingleton<AudioManager>.Instance.BatHitLine();
				break;
			case Baseball.HIT.BUNT:
				GlobalSingleton<AudioManager>.Instance.BatHitBunt();
				break;
			}
		}
		// flyball was just set by CalcBallMovementArray, so it reflects this hit's path.
		if (flyball)
		{
			Singleton<BaseballGame>.Instance.TagUpPlayers();
		}
		Global.Log(Global.DEBUG_GAMEPLAY, "  The ball is hit...");
	}

	/// <summary>
	/// Returns the node below maxCatchHeight closest to the player among those not yet played. If
	/// there are no such nodes it returns the zero vector, and with no path it returns the ball's
	/// position.
	/// </summary>
	public Vector3 GetClosestPoint(Player player)
	{
		Vector3 result = new Vector3(0f, 0f, 0f);
		float closestDistance = Global.veryLargeValue;
		if (currentBallPosition < LastBall && ballPositions != 0)
		{
			for (int i = currentBallPosition; i < ballPositions; i++)
			{
				Vector3 position = ballPoints[i].position;
				if (position.y < Baseball.maxCatchHeight)
				{
					float distanceSq = (position - player.GetPosition()).sqrMagnitude;
					if (distanceSq < closestDistance)
					{
						closestDistance = distanceSq;
						result = position;
					}
				}
			}
		}
		else
		{
			return Baseball.ball.Position;
		}
		return result;
	}

	public void InningsReset()
	{
		velocity = Vector3.zero;
		Vector3 position = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER);
		position.y = 10f;
		base.gameObject.transform.position = position;
		StopLock();
	}

	/// <summary>
	/// Makes the current holder the previous one and blocks re-catching for 4 units of lockRelease.
	/// </summary>
	private void StopLock()
	{
		lastLockedToPlayer = lockedToPlayer;
		lockedToPlayer = null;
		lockRelease = 4f;
	}

	public void StopLock(BaseballPlayer bp, float lockTime = 4f)
	{
		lastLockedToPlayer = bp;
		lockedToPlayer = null;
		lockRelease = lockTime;
	}

	/// <summary>
	/// Each ThrowTo helper sets the one-shot fielding power and throws to a base position at hand
	/// height.
	/// </summary>
	public void ThrowToFirst(float power, float throwMultiplier = 1f)
	{
		fieldingSkill = power;
		Vector3 position = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1);
		position.y = Baseball.handHeight;
		ThrowTo(position, throwMultiplier);
	}

	public void ThrowToSecond(float power, float throwMultiplier = 1f)
	{
		fieldingSkill = power;
		Vector3 position = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE);
		position.y = Baseball.handHeight;
		ThrowTo(position, throwMultiplier);
	}

	public void ThrowToThird(float power, float throwMultiplier = 1f)
	{
		fieldingSkill = power;
		Vector3 position = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3);
		position.y = Baseball.handHeight;
		ThrowTo(position, throwMultiplier);
	}

	public void ThrowToHome(float power, float throwMultiplier = 1f)
	{
		fieldingSkill = power;
		Vector3 position = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.CATCHER);
		position.y = Baseball.handHeight;
		ThrowTo(position, throwMultiplier);
	}

	public void ThrowToPitcher(float power, float throwMultiplier = 1f)
	{
		fieldingSkill = power;
		Vector3 position = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER);
		position.y = Baseball.handHeight;
		ThrowTo(position, throwMultiplier);
	}

	/// <summary>
	/// Resets the curve, so SetPitchCurve has to come after this to take effect.
	/// </summary>
	public void SelectPitch(PITCH pitch, BallSpline bs)
	{
		ballSpline = bs;
		pitchType = pitch;
		pitchCurve = Vector3.zero;
	}

	public void SetFakePaths(BallSpline fake0, BallSpline fake1)
	{
		fakePath0 = fake0;
		fakePath1 = fake1;
	}

	/// <summary>
	/// Played nodes are yellow, their displayed, catch-offset positions are blue, and remaining
	/// nodes are red.
	/// </summary>
	private void OnDrawGizmos()
	{
		if (ballPoints == null || ballPositions == 0)
		{
			return;
		}
		Gizmos.color = Color.yellow;
		for (int i = 0; i < currentBallPosition; i++)
		{
			Vector3 position = ballPoints[i].position;
			Gizmos.DrawSphere(position, 0.05f);
		}
		Gizmos.color = Color.blue;
		for (int j = 0; j < currentBallPosition; j++)
		{
			Vector3 positionOffset = ballPoints[j].positionOffset;
			Gizmos.DrawSphere(positionOffset, 0.05f);
		}
		Gizmos.color = Color.red;
		for (int k = currentBallPosition; k < ballPositions; k++)
		{
			Vector3 position2 = ballPoints[k].position;
			Gizmos.DrawSphere(position2, 0.05f);
		}
	}

	public int GetCurrentBallPosition()
	{
		return currentBallPosition;
	}

	public int GetBallIndex()
	{
		return currentBallPosition - 1;
	}

	public Vector3 GetBallPositionAtIndex(int index)
	{
		// The index is one-based: index 1 reads node 0.
		return ballPoints[index - 1].position;
	}

	/// <summary>
	/// Only arms the teleport. Update performs it once playback reaches teleportIndex.
	/// </summary>
	public void BallTeleport(int teleportIndex, ref Vector3 teleportPos)
	{
		ballTeleport = true;
		ballTeleportPosition = teleportPos;
		ballTeleportIndex = teleportIndex;
		AudioPlayTeleportTransfer();
	}

	public void BallGopher(ref Vector3 gopherPos)
	{
		ballGopher = true;
		ballGopherPosition = gopherPos;
	}

	/// <summary>
	/// Horizontal speed measured from frame-to-frame movement, not from the simulated velocity.
	/// </summary>
	public float xzVelocity
	{
		get
		{
			Vector3 flat = extractedVelocity;
			flat.y = 0f;
			return flat.magnitude;
		}
	}

	/// <summary>
	/// With a path, returns the first remaining node below height 2 where some catch target is
	/// within pickup range, and picks the closest target at that node. Dive catches are allowed
	/// only when play is urgent and dive is true.
	/// </summary>
	public bool GetClosestTrigger(ref Vector3[] targets, out int currentIndex, out Baseball.CATCH currentTarget, out float arrivalTime, bool dive = true)
	{
		float closestDistance = Global.veryLargeValue;
		arrivalTime = 0f;
		currentTarget = Baseball.CATCH.CATCH_NONE;
		currentIndex = 0;
		if (currentBallPosition < LastBall && ballPositions != 0)
		{
			for (int i = currentBallPosition; i < LastBall; i++)
			{
				Vector3 position = ballPoints[i].position;
				if (position.y < 2f)
				{
					for (int j = 0; j < Baseball.maxCatchAnims; j++)
					{
						float distanceSq = (targets[j] - position).sqrMagnitude;
						if (distanceSq < closestDistance && distanceSq < Baseball.pickupDistanceCatch * Baseball.pickupDistanceCatch && (Singleton<BaseballGame>.Instance.Urgent() || (!Singleton<BaseballGame>.Instance.Urgent() && (Baseball.CATCH)j != Baseball.CATCH.CATCH_DIVE_LEFT && (Baseball.CATCH)j != Baseball.CATCH.CATCH_DIVE_RIGHT)) && (dive || (!dive && (Baseball.CATCH)j != Baseball.CATCH.CATCH_DIVE_LEFT && (Baseball.CATCH)j != Baseball.CATCH.CATCH_DIVE_RIGHT)))
						{
							closestDistance = distanceSq;
							currentTarget = (Baseball.CATCH)j;
							currentIndex = i;
							// Arrival time is counted from the node currently being played, not
							// from the start of the path.
							arrivalTime = ballPoints[i].time - ballPoints[currentBallPosition].time;
						}
					}
					if (closestDistance < Global.veryLargeValue)
					{
						return true;
					}
				}
			}
		}
		else
		{
			// With no path, the ball must be at height 2 or lower. The first target that improves
			// on the closest distance so far and is in range wins, and dives are not filtered
			// here.
			Vector3 ballPosition = Baseball.ball.Position;
			if (ballPosition.y > 2f)
			{
				return false;
			}
			for (int k = 0; k < Baseball.maxCatchAnims; k++)
			{
				float distanceSq = (ballPosition - targets[k]).sqrMagnitude;
				if (distanceSq < closestDistance)
				{
					closestDistance = distanceSq;
					arrivalTime = 0f;
					currentIndex = 0;
					currentTarget = (Baseball.CATCH)k;
					if (distanceSq < Baseball.pickupDistanceCatch * Baseball.pickupDistanceCatch)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Ranks fielders by how close their throwing hand comes to a catchable remaining node, or to
	/// the ball itself when there is no path. Dugout and runner entries never rank, and an index of
	/// -1 means no one ranked.
	/// </summary>
	public void GetClosestPlayer(BaseballTeam team, ref int closest, ref int secondClosest, ref float closestTime, ref float secondClosestTime)
	{
		float closestDistance = Global.veryLargeValue;
		float secondClosestDistance = Global.veryLargeValue;
		closest = (secondClosest = -1);
		closestTime = (secondClosestTime = 0f);
		for (int i = 0; i < team.GetPlayerCount(); i++)
		{
			BaseballPlayer player = team.GetPlayer(i);
			float playerDistance = Global.veryLargeValue;
			float playerTime = 0f;
			if (player.GetID() != Global.POSITION.DUGOUT && player.GetID() != Global.POSITION.RUNNER)
			{
				Vector3 handThrow = player.GetHandThrow();
				if (currentBallPosition < LastBall && ballPositions != 0)
				{
					float pointTime = 0f;
					for (int j = currentBallPosition; j < LastBall; j++)
					{
						Vector3 position = ballPoints[j].position;
						if (position.y < Baseball.maxCatchHeight)
						{
							float distanceSq = (position - handThrow).sqrMagnitude;
							if (distanceSq < playerDistance)
							{
								playerDistance = distanceSq;
								playerTime = pointTime;
							}
						}
						pointTime = ballPoints[j].time;
					}
				}
				else
				{
					Vector3 ballPosition = Baseball.ball.Position;
					if (ballPosition.y < Baseball.maxCatchHeight)
					{
						float distanceSq = (ballPosition - handThrow).sqrMagnitude;
						if (distanceSq < playerDistance)
						{
							playerDistance = distanceSq;
							playerTime = 0f;
						}
					}
				}
			}
			if (playerDistance < closestDistance)
			{
				// A new closest player pushes the old one down to second place. A tie does not
				// replace either place.
				secondClosest = closest;
				secondClosestDistance = closestDistance;
				secondClosestTime = closestTime;
				closest = i;
				closestDistance = playerDistance;
				closestTime = playerTime;
			}
			if (playerDistance < secondClosestDistance && i != closest)
			{
				secondClosest = i;
				secondClosestDistance = playerDistance;
				secondClosestTime = playerTime;
			}
		}
	}

	public void Reset()
	{
		velocity = Vector3.zero;
		ballPositions = 0;
		currentBallPosition = 0;
		StopLock();
	}

	/// <summary>
	/// Also cancels any pitch in progress by returning to standard mode at spline time 0.
	/// </summary>
	public void SetPosition(Vector3 p)
	{
		base.gameObject.transform.position = p;
		velocity = Vector3.zero;
		lockedToPlayer = null;
		currentTime = 0f;
		moveMode = MOVEMENT_MODE.STANDARD;
		ToggleTrail();
	}

	public void SetPosition(float x, float y, float z)
	{
		Vector3 p = new Vector3(x, y, z);
		SetPosition(p);
	}

	/// <summary>
	/// Moves only the transform. Velocity, lock and mode are left as they are.
	/// </summary>
	public void LockPosition(Vector3 p)
	{
		base.gameObject.transform.position = p;
	}

	private void ToggleTrail()
	{
	}

	public void SetHitSkill(float s)
	{
		hitSkill = s;
	}

	public void IndicatorUpdateEnable(bool e)
	{
		updateIndicator = e;
	}

	public void SelectPowerUp(POWERUPS index)
	{
		puc.SelectPowerUp(index);
	}

	public void CapHeight(bool en)
	{
		cappedHeight = en;
	}

	public void SetBallHitPowerMultiplier(float b)
	{
		ballHitPowerMultiplier = b;
	}

	public void SetBallThrowPowerMultiplier(float b)
	{
		ballThrowPowerMultiplier = b;
	}

	public void SetBallMoveSpeedMultiplier(float b)
	{
		ballMoveSpeedMultiplier = b;
	}

	/// <summary>
	/// When showing the ball, profile ball 1 shows the trick mesh and hides this renderer. Hiding
	/// always turns both off.
	/// </summary>
	public void SetVisible(bool en)
	{
		if (!en)
		{
			alternateBall.SetActive(en);
			base.renderer.enabled = en;
		}
		else if (Profile.instance.selectedBall == 1)
		{
			alternateBall.SetActive(true);
			base.renderer.enabled = !en;
		}
		else
		{
			alternateBall.SetActive(false);
			base.renderer.enabled = en;
		}
	}

	public POWERUPS GetPowerUp()
	{
		return puc.GetPowerUp();
	}

	public PowerUp GetPowerUpInstance()
	{
		return puc.GetPowerUpInstance();
	}

	private void AudioPlayTeleportTransfer()
	{
	}

	private void AudioPlayChangeDirSound()
	{
		POWERUPS powerUp = Baseball.ball.GetPowerUp();
		if (powerUp == POWERUPS.LOCO)
		{
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Loco_ChangeDir", 0f);
		}
	}

	private void AudioPlayPitchSound()
	{
		POWERUPS powerUp = Baseball.ball.GetPowerUp();
		switch (powerUp)
		{
		case POWERUPS.FREEZE:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Freeze_Pitch", 0f);
			break;
		case POWERUPS.ELEVATOR:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Elevator_Pitch", 0f);
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Elevator_MidPitch", 1f);
			break;
		case POWERUPS.TRICK:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Trick_Pitch", 0f);
			break;
		case POWERUPS.FLAME:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Flame_Pitch", 0f);
			break;
		case POWERUPS.WRECKING:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Wrecking_Pitch", 0f);
			break;
		case POWERUPS.SPLIT:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Splitter_Pitch", 0f);
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Splitter_MidPitch", 1f);
			break;
		case POWERUPS.ZINGER:
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Zinger_Fastball", 0f);
			GlobalSingleton<AudioManager>.Instance.PlaySound2D("Powerup_Zinger_Pitch", 0.25f);
			break;
		default:
			switch (pitchType)
			{
			case PITCH.CURVE:
				GlobalSingleton<AudioManager>.Instance.PitchCurveBall();
				break;
			case PITCH.FAST:
				GlobalSingleton<AudioManager>.Instance.PitchFastBall();
				break;
			case PITCH.SLIDER:
				GlobalSingleton<AudioManager>.Instance.PitchSliderBall();
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Update uses this offset during playback, and the next CalcBallMovementArray turns it off.
	/// </summary>
	public void SetCatchOffset(Vector3 offset, float time)
	{
		SetBallCatchEnable(true);
		ballCatchOffset = offset;
		ballCatchArrivalTime = time;
	}

	public void SetBallCatchEnable(bool en)
	{
		ballCatchEnable = en;
	}

	/// <summary>
	/// Tests whether pos lies within butterTrailSlipDistance on the ground of the last
	/// butterBallTrailLength played nodes. With current node 10 and length 4, nodes 6 to 9 are
	/// checked.
	/// </summary>
	public bool IsSlippery(Vector3 pos)
	{
		int start = currentBallPosition - Baseball.butterBallTrailLength;
		if (start < 0)
		{
			start = 0;
		}
		pos.y = Baseball.groundHeight;
		for (int i = start; i < currentBallPosition; i++)
		{
			Vector3 position = ballPoints[i].position;
			position.y = Baseball.groundHeight;
			if ((position - pos).sqrMagnitude < Baseball.butterTrailSlipDistance * Baseball.butterTrailSlipDistance)
			{
				return true;
			}
		}
		return false;
	}

	public bool IsBall
	{
		get
		{
			return isBall;
		}
	}

	public bool IsNotBall
	{
		get
		{
			return !isBall;
		}
	}

	/// <summary>
	/// ballHit is cleared on the first bounce and on a catch, so this is true only for an airborne
	/// hit ball.
	/// </summary>
	public bool IsFlyBall()
	{
		return flyball && GetBallHitStatus();
	}

	/// <summary>
	/// The batter animation is triggered only while a swing is still pending from Pitch.
	/// </summary>
	public void TriggerBatterSwing()
	{
		if (hitTimer != 0f)
		{
			Singleton<BaseballGame>.Instance.OffensiveTeam.BatterTriggerAnimHitBall();
		}
	}
}
