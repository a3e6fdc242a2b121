/*
 * Drives one player character through batting, baserunning, pitching and fielding, one frame at a
 * time. Update pins the player to the ground, ticks its timers and runs the pitching, batting,
 * fielding and running helpers and the catch check; then, only while delay is zero, it steps a
 * large state switch, and finally it advances the MOVE_TO substate that walks the body toward
 * moveToTarget. LateUpdate runs after the pose is evaluated, so it places the bat and the held
 * ball in the hands and records hand positions into the animation cache that DecideAnimation and
 * the pitch read later. State is shared through the Baseball.ball and BaseballGame singletons and
 * the team reference, which SetTeam must set before the first Update, and boolean flags are
 * mirrored into Animator parameters once per Update. Init must run before use, and
 * AnimationInitialize followed by frames until IsAnimationReady fills the hand-position table that
 * catch decisions depend on.
 */
using UnityEngine;

public class BaseballPlayer : Player 
{
	// references
	private BaseballTeam 		team;
	/// <summary>
	/// Position this player takes when its team defends; SetToDefensiveID switches the id to it and
	/// sends the player there.
	/// </summary>
	private Global.POSITION		defensiveId;
	
	// stats
	internal BaseballStats		today;
	internal BaseballStats		season;
	
	// variables
	// batting
	private Vector3		closestPoint;
	/// <summary>
	/// Fastest touch speed seen during the current swipe; reset on every frame that ReadyToBat is
	/// set, and multiplied by the swipe accuracy to size the hit power.
	/// </summary>
	private float		maxDelta;
	/// <summary>
	/// Best swipe accuracy so far: 1 minus the distance from the swipe target to the swipe segment,
	/// divided by swipeIndicatorRadius. It is clamped to 0.2–1 before use.
	/// </summary>
	private float		maxPower;
	/// <summary>
	/// Countdown until the bat swing sound plays. Zero means no sound is pending, and TriggerAnim
	/// sets it to 0.2 for each swing.
	/// </summary>
	private float		swingAudioTrigger;
	
	/// head turning
	private Vector3		headTarget;
	/// <summary>
	/// Look-at weight the head should reach, chosen per role in UpdateHeadLookAt.
	/// </summary>
	private float		headTargetWeight;
	/// <summary>
	/// Weight actually passed to the animator in LateUpdate. Each frame it closes 30% of the gap to
	/// headTargetWeight, and it drops to zero at once when this player holds the ball.
	/// </summary>
	private float		headTargetDampenedWeight;

	/// <summary>
	/// Crouch of the middle and outfielders during the wind-up and the pitch. It is copied to the
	/// animator only on frames when the state switch runs, which means delay is zero.
	/// </summary>
	private bool		prep			= false;
	/// <summary>
	/// True while a defending catcher stands at the catcher spot before the ball is in play;
	/// LEAD_FIELDER logic ignores a loose ball while it is set.
	/// </summary>
	private bool		catcherAtPlate 	= false;
	
	// base positions
	private bool		atPlate;
	/// <summary>
	/// Covering stance of the first and third basemen during the wind-up and the pitch, set by
	/// FieldingUpdate.
	/// </summary>
	private bool		baseman;
	
	// baserunners
	private bool		stealStance		= false;
	/// <summary>
	/// Slide animation flag. It stays on for slideTimer seconds or until the move ends, and
	/// SetLookAtTarget ignores new targets while it is set.
	/// </summary>
	private bool		slide			= false;
	
	// pitching
	private bool		pitch;
	/// <summary>
	/// Pitcher animation flags. pitch starts the throw and PitchingUpdate clears it once delay runs
	/// out; readyToPitch holds the set position.
	/// </summary>
	private bool		readyToPitch;
	
	// catching
	private bool		catchHigh;
	/// <summary>
	/// Catch contact flags. BallLock raises each one when the ball reaches the hand after the
	/// matching start flag was set.
	/// </summary>
	private bool		catchMid;
	private bool		catchGround;
	private bool		catchDive;
	private bool		catchFumble;
	
	/// <summary>
	/// Catch start flags, raised by DecideAnimation when a catch animation is chosen ahead of the
	/// ball's arrival. ClearPlayerCatchFlags drops both sets together.
	/// </summary>
	private bool		startGround;
	private bool		startMid;
	private bool		startHigh;
	private bool		startFumble;
	
	/// <summary>
	/// Tagging pose. TAG and PICKLE set it, and it is cleared on every frame the state switch runs,
	/// so it holds only while those states keep setting it.
	/// </summary>
	private bool		animTag;
	
	/// <summary>
	/// When this countdown expires, Update calls ClearPlayerCatchFlags, which ends the catch pose.
	/// Each catch type sets its own length.
	/// </summary>
	private float		catchResetTimer;
	
	/// <summary>
	/// Stops a second slide on the same leg. Most run-to states clear it when the leg starts.
	/// </summary>
	private bool		slid			= false;
	/// <summary>
	/// Seconds left in a slide. The slide triggers set it to 2.1, and when it expires the slide
	/// ends and its surface-matched audio loop stops.
	/// </summary>
	private float		slideTimer		= 0f;
	
	// steal shuffle
	private float		stealShuffleCounter;
	/// <summary>
	/// Lead-off in whole shuffle steps. UpdateStealShuffle raises it by one per shuffle until it
	/// equals targetLeadOff.
	/// </summary>
	private float		currentLeadOff;
	/// <summary>
	/// Requested lead-off. Human input and the AI raise it one step at a time, and a tag-up starts
	/// it at 2.
	/// </summary>
	private float		targetLeadOff;
	/// <summary>
	/// Random cap on an AI runner's lead, drawn between 0 and maxLeadOff when the runner takes the
	/// steal stance.
	/// </summary>
	private float		maxAILeadOff;
	/// <summary>
	/// Base number 1–4 this runner is forced to, or 0 when not forced. A base fielder holding the
	/// ball at that base puts the runner out without a tag.
	/// </summary>
	private int			forceOutBase;
	
	// prepSwing
	private float		prepSwingTimer;

	/// <summary>
	/// World point of the previous frame's touch. Each frame the segment from it to the current
	/// point is tested against the swipe target; lastSwipeValid says whether a previous point
	/// exists yet.
	/// </summary>
	private Vector3 	lastSwipePoint;
	private bool		lastSwipeValid;
	
	// debug
	private Vector3		debugLineStart, debugLineEnd;
	
	/// <summary>
	/// Radius around a base within which the ball must be, when a sliding runner arrives during a
	/// live throw, for the SAFE event to fire.
	/// </summary>
	public	float		safeCheckDistance;
	

	//batterSwing
	private bool		swipeAnimTriggered;
	
	// head turning
	private float		headTimerLook;
	/// <summary>
	/// Head look cycle. While headTimerLook runs the player watches the ball; then
	/// headTimerDontLook runs with the head facing forward. Both restart at random lengths.
	/// </summary>
	private float		headTimerDontLook;

	// strike
	private bool		animStrike;
	
	// prep/strike
	private float		prepAnimTimer;
	
	// anim setup
	private int			animationSetup;
	/// <summary>
	/// True from the frame a pose is frozen until LateUpdate reads the hand from it. animationSetup
	/// indexes the animation list being sampled and reaches maxSetupAnims when sampling is done.
	/// </summary>
	private bool		animCached;
	
	// animation targets
	public struct AnimTarget
	{
		/// <summary>
		/// Hand position in the player's local space, so it can be rotated and offset onto any
		/// later transform.
		/// </summary>
		public Vector3	pos;
		/// <summary>
		/// True when the catching hand was read. Only these entries feed the catch trigger search.
		/// </summary>
		public bool		catchAnim;
	}
	
	/// <summary>
	/// Ball path index of the catch trigger that DecideAnimation chose. CatchBall forces the lock
	/// when the ball reaches this index.
	/// </summary>
	private	int			catchIndex;
	/// <summary>
	/// Local hand positions for every sampled animation, indexed like the BaseballGame animation
	/// list.
	/// </summary>
	private AnimTarget[]	animTargets;
	/// <summary>
	/// Scratch world positions for the catch entries only, rebuilt on every DecideAnimation call.
	/// It must be large enough for all catch animations in the list.
	/// </summary>
	private Vector3[]		worldAnimTargets;
	
	// global
	private float		startFieldingDelay;
	
	// catching
	private bool		catchAnimRunning;
	
	/// <summary>
	/// While nonzero, MoveTo refuses to move, look-at changes are ignored and RETURN_DEFAULT waits.
	/// Collisions, slips and dive catches set it.
	/// </summary>
	private float		moveLock;
	
	// running
	private	bool		batterRunner;
	
	// pickle
	private float		pickleDelay;
	
	// catching
	private float		footstepTimer;
	

	
	/// <summary>
	/// Asks for a catch animation decision once the current move ends. MoveTo clears it, so every
	/// caller that wants it sets it after calling MoveTo.
	/// </summary>
	private bool		setAnimationWhenMoveFinished;
	
	// collision
	private bool		collisionAnimation;
	
	/// <summary>
	/// Minimum gap between two butterball fumble pops.
	/// </summary>
	private float		fumbleDelay;
	
	/// <summary>
	/// Blocks a new butterball slip until it runs out; a slip sets it to 5 seconds.
	/// </summary>
	private float		slipDelay;
	
	// tag up
	private bool		tagUp;
	
	// error
	private bool		unearnedRun = false;
	
	

	/// <summary>
	/// Ground points under the current touch and under the best swipe hit, from the batting
	/// raycasts; Update draws them as a debug line.
	/// </summary>
	private	Vector3		swipeStart;
	private Vector3		swipeEnd;

	
	// dropShadow
	public GameObject			characterDropShadow;

	#region general functions
	public BaseballPlayer()
	{
	}
	
	/// <summary>
	/// Set by StartRun, and cleared when the runner moves past first or a play reset runs.
	/// </summary>
	public bool IsBatterRunner
	{
		get { return batterRunner; }
	}
	
	public BaseballPlayer TagTarget
	{
		get { return tagTarget; }
	}
	
	/// <summary>
	/// Runners and the batter count as offensive runners; fielders and dugout players do not.
	/// </summary>
	public bool IsRunner()
	{
		if((GetID() == Global.POSITION.RUNNER) ||
		    (GetID() == Global.POSITION.BATTER))
		{
			return true;
		}
		return false;
	}
	
	public float CurrentLeadOff
	{
		get { return currentLeadOff; }
	}
	
	#endregion
	
	
	
	#region Init
	// initialising
	public void Init()
	{
		// Clears the per-play flags through ResetPlayer, then sets UNINITIALISED, a state whose
		// case in the state switch does nothing until another state is set.
		ResetPlayer();
		
		moveToTarget.Set(0f, 0f, 0f);
		facingDirection = 0f;
		
		SetState(PLAYER_STATE.UNINITIALISED);
		SetSubState(PLAYER_SUBSTATE.NONE);
		
		// minimumSafeDistance and safeCheckDistance start from shared defaults here and can be
		// changed per player afterwards.
		minimumSafeDistance = Baseball.minSafeDistanceDefault;
		
		delay = 0f;
		
		gameObject.layer = 9;
		
		watched = false;
		SetLookAtTarget("init", 0f, 0f, 0f);
		
		// show the player
		Visible(true);
		
		// set the model
		animator.SetBool("baseball", true);
		
		// Batting accumulators start at zero, so the first swipe builds power from nothing.
		maxDelta = 0f;
		swingAudioTrigger = 0f;
		
		headTargetWeight = 0f;
		headTargetDampenedWeight = 0f;
		
		dejected = 0f;
		
		stealShuffleCounter = 0f;
		currentLeadOff = 0f;
		targetLeadOff = 0f;
		maxAILeadOff = 0f;
		prepSwingTimer = 0f;
		
		lastSwipeValid = false;
		
		safeCheckDistance = Baseball.safeOnBaseDistance;
		
		headTimerDontLook = headTimerLook = 0f;
		
		prepAnimTimer = 0;
		
		// No pose waits to be sampled until AnimationInitialize starts the sampling loop.
		animCached = false;
		
		catchResetTimer = 0f;

		animTag = false;
		catchAnimRunning = false;
		
		moveLock = 0f;
		
		// cache the animation targets
		animTargets = new AnimTarget[Baseball.maxSetupAnims];
		// The catch table is sized by maxCatchAnims, while the full table uses maxSetupAnims;
		// DecideAnimation copies only the catch entries across.
		worldAnimTargets = new Vector3[Baseball.maxCatchAnims];
		
		prep = false;
		catcherAtPlate = false;
		
		stealStance = false;
		
		slide = false;
		slid = false;

		// create character shadow
		GameObject	obj;
		
		// Each player gets its own copy of the shared drop shadow object from the scene, which
		// must exist under this exact name. The copy starts hidden, and Update moves it under the
		// player every frame.
		obj = GameObject.Find("Player Drop Shadow");
		characterDropShadow = (GameObject)Instantiate( obj, this.transform.position, obj.gameObject.transform.rotation);
		characterDropShadow.renderer.enabled = false;
		
		// The first footstep plays one footstepDelay after movement starts.
		footstepTimer = Baseball.footstepDelay;
	}
	#endregion
	
	
	
	#region ResetPlayer,LateUpdate,SetBatPosition,Update
	/// <summary>
	/// Returns the player to READY with no move in progress. It clears the batting, pitching,
	/// stance, steal, force-out, tag-up and fumble state of the last play; position, id, catch
	/// contact flags and the slide timer stay as they are.
	/// </summary>
	public void ResetPlayer()
	{
		SetState(PLAYER_STATE.READY);
		SetSubState(PLAYER_SUBSTATE.NONE);
		
		dejected = 0f;
		
		catcherAtPlate = false;
		stealStance = false;
		slide = false;
		
		atPlate = false;
		pitch = false;
		readyToPitch = false;
		baseman = false;
		prep = false;
		
		animStrike = false;
		
		catchAnimRunning = false;
		
		forceOutBase = 0;
		
		batterRunner = false;
		currentLeadOff = 0f;
		
		setAnimationWhenMoveFinished = false;
		
		fumbleDelay = 0f;
		
		tagUp = false;
	}
	
	/// <summary>
	/// Runs after the animation has posed the skeleton, so hand positions read here match the frame
	/// being drawn.
	/// </summary>
	void	LateUpdate()
	{
		// The head target and weight come from UpdateHeadLookAt, which runs only on frames where
		// delay is zero; on other frames the last values stay in force.
		animator.SetLookAtPosition(headTarget);
		animator.SetLookAtWeight(headTargetDampenedWeight);

	    // A batter set at the plate, with a batter-runner registered, holds the bat in the hands
	    // on every frame.
	    if(	((GetState() == PLAYER_STATE.BATTER_PREP_SWING) || 
			(GetState() == PLAYER_STATE.BATTER_IDLE_READY) 	||
			(GetState() == PLAYER_STATE.ARCADE_BATTER_PREP_SWING) ||
			(GetState() == PLAYER_STATE.ARCADE_BATTER_IDLE_READY)) && 
			(Singleton<BaseballGame>.Instance.GetBatterRunner() != null))
		{
			Singleton<BaseballGame>.Instance.SetCurrentBatVisible(true);
				
			SetBatPosition();
		}
		else if(id == Global.POSITION.BATTER || GetState() == PLAYER_STATE.RUN_TO_FIRST)
		{
			// Otherwise the batter, or a player running to first, shows the bat only in slow
			// motion, and only then is it attached to the hands.
			Singleton<BaseballGame>.Instance.SetCurrentBatVisible(Baseball.ball.SlowMoMode);

			if(Baseball.ball.SlowMoMode && Singleton<BaseballGame>.Instance.GetBatterRunner() != null)
			{			
				SetBatPosition();
			}
		}
		
		// move the ball to the throw hand
		if(Baseball.ball.IsLocked() == this)
		{					
			// The held ball is snapped to this player's throwing hand after the pose is evaluated,
			// so it follows the throw animation.
			Vector3		p = GetHandThrow();

			Baseball.ball.LockPosition(p);
		}
		
		// check to see if we need to store an animation position
		if(animCached)
		{
			// Records the hand from the pose that AnimationSetupUpdate froze this frame: the
			// catching hand for catch animations, the throwing hand for the rest.
			Vector3 pos;
			
			// hand
			if(Singleton<BaseballGame>.Instance.animList[animationSetup].catchAnim)
			{
				pos = GetHandCatch();				
			}
			else
			{
				pos = GetHandThrow();
			}
			
			// local space
			pos = pos - transform.position;

			// Stored relative to the player by subtracting the position and undoing the rotation.
			// For a player at (10,0,0) turned 90 degrees about y with the hand at (10,1,1), the
			// offset (0,1,1) becomes (-1,1,0); rotating that back and adding the position gives
			// (10,1,1) again.
			Quaternion inverseRotation = Quaternion.Inverse( transform.rotation);
			pos =  inverseRotation * pos;

			animTargets[animationSetup].pos = pos;
			animTargets[animationSetup].catchAnim = Singleton<BaseballGame>.Instance.animList[animationSetup].catchAnim;
			
			// Moves on one animation per frame; AnimationSetupUpdate poses the next one on the
			// following Update.
			++animationSetup;
			
			// After the last entry, the animator goes back to renderer-based culling and normal
			// speed.
			if(animationSetup == Baseball.maxSetupAnims)
			{
				animator.cullingMode = AnimatorCullingMode.BasedOnRenderers;
				animator.speed = 1f;
			}
			animCached = false;
		}
	}	

	// put the current bat into the players hands
	void	SetBatPosition()
	{
		// For the first 0.55 seconds after a new batter steps up, the bat sits in one hand on the
		// batting side. After that, or once AnimFix sets the timer to 0.55, it is held between
		// both hands with the batting-side hand first.
		if((prepAnimTimer < 0.55f) && Singleton<BaseballGame>.Instance.NewBatterToPlate)
		{
			if(IsLeftHandedBat())
			{
				Singleton<BaseballGame>.Instance.SetBatTransform(GetLeftHand( ));
			}
			else
			{
				Singleton<BaseballGame>.Instance.SetBatTransform(GetRightHand( ));
			}
		}
		else if(IsLeftHandedBat())
		{
			Singleton<BaseballGame>.Instance.SetBatTransform(GetLeftHand( ), GetRightHand( ));
		}
		else
		{
			Singleton<BaseballGame>.Instance.SetBatTransform(GetRightHand( ), GetLeftHand( ));
		}
	}
	
	void	AnimationSetupUpdate()
	{
		// Only in ANIMATION_INITIALIZE, with no sample pending and entries still left, this
		// freezes the animator on one clip at a fixed time. AlwaysAnimate makes the pose evaluate
		// even when the player is off screen, and LateUpdate then reads the hand.
		if((GetState() == PLAYER_STATE.ANIMATION_INITIALIZE) && !animCached && (animationSetup < Baseball.maxSetupAnims))
		{
			string 	name = Singleton<BaseballGame>.Instance.animList[animationSetup].name;
			float	time = Singleton<BaseballGame>.Instance.animList[animationSetup].time;

			animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			// Speed 0 holds the pose. Update sets the speed from the time multiplier earlier in
			// each frame, so this value wins only on frames that sample.
			animator.speed = 0f;
			animator.Play(name, -1, time);
			
			animCached = true;
		}
	}
	
	/// <summary>
	/// Order each frame: pin to the ground, tick timers, run the helpers, test for a catch, handle
	/// powerups and the pitcher's hand, copy flags to the animator, run the state switch only when
	/// delay is zero, advance the MOVE_TO substate, update the catcher stance, then call the base
	/// class Update.
	/// </summary>
	override protected void Update()
	{
		// Shows the last swing's ground direction as a debug line only.
		Debug.DrawLine(swipeStart, swipeEnd, Color.black);

		// -ve z axis
		Vector3 pos = gameObject.transform.position;
		// Height is always forced to groundHeight, so root motion and moves never lift the player.
		pos.y = Baseball.groundHeight;
		gameObject.transform.position = pos;
		
		// adjust for time multiplier
		animator.speed = GameTime.TimeMultiplier;
		
		// fumbleDelay spaces butterball pops and slipDelay spaces butterball slips; both tick even
		// while delay blocks the state switch.
		Global.CountDown(ref fumbleDelay);
		Global.CountDown(ref slipDelay);
		
		// The helpers run before the state switch, so their flags and ball locks are up to date
		// when states are evaluated.
		PitchingUpdate();
		BattingUpdate();
		
		FieldingUpdate();
		RunningUpdate();
		
		// checks to see if the fielder picks up the ball
		CatchBall();
		
		// Sonic boom knocks down any defender near a fast ball in play. DistanceToBallXZ returns a
		// squared distance, so it is compared with the squared radius. The fall sets moveLock to 2
		// seconds and delay to 3, freezing the state switch, and collisionAnimation blocks a
		// repeat until delay runs out.
		POWERUPS	p = Baseball.ball.GetPowerUp();
		if(team.GetStrategy() == STRATEGY.DEFENSIVE)
		{
			if((p == POWERUPS.SONICBOOM) && 
			(Baseball.ball.BallInPlay) && 
			(Baseball.ball.xzVelocity > Baseball.smallVelocity) &&
			(DistanceToBallXZ() < (Baseball.minDistanceForSonicBoom * Baseball.minDistanceForSonicBoom) ) &&
			!collisionAnimation)
			{
				GlobalSingleton<Quadarel.AudioManager>.Instance.FallGrass3D(gameObject.transform.position);
				
				animator.SetTrigger("collision");
				collisionAnimation = true;

				moveLock = 2f;
				delay = 3f;
			}
		}
		
		// make the fielder come back to the default position if they can't do anything
		if(!Singleton<BaseballGame>.Instance.PickOff)
		{
			// With no pickoff in progress, a pitcher who holds the ball while his team reports no
			// runner for any base ends human fielding and returns to his default spot.
			if(id == Global.POSITION.PITCHER)
			{
				if(Baseball.ball.IsLocked() == this)
				{
					if((team.IsRunnerFirst() == null) &&
						(team.IsRunnerSecond() == null) &&
						(team.IsRunnerThird() == null) &&
						(team.IsRunnerFourth() == null))
					{
						Singleton<BaseballGame>.Instance.HumanFielding = false;
						Singleton<BaseballGame>.Instance.HumanFieldingTimer = 0f;
						SetState(PLAYER_STATE.RETURN_DEFAULT);
					}
				}
			}
		}
		// A pitcher holding the ball gives the ball the throwing-hand position from the cached
		// table, entry 6 for a left-handed thrower and entry 5 otherwise. The entry is turned and
		// moved into world space the same way LateUpdate stored it.
		if(id == Global.POSITION.PITCHER)
		{
			if(Baseball.ball.IsLocked() == this)
			{
				Vector3		handPos;
				
				if(IsLeftHandedThrow())
				{
					handPos = animTargets[6].pos;
				}
				else
				{
					handPos = animTargets[5].pos;
				}
				
				handPos = transform.rotation * handPos;
				
				handPos = handPos + transform.position;

				Baseball.ball.SetPitchHandPosition(handPos);
			}
		}
		
		// cache animations
		AnimationSetupUpdate();
		
		// catching
		if(Global.CountDown(ref catchResetTimer))
		{
			// A catch pose ends when its reset timer expires.
			ClearPlayerCatchFlags();
		}
		
		// moveLock counts down here even while delay blocks the state switch.
		Global.CountDown(ref moveLock);

		// timers
		Global.CountUp(ref prepAnimTimer);
		// prepAnimTimer counts up from the batter's prep. dejected counts down from the 3 seconds
		// an out can set, and while it runs the player moves at DejectedRunSpeed.
		Global.CountDown(ref dejected);

		// When the slide timer runs out, the slide ends and the loop sound for the field surface
		// stops.
		if(Global.CountDown(ref slideTimer))
		{
			slide = false;
			
			if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
			{
				GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStopLoop();
			}
			else
			{
				GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStopLoop_Cement();
			}
		}
		
		// update animator
		if(animator != null)
		{
			// Flags are copied to animator parameters here. Changes made by the state switch below
			// reach the animator on the next frame's copy, except prep and baseman, which are
			// copied inside the delay check.
			animator.SetBool("batLeft", IsLeftHandedBat());
			animator.SetBool("throwLeft", IsLeftHandedThrow());
		
			animator.SetFloat("dejected", dejected);
			
			animator.SetBool("catcherAtPlate", catcherAtPlate);
			
			animator.SetFloat("Velocity", runSpeed);
			animator.SetBool("stealStance", stealStance);
			animator.SetBool("slide", slide);
			animator.SetBool("AtPlate", atPlate);
			animator.SetBool("pitch", pitch);
			animator.SetBool("readyToPitch", readyToPitch);
			
			// Arcade mode always plays the strike animation.
			animator.SetBool("animStrike", animStrike || Global.arcade);
		
			animator.SetBool("catchHigh", catchHigh);
			animator.SetBool("catchMid", catchMid);
			animator.SetBool("catchGround", catchGround);
			
			animator.SetBool("startGround", startGround);
			animator.SetBool("startFumble", startFumble);
			
			animator.SetBool("animTag", animTag);
			
			animator.SetBool("startMid", startMid);
			animator.SetBool("startHigh", startHigh);
			animator.SetBool("catchDive", catchDive);
			animator.SetBool("catchFumble", catchFumble);
		}
		
		// stop inbounding once the ball is held or has bounced
		if((Baseball.ball.IsLocked() != null) || Baseball.ball.HasBounced())
		{
			// Once anyone holds the ball or it has bounced, the ball is no longer treated as
			// heading to this player.
			InboundBall = false;
		}

		// update drop shadow
		Vector3		dp;
		
		// The shadow follows the player on the ground plane.
		dp = transform.position;
		dp.y = Baseball.groundHeight;
		characterDropShadow.transform.position = dp;

		// A player standing still at the dugout is hidden along with the shadow; otherwise every
		// player except the catcher is shown. This branch does not switch the shadow back on.
		if( (subState == PLAYER_SUBSTATE.NONE) && 
			(Global.CloseEnoughXZ(transform.position, Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.DUGOUT), Baseball.initialMovingTolerance)) )
		{
			Visible(false);
			characterDropShadow.renderer.enabled = false;
		}
		else if(id != Global.POSITION.CATCHER)
		{
			Visible(true);
		}
		
		// play the swing audio
		if( swingAudioTrigger != 0f)
		{
			// The swing sound plays when the countdown set by a swing reaches zero.
			if( Global.CountDown(ref swingAudioTrigger ))
			{
				GlobalSingleton<Quadarel.AudioManager>.Instance.BatSwingStandard( );
			}
		}
		
		// are we looking?
		SetLookatFromState();

		// check
		CheckRunners();
		
		// delays
		if(delay != 0)
		{
			// While delay runs, the whole state switch is skipped. Throws, catches, prep and
			// collisions use this to let an animation play before the next decision.
			Global.CountDown(ref delay);
		}
		else
		{
			// When delay has finished, a new collision is allowed, prep and baseman go to the
			// animator, and the tag pose is cleared until a tagging state sets it again.
			collisionAnimation = false;
			
			animator.SetBool("prep", prep);
			animator.SetBool("baseman", baseman);
			animTag = false;
			
			UpdateHeadLookAt();

			// One step of the player state machine. Many states act once and move on; the WAIT
			// states poll the MOVE_TO substate until it returns to NONE.
			switch(GetState())
			{
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.UNINITIALISED:
				break;

	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.ARCADE_BATTER:
			// The arcade batter waits facing the plate while not moving.
			case PLAYER_STATE.ARCADE_BATTER_IDLE_READY:
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetLookAtTarget("arcade", Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE));
				}
				
				break;
			
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.BATTER_IDLE_READY:
				break;
			
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.BATTER_PREP_SWING:
				// A human batter gets the main camera, the strike zone and the HUD, refreshed
				// every frame; an AI batter goes straight to idle.
				if(team.IsHuman)
				{
					Singleton<BaseballGame>.Instance.SwitchToMainCamera();
					Singleton<BaseballGame>.Instance.StrikeZoneEnable(true);
					Singleton<BaseballGame>.Instance.SetDisplayHud(true);
				}
				else
				{
					SetState(PLAYER_STATE.BATTER_IDLE_READY);
				}
				break;
				
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.ARCADE_BATTER_PREP_SWING:
				// Three seconds after BattingUpdate starts the arcade prep, the batting UI appears
				// and the batter goes idle.
				if(Global.CountDown(ref prepSwingTimer))
				{
					Singleton<BaseballGame>.Instance.SwitchToMainCamera();
					Singleton<BaseballGame>.Instance.StrikeZoneEnable(true);
					Singleton<BaseballGame>.Instance.SetDisplayOptions(true);
					Singleton<BaseballGame>.Instance.SetDisplayHud(true);
					
					SetState(PLAYER_STATE.ARCADE_BATTER_IDLE_READY);
				}
				break;
				
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.STEAL_SECOND:
				// Leading off from first ends batter-runner status.
				batterRunner = false;
				
				// During a tag-up the runner only returns, and only when flagged. Otherwise the AI
				// grows its lead during the other team's wind-up, and once the ball is in play the
				// runner advances if the team reports a runner for the base behind,
				// SafeToRunToSecond returns true, or home run mode is on.
				if(Singleton<BaseballGame>.Instance.TagUp())
				{
					if(tagUp)
					{
						RunBack();
					}
				}
				else
				{
					if((team.GetState() == TEAM_STATE.BATTER_READY) &&
					   (Singleton<BaseballGame>.Instance.OtherTeam(team).GetState() == TEAM_STATE.PITCHER_WIND_UP))
					{
						IncreaseAILeadOff();
					}
					
					if( team.GetState() == TEAM_STATE.BALL_IN_PLAY)
					{
						if((team.IsRunnerFirst() != null) || 
							(SafeToRunToSecond()) ||
							(Singleton<BaseballGame>.Instance.HomeRunMode))
						{
							SetTargetBase(2);
						}
					}
				}
				break;
						
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.STEAL_THIRD:
				// Same as STEAL_SECOND, one base further on.
				if(Singleton<BaseballGame>.Instance.TagUp())
				{
					if(tagUp)
					{
						RunBack();
					}
				}
				else
				{
					if((team.GetState() == TEAM_STATE.BATTER_READY) &&
					   (Singleton<BaseballGame>.Instance.OtherTeam(team).GetState() == TEAM_STATE.PITCHER_WIND_UP))
					{
						IncreaseAILeadOff();
					}
				
					if( team.GetState() == TEAM_STATE.BALL_IN_PLAY)
					{
						if((team.IsRunnerSecond() != null) || 
						   (SafeToRunToThird()) ||
						   (Singleton<BaseballGame>.Instance.HomeRunMode))
						{
							SetTargetBase(3);
						}
					}
				}
				break;
					
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.STEAL_FOURTH:
				// Same as STEAL_SECOND, leading toward home.
				if(Singleton<BaseballGame>.Instance.TagUp())
				{	
					if(tagUp)
					{
						RunBack();
					}
				}
				else
				{
					if((team.GetState() == TEAM_STATE.BATTER_READY) &&
					   (Singleton<BaseballGame>.Instance.OtherTeam(team).GetState() == TEAM_STATE.PITCHER_WIND_UP))
					{
						IncreaseAILeadOff();
					}
				
					if( team.GetState() == TEAM_STATE.BALL_IN_PLAY)
					{
						if((team.IsRunnerThird() != null) || 
						   (SafeToRunToFourth()) ||
						   (Singleton<BaseballGame>.Instance.HomeRunMode))
						{
							SetTargetBase(4);
						}
					}
				}
				break;

	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.AT_FIRST:
				// On first, a flagged tag-up starts a lead of 2 steps in the steal state.
				// Otherwise, with the ball in play, the runner advances if the team reports a
				// runner for first, if the team is AI and SafeToRunToSecond returns true, or in
				// home run mode.
				batterRunner = false;
				
				if(Singleton<BaseballGame>.Instance.TagUp())
				{
					if(tagUp)
					{
						targetLeadOff = 2f;
						SetState(PLAYER_STATE.STEAL_SECOND);
						tagUp = false;
					}
				}
				else
				{
					if( team.GetState() == TEAM_STATE.BALL_IN_PLAY)
					{
						// runner ahead or safe to run
						if((team.IsRunnerFirst() != null) || 
						   ((SafeToRunToSecond() && team.IsAI) || Singleton<BaseballGame>.Instance.HomeRunMode)
						)
						{
							SetTargetBase(2);
							// This break leaves the whole state switch, skipping the look-at at
							// the end of the case.
							break;
						}
					}
					// AI stealing
					if( (team.GetState() == TEAM_STATE.BATTER_READY) || 
					    (team.GetState() == TEAM_STATE.WAIT_BATTER_UP))
					{
						// When the pitcher winds up, a human runner takes the steal stance only
						// after IncreaseLeadOff has asked for a lead. An AI runner always takes it
						// and draws a random lead cap.
						if(Singleton<BaseballGame>.Instance.OtherTeam(team).GetState() == TEAM_STATE.PITCHER_WIND_UP)
						{
							if(team.IsHuman)
							{
								if(targetLeadOff != 0)
								{
									SetState(PLAYER_STATE.STEAL_SECOND);
							    }
							}
							else
							{
								SetState(PLAYER_STATE.STEAL_SECOND);
								
								maxAILeadOff = Random.Range(0f, Baseball.maxLeadOff);
							}
							break;
						}
					}
				
					// Otherwise the runner waits on the base facing the plate.
					SetLookAtTarget("At first", Global.POSITION.PLATE);
				}
				break;
			
	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.AT_SECOND:
				// AT_SECOND works like AT_FIRST, leading toward third and facing the first base
				// runner spot.
				if(Singleton<BaseballGame>.Instance.TagUp())
				{
					if(tagUp)
					{
						targetLeadOff = 2f;
						SetState(PLAYER_STATE.STEAL_THIRD);
						tagUp = false;
					}
				}
				else
				{
					if( team.GetState() == TEAM_STATE.BALL_IN_PLAY)
					{
						// runner ahead or safe to run
						if((team.IsRunnerSecond() != null) || 
							((SafeToRunToThird() && team.IsAI) || Singleton<BaseballGame>.Instance.HomeRunMode))
						{
							SetTargetBase(3);
							break;
						}
					}
					// AI stealing
					if( (team.GetState() == TEAM_STATE.BATTER_READY) || 
					    (team.GetState() == TEAM_STATE.WAIT_BATTER_UP))
					{
						if(Singleton<BaseballGame>.Instance.OtherTeam(team).GetState() == TEAM_STATE.PITCHER_WIND_UP)
						{
							if(team.IsHuman)
							{
								if(targetLeadOff != 0)
								{
									SetState(PLAYER_STATE.STEAL_THIRD);
							    }
							}
							else
							{
								SetState(PLAYER_STATE.STEAL_THIRD);
								
								maxAILeadOff = Random.Range(0f, Baseball.maxLeadOff);
							}
							break;
						}
					}
				
				
					SetLookAtTarget("at second", Global.POSITION.BASE_1_RUNNER);
				}
				
				break;
			

	// STATE -----------------------------------------------------------------------------
			case PLAYER_STATE.AT_THIRD:
			
				// AT_THIRD works like AT_FIRST, leading toward home and facing the second base
				// runner spot.
				if(Singleton<BaseballGame>.Instance.TagUp())
				{
					if(tagUp)
					{
						targetLeadOff = 2f;
						SetState(PLAYER_STATE.STEAL_FOURTH);
						tagUp = false;
					}
				}
				else
				{
					if( team.GetState() == TEAM_STATE.BALL_IN_PLAY)
					{
						// runner ahead or safe to run
						if((team.IsRunnerThird() != null) || 
							((SafeToRunToFourth() && team.IsAI) || Singleton<BaseballGame>.Instance.HomeRunMode))
						{
							SetTargetBase(4);
							break;
						}
					}
					
					// AI stealing
					if( (team.GetState() == TEAM_STATE.BATTER_READY) || 
					    (team.GetState() == TEAM_STATE.WAIT_BATTER_UP))
					{
						if(Singleton<BaseballGame>.Instance.OtherTeam(team).GetState() == TEAM_STATE.PITCHER_WIND_UP)
						{
							if(team.IsHuman)
							{
								if(targetLeadOff != 0)
								{
									SetState(PLAYER_STATE.STEAL_FOURTH);
							    }
							}
							else
							{
								SetState(PLAYER_STATE.STEAL_FOURTH);
								
								maxAILeadOff = Random.Range(0f, Baseball.maxLeadOff);
							}
							break;
						}
					}
				
					SetLookAtTarget("at third", Global.POSITION.BASE_2_RUNNER);
				}
				
				break;
		
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.THROW_TO_FIRST:
				// A throw state drops to READY if the ball has left this player, and a fielder
				// told to throw to his own base just returns to default. Otherwise the throw
				// animation starts, SetThrowFirst marks a throw to first that the SafeToRun checks
				// and the slide tests read, and delay holds the release.
				if(Baseball.ball.IsLocked() != this)
				{
					SetState(PLAYER_STATE.READY);
				}
				else if(id == Global.POSITION.BASE_1)
				{
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else
				{
					TriggerThrowAnim();
					Singleton<BaseballGame>.Instance.SetThrowFirst(3f);
					
					delay = Baseball.throwDelay;
					SetState(PLAYER_STATE.DELAY_THROW_TO_FIRST);
					
					// lookAtTarget is set directly, bypassing the moveLock, slide and same-target
					// checks in SetLookAtTarget.
					lookAtTarget = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1);
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.DELAY_THROW_TO_FIRST:
				// Reached once the throw delay ends. The ball leaves the hand, then
				// throwFinishDelay holds the follow-through before the return to default.
				ThrowToFirst();
				
				delay = Baseball.throwFinishDelay;
				SetState(PLAYER_STATE.RETURN_DEFAULT);
				
				break;
		
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.THROW_TO_SECOND:
				// Same pattern as THROW_TO_FIRST, for second.
				if(Baseball.ball.IsLocked() != this)
				{
					SetState(PLAYER_STATE.READY);
				}
				else if(id == Global.POSITION.BASE_2)
				{
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else
				{
					TriggerThrowAnim();
					Singleton<BaseballGame>.Instance.SetThrowSecond(3f);
					
					delay = Baseball.throwDelay;
					SetState(PLAYER_STATE.DELAY_THROW_TO_SECOND);
					
					lookAtTarget = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE);
					
					// The second baseman also moves onto the bag to receive the throw and watches
					// the ball.
					BaseballPlayer			fielder;
				
					fielder = team.GetPlayer(Global.POSITION.BASE_2);
					if(fielder)
						{
						fielder.MoveTo(Global.POSITION.BASE_2_PLATE);
						fielder.SetLookAtTarget("throw to second", Global.POSITION.BALL);
						}
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.DELAY_THROW_TO_SECOND:
				ThrowToSecond();

				delay = Baseball.throwFinishDelay;
				SetState(PLAYER_STATE.RETURN_DEFAULT);
				
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.THROW_TO_THIRD:
				if(Baseball.ball.IsLocked() != this)
				{
					SetState(PLAYER_STATE.READY);
				}
				else if(id == Global.POSITION.BASE_3)
				{
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else
				{
					TriggerThrowAnim();
					Singleton<BaseballGame>.Instance.SetThrowThird(3f);
					
					delay = Baseball.throwDelay;
					SetState(PLAYER_STATE.DELAY_THROW_TO_THIRD);
					
					lookAtTarget = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3);
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.DELAY_THROW_TO_THIRD:
				ThrowToThird();
				
				delay = Baseball.throwFinishDelay;
				SetState(PLAYER_STATE.RETURN_DEFAULT);
				
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.THROW_TO_FOURTH:
				// Same pattern for home; here the catcher is the fielder who does not throw to
				// himself.
				if(Baseball.ball.IsLocked() != this)
				{
					SetState(PLAYER_STATE.READY);
				}
				else if(id == Global.POSITION.CATCHER)
				{
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else
				{
					TriggerThrowAnim();
					Singleton<BaseballGame>.Instance.SetThrowFourth(3f);
					
					delay = Baseball.throwDelay;
					SetState(PLAYER_STATE.DELAY_THROW_TO_FOURTH);
					
					lookAtTarget = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.CATCHER);
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.DELAY_THROW_TO_FOURTH:
				ThrowToFourth();
				
				delay = Baseball.throwFinishDelay;
				SetState(PLAYER_STATE.RETURN_DEFAULT);
				
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.THROW_TO_PITCHER:
				// Same pattern for returning the ball to the pitcher.
				if(Baseball.ball.IsLocked() != this)
				{
					SetState(PLAYER_STATE.READY);
				}
				else if(id == Global.POSITION.PITCHER)
				{
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else
				{
					TriggerThrowAnim();
					Singleton<BaseballGame>.Instance.SetThrowPitcher(3f);
					
					delay = Baseball.throwDelay;
					SetState(PLAYER_STATE.DELAY_THROW_TO_PITCHER);
					
					lookAtTarget = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER);

					Global.Log(Global.DEBUG_GAMEPLAY, "  Thrown back to the pitcher");
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.DELAY_THROW_TO_PITCHER:
				ThrowToPitcher();
				
				delay = Baseball.throwFinishDelay;
				SetState(PLAYER_STATE.RETURN_DEFAULT);
				
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.LEAD_FIELDER:
			case PLAYER_STATE.BACKUP_FIELDER:
				// Fielders wait out the start delay set by SetStartFieldingDelay, unless a throw
				// is already coming to them.
				Global.CountDown(ref startFieldingDelay);
				
				if((startFieldingDelay != 0f) && !inboundBall)
				{
					break;
				}

				// if its homerun mode disable
				if(Singleton<BaseballGame>.Instance.HomeRunMode ||
					Singleton<BaseballGame>.Instance.AutomaticDoubleMode)
				{
					// Home run and automatic double modes do no fielding, and a fielder stops
					// chasing once another player holds the ball.
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else if(Baseball.ball.IsLocked() && (Baseball.ball.IsLocked() != this))
				{
					SetState(PLAYER_STATE.RETURN_DEFAULT);
				}
				else
				{
					Vector3		ballPos = Baseball.ball.Position;
		
					// if below ground, ignore.
					if(ballPos.y < 0)
					{
						// A ball below ground level is ignored for this frame.
						break;
					}
					
					// Retries the catch animation choice each frame until DecideAnimation reports
					// a catch has started or the ball is held.
					if(setAnimationWhenMoveFinished)
					{
						if(DecideAnimation(false))
						{
							setAnimationWhenMoveFinished = false;
						}
					}
					
					// ball loose
					if(Baseball.ball.IsLocked() == null)
					{
						// A catcher still set at the plate does not chase a loose ball.
						if(catcherAtPlate)
						{
							break;
						}
						
						// butterball slips
						if((Baseball.ball.GetPowerUp() == POWERUPS.BUTTER) && 
						   (DistanceToBallXZ() > Baseball.closeToButterBall) && 
						   Baseball.ball.IsSlippery(gameObject.transform.position) &&
						   (slipDelay == 0f))
						{
							// Butterball slip: a fielder not close to the ball, on a slippery spot
							// and past slipDelay falls. moveLock and delay freeze him for 3
							// seconds, and he cannot slip again for 5.
							GlobalSingleton<Quadarel.AudioManager>.Instance.Powerup_ButterballSlip(gameObject.transform.position);
							
							animator.SetTrigger("collision");
							collisionAnimation = true;

							moveLock = 3f;
							delay = 3f;
							
							slipDelay = 5f;
						}
						// human fielding - ball near human player
						else if(Singleton<BaseballGame>.Instance.HumanFielding && (Singleton<BaseballGame>.Instance.HumanFieldingTimer != 0f))
						{
							// see if the human has chosen somewhere to run to intersect with the ball
							if(!Singleton<BaseballGame>.Instance.HumanClosestValid && 
								Singleton<BaseballGame>.Instance.HumanFieldingLock &&
								!InboundBall)
							{
								// we have a lock on the ball, so run towards the ball
								if(MoveTo(Baseball.ball.PredictLandingPosition()))
								{
									// look at stuff
									lookAtTarget = Baseball.ball.PredictLandingPosition();
								}
								
								// With a human lock on the ball and no chosen point, the fielder
								// runs to the predicted landing spot. The flag is set after MoveTo
								// because MoveTo clears it.
								setAnimationWhenMoveFinished = true;
							}
							
							// With a chosen point and no lock, the fielder runs to the point the
							// human picked.
							if(!Singleton<BaseballGame>.Instance.HumanFieldingLock && 
							   !InboundBall && 
							   Singleton<BaseballGame>.Instance.HumanClosestValid)
							{
								// look at the chosen position
								lookAtTarget = Singleton<BaseballGame>.Instance.HumanClosestPoint;
								
								// move to the chosen position
								if(MoveTo(Singleton<BaseballGame>.Instance.HumanClosestPoint))
								{
									// look at stuff
									lookAtTarget = moveToTarget;
								}
								
								setAnimationWhenMoveFinished = true;
							}
							
							// When a throw is coming to this fielder, he stands and watches the
							// ball until the catch is decided.
							if(InboundBall)
							{
								setAnimationWhenMoveFinished = true;
								
								lookAtTarget = Baseball.ball.Position;
							}
						}
						else if(Baseball.ball.LastLocked() != this )
						{
							// predict point the ball will land
							if(Baseball.ball.Flyball)
							{
								// AI chase, skipped by the player who last held the ball. A fly
								// ball is met at its predicted landing spot; any other ball at the
								// closest point on its path.
								closestPoint = Baseball.ball.PredictLandingPosition();
							}
							else
							{
								closestPoint = Baseball.ball.GetClosestPoint(this);
							}

							// if low velocity, run towards the ball
							if(Baseball.ball.xzVelocity < Baseball.smallVelocity)
							{
								// A nearly stopped ball is chased to where it lies.
								closestPoint = Baseball.ball.Position;
							}

							// run there if its not a pickoff
							if(!InboundBall)
							{
								// Every fielder runs except a backup during a pickoff. Under
								// active human fielding the human's move target is kept, and only
								// the catch request and gaze change.
								if(!Singleton<BaseballGame>.Instance.PickOff || 
									(GetState() != PLAYER_STATE.BACKUP_FIELDER))
								{
									// if we are in human player mode, dont effect starting moveTo
									if(!Singleton<BaseballGame>.Instance.HumanFielding ||
										(Singleton<BaseballGame>.Instance.HumanFieldingTimer == 0f))
									{
										MoveTo(closestPoint);
									}
										
									setAnimationWhenMoveFinished = true;
									
									lookAtTarget = Baseball.ball.Position;
								}
							}
							// if we have been assigned the pickoff base, look at the ball until it gets there
							else if(subState == PLAYER_SUBSTATE.NONE)
							{
								// During a pickoff the covering fielder stays put and watches the
								// ball.
								SetLookAtTarget("lead fielder", Global.POSITION.BALL);
								
								setAnimationWhenMoveFinished = true;
							}
						}
					}
					// ball is locked to player
					else if((subState == PLAYER_SUBSTATE.NONE) || ((Baseball.ball.IsLocked() != null) && (Baseball.ball.IsLocked() == this)))
					{
						// check to see if the human is deciding where to throw the ball
						if(Singleton<BaseballGame>.Instance.HumanFielding && (Singleton<BaseballGame>.Instance.HumanFieldingTimer != 0f))
						{
							// Under human control the holder waits for a clicked base, and the
							// click is consumed once used.
							if(Singleton<BaseballGame>.Instance.ClickedBase != Global.POSITION.NONE)
							{
								ThrowTo(Singleton<BaseballGame>.Instance.ClickedBase);
								Singleton<BaseballGame>.Instance.ClickedBase = Global.POSITION.NONE;
							}
						}
						// determine the best base to throw the ball to
						else
						{
							// Otherwise the AI picks the best base or returns the ball to the
							// pitcher.
							MakeBestThrowOrPitcher();
						}
					}
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_TO_FIRST:
				// Run states act once: aim at the runner spot for the base, start the move and
				// switch to the WAIT state that polls for arrival. All of them except the walk and
				// the run home also allow a new slide.
				atPlate = false;
				SetLookAtTarget("run to first", Global.POSITION.BASE_1_RUNNER);
				MoveTo(Global.POSITION.BASE_1_RUNNER);
				slid = false;
				
				SetState(PLAYER_STATE.WAIT_RUN_TO_FIRST);
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_BACK_TO_FIRST:
				atPlate = false;
				SetLookAtTarget("run back to first", Global.POSITION.BASE_1_RUNNER);
				MoveTo(Global.POSITION.BASE_1_RUNNER);
				slid = false;
				
				SetState(PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST);
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WALK_TO_FIRST:
				// The walk neither resets slid nor counts a hit in its wait state.
				atPlate = false;
				SetLookAtTarget("walk to first", Global.POSITION.BASE_1_RUNNER);
				MoveTo(Global.POSITION.BASE_1_RUNNER);
				
				SetState(PLAYER_STATE.WAIT_WALK_TO_FIRST);
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_TO_SECOND:
				batterRunner = false;
				
				SetLookAtTarget("run to second", Global.POSITION.BASE_2_RUNNER);
				MoveTo(Global.POSITION.BASE_2_RUNNER);
				slid = false;
				
				Global.DB("Run to second");
				
				SetState(PLAYER_STATE.WAIT_RUN_TO_SECOND);
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_BACK_TO_SECOND:
				SetLookAtTarget("run back to second", Global.POSITION.BASE_2_RUNNER);
				MoveTo(Global.POSITION.BASE_2_RUNNER);
				slid = false;
				SetState(PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND);
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_TO_THIRD:
				SetLookAtTarget("run to third", Global.POSITION.BASE_3_RUNNER);
				MoveTo(Global.POSITION.BASE_3_RUNNER);
				slid = false;
				SetState(PLAYER_STATE.WAIT_RUN_TO_THIRD);
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_BACK_TO_THIRD:
				SetLookAtTarget("run back to third", Global.POSITION.BASE_3_RUNNER);
				MoveTo(Global.POSITION.BASE_3_RUNNER);
				slid = false;
				SetState(PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD);
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RUN_TO_FOURTH:
				SetLookAtTarget("run to fourth", Global.POSITION.PLATE);
				MoveTo(Global.POSITION.PLATE);
				SetState(PLAYER_STATE.WAIT_RUN_TO_FOURTH);
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_TO_FIRST:
				// Arrival is when the MOVE_TO substate has finished. Each arrival counts a base
				// hit; then the runner keeps going if the team is AI and SafeToRunToSecond returns
				// true, or home run mode is on.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					today.baseHits++;
					
					if(!Singleton<BaseballGame>.Instance.TagUp())
					{
						if((SafeToRunToSecond() && team.IsAI) || Singleton<BaseballGame>.Instance.HomeRunMode)
						{
							SetTargetBase(2);
							break;
						}
					}
					
					// The runner settles on first with no lead, and any tag aimed at this runner
					// is cleared.
					SetState(PLAYER_STATE.AT_FIRST);
					targetLeadOff = 0;
					maxAILeadOff = 0;
					currentLeadOff = 0;
					ClearTag(this);
					
					currentLeadOff = targetLeadOff = 0f;
					
					float			distance;
					
					distance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1), 
																						Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					// Sliding in while a throw to first is live, with the ball within
					// safeCheckDistance of the base, fires the SAFE event.
					if(slid && (Singleton<BaseballGame>.Instance.GetThrowToFirst() != 0f) && (distance < safeCheckDistance))
					{
						Singleton<Events>.Instance.TriggerEvent(EVENT.SAFE);
					}
				}
				else if( !slid && GetID() != Global.POSITION.BATTER)
				{
					float	distance;
					float	ballDistance;
					
					// While running, every runner but the batter may slide once. The runner must
					// be between the minimum and maximum slide distances from the base and not
					// already sliding, a throw to this base must be live, and the ball must be
					// within maximumBallDistanceToSlide of the base.
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1));
					
					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(Singleton<BaseballGame>.Instance.GetThrowToFirst() != 0f) &&
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						// A slide lasts 2.1 seconds unless the move finishes first; the loop sound
						// depends on the field surface.
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST:
				// Returning to first settles like an arrival, but without the hit count or running
				// on, and it refreshes the steal colour on the HUD.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetState(PLAYER_STATE.AT_FIRST);
					targetLeadOff = 0;
					maxAILeadOff = 0;
					currentLeadOff = 0;
					Singleton<BaseballGame>.Instance.SetHudStealColor();
					ClearTag(this);
					
					currentLeadOff = targetLeadOff = 0f;
					
					float			distance;

					distance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1), 
																						Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(slid && (Singleton<BaseballGame>.Instance.GetThrowToFirst() != 0f) && (distance < safeCheckDistance))
					{
						Singleton<Events>.Instance.TriggerEvent(EVENT.SAFE);
					}
				}
				else if( !slid && GetID() != Global.POSITION.BATTER)
				{
					float	distance;
					float	ballDistance;
					
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1));
					
					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
																						
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(Singleton<BaseballGame>.Instance.GetThrowToFirst() != 0f) &&
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
				}
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_WALK_TO_FIRST:
				// A walk simply settles on first with no lead.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetState(PLAYER_STATE.AT_FIRST);
					maxAILeadOff = 0;
					currentLeadOff = targetLeadOff = 0f;
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.TAG:
				// A tag with no target gives up. Otherwise the fielder runs to a point beside the
				// runner given by GetTagTarget.
				if(tagTarget == null)
				{
					SetState(PLAYER_STATE.READY);
				}
				else
				{
					// move towards them
					animTag = true;
					
					MoveTo(GetTagTarget(tagTarget));
					
					// Within tagTolerance on the ground plane, the runner is out, any pickle ends,
					// the tag sound plays and the runner leaves the tagging list.
					if(Global.CloseEnoughXZ(transform.position, tagTarget.GetPosition(), Baseball.tagTolerance))
					{
						// tag them
						tagTarget.PlayerIsOut(false);
						Singleton<BaseballGame>.Instance.ClearPickle();
					
						animTag = false;
						
						GlobalSingleton<Quadarel.AudioManager>.Instance.FielderTag(tagTarget.GetPosition());
						
						Singleton<BaseballGame>.Instance.ClearTaggingPlayer(tagTarget);
						
						// The AI then looks for the next throw and falls back to READY if that did
						// not change the state; a human-controlled fielder goes straight to READY.
						if(!Singleton<BaseballGame>.Instance.HumanFielding)
						{
							// where should we throw the ball now?
							MakeBestThrowOrPitcher();
							
							// check to make sure we can get to a position
							if(GetState() == PLAYER_STATE.TAG)
							{
								SetState(PLAYER_STATE.READY);
							}
						}
						else
						{
							SetState(PLAYER_STATE.READY);
						}
					}
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.PICKLE:
				
				// Pickle: chase the runner, show the tag pose while anyone holds the ball, and tag
				// only when this fielder holds it.
				MoveTo(GetTagTarget(tagTarget));
				
				if(Baseball.ball.IsLocked())
				{
					animTag = true;
				}
				
				if((Baseball.ball.IsLocked() == this) && Global.CloseEnoughXZ(transform.position, tagTarget.GetPosition(), Baseball.tagTolerance))
				{
					tagTarget.PlayerIsOut(false);
					Singleton<BaseballGame>.Instance.ClearPickle();
					animTag = false;
					
					GlobalSingleton<Quadarel.AudioManager>.Instance.FielderTag(tagTarget.GetPosition());

					if(!Singleton<BaseballGame>.Instance.HumanFielding)
					{
						// where should we throw the ball now?
						MakeBestThrowOrPitcher();
						
						// check to make sure we can get to a position
						if(GetState() == PLAYER_STATE.TAG)
						{
							SetState(PLAYER_STATE.READY);
						}
					}
					else
					{
						SetState(PLAYER_STATE.READY);
					}
				}
				else
				{
					// Otherwise, when pickleDelay runs out, the holder throws at picklePower to
					// the base the runner is heading for, read from the runner's wait state.
					if(Global.CountDown(ref pickleDelay))
					{
						// if we have the ball, throw to the base that the runner left
						if(Baseball.ball.IsLocked() == this)
						{			
							animTag = false;
							
							PLAYER_STATE	ps;
							
							ps = tagTarget.GetState();
							switch(ps)
							{
							case PLAYER_STATE.WAIT_RUN_TO_FIRST:
							case PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST:
								ThrowToFirst(Baseball.picklePower);
								break;
								
							case PLAYER_STATE.WAIT_RUN_TO_SECOND:
							case PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND:
								ThrowToSecond(Baseball.picklePower);
								break;
								
							case PLAYER_STATE.WAIT_RUN_TO_THIRD:
							case PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD:
								ThrowToThird(Baseball.picklePower);
								break;
								
							case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
								ThrowToFourth(Baseball.picklePower);
								break;
							}
						}
					}
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_TO_SECOND:
				// Second base works like first, measured from BASE_2_PLATE, and the batter is not
				// excluded from sliding.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					if(!Singleton<BaseballGame>.Instance.TagUp())
					{
						if((SafeToRunToThird() && team.IsAI) || Singleton<BaseballGame>.Instance.HomeRunMode)
						{
							SetTargetBase(3);
							break;
						}
					}
					
					SetState(PLAYER_STATE.AT_SECOND);
					targetLeadOff = 0;
					maxAILeadOff = 0;
					currentLeadOff = 0;
					ClearTag(this);
					
					currentLeadOff = targetLeadOff = 0f;
					
					float			distance;

					distance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE), 
																						Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(slid && (Singleton<BaseballGame>.Instance.GetThrowToSecond() != 0f) && (distance < safeCheckDistance))
					{
						Singleton<Events>.Instance.TriggerEvent(EVENT.SAFE);
					}
				}
				else if( !slid)
				{
					float	distance;
					float	ballDistance;
					
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE));
					
					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(Singleton<BaseballGame>.Instance.GetThrowToSecond() != 0f) &&
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
				}
				break;	

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND:
				// Returning to second, handled as for first.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetState(PLAYER_STATE.AT_SECOND);
					targetLeadOff = 0;
					maxAILeadOff = 0;
					currentLeadOff = 0;
					
					Singleton<BaseballGame>.Instance.SetHudStealColor();
					
					ClearTag(this);
					
					currentLeadOff = targetLeadOff = 0f;
					
					float			distance;
					
					distance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(slid && (Singleton<BaseballGame>.Instance.GetThrowToSecond() != 0f) && (distance < safeCheckDistance))
					{
						Singleton<Events>.Instance.TriggerEvent(EVENT.SAFE);
					}
				}
				else if( !slid)
				{
					float	distance;
					float	ballDistance;
					
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE));
					
					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
				
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(Singleton<BaseballGame>.Instance.GetThrowToSecond() != 0f) &&
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_TO_THIRD:
				// Third base works like first, and the runner presses on to home under the same
				// tests.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					if(!Singleton<BaseballGame>.Instance.TagUp())
					{
						if((SafeToRunToFourth() && team.IsAI) || Singleton<BaseballGame>.Instance.HomeRunMode)
						{
							SetTargetBase(4);
							break;
						}
					}
					
					SetState(PLAYER_STATE.AT_THIRD);
					targetLeadOff = 0;
					maxAILeadOff = 0;
					currentLeadOff = 0;
					ClearTag(this);
					
					currentLeadOff = targetLeadOff = 0f;
					
					float			distance;

					distance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3), 
																						Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(slid && (Singleton<BaseballGame>.Instance.GetThrowToThird() != 0f) && (distance < safeCheckDistance))
					{
						Singleton<Events>.Instance.TriggerEvent(EVENT.SAFE);
					}
				}
				else if( !slid)
				{
					float	distance;
					float	ballDistance;
					
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3));
					
					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(Singleton<BaseballGame>.Instance.GetThrowToThird() != 0f) &&
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
				}
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD:
				// Returning to third, handled as for first.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetState(PLAYER_STATE.AT_THIRD);
					targetLeadOff = 0;
					maxAILeadOff = 0;
					currentLeadOff = 0;
					Singleton<BaseballGame>.Instance.SetHudStealColor();
					ClearTag(this);
					
					currentLeadOff = targetLeadOff = 0f;
					
					float			distance;
					
					distance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3), 
																						Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(slid && (Singleton<BaseballGame>.Instance.GetThrowToThird() != 0f) && (distance < safeCheckDistance))
					{
						Singleton<Events>.Instance.TriggerEvent(EVENT.SAFE);
					}
				}
				else if( !slid)
				{
					float	distance;
					float	ballDistance;
					
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3));

					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(Singleton<BaseballGame>.Instance.GetThrowToThird() != 0f) &&
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
					
				}
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
				// Crossing home clears any tag and scores the run. A slide into home does not need
				// a live throw.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					ClearTag(this);
					
					GotARun();
				}
				else if( !slid)
				{
					float	distance;
					float	ballDistance;
					
					distance = GetDistance(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE));
					
					ballDistance = Singleton<BaseballGame>.Instance.GetDistanceBetweenTwo(	Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE), 
																							Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BALL));
					
					if(distance < Baseball.maximumSlideDistance && 
						distance > Baseball.minimumSlideDistance && 
						!slide && 
						(ballDistance < Baseball.maximumBallDistanceToSlide))
					{
						slide = true;
						slid = true;
						slideTimer = 2.1f;

						if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop(gameObject.transform.position);
						}
						else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStartLoop_Cement(gameObject.transform.position);
						}
					}
				}
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.RETURN_DEFAULT:
				// Returning to default waits out moveLock. MoveTo returns true when the player is
				// already there, leading to READY; otherwise the wait state polls for arrival.
				if(moveLock != 0)
				{
					break;
				}
			
				if(!MoveTo(defaultTarget))
				{
					SetState(PLAYER_STATE.WAIT_RETURN_DEFAULT);
				}
				else
				{
					SetState(PLAYER_STATE.READY);
				}
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_RETURN_DEFAULT:
				// Both wait states become READY when the move ends.
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetState(PLAYER_STATE.READY);
				}
				break;

	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.WAIT_MOVE:
				if(subState == PLAYER_SUBSTATE.NONE)
				{
					SetState(PLAYER_STATE.READY);
				}
				break;
			
	// STATE -----------------------------------------------------------------
			case PLAYER_STATE.READY:
				// For a READY player holding the ball: in home run or automatic double mode any
				// non-pitcher throws to the pitcher; under human control a clicked base is used;
				// otherwise the AI picks a throw unless a pickoff is in progress.
				if(Baseball.ball.IsLocked() == this)
				{
					if(Singleton<BaseballGame>.Instance.HomeRunMode ||
						Singleton<BaseballGame>.Instance.AutomaticDoubleMode)
					{
						if(id != Global.POSITION.PITCHER)
						{
							SetState(PLAYER_STATE.THROW_TO_PITCHER);
						}
					}
					else if(Singleton<BaseballGame>.Instance.HumanFielding && (Singleton<BaseballGame>.Instance.HumanFieldingTimer != 0f))
					{
						if(Singleton<BaseballGame>.Instance.ClickedBase != Global.POSITION.NONE)
						{
							ThrowTo(Singleton<BaseballGame>.Instance.ClickedBase);
							Singleton<BaseballGame>.Instance.ClickedBase = Global.POSITION.NONE;
						}
					}
					else if(!Singleton<BaseballGame>.Instance.PickOff)
					{
						MakeBestThrowOrPitcher();
					}
				}
				break;
			
			default:
				break;
			}
		}
			
		
		
		// PLAYER_SUBSTATE	------------------------------------------------------------------------------
		switch(subState)
		{
	// SUBSTATE -----------------------------------------------------------------

		case PLAYER_SUBSTATE.MOVE_TO:
		{
			// MOVE_TO step. Speed is the base run speed, or the dejected one, plus kid.Speed ×
			// 0.2, so a Speed of 0.5 adds 0.1.
			float	delta;
			float	moveDistance;
			
			delta = kid.Speed;
			delta *= 0.2f;
			
			if(dejected == 0f)
			{
				runSpeed = Baseball.MaxRunSpeed + delta;
			}
			else
			{
				runSpeed = Baseball.DejectedRunSpeed + delta;
			}

			Vector3	v;
			float	magnitude;
			
			v = moveToTarget - gameObject.transform.position;
			magnitude = v.magnitude;
			
			v.Normalize();
			
			Vector3	moveVector;
			
			// Step length is runSpeed × DeltaTime toward the target; at speed 6 and a 0.02 second
			// frame the step is 0.12.
			moveVector = (v * runSpeed * GameTime.DeltaTime);
			
			moveDistance = moveVector.magnitude;
			
			// If the step would pass the target, or the target is already within movingTolerance,
			// the player snaps onto it, the move ends, any pending catch animation is tried and a
			// running slide stops. A 0.12 step with 0.1 remaining snaps.
			if(moveDistance > magnitude || (magnitude < Baseball.movingTolerance))
			{
				gameObject.transform.position = moveToTarget;

				SetSubState(PLAYER_SUBSTATE.NONE);

				
				if(setAnimationWhenMoveFinished)
				{
					if(DecideAnimation(false))
					{
						setAnimationWhenMoveFinished = false;
					}
				}
				if(slide)
				{
					if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStopLoop();
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStopLoop_Cement();
					}
				}
			
				slide = false;
			}
			else
			{
				// A partial step is kept flat; Update has already pinned the height.
				moveVector.y = 0f;
				gameObject.transform.position += moveVector;
			}
			
			// Only the batting team plays footsteps, one per footstepDelay, with the sound
			// matching the surface.
			if(team.GetStrategy() == STRATEGY.OFFENSIVE)
			{
				if(Global.CountDown(ref footstepTimer))
				{
					if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.FootStep(gameObject.transform.position, 0f);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.FootStepHard(gameObject.transform.position, 0f);
					}
					
					footstepTimer = Baseball.footstepDelay;
				}
			}
			
			break;
		}
		default:
			// Not moving gives the animator a Velocity of zero.
			runSpeed = 0f;
			break;
		}

		// Catcher stance: a defending catcher at the catcher spot is set at the plate while his
		// team is in WAIT_BATTER_UP, PITCHER_WIND_UP, BATTER_READY or BALL_PITCHED, and released
		// in any other team state.
		bool	ca;

		ca = catcherAtPlate;
			
		if(id == Global.POSITION.CATCHER && team.GetStrategy() == STRATEGY.DEFENSIVE &&
			Global.CloseEnoughXZ(transform.position, Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.CATCHER), Baseball.initialMovingTolerance))
		{
			if((team.GetState() == TEAM_STATE.WAIT_BATTER_UP) || 
				(team.GetState() == TEAM_STATE.PITCHER_WIND_UP) ||
			   (team.GetState() == TEAM_STATE.BATTER_READY) ||
			    (team.GetState() == TEAM_STATE.BALL_PITCHED)
			    )
			{
				catcherAtPlate = true;
			}
			else
			{
				catcherAtPlate = false;
			}
		}
		
		// When the stance is released, half a second of delay passes before the next state
		// decision.
		if((ca != catcherAtPlate) && !catcherAtPlate)
		{
			delay = 0.5f;
		}
		
		// Look-at runs again after this frame's state and move changes.
		SetLookatFromState();

		// base class update
		base.Update();
	}
	#endregion
	
	#region CheckRunners,...,GetHandHighCatchOffset
	// checks to see if we need to set off a tag between a runner and a base fielder
	void	CheckRunners()
	{
		// Runs only for a fielder who holds the ball and is standing still. Each base fielder
		// checks the runner his team reports for his base: at the bag, a forced runner is out at
		// once and any other is tagged; away from the bag, the fielder heads for it.
		if(Baseball.ball.IsLocked() == this)
		{
			if(GetSubState() == PLAYER_SUBSTATE.NONE)
			{
				if((id == Global.POSITION.BASE_1) || 
				   (id == Global.POSITION.BASE_2) ||
				   (id == Global.POSITION.BASE_3) ||
				   (id == Global.POSITION.CATCHER))
				{
					BaseballPlayer	runner;
	
					// First
					runner = team.IsRunnerFirst();
					if((id == Global.POSITION.BASE_1) && (runner != null))
					{
						if(Global.CloseEnoughXZ(transform.position, Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1), Baseball.initialMovingTolerance))
						{
							if(runner.forceOutBase == 1)
							{
								runner.PlayerIsOut();
							}
							else
							{
								StartTag(runner);
							}
						}
						else
						{
							// move there
							MoveTo(Global.POSITION.BASE_1);
						}
					}
					
					// Second
					runner = team.IsRunnerSecond();
					if((id == Global.POSITION.BASE_2) && (runner != null))
					{
						if(Global.CloseEnoughXZ(transform.position, Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE), Baseball.initialMovingTolerance))
						{
							if(runner.forceOutBase == 2)
							{
								runner.PlayerIsOut();
							}
							else
							{
								StartTag(runner);
							}
						}
						else
						{
							// move there
							MoveTo(Global.POSITION.BASE_2_PLATE);
						}
					}
					
					// Third
					runner = team.IsRunnerThird();
					if((id == Global.POSITION.BASE_3) && (runner != null))
					{
						if(Global.CloseEnoughXZ(transform.position, Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3), Baseball.initialMovingTolerance))
						{
							if(runner.forceOutBase == 3)
							{
								runner.PlayerIsOut();
							}
							else
							{
								StartTag(runner);
							}
						}
						else
						{
							// move there
							MoveTo(Global.POSITION.BASE_3);
						}
					}
					
					// Fourth
					runner = team.IsRunnerFourth();
					// The catcher covers home at the plate position.
					if((id == Global.POSITION.CATCHER) && (runner != null))
					{
						if(Global.CloseEnoughXZ(transform.position, Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE), Baseball.initialMovingTolerance))
						{
							if(runner.forceOutBase == 4)
							{
								runner.PlayerIsOut();
							}
							else
							{
								StartTag(runner);
							}
						}
						else
						{
							// move there
							MoveTo(Global.POSITION.PLATE);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Tags are tracked on the other team, so clearing one goes through it.
	/// </summary>
	void	ClearTag(BaseballPlayer bp)
	{
		Singleton<BaseballGame>.Instance.OtherTeam(team).ClearTag(bp);
	}
	
	void	IncreaseAILeadOff()
	{
		// Called on each state pass during the other team's wind-up, so each pass has a 10% chance
		// to add one step. It adds only when no shuffle is pending and the lead is below both
		// maxLeadOff and the AI cap.
		if((Random.Range( 0f, 1f) > 0.9f ) && (currentLeadOff == targetLeadOff) && (currentLeadOff < Baseball.maxLeadOff) && (currentLeadOff < maxAILeadOff))
		{
			++targetLeadOff;
		}
	}
	
	/// <summary>
	/// Nothing is thrown during a pickoff. When no base is worth a throw, a non-pitcher holding the
	/// ball returns it to the pitcher.
	/// </summary>
	void	MakeBestThrowOrPitcher()
	{
		if(Singleton<BaseballGame>.Instance.PickOff)
		{
			return;
		}
		
		if(MakeBestThrow() == null)
		{
			if(id != Global.POSITION.PITCHER)
			{
				if(Baseball.ball.IsLocked() == this)
				{
					SetState(PLAYER_STATE.THROW_TO_PITCHER);
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses and starts a catch animation for the ball's path. Returns true when one is running
	/// or the ball is already held, and false when none fits yet, so callers retry on a later
	/// frame.
	/// </summary>
	bool	DecideAnimation(bool dive = true)
	{
		if(catchAnimRunning)
		{
			// already running
			return false;
		}
		
		if(Baseball.ball.IsLocked() != null)
		{
			return true;
		}
		
		float					timeToTrigger = 0f;
		Baseball.CATCH			catchType = Baseball.CATCH.CATCH_NONE;
		int						count = 0;
		
		// build up the world space targets
		for(int	i=0; i<Baseball.maxSetupAnims; ++i)
		{
			// Every cached catch-hand offset is turned into a world point for the current
			// transform, packed from index 0; non-catch entries are skipped.
			Vector3	temp = animTargets[i].pos;
			
			if(animTargets[i].catchAnim)
			{
				// convert to world space
				temp = transform.rotation * temp;
				
				worldAnimTargets[count++] = temp + transform.position;
			}
		}
		
		#region Dive catch modifier
		// if the fielder is the pitcher, base1-3 or catcher, only allow them to dive catch once the ball has been hit
		if(((GetID() == Global.POSITION.PITCHER) || (GetID() == Global.POSITION.BASE_1) || (GetID() == Global.POSITION.BASE_2) || (GetID() == Global.POSITION.CATCHER) || (GetID() == Global.POSITION.BASE_3)))
		{
			// The pitcher, the basemen and the catcher may dive only after the ball has been hit.
			if(Baseball.ball.GetBallHitStatus() == false)
			{
				dive = false;
			}
		}
		#endregion
		
		// find the closest trigger
		bool	lockCatch = Baseball.ball.GetClosestTrigger(ref worldAnimTargets, out catchIndex, out catchType, out timeToTrigger, dive);
		
		// The ball picks the trigger point, the catch type and the time until the ball gets there;
		// without a trigger there is no decision.
		if(!lockCatch)
		{
			return false;
		}
		
		// For a trigger past the start of the path, the offset between the chosen hand point and
		// the ball's position at that index goes to the ball. The hand point is read at the catch
		// type's enum value, so catch entries in the animation list must follow the CATCH enum
		// order.
		if (catchIndex != 0)
		{
			Vector3	offset = new Vector3();
			offset = worldAnimTargets[ (int)catchType ] - Baseball.ball.GetBallPositionAtIndex( catchIndex ) ;
			Baseball.ball.SetCatchOffset(offset, timeToTrigger);
			
			offset = (GetHandCatch( ) - Baseball.ball.Position);			
		}
		
		// A high fumble becomes a normal high catch for infielders, and for everyone a fielding
		// roll can save it. The chance is minimumFieldingStat plus Fielding times the rest, so
		// with a floor of 0.4 and Fielding 0.5 it is 0.4 + 0.5 × 0.6 = 0.7.
		if(catchType == Baseball.CATCH.CATCH_HIGH_FUMBLE)
		{
			if((GetID() == Global.POSITION.PITCHER) || (GetID() == Global.POSITION.BASE_1) || (GetID() == Global.POSITION.BASE_2) || (GetID() == Global.POSITION.CATCHER) || 
			   (GetID() == Global.POSITION.BASE_3))
			{
				catchType = Baseball.CATCH.CATCH_HIGH;
			}

			float		roll;
			float		fielding;
			
			fielding = kid.Fielding;
			fielding *= 1f-Baseball.minimumFieldingStat;
			fielding += Baseball.minimumFieldingStat;
			
			roll = Random.Range(0f, 1f);
			if(roll <= fielding)
			{
				catchType = Baseball.CATCH.CATCH_HIGH;
			}
			else
			{
				// A failed roll plays the fumble sound, and half the time a dropped-ball sound as
				// well.
				GlobalSingleton<Quadarel.AudioManager>.Instance.CatchFumble(gameObject.transform.position);
				
				float		f = Random.Range(0f, 1f);
				
				if(f < 0.5f)
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.DroppedBall();
				}
			}
		}
		
		// Each type starts only when the ball will arrive within that type's window; its reset
		// timer later ends the pose.
		switch(catchType)
		{
		case Baseball.CATCH.CATCH_DIVE_RIGHT:
			// Dives start within 0.494 seconds of contact, lock movement for 3 seconds and switch
			// to root motion.
			if(timeToTrigger <= 0.494f)
			{
				// play the animation
				
				catchDive = true;
				
				moveLock = 3f;
				catchResetTimer = 1f;
			
				catchAnimRunning = true;
			
				// trigger animator
				animator.applyRootMotion = true;
			}
			break;
		case Baseball.CATCH.CATCH_DIVE_LEFT:
			if(timeToTrigger <= 0.494f)
			{
				// play the animation
				
				catchDive = true;
				
				moveLock = 3f;
				catchResetTimer = 1f;
			
				catchAnimRunning = true;
			
				// trigger animator
				animator.applyRootMotion = true;
			}
			break;
		case Baseball.CATCH.CATCH_GROUND_BALL:
			// Ground ball catches start within 1 second of contact.
			if(timeToTrigger <= 1f)
			{
				// play the animation
				startGround = true;
				
				catchAnimRunning = true;
				catchResetTimer = 1.467f;
			}
			break;
		case Baseball.CATCH.CATCH_HIGH:
			// High catches start within 3 seconds of contact, mid catches within 2.
			if(timeToTrigger <= 3f)
			{
				// play the animation
				startHigh = true;
				highCatch = true;
				
				catchAnimRunning = true;
				catchResetTimer = 3.3f;
			}
			break;
		case Baseball.CATCH.CATCH_MID:
			if(timeToTrigger <= 2f)
			{
				// play the animation
				startMid = true;
				
				catchAnimRunning = true;
				catchResetTimer = 2.3f;
			}
			break;
		case Baseball.CATCH.CATCH_HIGH_FUMBLE:
		{
			// A fumble that starts counts an error for this player.
			if(timeToTrigger <= 3f)
			{
				// play the animation
				AddError();
				startFumble = true;
				highCatch = true;
				catchAnimRunning = true;
				catchResetTimer = 3.3f;
			}
		}
			break;	
		}
		
		return	catchAnimRunning;
	}
	
	// update the players look at
	void	UpdateHeadLookAt()
	{
		// not allowed to look at ball
		if(Baseball.ball.IsLocked() == this)
		{
			// The head faces forward with zero weight when this player holds the ball, when the
			// squared ground distance to the ball is under minimumLookAtDistance, when the ball is
			// below ground, or when a lead fielder is chasing a butterball.
			headTargetWeight = 0;
			headTargetDampenedWeight = 0f;
		}
		else if(DistanceToBallXZ() < Baseball.minimumLookAtDistance)
		{
			// dont bother looking
			headTargetWeight = 0;
			headTargetDampenedWeight = 0f;
		}
		else if(Baseball.ball.Position.y < 0f)
		{
			headTargetWeight = 0;
			headTargetDampenedWeight = 0f;
		}
		else if((GetState() == PLAYER_STATE.LEAD_FIELDER) && (Baseball.ball.GetPowerUp() == POWERUPS.BUTTER))
		{
			headTargetWeight = 0;
			headTargetDampenedWeight = 0f;
		}
		else
		{
			// A lead fielder who is chasing, or a pitcher after the pitch, keeps the look timer
			// topped up, so the gaze stays on the ball.
			if((GetState() == PLAYER_STATE.LEAD_FIELDER) && (Baseball.ball.IsLocked() != this))
			{
				headTimerLook = 1f;
				headTimerDontLook = 0.1f;
			}
			
			if(id == Global.POSITION.PITCHER)
			{
				if(team.GetState() == TEAM_STATE.BALL_PITCHED)
				{
					headTimerLook = 1f;
					headTimerDontLook = 0.1f;
				}
			}
			
			
			// When the look span ends, the head faces forward through the don't-look span; then
			// both spans restart at random lengths between 1 and 5 seconds.
			if(headTimerLook == 0f)
			{
				if((headTimerDontLook == 0f) || Global.CountDown(ref headTimerDontLook))
				{
					headTimerLook = Random.Range(1f, 5f);
					headTimerDontLook = Random.Range(1f, 5f);
				}
				
				// look ahead
				headTargetWeight = 0f;
				headTargetDampenedWeight = 0f;
			}
			else
			{
				// look at the ball
				Global.CountDown(ref headTimerLook);

				headTarget = Baseball.ball.Position;
				
				if(Baseball.ball.IsLocked() != this)
				{
					switch(id)
					{
					// Weights by role: runners watch more while on a base or leading off, batters
					// glance lightly, the pitcher watches only a ball in play, and others watch
					// when the ball is in play or during the wind-up. Home run and automatic
					// double modes keep runners and batters facing forward.
					case Global.POSITION.RUNNER:
						// looks best not turning, unless running
						if(Singleton<BaseballGame>.Instance.HomeRunMode ||
						   Singleton<BaseballGame>.Instance.AutomaticDoubleMode)
						{
							headTargetWeight = 0f;
						}
						else if((GetState() == PLAYER_STATE.AT_FIRST) || (GetState() == PLAYER_STATE.AT_SECOND) || (GetState() == PLAYER_STATE.AT_THIRD) ||
						   (GetState() == PLAYER_STATE.STEAL_SECOND) || (GetState() == PLAYER_STATE.STEAL_THIRD) || (GetState() == PLAYER_STATE.STEAL_FOURTH))
						{
							headTargetWeight = 0.6f;
						}
						else
						{
							headTargetWeight = 0.3f;
						}
						break;
						
					case Global.POSITION.BATTER:
						// looks best not turning, unless running
						if(Singleton<BaseballGame>.Instance.HomeRunMode ||
						   Singleton<BaseballGame>.Instance.AutomaticDoubleMode)
						{
							headTargetWeight = 0f;
						}
						else
						{
							headTargetWeight = 0.2f;
						}
						break;
						
					case Global.POSITION.PITCHER:
						// if the ball is in play, then look at the ball, otherwise watch the plate
						if(team.GetState() == TEAM_STATE.BALL_IN_PLAY)
						{
							headTargetWeight = 0.8f;
						}
						else
						{
							headTargetWeight = 0f;
						}
						break;
						
					default:
						if((team.GetState() == TEAM_STATE.BALL_IN_PLAY) || (team.GetState() == TEAM_STATE.PITCHER_WIND_UP))
						{
							// The squared distance is compared with 2 × 2, so the lighter weight
							// applies closer than 2 units.
							if((headTarget - transform.position).sqrMagnitude < (2 * 2))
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
							headTargetWeight = 0f;
						}
						break;
					}
				}
				else
				{
					headTargetWeight = 0f;
				}
			}
		}
		
		// dampen if the ball is not locked
		if(Baseball.ball.IsLocked() != this)
		{
			// Smooths toward the chosen weight: from 0 toward 0.8 it goes 0.24, 0.408, then about
			// 0.526 over three frames.
			headTargetDampenedWeight += ((headTargetWeight - headTargetDampenedWeight) * 0.3f);
		}
		else
		{
			headTargetDampenedWeight = 0f;
		}
	}
	
	/// <summary>
	/// Sends the runner toward the base stored in forceOutBase.
	/// </summary>
	public void ForceOut(int ps)
	{
		SetTargetBase(forceOutBase);
	}
	
	/// <summary>
	/// Stores a new forced base and returns the previous one.
	/// </summary>
	public int SetForceOutBase(int ps)
	{
		int	ret;
		
		ret = forceOutBase;
		forceOutBase = ps;
		
		return ret;
	}


 
	#endregion
	
 	#region animTrigger
	// trigger an animation
	void	TriggerThrowAnim()
	{
		// Fires the animator throw trigger; the throw states release the ball after throwDelay.
		animator.SetTrigger("throw");
	}
 	#endregion
	
	#region PitchingUpdate
	void	PitchingUpdate()
	{
		if(Global.arcade)
		{
			return;
		}
		
		// The pitch flag lasts for the delay that TriggerAnim set with it.
		if(pitch && (delay == 0f))
		{
			pitch = false;
		}
		
		if(id == Global.POSITION.PITCHER)
		{
			float	skill;
			// A higher pitching stat gives the ball a lower value: a stat of 0.8 passes 0.2.
			skill = kid.Pitching;
					
			Baseball.ball.SetPitchSkill(1f - skill);
			
			// A defending pitcher holds the ball from the start positions through the wind-up, and
			// on every wind-up frame the game checks for a pickoff.
			if((team.GetState() == TEAM_STATE.PITCHER_WIND_UP) ||
				(team.GetState() == TEAM_STATE.WAIT_STRIKEZONE_TAP) ||
				(team.GetState() == TEAM_STATE.READY) ||
			   (	team.GetState() == TEAM_STATE.WAIT_START_POSITIONS))
			{
				if(team.GetStrategy() == STRATEGY.DEFENSIVE)
				{
					Baseball.ball.LockBallToPlayer(this, true);
				}
			}
			
			if(team.GetState() == TEAM_STATE.PITCHER_WIND_UP)
			{
				Singleton<BaseballGame>.Instance.CheckForPickOff();
			}
		}
	}
	
	public bool	CheckPick()
	{
		// Only this player's requested lead above 3 steps can be picked off, with chance 0.5 +
		// Pitching × 0.5; a stat of 0.6 gives 0.8.
		if( (targetLeadOff > 3f) && (Random.Range(0f, 1f) < (0.5f + (kid.Pitching * 0.5f))))
		{
			return true;
		}
		
		return false;
	}
	
	// full fielding anims
	void	FieldingUpdate()
	{
		// The batting team never holds field stances.
		if(team.GetStrategy() == STRATEGY.OFFENSIVE)
		{
			baseman = false;
			prep = false;
		}
		else
		{
			switch(id)
			{
			// Middle and outfielders crouch during the wind-up and the pitch. On the frame the
			// crouch starts, a random delay of 0.1–2 seconds staggers them, and the second baseman
			// sets a new default spot: on the bag when a runner is at second or stealing third,
			// otherwise at his normal spot.
			case Global.POSITION.BASE_2:
			case Global.POSITION.CENTER_FIELD:
			case Global.POSITION.LEFT_FIELD:
			case Global.POSITION.RIGHT_FIELD:
			case Global.POSITION.SHORT_STOP:
				{
					bool	pp = prep;
				
					prep = team.GetState() == TEAM_STATE.PITCHER_WIND_UP || team.GetState() == TEAM_STATE.BALL_PITCHED;
				
					if((pp != prep) && prep)
					{
						// wants to set off when the batters up
						
						delay = Random.Range(0.1f, 2f);
						
						if(id == Global.POSITION.BASE_2)
						{
							if(Singleton<BaseballGame>.Instance.OffensiveTeam.IsRunnerAtSecond() ||
								Singleton<BaseballGame>.Instance.OffensiveTeam.IsRunnerStealingThird())
							{
								MoveTo(Global.POSITION.BASE_2_PLATE, true);
							}
							else
							{
								MoveTo(Global.POSITION.BASE_2, true);
							}
						}
					}
				}
				break;
				
			// The corner basemen take their covering stance over the same team states.
			case Global.POSITION.BASE_1:
			case Global.POSITION.BASE_3:
				baseman = team.GetState() == TEAM_STATE.PITCHER_WIND_UP || team.GetState() == TEAM_STATE.BALL_PITCHED;
				break;
				
			default:
				prep = false;
				break;
			}
		}
	}
	#endregion
	
	#region RunningUpdate
	void	RunningUpdate()
	{
		// Leading runners face the base they are leading toward.
		if(stealStance)
		{
			switch(GetState())
			{
			case PLAYER_STATE.STEAL_SECOND:
				SetLookAtTarget("steal second", Global.POSITION.BASE_2_PLATE);
				break;
				
			case PLAYER_STATE.STEAL_THIRD:
				SetLookAtTarget("steal third", Global.POSITION.BASE_3);
				break;
				
			case PLAYER_STATE.STEAL_FOURTH:
				SetLookAtTarget("steal fourth", Global.POSITION.PLATE);
				break;
			}
		}
		
		Global.CountDown(ref stealShuffleCounter);
		
		// running steals
		if(stealShuffleCounter == 0f)
		{
			// Each time the shuffle counter runs out, a leading runner takes the steal stance
			// again and may shuffle; outside the steal states the stance drops.
			switch(GetState())
			{
			case PLAYER_STATE.STEAL_SECOND:
			{
				// lean to steal
				stealStance = true;
				
				UpdateStealShuffle();
			}
				break;
				
			case PLAYER_STATE.STEAL_THIRD:
			{
				// lean to steal
				stealStance = true;
				
				UpdateStealShuffle();
			}
				break;
				
			case PLAYER_STATE.STEAL_FOURTH:
			{
				// lean to steal
				stealStance = true;
				
				UpdateStealShuffle();
			}
				break;
				
			default:
				stealStance = false;
				break;
			}
		}
	}
	
	// steal
	void	UpdateStealShuffle()
	{
		// Takes one shuffle step toward the requested lead, moving by root motion, then waits
		// three seconds before the next; with no step to take, the check repeats after one second.
		// Going from a lead of 0 to 2 takes two shuffles three seconds apart.
		if(currentLeadOff < targetLeadOff)
		{
			++currentLeadOff;
			
			animator.applyRootMotion = true;
			
			stealShuffleCounter = 3f;
			animator.SetTrigger("stealShuffle");
		}
		else
		{
			stealShuffleCounter = 1f;
		}
		
		// update HUD
		Singleton<BaseballGame>.Instance.SetHudStealColor();
	}
	
	/// <summary>
	/// Drops the stance and lets the next steal state act at once.
	/// </summary>
	void	StealReset()
	{
		stealStance = false;
		stealShuffleCounter = 0f;
	}
	#endregion
	
	#region BattingUpdate
	/// <summary>
	/// Swipe batting for a human batter in the idle stance, read from touch input each frame.
	/// </summary>
	void	BattingUpdate()
	{
		// this is for the human player masquerading as a batter
		if(id == Global.POSITION.BATTER)
		{
			if((GetState() == PLAYER_STATE.BATTER_IDLE_READY) ||
			   (GetState() == PLAYER_STATE.ARCADE_BATTER_IDLE_READY))
			{
				if(Singleton<BaseballGame>.Instance.IsHumanBatting())
				{
					float	skill;
					skill = kid.Batting;
					
					// The batting stat is passed to the ball every frame.
					Baseball.ball.SetHitSkill(skill);
					
					// On every frame the game reports ready to bat, the swipe accumulators reset.
					if(Singleton<BaseballGame>.Instance.ReadyToBat)
					{
						Singleton<BaseballGame>.Instance.SetHitPower(0f);
						swipeAnimTriggered =  false;
						Singleton<BaseballGame>.Instance.SwipeTrailEnable(false);
						maxDelta = 0f;
						
						maxPower = 0f;
						
						Singleton<BaseballGame>.Instance.ValidSwipe = false;
						
						lastSwipeValid = false;
					}
					
					TouchItem	ti;
					
					ti = Singleton<BaseballGame>.Instance.TouchGet();
					
					// Touches over the UI are ignored.
					if((ti != null) && !UICamera.isOverUI)
					{
						float			d;
						d = Singleton<BaseballGame>.Instance.TouchGetSpeed();
						if(d > maxDelta)
						{
							maxDelta = d;
						}
						
						Vector3			pix;
						
						// The touch end becomes a world point nudged 0.1 along z, which the swipe
						// trail follows.
						pix = Singleton<BaseballGame>.Instance.TouchToScreen(ti.endPos);
						
						Vector3			wp;
						wp = Singleton<BaseballGame>.Instance.ScreenToWorldPoint(pix);
						
						wp.z += 0.1f;
						
						debugLineEnd = wp;
						
						Singleton<BaseballGame>.Instance.SwipeTrailPosition(wp);
						Singleton<BaseballGame>.Instance.SwipeTrailEnable(true);
						
						if(lastSwipeValid)
						{
							Vector3  target;
							float	range;
							float	distance;
							
							// With a previous point, the swipe counts if the segment from that
							// point to the current one passes within the ball's swipe radius of
							// the target; z is moved into the target's plane first.
							target = Baseball.ball.GetSwipeTarget();
							
							wp.z = target.z;
							
							range = Baseball.ball.GetSwipeRadius();
							
							distance = Singleton<BaseballGame>.Instance.ClosestPointOnLine(target, lastSwipePoint, wp);
							
							if(distance < range)
							{
								Singleton<BaseballGame>.Instance.ValidSwipe = true;
								
								// Accuracy is 1 minus distance divided by swipeIndicatorRadius, so
								// a miss of 0.1 with a radius of 0.5 scores 0.8. Only improvements
								// are kept; each records the hit point and hides the indicator.
								float	c = Baseball.swipeIndicatorRadius;
								c = 1f / c;
								
								distance *= c;
								
								distance = 1f - distance;
								
								if(distance > maxPower)
								{
									maxPower = distance;
									
									Vector3		dls;
									dls = Singleton<BaseballGame>.Instance.GetHitPoint();
									
									dls.z = target.z;
									
									debugLineStart = dls;
									
									Baseball.ball.IndicatorUpdateEnable(false);
								}
							}
						}
						
						// The current point becomes the start of the next frame's segment.
						lastSwipeValid = true;
						lastSwipePoint = wp;
						
						// work out direction the ball should travel
						swipeStart = new Vector3();
						swipeEnd = new Vector3();
						
						int				hitCount;
						
						Ray				ray;
						Vector3			direction;
						ray = new Ray();
						
						Vector3		cameraPosition;
		
						cameraPosition = Singleton<BaseballGame>.Instance.GetCameraPosition();
		
						
						// Two rays from the camera, one through the touch point and one through
						// the best hit point, are cast against the ground layer only; the two
						// ground points give the horizontal hit direction.
						ray.origin = cameraPosition;
						
						direction = debugLineEnd - cameraPosition;
						direction.Normalize();
						ray.direction = direction;
						
						direction *= 1000f;
						
						Debug.DrawLine(cameraPosition, cameraPosition+direction, Color.red);

						hitCount = 0;
						
						if(Singleton<BaseballGame>.Instance.Cast(ray, 1 << Global.groundLayer))
						{
							swipeStart = Singleton<BaseballGame>.Instance.GetHitPoint();
							swipeStart.y += 0.01f;
							++ hitCount;
						}
						
						direction = debugLineStart - cameraPosition;
						direction.Normalize();
						ray.direction = direction;
						
						direction *= 1000f;

						Debug.DrawLine(cameraPosition, cameraPosition+direction, Color.red);

						if(Singleton<BaseballGame>.Instance.Cast(ray, 1 << Global.groundLayer))
						{
							swipeEnd = Singleton<BaseballGame>.Instance.GetHitPoint();
							swipeEnd.y += 0.01f;
							++ hitCount;
						}
						
						// Both rays must hit the ground; otherwise the trail is hidden and the
						// next frame starts a fresh segment.
						if(hitCount == 2)
						{
							// multiply the bat speed by how well it was hit along the ground so hitting the wide base of the ball
							// makes it go faster
							float		speedMultiplier;
							// Accuracy clamped to 0.2–1 scales the swing.
							speedMultiplier = Mathf.Clamp(maxPower, 0.2f, 1f);
							
							Vector3		temp;		
							float		sideAngle;
							
							temp = swipeEnd - swipeStart;
							temp.y = 0f;
							temp.Normalize();
							
							// Side angle of the ground direction from straight back. Beyond ±90
							// degrees the direction is turned 180 degrees so it points back into
							// play.
							sideAngle = Global.WorkingAngle(Vector3.back, temp);
							
							// dont allow them to go more than 90 degrees away
							if((sideAngle > 90f) || (sideAngle < -90f))
							{
								float	a;

								a = -180f;
							
								temp = Quaternion.Euler(0f, a, 0f) * temp;
							
								sideAngle = Global.WorkingAngle(Vector3.back, temp);
							}
							
							// work out where the ball is going
							Vector3		angle =  Vector3.zero;
							
							// The hit type sets the launch elevation and scales the multiplier
							// further, with separate power values in arcade mode.
							switch(Singleton<BaseballGame>.Instance.HitType)
							{
							case Baseball.HIT.LINE_DRIVE:
								angle.y	= Singleton<BaseballGame>.Instance.lineDriveAngle;
								speedMultiplier *= Singleton<BaseballGame>.Instance.lineDriveMultiplier;
								break;
							case Baseball.HIT.POWER:
								if (Global.arcade)
								{
									angle.y = Singleton<BaseballGame>.Instance.arcadePowerAngle;
									speedMultiplier *= Singleton<BaseballGame>.Instance.arcadePowerMultiplier;
								}
								else
								{
									angle.y = Singleton<BaseballGame>.Instance.powerAngle;
									speedMultiplier *= Singleton<BaseballGame>.Instance.powerMultiplier;
								}
								break;
							default:
								angle.y = Singleton<BaseballGame>.Instance.buntAngle;
								speedMultiplier *= Singleton<BaseballGame>.Instance.buntMultiplier;
								break;
							}
							
							// Launch direction starts straight back, is tilted up by the
							// elevation, then turned by the side angle.
							Vector3		dir = Vector3.back;
							
							Quaternion		q;
							q = Quaternion.Euler(angle.y, 0, 0);
							dir = q * dir;
							
							q = Quaternion.Euler(0f, sideAngle, 0f);
							temp = q * dir;
							
							Singleton<BaseballGame>.Instance.SetDelta(temp);
						
							temp *= 1000f;
							Debug.DrawLine(debugLineEnd, debugLineEnd+temp, Color.black);
							
							float	swingMagnitude;
							
							// make the swing proportional to all the other parameters
							swingMagnitude = maxDelta * speedMultiplier;
							
							// clamped
							swingMagnitude = Mathf.Clamp(swingMagnitude, 1f, 10f);
							
							// Power is maxDelta times the multiplier, clamped to 1–10, then times
							// the multiplier again and clamped to 1–30. With maxDelta 12 and a
							// multiplier of 0.6 this gives 7.2, then 4.32.
							swingMagnitude *= speedMultiplier;
							
							// clamped again
							swingMagnitude = Mathf.Clamp(swingMagnitude, 1f, 30f);
							
							Singleton<BaseballGame>.Instance.SetHitPower(swingMagnitude);
							
							// The swing animation starts once per swipe, when power passes
							// minimumSwingSpeed; power and line-drive hits share the line-drive
							// swing.
							if((swingMagnitude > Baseball.minimumSwingSpeed) && (!swipeAnimTriggered))
							{
								swipeAnimTriggered = true;
								
								switch(Singleton<BaseballGame>.Instance.HitType)
								{
								case Baseball.HIT.POWER:
								case Baseball.HIT.LINE_DRIVE:	
									TriggerAnim(ANIM.BATTER_SWING_LINEDRIVE);
									break;
								
								case Baseball.HIT.BUNT:
									TriggerAnim(ANIM.BATTER_SWING_BUNT);
									break;
								}
				
								Singleton<BaseballGame>.Instance.StartSwipeTimer();
					
								Baseball.ball.IndicatorUpdateEnable(false);
								Singleton<BaseballGame>.Instance.PitchLocatorEnable(false);
							}
						}
						else
						{
							lastSwipeValid = false;
							Singleton<BaseballGame>.Instance.SwipeTrailEnable(false);
						}
					}
				}
			}
		}
		
		// prepswing toggling
		if((id == Global.POSITION.BATTER) && (subState == PLAYER_SUBSTATE.NONE))
		{
			// When the batter stops at the plate, the game state is saved and the prep stance
			// plays; the arcade prep lasts 3 seconds.
			if(GetState() == PLAYER_STATE.ARCADE_BATTER)
			{
				Singleton<BaseballGame>.Instance.SaveState();

				TriggerAnim(ANIM.ARCADE_BATTER_PREP_TO_SWING);
								
				SetState(PLAYER_STATE.ARCADE_BATTER_PREP_SWING);
			
				Singleton<BaseballGame>.Instance.SetDisplayOptions(true);
				
				prepSwingTimer = 3f;
			
				prepAnimTimer = 0;
			}
			
			if(GetState() == PLAYER_STATE.READY)
			{			
				Singleton<BaseballGame>.Instance.SaveState();
				
				// The one-hand bat grip timer restarts only for a new batter.
				if(Singleton<BaseballGame>.Instance.NewBatterToPlate)
				{
					prepAnimTimer = 0;
				}
				
				TriggerAnim(ANIM.BATTER_PREP_TO_SWING);
				
				SetState(PLAYER_STATE.BATTER_PREP_SWING);

				Singleton<BaseballGame>.Instance.SetDisplayOptions(true);
				
			}
		}
	}
	#endregion
	
	#region CatchBall
	// check for the fielders catching the ball
	void	CatchBall()
	{
		// Runs while the ball is loose, for defending players other than dugout or runner ids,
		// with the ball in play or during the pre-pitch waits and the wind-up.
		if(Baseball.ball.IsLocked() == null)
		{
			if(id != Global.POSITION.DUGOUT && id != Global.POSITION.RUNNER && team != null)
			{
				if(team.GetState() == TEAM_STATE.BALL_IN_PLAY || team.GetState() == TEAM_STATE.PITCHER_WIND_UP || team.GetState() == TEAM_STATE.WAIT_BATTER_UP ||
                    team.GetState() == TEAM_STATE.WAIT_STRIKEZONE_TAP )
				{
					if(team.GetStrategy() == STRATEGY.DEFENSIVE)
					{
						// The ball must be within pickupDistance of the catching hand by the
						// squared ground distance, and within pickupDistanceY vertically.
						if( (DistanceToBallXZ() <= Baseball.pickupDistance) && (DistanceToBallY() < Baseball.pickupDistanceY))
						{							
							// fumble for specific powerups
							POWERUPS	p = Baseball.ball.GetPowerUp();
							
							#region fumble for screaming
							// Screamer: a moving ball beats the catch unless the random roll is at
							// or below chanceToDropScreamer.
							if((p == POWERUPS.SCREAMING) && (Baseball.ball.xzVelocity > Baseball.smallVelocity) && ( Random.Range( 0f, 1f) > Baseball.chanceToDropScreamer))
							{
								ClearPlayerCatchFlags();
								
								Baseball.ball.StopLock(this, 4f);
								
								return;
							}
							#endregion

							#region fumble for vortex
							// did they "fumble" because of vortex
							if((p == POWERUPS.VORTEX) || Singleton<BaseballGame>.Instance.NoCatchPersist)
							{
								// see if the ball is still rotating
								if(Baseball.ball.xzVelocity > Baseball.smallVelocity)
								{
									// Vortex: a moving ball cannot be caught, and NoCatchPersist
									// makes every fielder fumble it until it slows. Reaching the
									// checks below clears the flag.
									ClearPlayerCatchFlags();
									
									Baseball.ball.StopLock(this, 4f);
									
									Singleton<BaseballGame>.Instance.NoCatchPersist = true;

									return;
								}
							}
							#endregion
							
							Singleton<BaseballGame>.Instance.NoCatchPersist = false;
							
							#region fumble for sonicboom
							// Sonic boom and orange crush balls cannot be caught while moving.
							if((p == POWERUPS.SONICBOOM) && (Baseball.ball.xzVelocity > Baseball.smallVelocity))
							{
								ClearPlayerCatchFlags();
								
								Baseball.ball.StopLock(this, 2f);
								
								return;
							}
							#endregion

							#region fumble for orangecrush
							if((p == POWERUPS.ORANGECRUSH) && (Baseball.ball.xzVelocity > Baseball.smallVelocity))
							{
								ClearPlayerCatchFlags();
								
								Baseball.ball.StopLock(this, 4f);
								
								return;
							}
							#endregion
							
							#region fumble for butterball				
							// Until two pops have happened, butterball contact is a fumble. Once
							// the ball is still, each pop throws it 1 unit up and 1 unit toward a
							// random diagonal, for example from (5,0,5) to (6,1,4), with at least
							// half a second between pops.
							if((p == POWERUPS.BUTTER) && (Singleton<BaseballGame>.Instance.FumbleCount < 2f))
							{
								ClearPlayerCatchFlags();
								
								Baseball.ball.StopLock(this, 0.7f);

								
								if((fumbleDelay != 0) || (Baseball.ball.xzVelocity > Baseball.smallVelocity))
								{
									return;
								}
								
								Vector3			pos = gameObject.transform.position;
								float			sx = -1f;
								float			sz = -1f;
								
								if(Random.Range(0f, 1f) > 0.5f)
								{
									sx = 1f;
								}
								
								if(Random.Range(0f, 1f) > 0.5f)
								{
									sz = 1f;
								}
								
								pos.x += sx;
								pos.z += sz;
								pos.y += 1f;
								
								Baseball.ball.ThrowTo(pos, 0.5f);
								
								Singleton<BaseballGame>.Instance.FumbleCount ++;
								fumbleDelay = 0.5f;

								
								return;
							}
							#endregion

							// clear fumble flag
							Singleton<BaseballGame>.Instance.FumbleCount = 0f;
							
							// was the ball hit
							bool	hs = Baseball.ball.GetBallHitStatus();
							
							//catchCheck
							bool	force = false;
							// A ball reaching the path index chosen for this fielder's catch
							// animation locks even beyond pickup distance.
							if( Baseball.ball.GetBallIndex() != 0 && catchIndex == Baseball.ball.GetBallIndex() )
							{
								force = true;
							}
							
							// lock the ball...
							// the "BallLock" function determines whether the ball should be locked and at what point during the catch animation.
							if( !BallLock( force) )
							{
								// BallLock can refuse, for example during a fumble animation.
								return;
							}
							
							// allow the ball to inbound to the player
							InboundBall = false;
							
							GlobalSingleton<Quadarel.AudioManager>.Instance.CatchStandard(gameObject.transform.position);
							
							// Once caught, the fielder stops and cancels the move.
							runSpeed = 0f;
							
							SetSubState(PLAYER_SUBSTATE.NONE);
							
							// run off.. or a batter ball
							if(Singleton<BaseballGame>.Instance.HomeRunMode || Singleton<BaseballGame>.Instance.AutomaticDoubleMode)
							{
								// threw overhand
								if(id == Global.POSITION.PITCHER)
								{
									SetState(PLAYER_STATE.RETURN_DEFAULT);
								}
								else
								{
									SetState(PLAYER_STATE.THROW_TO_PITCHER);
								}
								
								return;
							}
							else if(hs)
							{
								// check to see if a runner is out because of this
								BaseballPlayer		bp;
								
								// A catch while the ball reports hit status puts the batter-runner
								// out and sends the batting team's runners back.
								bp = Singleton<BaseballGame>.Instance.GetBatterRunner();
								
								Singleton<BaseballGame>.Instance.ResetFoul();
								
								if(bp != null)
								{
									Global.Log(Global.DEBUG_GAMEPLAY, "  " + bp.kid.DisplayName + " is caught out by " + kid.DisplayName);

									bp.PlayerIsOut(true);

									Singleton<BaseballGame>.Instance.OffensiveTeam.RunBack();
									
									
								}
								
								// delete ball tracking particle
								Baseball.ball.NoValidCatch();
							}
							
							// Each catch gives the human another humanFieldingRefreshTime to
							// decide.
							if(Singleton<BaseballGame>.Instance.HumanFielding)
							{
								Singleton<BaseballGame>.Instance.HumanFieldingTimer = Baseball.humanFieldingRefreshTime;
							}
							
							switch(id)
							{
							// FIRST BASE
							case Global.POSITION.BASE_1:
								{
									// Base fielders handle the runner heading to their own base;
									// second base uses BASE_2_PLATE and the catcher uses the
									// plate.
									Global.POSITION p1 = Global.POSITION.BASE_1;
									BaseLogic(team.IsInboundFirst(), p1);
									break;
								}
								
							// SECOND BASE
							case Global.POSITION.BASE_2:
								{
									Global.POSITION p2 = Global.POSITION.BASE_2_PLATE;
									BaseLogic(team.IsInboundSecond(), p2);
									break;
								}
								
							// THIRD BASE
							case Global.POSITION.BASE_3:
								{
									Global.POSITION p3 = Global.POSITION.BASE_3;
									BaseLogic(team.IsInboundThird(), p3);
									break;
								}
								
							// FOURTH POSITION
							case Global.POSITION.CATCHER:
								{
									Global.POSITION p4 = Global.POSITION.PLATE;
									BaseLogic(team.IsInboundFourth(), p4);
									break;
								}
								
							// PITCHER
							case Global.POSITION.PITCHER:
								// throw to a base if not locked onto
								if(!Singleton<BaseballGame>.Instance.HumanFielding &&
									(MakeBestThrow() == null))
								{
									// A pitcher with nowhere to throw returns to default.
									SetState(PLAYER_STATE.RETURN_DEFAULT);
								}
								break;
								
							default:
								// Other fielders throw when fielding, unless a pickoff is in
								// progress or a human is in control.
								if((state == PLAYER_STATE.LEAD_FIELDER) || (state == PLAYER_STATE.BACKUP_FIELDER))
								{
									if(!Singleton<BaseballGame>.Instance.PickOff && !Singleton<BaseballGame>.Instance.HumanFielding)
									{
										MakeBestThrowOrPitcher();
									}
								}
								break;	
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// A forced runner is out only if this fielder is already on the base; otherwise only the move
	/// starts. Unforced runners are tagged, and with no runner the fielder looks for a throw.
	/// </summary>
	void	BaseLogic(BaseballPlayer runner, Global.POSITION gp)
	{
		// check to see if a runner is in the way
		if(runner != null)
		{
			// if force out happening, then move to the first base
			if(runner.forceOutBase != 0)
			{
				if(MoveTo(gp))
				{
					runner.PlayerIsOut();
					GlobalSingleton<Quadarel.AudioManager>.Instance.FielderTag(gameObject.transform.position);
				}
			}
			else
			{
				StartTag(runner);
			}
		}
		else if(!Singleton<BaseballGame>.Instance.PickOff && !Singleton<BaseballGame>.Instance.HumanFielding) // wait till we are close to the base
		{
			MakeBestThrowOrPitcher();
		}
	}
	
	void	StartTag(BaseballPlayer runner)
	{
		SetState(PLAYER_STATE.TAG);
		
		// Zero delay lets the TAG state run on the next state pass.
		delay = 0f;
		
		tagTarget = runner;
		GlobalSingleton<Quadarel.AudioManager>.Instance.FielderTag(gameObject.transform.position);
	}
	
	/// <summary>
	/// Turns each start flag into its contact flag once, with a short reset timer and settle delay.
	/// Out of reach without force, it refuses. A fumble never locks the ball; other catches lock
	/// through LockBallToPlayer.
	/// </summary>
	bool	BallLock( bool force = false)
	{		
		// distance to the ball is too far away and the index is not equal
		if(!force && DistanceToBallXZ() > Baseball.pickupDistance)
		{
			return false;
		}
		
		if(startHigh && !catchHigh)
		{
			catchResetTimer  = 0.8f;
			catchHigh = true;
			
			delay = Baseball.catchSettleDelay;
		}
		
		if(startMid && !catchMid)
		{
			catchResetTimer = 0.3f;
			catchMid = true;
			
			delay = Baseball.catchSettleDelay;
		}
		
		if(startGround && !catchGround)
		{
			catchResetTimer = 1.1f;
			catchGround = true;
			
			delay = Baseball.catchGroundSettleDelay;
		}
		
		if(startFumble && !catchFumble)
		{
			catchResetTimer = 0.85f;
			catchFumble = true;
			
			delay = Baseball.catchSettleDelay;
			
			return false;
		}

		return !startFumble && Baseball.ball.LockBallToPlayer(this, false);
	}
	
	// clears all flags
	public void ClearPlayerCatchFlags()
	{
		// Clears contact and start flags, the chosen trigger index and the running mark, so
		// DecideAnimation can choose again.
		catchHigh = catchMid = catchGround = catchDive = catchFumble = false;
		
		startGround = startFumble = startMid = startHigh = highCatch = false;
		
		catchIndex = 0;
		
		catchAnimRunning = false;
	}
	#endregion

	#region SetLookatFromState
	void	SetLookatFromState()
	{
		// No turning during a dive or a move lock.
		if(catchDive || (moveLock != 0f))
		{
			// we are catching not looking
			return;
		}
		
		// if still in the middle of a look, carry on.
		looking = LookAt(lookAtTarget, Baseball.turnOnSpotSpeed);
		
		// Standing still: at the start positions, face the pitcher, or the catcher faces the
		// pitcher, and become READY once facing. During the wait for the batter and the wind-up,
		// everyone not on a base or leading off faces the plate, except the defending pitcher, who
		// faces a side point chosen by throwing hand.
		if(subState == PLAYER_SUBSTATE.NONE)
		{
			switch(team.GetState())
			{
			case TEAM_STATE.WAIT_START_POSITIONS:
				if(id == Global.POSITION.CATCHER )
				{
					SetLookAtTarget("wait start 1", Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER));
				}
				else
				{
					SetLookAtTarget("wait start 2", Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.CATCHER));
				}
				
				if(looking)
				{
					SetState(PLAYER_STATE.READY);
				}
				break;
				
			case TEAM_STATE.WAIT_BATTER_UP:
			case TEAM_STATE.PITCHER_WIND_UP:
				if(GetState() != PLAYER_STATE.AT_FIRST && GetState() != PLAYER_STATE.AT_SECOND && GetState() != PLAYER_STATE.AT_THIRD &&
					GetState() != PLAYER_STATE.STEAL_SECOND && GetState() != PLAYER_STATE.STEAL_THIRD && GetState() != PLAYER_STATE.STEAL_FOURTH)
				{
					if(id == Global.POSITION.PITCHER && team.GetStrategy() == STRATEGY.DEFENSIVE)
					{
						if(IsLeftHandedThrow())
						{
							SetLookAtTarget("pitcher wind up", Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER_LOOK_LEFT));
						}
						else
						{
							SetLookAtTarget("pitcher wind up 2", Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER_LOOK_RIGHT));
						}
					}
					else
					{
						SetLookAtTarget("pitcher wind up 3", Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE));
					}
				}
				break;
				
			default:
				// don't drag out to watch moveTo, until we reach the target
				break;
			}
		}
		else
		{
			// While moving, face the move target.
			SetLookAtTarget("move target", moveToTarget);
		}
	}
	
	/// <summary>
	/// Changes the look target unless the player is diving, move-locked or sliding. Repeating the
	/// current target leaves the looking flag unchanged.
	/// </summary>
	void	SetLookAtTarget(string s, Vector3 t)
	{
		// dont interupt if we are diving, leads to snapping of head
		if(catchDive || (moveLock != 0f))
		{
			return;
		}
		
		if(slide)
		{
			return;
		}
		
		// no need to do anything if we are at the same spot
		if(t == lookAtTarget)
		{
			return;
		}
		
		lookAtTarget = t;
		looking = false;
	}
	
	void	SetLookAtTarget(string s, float x, float y, float z)
	{
		Vector3	pos = new Vector3();
		
		pos.Set(x, y, z);
		
		SetLookAtTarget(s, pos);
	}
	
	void	SetLookAtTarget(string s, Global.POSITION p)
	{
		SetLookAtTarget(s, Singleton<BaseballGame>.Instance.GetPosition(p));
	}
	#endregion	
	
	#region runTo, runFrom, startPickle
	// need to confirm now if its safe to run back to the previous base
	public void	RunToSafest()
	{
		// we need to run back, so work out the safest base to run to
		BaseballPlayer		fielder = Baseball.ball.IsLocked();
		// The tagger is the ball holder, but only if it is in TAG with this runner as its target.
		BaseballPlayer		pickler = null;
		
		if(fielder != null)
		{
			if(fielder.GetState() == PLAYER_STATE.TAG)
			{
				if(fielder.tagTarget == this)
				{
					pickler = fielder;
				}
			}
		}
		
		// Steals always go back. An advancing runner goes back when it is nearer the base behind
		// than the one ahead, or when the tagger is nearer the target base; a returning runner
		// turns forward on the mirror test. Distances are measured from the throwing hand.
		switch(GetState())
		{
		case PLAYER_STATE.STEAL_SECOND:
			StealReset();
			SetBackTargetBase(1);
			break;
			
		case PLAYER_STATE.STEAL_THIRD:
			StealReset();
			SetBackTargetBase(2);
			break;
			
		case PLAYER_STATE.STEAL_FOURTH:
			StealReset();
			SetBackTargetBase(3);
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_SECOND:
			if((DistanceToFirstSquared() < DistanceToSecondSquared()) || 
				((pickler != null) && (pickler.DistanceToSecondSquared() < DistanceToSecondSquared())))
			{
				SetBackTargetBase(1);
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_THIRD:
			if((DistanceToSecondSquared() < DistanceToThirdSquared()) || 
				((pickler != null) && (pickler.DistanceToThirdSquared() < DistanceToThirdSquared())))
			{
				SetBackTargetBase(2);
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
			if((DistanceToThirdSquared() < DistanceToFourthSquared()) || 
				((pickler != null) && (pickler.DistanceToFourthSquared() < DistanceToFourthSquared())))
			{
				SetBackTargetBase(3);
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST:
			if((DistanceToSecondSquared() < DistanceToFirstSquared()) ||
				((pickler != null) && (pickler.DistanceToFirstSquared() < DistanceToFirstSquared())))
			{
				SetTargetBase(2);
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND:
			if((DistanceToThirdSquared() < DistanceToSecondSquared()) ||
				((pickler != null) && (pickler.DistanceToSecondSquared() < DistanceToSecondSquared())))
			{
				SetTargetBase(3);
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD:
			if((DistanceToFourthSquared() < DistanceToThirdSquared()) ||
				((pickler != null) && (pickler.DistanceToThirdSquared() < DistanceToThirdSquared())))
			{
				SetTargetBase(4);
			}
			break;
		}
	}
	

	
	// check to see if a tag has run the player out of their base location
	public void	RunFromTag()
	{
		// A runner who is already sliding cannot change direction.
		if(slide)
		{
			// too late
			return;
		}
		
		// we need to run back, so work out the safest base to run to
		BaseballPlayer		fielder = Baseball.ball.IsLocked();
		BaseballPlayer		pickler = null;
		
		if(fielder != null)
		{
			if(fielder.GetState() == PLAYER_STATE.TAG)
			{
				if(fielder.tagTarget == this)
				{
					pickler = fielder;
				}
			}
		}
		
		// Only a tagger nearer the runner's target base turns the runner around, and that tagger
		// then starts a pickle.
		switch(GetState())
		{
		case PLAYER_STATE.WAIT_RUN_TO_SECOND:
			if((pickler != null) && (pickler.DistanceToSecondSquared() < DistanceToSecondSquared()))
			{
				SetBackTargetBase(1);
				pickler.StartPickle();
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_THIRD:
			if((pickler != null) && (pickler.DistanceToThirdSquared() < DistanceToThirdSquared()))
			{
				SetBackTargetBase(2);
				pickler.StartPickle();
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
			if((pickler != null) && (pickler.DistanceToFourthSquared() < DistanceToFourthSquared()))
			{
				SetBackTargetBase(3);
				pickler.StartPickle();
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST:
			if((pickler != null) && (pickler.DistanceToFirstSquared() < DistanceToFirstSquared()))
			{
				SetTargetBase(2);
				pickler.StartPickle();
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND:
			if((pickler != null) && (pickler.DistanceToSecondSquared() < DistanceToSecondSquared()))
			{
				SetTargetBase(3);
				pickler.StartPickle();
			}
			break;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD:
			if((pickler != null) && (pickler.DistanceToThirdSquared() < DistanceToThirdSquared()))
			{
				SetTargetBase(4);
				pickler.StartPickle();
			}
			break;
		}
	}
	
	void	StartPickle()
	{
		// The first pickle throw waits a random 0.2–0.9 seconds.
		pickleDelay = Random.Range(0.2f, 0.9f);
		SetState(PLAYER_STATE.PICKLE);
	}
	#endregion
	
	#region RunBack
	public void	RunBack()
	{
		// Sends stealing or advancing runners back one base; runners already going back keep
		// going.
		switch(GetState())
		{
		case PLAYER_STATE.STEAL_SECOND:
			StealReset();
			SetBackTargetBase(1);
			break;
			
		case PLAYER_STATE.STEAL_THIRD:
			StealReset();
			SetBackTargetBase(2);
			break;
			
		case PLAYER_STATE.STEAL_FOURTH:
			StealReset();
			SetBackTargetBase(3);
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_SECOND:
			SetBackTargetBase(1);
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_THIRD:
			SetBackTargetBase(2);
			break;
			
		case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
			SetBackTargetBase(3);
			break;
		}
	}
	
	#endregion
	
	#region PlayerIsOut
	/// <summary>
	/// Out: reset the play flags, head to the dugout, take the dugout id and stop any slide. Outs
	/// increase, and 80% of the time the player is dejected for 3 seconds.
	/// </summary>
	public void	PlayerIsOut(bool caught = false)
	{
		ResetPlayer();
		Singleton<BaseballGame>.Instance.SetHudStealColor();
		// Passing true saves the dugout as defaultTarget, which RETURN_DEFAULT then follows.
		MoveTo(Global.POSITION.DUGOUT, true);
		SetID(Global.POSITION.DUGOUT);
		SetState(PLAYER_STATE.RETURN_DEFAULT);
		
		if(Singleton<BaseballGame>.Instance.SoftAudioSurface)
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStopLoop();
		}
		else
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.SlideStopLoop_Cement();
		}
			
		slide = false;
		slideTimer = 0f;
		slid = false;
		
		Singleton<BaseballGame>.Instance.IncreaseOuts();
		
		if(Random.Range(0f, 1f) > 0.2f)
		{
			dejected = 3f;
		}
	}
	#endregion
	
	#region MakeBestThrow
	// try to figure out where to throw the ball
	BaseballPlayer	MakeBestThrow()
	{
		// Only the holder throws. Each base with a runner, other than the fielder's own base,
		// costs the runner's distance to its runner spot plus this fielder's throwing-hand
		// distance to the base, and the lowest cost wins. With 10 + 15 = 25 for second and 8 + 20
		// = 28 for third, the throw goes to second.
		if(Baseball.ball.IsLocked() != this)
		{
			return null;
		}
		 
		BaseballPlayer	firstRunner;
		BaseballPlayer	secondRunner;
		BaseballPlayer	thirdRunner;
		BaseballPlayer	fourthRunner;
		// Starting at 1000 means a cost of 1000 or more is never chosen, and ties keep the earlier
		// base.
		float			distance = 1000f;
		int				throwBase = 0;
		
		// look for the first runner
		firstRunner = team.IsRunnerFirst();
		
		if((firstRunner != null) && (id != Global.POSITION.BASE_1))
		{
			float		t;
			
			t = firstRunner.DistanceToFirstRunner() + DistanceToFirst();
			
			throwBase = 1;
			distance = t;
		}
		
		secondRunner = team.IsRunnerSecond();
		
		if((secondRunner != null) && (id != Global.POSITION.BASE_2))
		{
			float		t;
			
			t = secondRunner.DistanceToSecondRunner() + DistanceToSecond();
			
			if(t < distance)
			{
				throwBase = 2;
				distance = t;
			}
		}
		
		thirdRunner = team.IsRunnerThird();

		if((thirdRunner != null) && (id != Global.POSITION.BASE_3))
		{
			float		t;
			
			t = thirdRunner.DistanceToThirdRunner() + DistanceToThird();
			
			if(t < distance)
			{
				throwBase = 3;
				distance = t;
			}
		}

		fourthRunner = team.IsRunnerFourth();

		// Home is considered even for the catcher, who then runs to the plate; in that case the
		// method returns this player rather than the runner.
		if(fourthRunner != null)
		{
			float		t;
			
			t = fourthRunner.DistanceToFourth() + DistanceToFourth();
			
			if(t < distance)
			{
				throwBase = 4;
				distance = t;
			}
		}
		
		switch(throwBase)
		{
		case 1:
			ThrowTo(Global.POSITION.BASE_1);
			return firstRunner;
			
		case 2:
			ThrowTo(Global.POSITION.BASE_2);
			return secondRunner;
			
		case 3:
			ThrowTo(Global.POSITION.BASE_3);
			return thirdRunner;
			
		case 4:
			if(id == Global.POSITION.CATCHER)
			{
				ThrowTo(Global.POSITION.PLATE);
				return this;
			}
			else
			{
				ThrowTo(Global.POSITION.PLATE);
				return fourthRunner;
			}
			
		default:
			return null;
		}
	}
	#endregion

	/// <summary>
	/// Must be set before the first Update, which reads team every frame.
	/// </summary>
	public void SetTeam(BaseballTeam t)
	{
		team = t;
	}
	
	#region LookAt,MoveTo,InitialMove
	//
	public bool	LookAt(Vector3 pos, float turnSpeed)
	{
		// Turns toward pos and returns true once within facingTolerance. a is the angle from
		// straight back to the direction away from pos, given a sign by which side of the left
		// axis it falls on.
		Vector3	d;
		float	a;
		float 	s;
		float	c;
		float 	max;
		
		d = transform.position - pos;
		a = Vector3.Angle(Vector3.back, d);
		
		// Standing on the spot, the facing value takes the angle and the method reports facing
		// without turning the body.
		if(d.sqrMagnitude < Baseball.movingTolerance*Baseball.movingTolerance)
		{
			facingDirection = a;
			return true;
		}
		
		a *= Mathf.Sign(Vector3.Dot(d, Vector3.left));
	
		// work out shortest angle
		s = a - facingDirection;
		
		max = turnSpeed * GameTime.DeltaTime;
		// The step is the remaining angle times turnSpeed × deltaTime, so the turn slows down as
		// it nears the target. Once turnSpeed × deltaTime passes 1, the facing snaps to the target.
		c = s * max;
		
		// Example: facing 0, target 90 and a factor of 0.2 turns 18 degrees this frame, then 14.4
		// of the remaining 72 on the next.
		if(max > 1f)
		{
			facingDirection = a;
		}
		else
		{
			facingDirection += c;
		}
		
		transform.rotation = Quaternion.Euler(0f, facingDirection, 0f);
		
		float	f = Mathf.Abs(a - facingDirection);
		
		return f < Baseball.facingTolerance;
	}
	
	
	// move to a position on the field
	public bool	MoveTo(Global.POSITION loc, bool ret = false)
	{
		// Looks up the field spot and moves there.
		moveToTarget = Singleton<BaseballGame>.Instance.GetPosition(loc);
	
		return MoveTo(moveToTarget, ret);
	}
	
	// moves the character some of the way to its first set position
	public bool 	InitialMoveTo(Global.POSITION loc, bool ret = false)
	{
		// Jumps 50–90% of the way first: going from (0,0,0) to (10,0,0) with 0.7, the player
		// appears at (7,0,0) and walks the rest.
		moveToTarget = Singleton<BaseballGame>.Instance.GetPosition(loc);
		
		Vector3		pos;
		
		pos = transform.position;
		
		transform.position = pos + ( ( moveToTarget - pos) * Random.Range(0.5f, 0.9f));
		
		return MoveTo(moveToTarget, ret);
	}
	
	// move to a position in world space
	public bool	MoveTo(Vector3 pos, bool ret = false)
	{
		// Turns off root motion unless diving, and refuses while move-locked, returning false with
		// the target unchanged. Otherwise it clears the stance and any pending catch request, then
		// returns true at once if the player is within initialMovingTolerance, or starts MOVE_TO
		// and returns false.
		if(!catchDive)
		{
			animator.applyRootMotion = false;
		}
		
		if(moveLock != 0)
		{
			return false;
		}
		
		atPlate = false;
		
		if(setAnimationWhenMoveFinished)
		{
			setAnimationWhenMoveFinished = false;
		}
		
		moveToTarget = pos;
	
		if(!Global.CloseEnoughXZ(transform.position, moveToTarget, Baseball.initialMovingTolerance))
		{
			// When ret is true, the destination also becomes defaultTarget, but only when an
			// actual move is needed.
			if(ret)
			{
				defaultTarget = moveToTarget;
			}

			SetSubState(PLAYER_SUBSTATE.MOVE_TO);
			
			return false;
		}
		else
		{
			SetSubState(PLAYER_SUBSTATE.NONE);
			return true;
		}
	}
	
	#endregion
	
	#region SetID, GetID
	public Global.POSITION DefensiveID
	{
		get { return defensiveId; }
		set { defensiveId = value; }
	}
	
	/// <summary>
	/// When RunOff is set, players run the whole way; otherwise they start part of the way there.
	/// </summary>
	public void SetToDefensiveID()
	{
		SetID(defensiveId);
		if(Singleton<BaseballGame>.Instance.RunOff)
		{
			MoveTo(defensiveId, true);
		}
		else
		{
			InitialMoveTo(defensiveId, true);
		}
	}
	#endregion
	
	#region LockToGround
	/// <summary>
	/// Keeps moves on the ground; with ret, the default spot is flattened too.
	/// </summary>
	public void LockToGround(bool ret = false)
	{
		moveToTarget.y = 0f;
		if(ret)
		{
			Vector3	p;
			
			p = defaultTarget;
			p.y = 0f;
			
			defaultTarget = p;
		}
	}
	#endregion
	
	#region TriggerAnim
	/// <summary>
	/// Sets animation flags and the delay that holds the state switch during each animation: 2.133
	/// seconds for the pitch, 2.333 for the batter prep and 0.56 for swings. Swings also play the
	/// swing sound 0.2 seconds in and tell the game a swing happened.
	/// </summary>
	public void TriggerAnim(ANIM anm)
	{
		switch(anm)
		{
			case ANIM.PITCHER_THROW:
				pitch = true;
				readyToPitch = false;
				delay = 2.133f;
				break;
			case ANIM.PITCHER_PREP_TO_THROW:
				readyToPitch = true;
				break;
				
			case ANIM.ARCADE_BATTER_PREP_TO_SWING:
				atPlate = true;
				break;
				
			case ANIM.BATTER_PREP_TO_SWING:
				atPlate = true;
				delay = 2.333f;
				break;
				
			case ANIM.BATTER_SWING_BUNT:
				animator.SetTrigger("bunt");
				Global.Log(Global.DEBUG_GAMEPLAY, "  Bunt anim triggered");
				delay = 0.56f;
				swingAudioTrigger = 0.2f;
				
				Singleton<BaseballGame>.Instance.SwingAtBall = true;
				break;
			

			case ANIM.BATTER_SWING_LINEDRIVE:
				animator.SetTrigger("lineDrive");
				Global.Log(Global.DEBUG_GAMEPLAY, "  Normal swing anim triggered");
				delay = 0.56f;
				swingAudioTrigger = 0.2f;
				
				Singleton<BaseballGame>.Instance.SwingAtBall = true;
				break;
		}
	}
	#endregion
	
	#region ResetPitch
	/// <summary>
	/// Puts the pitcher back in the set position with no delay pending.
	/// </summary>
	public void ResetPitch()
	{
		readyToPitch = true;
		pitch = false;
		delay = 0f;
	}
	#endregion
	
	#region DistancesToX
	/// <summary>
	/// Ball distances are measured from the catching hand, not the body.
	/// </summary>
	public float DistanceToBall()
	{
		Vector3 	d;
		
		d = Baseball.ball.Position - GetHandCatch();
		
		return d.magnitude;
	}
	
	public float SqrDistanceToBall()
	{
		Vector3 	d;
		
		d = Baseball.ball.Position - GetHandCatch();
		
		return d.sqrMagnitude;
	}
	
	public float SqrDistanceToLandingPosition()
	{
		Vector3 	d;
		
		d = Baseball.ball.PredictLandingPosition() - GetHandCatch();
		
		return d.sqrMagnitude;
	}
	
	// what is the xz distance from my position to the ball position
	float DistanceToBallXZ()
	{
		// Returns the squared ground-plane distance from the catching hand.
		Vector3 pos;
		
		pos = GetHandCatch();
		
		return DistanceToBallXZ(pos);
	}
	
	float	DistanceToBallY()
	{
		Vector3 pos;
		
		pos = GetHandCatch();
		
		return DistanceToBallY(pos);
	}
	
	/// <summary>
	/// Height difference only.
	/// </summary>
	float	DistanceToBallY(Vector3 pos)
	{
		return Mathf.Abs(Baseball.ball.Position.y - pos.y);
	}
	
	// xz distance to pos
	float DistanceToBallXZ(Vector3 pos)
	{
		Vector3 	pos1;
		
		pos1 = Baseball.ball.Position;
		pos1.y = 0f;
		pos.y = 0f;
		
		return((pos1 - pos).sqrMagnitude);
	}
	
	// distance to first base from my position
	float DistanceToFirst()
	{
		// Base distances are measured from the throwing hand; second base uses the BASE_2_PLATE
		// spot.
		Vector3 f, pos;
		
		pos = GetHandThrow();
		f = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1);
		
		return (f - pos).magnitude;
	}
	
	// distance to second base from my position
	float DistanceToSecond()
	{
		Vector3 s, pos;
		
		pos = GetHandThrow();
		s = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE);
		
		return (s - pos).magnitude;
	}
	
	// distance to third base from my position
	float DistanceToThird()
	{
		Vector3 t, pos;
		
		pos = GetHandThrow();
		t = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3);
		
		return (t - pos).magnitude;
	}
	
	/// <summary>
	/// The runner variants measure to the spot where runners stand rather than to the bag.
	/// </summary>
	float DistanceToFirstRunner()
	{
		Vector3 f, pos;
		
		pos = GetHandThrow();
		f = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1_RUNNER);
		
		return (f - pos).magnitude;
	}
	
	// distance to second base from my position
	float DistanceToSecondRunner()
	{
		Vector3 s, pos;
		
		pos = GetHandThrow();
		s = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_RUNNER);
		
		return (s - pos).magnitude;
	}
	
	// distance to third base from my position
	float DistanceToThirdRunner()
	{
		Vector3 t, pos;
		
		pos = GetHandThrow();
		t = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3_RUNNER);
		
		return (t - pos).magnitude;
	}
	
	float DistanceToFourth()
	{
		Vector3 f, pos;
		
		pos = GetHandThrow();
		f = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE);
		
		return (f - pos).magnitude;
	}
	
	//	
	float DistanceToFirstSquared()
	{
		// Squared variants for comparisons that need no square root.
		Vector3 f, pos;
		
		pos = GetHandThrow();
		f = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_1);
		
		return (f - pos).sqrMagnitude;
	}
	
	// distance to second base from my position
	float DistanceToSecondSquared()
	{
		Vector3 s, pos;
		
		pos = GetHandThrow();
		s = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_PLATE);
		
		return (s - pos).sqrMagnitude;
	}
	
	// distance to third base from my position
	float DistanceToThirdSquared()
	{
		Vector3 t, pos;
		
		pos = GetHandThrow();
		t = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3);
		
		return (t - pos).sqrMagnitude;
	}
	
	float DistanceToFourthSquared()
	{
		Vector3 f, pos;
		
		pos = GetHandThrow();
		f = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PLATE);
		
		return (f - pos).sqrMagnitude;
	}

	#endregion

	#region Visible/Invisible
	// are we visible
	public void Visible(bool enable)
	{
		// Renderers change only when visibility changes. Only skinned meshes are switched; the
		// drop shadow is handled separately.
		if(visible != enable)
		{
			visible = enable;
			
			// hide the player
			SkinnedMeshRenderer[] smr = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(SkinnedMeshRenderer mr in smr)
			{
				mr.enabled = enable;
			}
		}
	}
	#endregion
	
	#region SetPosition
	// set the position to a set field location
	public void SetPosition(Global.POSITION loc)
	{
		// Teleports to a field spot without starting a move or changing state.
		transform.position = Singleton<BaseballGame>.Instance.GetPosition(loc);
	}
	#endregion
	
	#region IncreaseLead
	// move a step towards the maximum leadoff
	public bool	IncreaseLeadOff()
	{
		// yep for human only
		// increase lead
		if((currentLeadOff == targetLeadOff) && (currentLeadOff < Baseball.maxLeadOff))
		{
			// A lead request adds one step only after the last shuffle has completed and while the
			// lead is below maxLeadOff; the method always returns true.
			++targetLeadOff;
		}
		
		
		return true;
	}
	#endregion
	
	#region Distance
	// work out the distance from the player to a position
	public float	GetDistance(Vector3 pos)
	{
		// Distance from the body position, unlike the hand-based ball distances.
		Vector3		dist;
		
		dist = pos - gameObject.transform.position;
		
		return dist.magnitude;
	}
	#endregion
	
	#region animStrike
	public bool	GetMotion()
	{
		return animator.applyRootMotion;
	}
	
	// player is playing the strike anim?
	public void		SetStrike(bool e)
	{
		animStrike = e;
	}
	#endregion

	#region stats
	//
	public void	AddEarnedRun()
	{
		today.earnedRuns++;
	}
	
	//
	public void	AddPitchedInning()
	{
		today.inningsPitched++;
	}
	
	// add an error
	public void	AddError()
	{
		// The play-wide error flag makes runners who reach base during this play score unearned
		// runs.
		today.errors++;
		Singleton<BaseballGame>.Instance.errorThisPlay = true;
	}
	
	// got a run, so play an animation, do stats etc.
	void	GotARun()
	{
		// Scoring: count the run, clear the forced base and credit the team. Outside home run mode
		// the commentator calls it, and the defending pitcher is charged an earned run unless this
		// runner reached base on an error.
		today.runs++;
		forceOutBase = 0;
		
		team.Scored();
		
		if(!Singleton<BaseballGame>.Instance.HomeRunMode)
		{
			Singleton<BaseballGame>.Instance.audioSupport.CommentatorRunScored(this);
		}
		
		BaseballPlayer		pitcher;
		
		pitcher = Singleton<BaseballGame>.Instance.DefensiveTeam.GetPlayer(Global.POSITION.PITCHER);
		
		if((pitcher != null) && !unearnedRun)
		{
			pitcher.AddEarnedRun();
		}
		
		// move to dugout
		MoveTo(Global.POSITION.DUGOUT, false);
		// The runner heads to the dugout without changing its default spot and becomes READY
		// there.
		SetID(Global.POSITION.DUGOUT);
		SetState(PLAYER_STATE.READY);
		
		// winning team?
		switch(Singleton<BaseballGame>.Instance.CheckWinRun())
		{
			// A CheckWinRun result of 0 shows the end of innings screen; -1 and any other value do
			// nothing here.
			case -1:
				// draw
				break;
			case 0:
				// human
				Singleton<BaseballGame>.Instance.ShowEndOfInningsScreen();
				break;
			default:
				break;
		}
	}
	#endregion
	
	#region Save/Load runner state
	/// <summary>
	/// Snapshots what a replayed pitch needs: state, movement targets, position, id, runs scored
	/// and the play flags.
	/// </summary>
	public void	SaveState()
	{
		savedState = GetState();
		savedLookAtTarget = lookAtTarget;
		savedSubState = subState;
		
		savedPosition = gameObject.transform.position;
		savedMoveToTarget = moveToTarget;
		savedDefaultTarget = defaultTarget;
		
		savedId = id;
		savedRuns = today.runs;
		
		savedForceOutBase = forceOutBase;
		saveReadyToPitch = readyToPitch;
		savedAtPlate = atPlate;
		savedPrep = prep;
		savedPitch = pitch;
		savedDelay = delay;
		savedBatterRunner = batterRunner;
		
		Global.Log(Global.DEBUG_STATE, "    Player");
		
		Global.Log(Global.DEBUG_STATE, "      id:" + savedId.ToString());
		Global.Log(Global.DEBUG_STATE, "      state:" + savedState.ToString());
		Global.Log(Global.DEBUG_STATE, "      subState:" + savedSubState.ToString());		
		Global.Log(Global.DEBUG_STATE, "      today.runs:" + savedRuns.ToString());
	}
	
	public void	LoadState(Baseball.LOAD_TYPE loadType)
	{
		// Flags and runs are restored first; the state goes through SetState, so the unearned-run
		// rules run again.
		batterRunner = savedBatterRunner;
		delay = savedDelay;
		pitch = savedPitch;
		prep = savedPrep;
		atPlate = savedAtPlate;
		readyToPitch = saveReadyToPitch;
		forceOutBase = savedForceOutBase;
		
		today.runs = savedRuns;
		
		id = savedId;
		
		SetState(savedState);
	
		switch(loadType)
		{
		// A foul puts the player back exactly, including position, targets and the move substate.
		case Baseball.LOAD_TYPE.FOUL:
			lookAtTarget = savedLookAtTarget;
			
			moveToTarget = savedMoveToTarget;
			gameObject.transform.position = savedPosition;
			defaultTarget = savedDefaultTarget;
			subState = savedSubState;
			
			break;
			
		// An automatic double moves everyone two bases from the saved state: runners on or past
		// second score, runners around first are placed on third, and the batter is placed on
		// second.
		case Baseball.LOAD_TYPE.AUTOMATIC_DOUBLE:
			// reset variable

			atPlate = false;
			
			SetSubState(PLAYER_SUBSTATE.NONE);
		
			switch(GetState())
			{
			case PLAYER_STATE.RUN_TO_THIRD:
			case PLAYER_STATE.WAIT_RUN_TO_THIRD:
			case PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND:
			case PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD:
			case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
			case PLAYER_STATE.AT_SECOND:
			case PLAYER_STATE.AT_THIRD:
			case PLAYER_STATE.STEAL_THIRD:
			case PLAYER_STATE.STEAL_FOURTH:
				// already at third, set them as a runner
				SetSubState(PLAYER_SUBSTATE.NONE);
				
				// they already scored
				forceOutBase = 0;
				GotARun();
				break;
				
			case PLAYER_STATE.RUN_TO_SECOND:
			case PLAYER_STATE.RUN_BACK_TO_FIRST:
			case PLAYER_STATE.WAIT_RUN_TO_SECOND:
			case PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST:
			case PLAYER_STATE.AT_FIRST:
			case PLAYER_STATE.STEAL_SECOND:
				batterRunner = false;
				SetState(PLAYER_STATE.AT_THIRD);
				SetSubState(PLAYER_SUBSTATE.NONE);
				
				Vector3			pos;
				
				// The runner is placed straight onto third's runner spot, with no move.
				pos = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_3_RUNNER);
				gameObject.transform.position = pos;
				moveToTarget = pos;
				id = Global.POSITION.RUNNER;
				forceOutBase = 0;
				break;
				
			case PLAYER_STATE.RUN_TO_FIRST:
			case PLAYER_STATE.WAIT_RUN_TO_FIRST:
			case PLAYER_STATE.READY:
				// Only the batter advances from these states.
				if(id == Global.POSITION.BATTER)
				{
					SetState(PLAYER_STATE.AT_SECOND);
					SetSubState(PLAYER_SUBSTATE.NONE);
					
					pos = Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.BASE_2_RUNNER);
					gameObject.transform.position = pos;
					moveToTarget = pos;
					id = Global.POSITION.RUNNER;
					forceOutBase = 0;
					batterRunner = false;
				}
				break;
			}
			break;
		}
	
		Global.Log(Global.DEBUG_STATE, "    Player (restored)");
		
		Global.Log(Global.DEBUG_STATE, "      id:" + id.ToString());		
		Global.Log(Global.DEBUG_STATE, "      state:" + GetState().ToString());
		Global.Log(Global.DEBUG_STATE, "      subState:" + GetSubState().ToString());		
		Global.Log(Global.DEBUG_STATE, "      today.runs:" + today.runs.ToString());
	}
	#endregion
	
	#region AnimationInitialize,IsAnimationReady
	/// <summary>
	/// Enters the sampling state, and restarts from the first animation only if the state change
	/// was accepted.
	/// </summary>
	public void AnimationInitialize()
	{
		if(SetState(PLAYER_STATE.ANIMATION_INITIALIZE))
		{
			animationSetup = 0;
		}
	}
	
	/// <summary>
	/// True once every animation has had its hand recorded.
	/// </summary>
	public bool IsAnimationReady()
	{
		return (animationSetup == Baseball.maxSetupAnims);
	}
	
	#endregion
	
	#region ThrowTo
	// need to throw the ball to one of the bases
	void	ThrowTo(Global.POSITION gp)
	{	
		// Starts a throw: the receiving fielder heads for the base, the thrower faces it and
		// stops, and the throw state does the rest. For home, a catcher simply runs to the plate.
		switch(gp)
		{
		case Global.POSITION.BASE_1:
		{
			BaseballPlayer	fielder;
				
			fielder = team.GetPlayer(Global.POSITION.BASE_1);
			
			if(fielder)
			{
				fielder.MoveTo(Global.POSITION.BASE_1);
			}
			
			SetLookAtTarget("throw to 1", Global.POSITION.BASE_1);
			SetState(PLAYER_STATE.THROW_TO_FIRST);
			runSpeed = 0f;
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + kid.DisplayName + " throws to first base");
			break;
		}
		case Global.POSITION.BASE_2:
		case Global.POSITION.BASE_2_PLATE:
		{
			BaseballPlayer	fielder;
				
			fielder = team.GetPlayer(Global.POSITION.BASE_2);
			
			if(fielder)
			{
				fielder.MoveTo(Global.POSITION.BASE_2_PLATE);
			}
			
			SetLookAtTarget("throw to 2", Global.POSITION.BASE_2_PLATE);
			SetState(PLAYER_STATE.THROW_TO_SECOND);
			runSpeed = 0f;
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + kid.DisplayName + " throws to second base");
			break;
		}
		case Global.POSITION.BASE_3:
		{
			BaseballPlayer	fielder;
				
			fielder = team.GetPlayer(Global.POSITION.BASE_3);
			
			if(fielder)
			{
				fielder.MoveTo(Global.POSITION.BASE_3);
			}
			
			SetLookAtTarget("throw to 3", Global.POSITION.BASE_3);
			SetState(PLAYER_STATE.THROW_TO_THIRD);
			runSpeed = 0f;
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + kid.DisplayName + " throws to third base");
			break;
		}
		case Global.POSITION.PLATE:
		{
			if(id == Global.POSITION.CATCHER)
			{
				MoveTo(Global.POSITION.PLATE);
			}
			else
			{
				SetState(PLAYER_STATE.THROW_TO_FOURTH);
				SetLookAtTarget("throw to 4", Global.POSITION.PLATE);
				runSpeed = 0f;
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + kid.DisplayName + " throws to home");
			}
			break;
		}
		case Global.POSITION.PITCHER:
		{
			BaseballPlayer	fielder;
				
			fielder = team.GetPlayer(Global.POSITION.PITCHER);
			
			if(fielder)
			{
				fielder.MoveTo(Global.POSITION.PITCHER);
			}
			
			SetLookAtTarget("throw to pitcher", Global.POSITION.PITCHER);
			SetState(PLAYER_STATE.THROW_TO_PITCHER);
			runSpeed = 0f;
			Global.Log(Global.DEBUG_GAMEPLAY, "  " + kid.DisplayName + " throws to pitcher");
			break;
		}
		default:
			break;
		}
	}
	#endregion
	
	#region ThrowToX
	// throw the ball
	void	ThrowToFirst(float throwMultiplier = 1f)
	{
		// Throws using the fielding stat and a power multiplier (picklePower during pickles), then
		// marks the receiver as expecting the ball, which lets a fielder act before its start
		// delay ends.
		Baseball.ball.ThrowToFirst(kid.Fielding, throwMultiplier);
		
		BaseballPlayer		bp;
		
		bp = team.GetPlayer(Global.POSITION.BASE_1);
		if(bp != null)
		{
			bp.InboundBall = true;
			bp.SetLookAtTarget("throw to 1 2", Global.POSITION.BALL);
		}
		
		Singleton<Events>.Instance.TriggerEvent(EVENT.THROW_FIRST);
	}
	
	void	ThrowToSecond(float throwMultiplier = 1f)
	{
		Baseball.ball.ThrowToSecond(kid.Fielding, throwMultiplier);
		
		BaseballPlayer		bp;
		
		bp = team.GetPlayer(Global.POSITION.BASE_2);
		if(bp != null)
		{
			bp.InboundBall = true;
		}
		
		Singleton<Events>.Instance.TriggerEvent(EVENT.THROW_SECOND);
	}
	
	void	ThrowToThird(float throwMultiplier = 1f)
	{
		Baseball.ball.ThrowToThird(kid.Fielding, throwMultiplier);
		
		BaseballPlayer		bp;
		
		bp = team.GetPlayer(Global.POSITION.BASE_3);
		if(bp != null)
		{
			bp.SetLookAtTarget("throw to 2 2", Global.POSITION.BALL);
			bp.InboundBall = true;
		}
		
		Singleton<Events>.Instance.TriggerEvent(EVENT.THROW_THIRD);
	}
	
	public void	ThrowToFourth(float throwMultiplier = 1f)
	{
		Baseball.ball.ThrowToHome(kid.Fielding, throwMultiplier);
		
		BaseballPlayer		bp;
		
		bp = team.GetPlayer(Global.POSITION.CATCHER);
		if(bp != null)
		{
			bp.SetLookAtTarget("throw to 3 2", Global.POSITION.BALL);
			bp.InboundBall = true;
		}
		
		Singleton<Events>.Instance.TriggerEvent(EVENT.THROW_HOME);
	}
	
	public void	ThrowToPitcher(float throwMultiplier = 1f)
	{
		Baseball.ball.ThrowToPitcher(kid.Fielding, throwMultiplier);
		
		BaseballPlayer		bp;
		
		bp = team.GetPlayer(Global.POSITION.PITCHER);
		if(bp != null)
		{
			bp.InboundBall = true;
			bp.SetLookAtTarget("throw to pitcher 2", Global.POSITION.BALL);
		}
	}
	#endregion
	
	#region SetReadyToPitch
	public void	SetReadyToPitch(bool en)
	{
		readyToPitch = en;
	}
	
	#endregion

	#region AddBat
	public void	AddBat()
	{
		today.atBats++;
	}
	#endregion
	
	#region SetStartFieldingDelay
	public void	SetStartFieldingDelay(float d)
	{
		startFieldingDelay = d;
	}
	#endregion	
	
	#region SafeToRunTo
	/// <summary>
	/// Home run mode always lets the runner go. A ball held by an infielder, a hit fly ball, or a
	/// runner waiting at the base ahead stops it; otherwise IsSafeToRun must return true and no
	/// throw may be live.
	/// </summary>
	bool	SafeToRunToSecond()
	{
		if(Singleton<BaseballGame>.Instance.HomeRunMode)
		{
			return true;
		}
		
		// close catch
		if(HeldByInfield())
		{
			// the ball has been caught
			return false;
		}
		
		// flyball - don't run
		if(Baseball.ball.GetBallHitStatus() && Baseball.ball.Flyball)
		{
			return false;
		}
		
		// traffic jam... the first base runner is waiting to go
		if(team.IsRunnerWaitSecond(this))
		{
			return false;
		}
		
		return(	team.IsSafeToRun() && 
			(Singleton<BaseballGame>.Instance.GetThrowToFirst() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToSecond() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToThird() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToFourth() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToPitcher() == 0));
	}
	
	/// <summary>
	/// Same tests, for third.
	/// </summary>
	bool	SafeToRunToThird()
	{
		if(Singleton<BaseballGame>.Instance.HomeRunMode)
		{
			return true;
		}
		
		// close catch
		if(HeldByInfield())
		{
			// the ball has been caught
			return false;
		}
		
		// flyball - don't run
		if(Baseball.ball.GetBallHitStatus() && Baseball.ball.Flyball)
		{
			return false;
		}
		
		// traffic jam... the first base runner is waiting to go
		if(team.IsRunnerWaitThird(this))
		{
			return false;
		}
		
		return(	team.IsSafeToRun() && 
			(Singleton<BaseballGame>.Instance.GetThrowToFirst() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToSecond() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToThird() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToFourth() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToPitcher() == 0));
	}
	
	/// <summary>
	/// Same tests, for home.
	/// </summary>
	bool	SafeToRunToFourth()
	{
		if(Singleton<BaseballGame>.Instance.HomeRunMode)
		{
			return true;
		}
		
		if(HeldByInfield())
		{
			// the ball has been caught
			return false;
		}
		
		// flyball - don't run
		if(Baseball.ball.GetBallHitStatus() && Baseball.ball.Flyball)
		{
			return false;
		}
		
		// traffic jam... the first base runner is waiting to go
		if(team.IsRunnerWaitFourth(this))
		{
			return false;
		}
			
		return(	team.IsSafeToRun() && 
			(Singleton<BaseballGame>.Instance.GetThrowToFirst() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToSecond() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToThird() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToFourth() == 0) &&
			(Singleton<BaseballGame>.Instance.GetThrowToPitcher() == 0));
	}
	
	/// <summary>
	/// True when the ball is held by a defending infielder, including the pitcher, the catcher and
	/// the short stop; outfielders and the batting side give false.
	/// </summary>
	bool	HeldByInfield()
	{
		BaseballPlayer	fielder;
		
		fielder = Baseball.ball.IsLocked();
		
		if(fielder)
		{
			if(fielder.team == Singleton<BaseballGame>.Instance.OffensiveTeam)
			{
				return false;
			}
			
			if((fielder.id == Global.POSITION.BASE_1) ||
				(fielder.id == Global.POSITION.BASE_2) ||
				(fielder.id == Global.POSITION.BASE_3) ||
				(fielder.id == Global.POSITION.CATCHER) ||
				(fielder.id == Global.POSITION.PITCHER) ||
				(fielder.id == Global.POSITION.SHORT_STOP) )
			{
				return true;
			}
		}
		
		return false;
	}
	#endregion

	public void	ResetDiveCatch()
	{
		catchDive = false;
	}
	
	/// <summary>
	/// Starts the run to base 1–4 at once; the RUN_TO state then repeats the move and waits. Other
	/// numbers only store targetBase.
	/// </summary>
	public void	SetTargetBase(int b)
	{
		targetBase = b;
		
		switch(b)
		{
		case 1:
			SetState(PLAYER_STATE.RUN_TO_FIRST);
			MoveTo(Global.POSITION.BASE_1_RUNNER);
			break;
		case 2:
			SetState(PLAYER_STATE.RUN_TO_SECOND);
			MoveTo(Global.POSITION.BASE_2_RUNNER);
			break;
		case 3:
			SetState(PLAYER_STATE.RUN_TO_THIRD);
			MoveTo(Global.POSITION.BASE_3_RUNNER);
			break;
		case 4:
			SetState(PLAYER_STATE.RUN_TO_FOURTH);
			MoveTo(Global.POSITION.PLATE);
			break;
		}
	}
	
	/// <summary>
	/// Backward version, for bases 1–3 only.
	/// </summary>
	public void	SetBackTargetBase(int b)
	{
		targetBase = b;
		
		switch(b)
		{
		case 1:
			SetState(PLAYER_STATE.RUN_BACK_TO_FIRST);
			MoveTo(Global.POSITION.BASE_1_RUNNER);
			break;
		case 2:
			SetState(PLAYER_STATE.RUN_BACK_TO_SECOND);
			MoveTo(Global.POSITION.BASE_2_RUNNER);
			break;
		case 3:
			SetState(PLAYER_STATE.RUN_BACK_TO_THIRD);
			MoveTo(Global.POSITION.BASE_3_RUNNER);
			break;
		}
	}
	
	/// <summary>
	/// Skips the one-hand bat grip.
	/// </summary>
	public void	AnimFix()
	{
		prepAnimTimer = 0.55f;
	}
	
	public void	StartRun()
	{
		batterRunner = true;
	}
	
	/// <summary>
	/// Aims beside the runner rather than at it, offset half a unit on x and z by the runner's
	/// direction of travel read from its wait state. The runner is always read from the tagTarget
	/// field.
	/// </summary>
	Vector3		GetTagTarget(BaseballPlayer player)
	{
		Vector3		target;
		
		target = tagTarget.GetPosition();
		
		PLAYER_STATE			ps;
		
		ps = tagTarget.GetState();
		switch(ps)
		{
		case PLAYER_STATE.WAIT_RUN_TO_FIRST:
			target.z += 0.5f;
			target.x -= 0.5f;
			return target;
			
		case PLAYER_STATE.WAIT_RUN_TO_SECOND:
		case PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST:
			target.z -= 0.5f;
			target.x -= 0.5f;
			return target;
			
		case PLAYER_STATE.WAIT_RUN_TO_THIRD:
		case PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND:
			target.z -= 0.5f;
			target.x += 0.5f;
			return target;
			
		case PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD:
		case PLAYER_STATE.WAIT_RUN_TO_FOURTH:
			target.z += 0.5f;
			target.x += 0.5f;
			return target;
		}
		
		return target;
	}
	
	/// <summary>
	/// Keeps the batter stance during a pickoff.
	/// </summary>
	public void ClearAnimFlags()
	{
		// for pickles etc
		if(!Singleton<BaseballGame>.Instance.PickOff)
		{
			atPlate = false;
		}
	}
	
	public void SetTagUp()
	{
		tagUp = true;
	}
	
	public void ClearTagUp()
	{
		tagUp = false;
	}
	
	#region set state
	/// <summary>
	/// Runs after the base class accepts a state. Reaching a base after an error in this play marks
	/// the runner's later run as unearned, and stepping in to bat clears the mark.
	/// </summary>
	public override bool SetState(PLAYER_STATE s)
	{
		bool	ret;
		
		ret = base.SetState(s);
		
		if(ret == true)
		{
			switch(state)
			{
			case PLAYER_STATE.AT_FIRST:
			case PLAYER_STATE.AT_SECOND:
			case PLAYER_STATE.AT_THIRD:
				if(Singleton<BaseballGame>.Instance.errorThisPlay)
				{
					unearnedRun = true;
				}
				break;
				
			case PLAYER_STATE.BATTER_IDLE_READY:
				unearnedRun = false;
				break;
			}
		}
		
		return ret;
	}
	#endregion
	
	/// <summary>
	/// Drops the tag target only if it is that player.
	/// </summary>
	public void StopTagging(BaseballPlayer player)
	{
		if(tagTarget == player)
		{
			tagTarget = null;
		}
	}
}
