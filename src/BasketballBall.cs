/*
 * Drives the game ball: while a player holds it, the ball is placed each frame on that player, and
 * otherwise it moves under its rigidbody. LateUpdate runs after animation and sets the ball from
 * baked per-animation offset tables, or falls back to the player's hand. Update freezes and
 * restores physics around pauses and runs the dead-ball and reset timers. It also moves the ball
 * along a spline when that mode is set, and asks the game to check for a score while the ball
 * falls. ThrowTo and Shoot work out a launch velocity, call Reset to release the holder, and fire
 * the ball with an impulse. Reset and LockBallToPlayer share lockRelease and lastLockedToPlayer,
 * so the player who just let go cannot catch the ball straight back.
 */
using System;
using UnityEngine;

public class BasketballBall : Ball
{
	/// <summary>
	/// Current holder. While it is set, LateUpdate places the ball on this player and Update zeroes
	/// the rigidbody's motion.
	/// </summary>
	protected BasketballPlayer lockedToPlayer;
	/// <summary>
	/// Copied from lockedToPlayer by Reset. LockBallToPlayer refuses this player while lockRelease
	/// is nonzero.
	/// </summary>
	protected BasketballPlayer lastLockedToPlayer; 
	
	GameObject animBallRenderer;
	/// <summary>
	/// Offset tables matched by name against the holder's current animation. Each has samples
	/// entries spread evenly over one loop.
	/// </summary>
	public BallAnimObject[] ballAnims;
	
	/// <summary>
	/// Seconds spent below Basketball.ballOnGround; cleared on any frame above it.
	/// </summary>
	float deadBallCounter=0;
	bool dropIn;
	/// <summary>
	/// Seconds the ball has gone unheld; past the limit a new drop-in starts.
	/// </summary>
	float resetBallCounter=0;
	
	bool isPaused;
	
	/// <summary>
	/// Rigidbody velocities saved on the first paused frame and put back on resume.
	/// </summary>
	Vector3 storedVelocity;
	Vector3 storedRotation;
	
	/// <summary>
	/// Set by Rebound and counted down in Update; IsRebounding is true while it is nonzero.
	/// </summary>
	float reboundTimer;
	
	BasketballPlayer lastPlayerWithBall;
	/// <summary>
	/// Counted up every Update, even while paused, and zeroed by ThrowTo.
	/// </summary>
	float throwTimer;
	
	Vector3 fromPos;
	Vector3 toPos;
	
	public BasketballPlayer LastPlayerWithBall
	{
		get
		{
			return (lastPlayerWithBall);
		}
	}
	
	public bool IsRebounding
	{
		get
		{
			return (reboundTimer!=0 ? true : false);
		}
	}
	
	public float ThrowTimer
	{
		get
		{
			return (throwTimer);
		}
	}
	
	public bool DropIn
	{
		get
		{
			return (dropIn);
		}
		set
		{
			dropIn = value;
		}
	}
	/// <summary>
	/// Reset runs first so the drop-in starts with no holder and no motion.
	/// </summary>
	void Start()
	{
		Reset();
		isPaused = false;
		StartDropIn();
	}
	
	public void StartDropIn()
	{
		storedVelocity = Vector3.zero;
		storedRotation = Vector3.zero;
		SetPosition(Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.COURT_CENTER_START));
		BallStart();
		if (Basketball.ball)
			Basketball.ball.Reset();
		dropIn = true;
		
		animBallRenderer = GameObject.Find("AnimBall");
		animBallRenderer.renderer.enabled=false;
	}
	
	public GameObject debugBall;
	/// <summary>
	/// Runs after animation so the ball follows the posed player. The holder is pushed to the game
	/// every frame, even when it is null.
	/// </summary>
	void LateUpdate()
	{
		if (GameTime.Paused)
		{
			return;
		}
		
		Singleton<BasketballGame>.Instance.SetPlayerWithBall(lockedToPlayer);
		
		BasketballPowerUp powerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		if (powerUp != null)
		{
			switch (powerUp.id)
			{
				case BASK_POWERUPS.FIRE_BALL:
				case BASK_POWERUPS.BUTTER_BALL:
				case BASK_POWERUPS.DUNK_720:
					// These power-ups draw their own ball prefab, which copies the real ball's
					// transform.
					powerUp.ballPrefab.transform.position = Basketball.ball.transform.position;
					powerUp.ballPrefab.transform.rotation = Basketball.ball.transform.rotation;
					break;
				default:
					break;
			}
		}
		if (!lockedToPlayer)
		{
			return;
		}
		
		Animator anim;
		anim = lockedToPlayer.GetComponentInChildren<Animator>();
		if (anim)
		{
			AnimatorStateInfo state = anim.GetCurrentAnimatorStateInfo(0);

			string name1 = lockedToPlayer.CurrentAnimName;
			string name2 = name1;
			if (name2.Length > 2)
			{
				// Also accepts the left-hand variant: for example "Pass_R" becomes "Pass_L". Names
				// of two characters or fewer are left unchanged.
				name2 = name2.Substring(0,name2.Length-2) + "_L";
			}
			
			float norm = 0;
			if (state.IsName(name1) || state.IsName(name2))
			{
				// Keeps only the fraction of a looping state, so 2.3 becomes 0.3.
				norm = state.normalizedTime % 1;
			}
			else
			{
				// During a transition the wanted state may still be the next one, not the current
				// one.
				state = anim.GetNextAnimatorStateInfo(0);
				if (state.IsName(name1) || state.IsName(name2))
				{
					norm = state.normalizedTime % 1;
				}
				else
				{
					HandleOverridePosition();
					return;
				}
			}
			
			foreach (BallAnimObject ballAnim in ballAnims)
			{
				if (ballAnim != null)
				{
					if (ballAnim.name == name1 || ballAnim.name == name2)
					{
						// norm is below 1, so idx stays below samples. For example, norm 0.85 with
						// 4 samples gives idx 3.
						int idx = (int)(norm * ballAnim.samples);
						Vector3 ballOffsetFirst = ballAnim.ballAnim[idx].offset;
						// A zero offset in the table sends the ball to the hand instead.
						if (ballOffsetFirst.sqrMagnitude == 0)
						{
							HandleOverridePosition();
							break;
						}
						ballOffsetFirst *= lockedToPlayer.ScaleFactor;
						
						Vector3 ballOffsetNext;
						int nextIdx = idx+1;
						// After the last sample, the next one wraps to the first, so blending
						// continues across the loop's end.
						if (ballAnim.samples == nextIdx)
							nextIdx=0;
						ballOffsetNext = ballAnim.ballAnim[nextIdx].offset;
						ballOffsetNext *= lockedToPlayer.ScaleFactor;
						
						if (lockedToPlayer.IsLeftHandedThrow())
						{
							// A left-handed throw mirrors the offsets by negating x before
							// rotating them into world space.
							ballOffsetFirst.x = -ballOffsetFirst.x;
							ballOffsetNext.x = -ballOffsetNext.x;
						}
						
						// apply the rotation then the offset
						ballOffsetFirst = lockedToPlayer.transform.rotation * ballOffsetFirst;
						ballOffsetNext = lockedToPlayer.transform.rotation * ballOffsetNext;
						
						float segment = 1.0f/(float)ballAnim.samples;
						float firstPos = segment*idx;
						float nextPos = segment*(idx+1);
						// nextPos is the end of this segment even when nextIdx wraps to 0, so len is
						// one segment and curPos and remainingPos run from 0 to 1. Example with 4
						// samples, norm 0.85: idx 3, firstPos 0.75, nextPos 1, len 0.25, curPos 0.4,
						// remainingPos 0.6.
						float len = nextPos-firstPos;
						float curPos = norm-firstPos;
						float remainingPos = nextPos-norm;
						// len is a whole segment, so never zero.
						if (len != 0)
						{
							curPos = curPos / len;
							remainingPos = remainingPos / len;
						}
						// At norm == firstPos the result is entirely the first sample, and at the
						// segment's end it is entirely the next sample.
						Vector3 interpolatedOffset = ballOffsetFirst * remainingPos + ballOffsetNext * curPos;
						// Table offsets are relative to the player's hips.
						ballOffsetFirst = lockedToPlayer.GetHips().position + interpolatedOffset;
						
						debugBall.transform.position = ballOffsetFirst;
						gameObject.transform.position = ballOffsetFirst;
						// The held ball gets identity rotation on this path.
						gameObject.transform.rotation = new Quaternion();
						
						break;
					}
				}
			}

		}
	}

	/// <summary>
	/// Puts the ball in the throwing hand. The hand's rotation vector is scaled by 360, and the
	/// ball's forward turns toward it by up to 2 radians with no change in magnitude.
	/// </summary>
	void HandleOverridePosition ()
	{
		Vector3 pos = Vector3.zero;
		Vector3 rotVector = Vector3.zero;
		if (lockedToPlayer.IsLeftHandedThrow())
			pos = lockedToPlayer.GetLeftHandVector(ref rotVector);
		else
			pos = lockedToPlayer.GetRightHandVector(ref rotVector);
		
		rotVector *= 360;

		debugBall.transform.position = pos;
		gameObject.transform.position = pos;
		Vector3 looking = Vector3.RotateTowards(transform.forward,rotVector,2,0);
		transform.rotation = Quaternion.LookRotation(looking);
	}
	
	void Update()
	{
		Global.CountUp(ref throwTimer);
		if (GameTime.Paused)
		{
			// Only the first paused frame saves velocities and makes the body kinematic. Later
			// paused frames just return.
			if (!isPaused)
			{
				storedVelocity = rigidbody.velocity;
				storedRotation = rigidbody.angularVelocity;
				rigidbody.isKinematic = true;
				isPaused = true;
			}
			return;
		}
		else
		{
			if (isPaused)
			{
				rigidbody.isKinematic = false;
				rigidbody.velocity = storedVelocity;
				rigidbody.angularVelocity = storedRotation;
				isPaused = false;
			}
		}
		
		Global.CountDown(ref reboundTimer);
		Vector3 vel;
		
		Vector3 pos=transform.position;
		if (pos.y < Basketball.ballOnGround)
		{
			deadBallCounter += GameTime.DeltaTime;
			if (deadBallCounter > Basketball.deadBallTimeLimit)
			{
				// After deadBallTimeLimit seconds on the ground, the game is told nobody has the
				// ball.
				Singleton<BasketballGame>.Instance.HasBall(null);
			}
		}
		else
		{
			deadBallCounter = 0;
		}
		
		if (Basketball.ball && !Basketball.ball.IsLocked())
		{
			resetBallCounter+=GameTime.DeltaTime;
			if (resetBallCounter > Basketball.resetGameTimeLimit)
			{
				// If the ball stays unheld longer than resetGameTimeLimit, the game restarts with
				// a drop-in.
				Singleton<BasketballGame>.Instance.StartDropIn();
				resetBallCounter = 0;
			}
		}
		else
		{
			resetBallCounter = 0;
		}

		if (lockedToPlayer)
		{
			// A held ball must not drift under physics, and its bounce count starts over.
			rigidbody.velocity=rigidbody.angularVelocity=Vector3.zero;
			bounceCount=0;
		}
		else
		{
			rigidbody.isKinematic = false;
			// When CountDown reports true, the previous holder may catch the ball again.
			if (Global.CountDown(ref lockRelease))
				lastLockedToPlayer=null;
			
			if (ballMovement)
			{
				switch(moveMode)
				{
					case MOVEMENT_MODE.ANIM:
						break;
					case MOVEMENT_MODE.SPLINE:
						gameObject.transform.position = ballSpline.Interp(currentTime);
						currentTime+=GameTime.DeltaTime * ballSpline.speed;
						if (currentTime > 1)
							currentTime--;
						break;
				}
			}

			vel = rigidbody.velocity;
			// Scoring is checked only while the ball is descending.
			if (vel.y < 0)
			{
				Singleton<BasketballGame>.Instance.CheckForScore(transform.position);
			}
		}
	}
	
	public Vector3 GetClosestPoint(Player player)
	{
		return Basketball.ball.Position;
	}
	
	
	
	
	public void CalcBallMovementArray()
	{
		
	}
	
	/// <summary>
	/// Returns false for the player who just released the ball while lockRelease is still running.
	/// On success it stops the ball, marks it as a scoring ball and clears the next-touch team.
	/// </summary>
	public bool LockBallToPlayer(BasketballPlayer p)
	{
		if (p == lastLockedToPlayer && lockRelease != 0)
			return false;
		Global.Log(Global.DEBUG_GAMEPLAY, "  " + p.name + " catches the ball");
		Singleton<BasketballGame>.Instance.SetScoringBall(true);
		Singleton<BasketballGame>.Instance.SetNextTouchTeam(null);
		Rigidbody r = rigidbody;
		Vector3 v = Vector3.zero;
		rigidbody.angularVelocity = v;
		r.velocity = v;
		Singleton<BasketballGame>.Instance.BallBouncedOrCaught();
		dropIn = false;
		lockedToPlayer = p;
		lastPlayerWithBall = p;
		lockRelease = 0.3f;
		velocity = Vector3.zero;
		
		return true;
	}
	
	public void ThrowTo(Vector3 pos, float power = 1.0f)
	{
		// The holder is read before Reset clears it, because fromPos depends on that player's
		// hand.
		BasketballPlayer locked = IsLocked();
		
		toPos = pos;
		BasketballPowerUp powerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		if (powerUp != null)
		{
			switch (powerUp.id)
			{
				case BASK_POWERUPS.BUTTER_BALL:
					Vector3 target = new Vector3(UnityEngine.Random.Range(-1.0f,1.0f), UnityEngine.Random.Range(-1.0f,1.0f), UnityEngine.Random.Range(-1.0f,1.0f));
					target.Normalize();
					// The butter ball moves the target by a random unit-length vector.
					toPos += target;
					break;
				default:
					break;
			}
		}
		if (locked)
		{
			fromPos = locked.GetHandThrow();
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + locked.name + " throws the ball");
		}
		else
		{
			fromPos = Basketball.ball.Position;
		}
		// Reset releases the holder and starts lockRelease before the launch.
		Reset();
		velocity = FindInitialVelocity(fromPos, toPos, power);
		ApplyForce(velocity);
		
		throwTimer = 0;
	}
	
	/// <summary>
	/// Launches from wherever the ball currently is, and flags that a shot was taken.
	/// </summary>
	public void Shoot(Vector3 dest)
	{
		Reset();
		Vector3 pos = transform.position;
		velocity = findShootInitialVelocity(pos, dest);
		ApplyForce(velocity);
		Singleton<BasketballGame>.Instance.ShotTaken = true;
	}
	
	void ApplyForce(Vector3 v)
	{
		rigidbody.isKinematic = false;
		rigidbody.velocity = Vector3.zero;
		// With ForceMode.Impulse the change in velocity is v divided by the rigidbody's mass.
		rigidbody.AddForce(v, ForceMode.Impulse);
	}
	
	/// <summary>
	/// Horizontal speed is throwMetersPerSecond times power, which fixes the flight time. The
	/// vertical speed is chosen so the arc ends at the target height: vy = -g·t/2 + dh/t. For
	/// example, 10 m at 10 m/s gives t = 1, and with g = -9.81 and dh = 0, vy = 4.905.
	/// </summary>
	public Vector3 FindInitialVelocity(Vector3 startPosition, Vector3 finalPosition, float power = 1.0f)
	{
		Vector3 velocityVector = finalPosition - startPosition;
		velocityVector.y = 0;
		
		float endHeightOffset = finalPosition.y - startPosition.y;

		float time = velocityVector.magnitude / (Basketball.throwMetersPerSecond * power);
		
		// A purely vertical throw takes its time from the height difference and gets no horizontal
		// speed.
		if (time <= Single.Epsilon)
		{
			time = Mathf.Abs(endHeightOffset / (Basketball.throwMetersPerSecond * power));
			velocityVector.x = velocityVector.z = 0;
		}
		else
		{
			velocityVector /= time;
		}
		
		float fg = (gravity.y) * time;
		
		velocityVector.y = -fg * 0.5f + endHeightOffset / time;

		return (velocityVector);
	}

	/// <summary>
	/// The apex height is the larger of the target height plus maxHeightOffset and half the
	/// distance. vy comes from rising to that apex, and horizontal speed covers dist in the rise
	/// time plus the fall time. Example with scaled gravity -10, start y 2, target y 3 and dist 5
	/// after the offset: apex 3.6, vy about 5.66, times 0.566 and 0.346, horizontal speed about
	/// 5.48.
	/// </summary>
	Vector3 findShootInitialVelocity (Vector3 startPosition, Vector3 finalPosition, float maxHeightOffset = 0.6f, float rangeOffset = 0.11f)
	{
		Vector3 velocity = new Vector3 ();

        Vector3 flatStart = new Vector3(startPosition.x, 0.0f, startPosition.z);
        Vector3 flatEnd = new Vector3(finalPosition.x, 0.0f, finalPosition.z);
		Vector3 disp = flatEnd - flatStart;
        float dist = disp.magnitude;
        dist += rangeOffset; // Shot range offset
		
        Vector3 dir = disp.normalized;

        float range = finalPosition.y + maxHeightOffset;
        if (dist / 2 > range)
            range = dist / 2;

        velocity.y = Mathf.Sqrt(-2 * (gravity.y * Basketball.shootFudgeFactor) * (range - startPosition.y));
		float f1 = Mathf.Sqrt(-2 * (range - startPosition.y) / (gravity.y * Basketball.shootFudgeFactor));
		float f2 = Mathf.Sqrt(-2f * (range - finalPosition.y) / (gravity.y * Basketball.shootFudgeFactor));
        float total = f1 + f2;
		float vec = dist / total;
		
		velocity.x = vec * dir.x;
        velocity.z = vec * dir.z;
		
		return (velocity);
	}
	
	/// <summary>
	/// Returns indices into the team, ranked by squared distance to the ball, leaving out the
	/// holder. If the holder belongs to this team, the holder is reported as closest and the
	/// nearest other player becomes second.
	/// </summary>
	public void GetClosestPlayer (BasketballTeam team, ref int closest, ref int secondClosest)
	{
		closest = -1;
		secondClosest = -1;
		int lockedNum = -1;
		float closestDist=1000000;
		float secondClosestDist=1000000;
		Vector3 ballPos = Basketball.ball.Position;
		
		for (int i=0; i < team.GetPlayerCount(); i++)
		{
			BasketballPlayer player = team.GetPlayer(i);
			if (IsLocked() != player)	// thats the current dunker who is 'locked'
			{
				Vector3 playerPos = player.GetPosition();
				float distFromBall = (ballPos - playerPos).sqrMagnitude;
				if (distFromBall < closestDist)
				{
					secondClosestDist = closestDist;
					closestDist = distFromBall;
					secondClosest = closest;
					closest = i;
				}
				else if (distFromBall < secondClosestDist)
				{
					secondClosestDist = distFromBall;
					secondClosest = i;
				}
			}
			else
			{
				lockedNum = i;
			}
		}
		
		// everyone knows who they are including the dunker and not who the locked player is, so we need to swap in some cases as the dunker will not be listed
		if (lockedNum != -1)
		{
			secondClosest = closest;
			closest = lockedNum;
		}
	}
	
	
	/// <summary>
	/// Remembers the holder as lastLockedToPlayer and sets lockRelease to 1, so that player cannot
	/// re-catch until it counts down.
	/// </summary>
	public void Reset()
	{
		velocity = Vector3.zero;
		lastLockedToPlayer = lockedToPlayer;
		lockedToPlayer = null;
		lockRelease = 1;
		rigidbody.isKinematic = false;
		Rigidbody r = rigidbody;
		Vector3 v = Vector3.zero;
		rigidbody.angularVelocity = v;
		r.velocity = v;
		bounceCount=0;
		ResetControls();
	}
	
	void ResetControls()
	{
		resetBallCounter=0;
		reboundTimer=0;
	}
	
	public BasketballPlayer IsLocked()
	{
		return (lockedToPlayer);
	}
	
	/// <summary>
	/// Teleports the ball and drops any holder without recording lastLockedToPlayer. It also
	/// restarts spline time and switches to standard movement.
	/// </summary>
	public void SetPosition(Vector3 p)
	{
		gameObject.transform.position = p;
		velocity = Vector3.zero;
		lockedToPlayer = null;
		currentTime = 0;
		moveMode = MOVEMENT_MODE.STANDARD;
	}
	public void SetPosition(float x, float y, float z)
	{
		Vector3 p = new Vector3(x, y, z);
		SetPosition(p);
	}
	
	public void Collide(Collision collision)
	{
		// Contacts with colliders named "Game" or "ClickGround" are not counted as bounces.
		if (collision.collider.name == "Game" || collision.collider.name == "ClickGround")
			return;
		
		Singleton<BasketballGame>.Instance.BallBouncedOrCaught();
		
		bounceCount++;
	}

	/// <summary>
	/// Opens the rebound window; IsRebounding stays true until Update counts reboundTimer down to
	/// zero.
	/// </summary>
	public void Rebound()
	{
		reboundTimer = Basketball.reboundTime;
		Singleton<BasketballGame>.Instance.Audio.CallForRebound(1, 0.5f);
	}
	
}
