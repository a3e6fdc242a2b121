/*
 * Holds one powerup's inspector settings and applies them to the shared Baseball.ball only while
 * this component is enabled. OnEnable copies multipliers and behaviour flags onto the ball, picks
 * replacement ball and bat models, starts the activation effect and sound, and clears the private
 * latch flags. Update then polls the ball every frame (in play, hit, bounced, locked, trajectory
 * index) and starts each particle system, sound, bat swap, teleport or gopher effect once, using
 * those latches. LateUpdate snaps the powerup ball model onto the game ball. OnDisable stops the
 * effects and writes fixed neutral values back to the ball.
 */
using System;
using UnityEngine;
using Quadarel;


/// <summary>
/// Turning the powerup on or off means enabling or disabling this component or its GameObject,
/// because all setup lives in OnEnable and all teardown in OnDisable.
/// </summary>
public class PowerUp : MonoBehaviour
{
    /// <summary>
    /// The type decides which phase drives the effects: BATTING works while the ball is in play,
    /// PITCHING while it is not. NONE and SOMETHING_BASKETBALL_RELATED match no case here, so they
    /// take the default branch of AudioPlayActivated and fail both IsValid checks unless
    /// stayUntilPitcher is set.
    /// </summary>
    public enum POWERUP_TYPE
    {
        NONE,
        BATTING,
        PITCHING,
        SOMETHING_BASKETBALL_RELATED,
    }

    /// <summary>
    /// Trajectory index compared with GetCurrentBallPosition in Update; the teleport effects fire
    /// on the frame the ball reports exactly this index.
    /// </summary>
    private const int teleportStart = 10;
    /// <summary>
    /// Index handed to BallTeleport in OnEnable and to GetBallPositionAtIndex in Update, so the
    /// start effect is placed at the position ten indexes past the trigger index (20 minus 10).
    /// </summary>
    private const int teleportIn = 20;
    
    private const int gopherStart = 20;
    /// <summary>
    /// Index whose trajectory position, dropped to ground height, places the gopher start effect on
    /// the first bounce.
    /// </summary>
    private const int gopherIn = 22;
    
    /// <summary>
    /// LateUpdate moves this model onto the game ball each frame. PITCHING selects it at enable
    /// time, BATTING only once the ball is in play, and OnDisable hides it.
    /// </summary>
    public GameObject ball                  = null; // 3D model of ball to show when picked
    /// <summary>
    /// When false, LateUpdate gives the model a fixed rotation instead of copying the game ball's
    /// spin.
    /// </summary>
    public bool rotatePowerupBall;
    public GameObject bat                   = null; // 2d picture/3D model of bat to show when picked
    public POWERUP_TYPE powerUpType         = POWERUP_TYPE.NONE;

    // note all the particles below should use local coordinates. 
    // prefab: when ball flies around or rolling on ground
    public ParticleSystem particlesBall     = null;
    /// <summary>
    /// Latch so particlesBall.Play runs only once while the ball stays locked; cleared in OnEnable
    /// and again when IsLocked returns null.
    /// </summary>
    private bool particlesBallEnable        = false;
    // prefab: played when the ball bounces on the ground
    public ParticleSystem particlesBounce   = null;	
    // prefab: played where the bat hits the ball
    public ParticleSystem particlesContact  = null;
    /// <summary>
    /// Latch so the contact particles start only once per activation, on the first frame the ball
    /// reports a hit.
    /// </summary>
    private bool particlesContactEnable     = false;
    // prefab: played at bat when selected
    public ParticleSystem particlesActivated = null;
    /// <summary>
    /// When set, the effect is placed at the batter-runner. If GetBatterRunner returns null, the
    /// position stays at the origin. When clear, it is placed at the ball.
    /// </summary>
    public bool particlesActivatedAtBatter = false;  // make it so particle effect appears at current batter's position  
    /// <summary>
    /// Applied after the position is chosen, so it only replaces Y. Example: a batter at (3, 1.2,
    /// 5) with groundHeight 0 gives (3, 0, 5).
    /// </summary>
    public bool particlesActivatedOnGround = false;  // make it so particle effect appears on the ground
    // prefab: deactivated when powerup goes
    public ParticleSystem particlesDeactivated = null;
    public bool particlesDeactivatedAtBatter = false;  // make it so particle effect appears at current batter's position  
    public bool particlesDeactivatedOnGround = false;  // make it so particle effect appears on the ground
    // prefab: when played while batting at the bat
    public ParticleSystem particlesBat      = null;
    /// <summary>
    /// Latch so particlesBat starts once while the bat is visible before the hit; cleared after the
    /// hit when a validity check passes.
    /// </summary>
    private bool particlesBatEnable         = false;
    // prefab: when ball hit from sky falls and makes particles along trail
    public ParticleSystem particlesFallFromMovingBall = null;
    /// <summary>
    /// Latch for particlesFallFromMovingBall. It stays set after DisableParticles stops the system,
    /// so the system restarts only after the next OnEnable.
    /// </summary>
    private bool particlesFallFromMovingBallEnable  = false;
    // prefab: when ball moving on ground and emits particles
    public ParticleSystem particlesTrailOnGround   = null;
    /// <summary>
    /// Latch for particlesTrailOnGround, with the same rule as the falling-particles latch:
    /// DisableParticles does not clear it.
    /// </summary>
    private bool particlesTrailOnGroundEnable  = false;

    public ParticleSystem particlesFirstBounce = null;
    /// <summary>
    /// Latch so the first-bounce effect plays once per activation, even though the ball may report
    /// Bounced on many frames.
    /// </summary>
    private bool particlesFirstBounceEnable = false;
    
    
    /// <summary>
    /// Passed to CapHeight in OnEnable; OnDisable always passes false.
    /// </summary>
    public bool ballHeightCapped            = false; // cap the height, don't allow the ball to fly over the outfield wall
    /// <summary>
    /// Range only shapes the inspector slider and does not clamp values assigned from code.
    /// OnEnable passes the value to SetBallHitPowerMultiplier, and OnDisable puts back 1.
    /// </summary>
    [Range (0, 2)]
    public float ballHitPowerMultiplier     = 1.0f; // default 1, range: 0	0.5 - doesn't go as far 2 - goes twice as far
    [Range (0, 2)]
    public float ballHitChanceReductionMultiplier = 0.0f;  // higher this number, the harder it is to hit with the powerup active
    [Range (0, 2)]
    public float ballThrowPowerMultiplier   = 1.0f; // default 1, range: 0	0.5 - doesn't go as far 2 - goes twice as far
    [Range (0, 2)]
    public float ballMoveSpeedMultiplier    = 1.0f; // default 1, range: 0	0.5 - doesn't go as far 2 - goes twice as far
    /// <summary>
    /// These behaviour flags are copied one-to-one onto Baseball.ball in OnEnable and reset to
    /// false in OnDisable.
    /// </summary>
    public bool ballRandomBounce            = false;
    public bool ballNeverRolls              = false;
    public bool ballSticksToGround          = false; // used to be sticky
    public bool ballStopDead                = false;
    public bool ballNeverLosesMomentum      = false;
    // when moving on ground and a fielder gets close, it suddenly changes direction randomly
    public bool ballRandomDirectionWhenRolling = false;	
    // when ball starts rolling on ground and does not bounce
    public bool ballHitGround               = false; // hits the ground quickly, never flies happens with SCREAMING
    /// <summary>
    /// When set, OnEnable picks a random outfield destination and Update fires the teleport effects
    /// at the trigger index.
    /// </summary>
    public bool ballTeleport                = false;
    /// <summary>
    /// Update positions both objects without a null check, so they need to be assigned whenever
    /// ballTeleport is set. OnDisable stops their particle systems.
    /// </summary>
    public GameObject ballTeleportStart     = null; // powerup teleport call back to start particle at new position
    public GameObject ballTeleportEnd       = null;
    /// <summary>
    /// Chosen in OnEnable and passed by ref to BallTeleport, so any change BallTeleport makes to it
    /// is what Update and AudioPlayTeleportAppear later use.
    /// </summary>
    private Vector3 teleportPosition        = Vector3.zero;
    /// <summary>
    /// Latch so the teleport effect fires only once per activation; it is also reset in OnDisable.
    /// </summary>
    private bool ballTeleportEnable         = false;
    /// <summary>
    /// When set, OnEnable picks an underground-exit position, Update starts the entry effect on the
    /// first bounce, and GopherCallBack plays the exit effect.
    /// </summary>
    public bool ballGopher                  = false;
    public GameObject ballGopherStart       = null;
    public GameObject ballGopherEnd         = null;
    /// <summary>
    /// Random outfield point raised 0.04 above groundHeight in OnEnable and passed by ref to
    /// BallGopher.
    /// </summary>
    private Vector3 gopherPosition          = Vector3.zero;
    /// <summary>
    /// Latch so the gopher entry effect fires once, on the first frame Bounced is true.
    /// </summary>
    private bool ballGopherEnable           = false;
    [Range (0.2f, 2.0f)]
    public float ballPitchSplineSpeedMultiplier = 1.0f;
    [Range (0.2f, 2.0f)]
    public float ballHitErrorMultiplier     = 1.0f;
    // if set in pitch mode when pitch is hit, pitches the ball
    public bool ballSplitCurveHit           = false;
    // slow the ball down at a specific X location for a visual disappearing trick
    public bool ballSlowSplineAtXEnable     = false;
    public float ballSlowSplineAtX          = 0.0f;
    public bool ballStopSplineAtXEnable     = false;
    public float ballStopSplineAtX          = 0.0f;
    public float ballStopSplineAtXTime      = 0.25f;
    // spline for pitch
    public BallSpline pitchSpline           = null;
    public bool fielderDropBallMaxVelocityEnable = false;
    public float fielderDropBallMaxVelocity = 0f;
    // when a fielder gets close to the trail, run them into it and trip them
    public bool fielderTripOnTrail          = false;
    // if a fielder is affected by this power up in a meaningful way, the power up is cancelled
    public bool fielderCancelsEffects       = false;
    public bool fielderFumble               = false;

    public GameObject ballChangeWhenHit     = null;
    public GameObject batChangeWhenActivated = null;
    public GameObject batChangeWhenDeactivated = null;
    public bool showShockWaveWhenBallHit    = false; // if true, shockwave appear kind of like sonic boom on ball before flying
    public bool showSonicConeWhenHit        = false;
    public bool showSplitCurveBalls         = false; // used when poitching in Sonic Cone mode to show the secondary balls as semi-transparent in 3D
    /// <summary>
    /// Needs ball assigned, and Baseball.ball's two fake balls present, because OnEnable and
    /// OnDisable recolour all three without null checks.
    /// </summary>
    public bool ballSplit                   = false; // make ball go in 3 direction weartrail
    /// <summary>
    /// When ballSplit is set, OnEnable overwrites all three with one of three fixed orderings, so
    /// inspector values for these colours are replaced on activation.
    /// </summary>
    public Color splitColorOne              = Color.black;     // 3 different colours after ball lands
    public Color splitColorTwo              = Color.black;
    public Color splitColorThree            = Color.black;
    /// <summary>
    /// When assigned, Update swaps to this bat once, on the first frame the ball reports a hit.
    /// </summary>
    public GameObject batChangeWhenHit      = null; // becomes this bat when it is hit
    /// <summary>
    /// Shown and moved to the ball position by the trail setters while the validity checks pass;
    /// DisableTrails hides it.
    /// </summary>
    public GameObject trail1                = null;  // leave behind a mark on the ground when ball is hit
    /// <summary>
    /// Start assigns it from trail1, so both names refer to the same object.
    /// </summary>
    GameObject trail2                       = null;
    /// <summary>
    /// Chooses between SetTrail1 and SetTrail2 in Update.
    /// </summary>
    bool trailToggle                        = false;
    /// <summary>
    /// This and the three timers below are copied to the ball's slow-motion properties in OnEnable.
    /// OnDisable sets speed 1, both timers 0, and disables the effect.
    /// </summary>
    public bool slowMoEnable                = false; // do slow motion camera effect when ball is in flight
    [Range (0.0f, 10.0f)]
    public float slowMoStartTimer           = 0.1f;
    [Range (0.1f, 10.0f)]
    public float slowMoStopTimer            = 1.0f;
    public float slowMoSpeed                = 1.0f;
    
    // audio
    public string activateSound             = null; // when powerup is selected/equiped/on the bat
    public string deactivateSound           = null; // when powerup toggles off e.g. when thrown/dissapears
    public string ballHitSound              = null; // played when bat hits ball
    /// <summary>
    /// Latch so the contact sound plays once per activation, although GetBallHitStatus stays true
    /// over many frames.
    /// </summary>
    private bool soundContactEnable         = false;
    public string inFlightLoopSound         = null;    
    public string ballBounceSound           = null; // when ball hits the ground
    public string teleportStartSound        = null;
    public string teleportEndSound          = null;
    public string fielderTripOnTrailSound   = null;
    public string directionChangeSound      = null;
    public string shatterBatSound           = null;
    public string pitchSound                = null;
    public string midPitchSound             = null;
    
    /// <summary>
    /// Refreshed from BallInPlay at the start of every Update before anything reads it.
    /// </summary>
    bool hitEnabled                         = false; // set to true when ball is thrown or hit

    /// <summary>
    /// Armed in OnEnable when batChangeWhenHit is set and disarmed after the swap, so the bat
    /// changes once per activation.
    /// </summary>
    bool changeBatEnable                    = false; // is change bat on hit enabled?
    
    // keep powerup after hit
    public bool stayUntilPitcher            = false; // until next pitcher, for wild pitch
    
    /////////////////////////////////////////////////
    /// 
    public float BallHitChanceReductionMultiplier
    {
        // Read-only access to the inspector value. This class applies no other multiplier to it.
        get
        {
            return ballHitChanceReductionMultiplier;
        }
    }

    /// <summary>
    /// Unity runs OnEnable before Start on an object's first activation, so that first OnEnable
    /// sees the inspector strings before they are normalised here.
    /// </summary>
    void Start()
    {
        // Both trail names now point at one object, so either setter moves the same mark.
        trail2 = trail1;
        trailToggle = false;

        // can't seem to select a None in the inspector so just make it a null string
        if( activateSound == string.Empty )
        {
            activateSound = null;
        }
        if( deactivateSound == string.Empty )
        {
            deactivateSound = null;
        }
        if( ballHitSound == string.Empty )
        {
            // An empty hit sound gets a default sound name instead of null, so the powerups that
            // play ballHitSound in AudioPlayContact still have a name to play.
            ballHitSound = "standardHitSounds";
        }
        if( inFlightLoopSound == string.Empty )
        {
            inFlightLoopSound = null;
        }
        if( ballBounceSound == string.Empty )
        {
            // An empty bounce sound gets a default sound name too, because AudioPlayBounce passes
            // it to PlaySound3D without a null check.
            ballBounceSound = "standardBounceSounds";
        }
        if( teleportStartSound == string.Empty )
        {
            teleportStartSound = null;
        }
        if( teleportEndSound == string.Empty )
        {
            teleportEndSound = null;
        }
        if( fielderTripOnTrailSound == string.Empty )
        {
            fielderTripOnTrailSound = null;
        }
        if( directionChangeSound == string.Empty )
        {
            directionChangeSound = null;
        }
        if( shatterBatSound == string.Empty )
        {
            shatterBatSound = null;
        }
        if( pitchSound == string.Empty )
        {
            pitchSound = null;
        }
        if( midPitchSound == string.Empty )
        {
            midPitchSound = null;
        }
    }
    
    // called when powerup selected
    void OnEnable()
    {
        // Without a game ball nothing is applied, and the latches keep the values from the
        // previous activation.
        if( Baseball.ball == null )
        {
            return;
        }  
              
        // turn on particle systems for activating a powerup
        if( particlesActivated != null )
        {
            // The position starts at the origin and keeps that value if the batter-runner lookup
            // returns null.
            Vector3 playPosition = Vector3.zero;
            // if set to play on ground automatically ignore other settings
            if( particlesActivatedAtBatter == true )
            {
                BaseballPlayer player = Singleton<BaseballGame>.Instance.GetBatterRunner();
                if( player != null )    
                {
                    playPosition = player.transform.position;
                }
            }
            else
            {
                playPosition = Baseball.ball.Position;
            }
            // if set move position Y to ground
            if( particlesActivatedOnGround == true )
            {
                playPosition.y = Baseball.groundHeight;
            }
                               
            particlesActivated.transform.position = playPosition;
            // ParticlePlay activates the object before playing every particle system it finds
            // under it.
            ParticlePlay( particlesActivated.gameObject );
        }
        
        // audio     
        AudioPlayActivated();

        // reset audio triggers
        soundContactEnable = false;
        
        // All per-activation latches start cleared, so each one-shot effect can fire again for
        // this activation.
        particlesFirstBounceEnable = false;
        particlesContactEnable = false;
        particlesBallEnable = false;
        particlesBatEnable = false;
        particlesTrailOnGroundEnable = false;
        particlesFallFromMovingBallEnable = false;

        ballTeleportEnable = false;
        ballGopherEnable = false;
      
        // ball height
        Baseball.ball.CapHeight( ballHeightCapped );
        // Every value pushed to the ball from here on has a matching neutral reset in OnDisable; a
        // new setting added here needs one there too.
        Baseball.ball.SetBallHitPowerMultiplier( ballHitPowerMultiplier );
        Baseball.ball.SetBallThrowPowerMultiplier( ballThrowPowerMultiplier );
        Baseball.ball.SetBallMoveSpeedMultiplier( ballMoveSpeedMultiplier );
        
        // slow mo
        Baseball.ball.SlowMoSpeed = slowMoSpeed;
        // The slow-motion timers are handed over as set and are not range-checked here.
        Baseball.ball.SlowMoOnTimer = slowMoStartTimer;
        Baseball.ball.SlowMoOffTimer = slowMoStopTimer;
        Baseball.ball.SlowMoEnable = slowMoEnable;
        
        // These flags are copied directly; the ball's own code decides what each one does.
        Baseball.ball.BallRandomBounce = ballRandomBounce;
        Baseball.ball.BallNeverRolls = ballNeverRolls;
        Baseball.ball.BallSticksToGround = ballSticksToGround;
        Baseball.ball.BallStopDead = ballStopDead;
        Baseball.ball.BallNeverLosesMomentum = ballNeverLosesMomentum;
        Baseball.ball.BallRandomDirectionChange = ballRandomDirectionWhenRolling;
        Baseball.ball.BallPitchSplineSpeedMultiplier = ballPitchSplineSpeedMultiplier;
        Baseball.ball.BallHitGround = ballHitGround;
        Baseball.ball.BallHitErrorMultiplier = ballHitErrorMultiplier;
        
        // teleport
        if(ballTeleport == true)
        {
            // A fresh random destination is drawn on every activation, so repeated use of the same
            // powerup teleports to different outfield spots.
            teleportPosition = Singleton<BaseballGame>.Instance.RandomOutFieldPosition();
            // The trigger index passed here is teleportIn, while Update checks the ball against
            // teleportStart before placing effects.
            Baseball.ball.BallTeleport(teleportIn, ref teleportPosition);
        }
              
        if(ballGopher == true)
        {
            gopherPosition = Singleton<BaseballGame>.Instance.RandomOutFieldPosition();
            // Lifts the exit point 0.04 above the ground height.
            gopherPosition.y = (Baseball.groundHeight + 0.04f);
            Baseball.ball.BallGopher( ref gopherPosition );
        }
        
        // ball
        if( ball != null )
        {
            // A pitching powerup shows its ball from the moment it is selected; a batting one
            // waits for Update to see the ball in play.
            if( powerUpType == POWERUP_TYPE.PITCHING )
            {
                Singleton<BaseballGame>.Instance.SelectBall( ball );
            }
        }
        
        // bat
        if( bat != null )
        {
            // The bat model is swapped on every activation regardless of powerUpType.
            Singleton<BaseballGame>.Instance.SelectBat( bat );
        }
        
        // change bat after hit
        changeBatEnable = batChangeWhenHit != null;
        
        if(ballSplit == true)
        {
            // A draw of 0.2 takes the first ordering, 0.5 the second and 0.9 the third. Each
            // ordering rotates the same three colours one place across the powerup ball and the
            // two fake balls.
            float x = UnityEngine.Random.Range(0f, 1f);
            if(x < 0.33f)
            {
               splitColorOne = new Color(0.88f, 0.25f, 0.51f, 1f);
               splitColorTwo = new Color(0.48f, 0.98f, 0.47f, 1f);
               splitColorThree = new Color(0.94f, 0.86f, 0.37f, 1f);
            }
            else if(x < 0.66f && x >= 0.33f)
            {
               splitColorOne = new Color(0.94f, 0.86f, 0.37f, 1f);
               splitColorTwo = new Color(0.88f, 0.25f, 0.51f, 1f);
               splitColorThree = new Color(0.48f, 0.98f, 0.47f, 1f);
            }
            else
            {
               splitColorOne = new Color(0.48f, 0.98f, 0.47f, 1f);
               splitColorTwo = new Color(0.94f, 0.86f, 0.37f, 1f);
               splitColorThree = new Color(0.88f, 0.25f, 0.51f, 1f);
            }
            // material here
            ball.gameObject.renderer.material.color = splitColorOne;
            Baseball.ball.fakeBall0.gameObject.renderer.material.color = splitColorTwo;
            Baseball.ball.fakeBall1.gameObject.renderer.material.color = splitColorThree;
        }
    }
    
    // called when powerup removed from scene
    void OnDisable()
    {
        // Clears any selected powerup ball first, whatever the type.
        Singleton<BaseballGame>.Instance.SelectBall( null );     
        
        // Only reached when a deactivate sound name survived Start's normalisation.
        if( deactivateSound != null )
        {
            AudioPlayDeactivated();
        } 
        
        // Stops the looping flight sound in case the powerup ends before a bounce has already
        // stopped it.
        if( inFlightLoopSound != null )
        {
            AudioStopLoopingSound();
        }
        
        if( particlesDeactivated != null )
        {
            // Uses the same position rules as the activation effect: batter-runner or ball, then
            // optionally dropped to ground height.
            Vector3 playPosition = Vector3.zero;
            // if set to play on ground automatically ignore other settings
            if( particlesDeactivatedAtBatter == true )
            {
                BaseballPlayer player = Singleton<BaseballGame>.Instance.GetBatterRunner();
                if( player != null )
                {
                    playPosition = player.transform.position;
                }
            }
            else
            {
                playPosition = Baseball.ball.Position;
            }
            // if set move position Y to ground
            if( particlesDeactivatedOnGround == true )
            {
                playPosition.y = Baseball.groundHeight;
            }
            
            particlesDeactivated.transform.position = playPosition;
            
            // Played directly on the system rather than through ParticlePlay, so its GameObject is
            // not activated here.
            particlesDeactivated.Play();
            particlesDeactivated.enableEmission = true;
        }
        
        // callback stuff
        if( ballTeleportStart != null )
        {
            // ParticleStop only stops the systems; the teleport and gopher objects stay active.
            ParticleStop( ballTeleportStart ); 
        }
        if( ballGopherStart != null )
        {
            ParticleStop( ballGopherStart );
        }
        if( ballTeleportEnd != null )
        {
            ParticleStop( ballTeleportEnd );
        }
        if( ballGopherEnd != null )
        {
            ParticleStop( ballGopherEnd );
        }
        
        // Each system has emission turned off, live particles cleared and playback stopped, so
        // nothing lingers after the powerup ends.
        if( particlesBall != null )
        {
            particlesBall.enableEmission = false;
            particlesBall.Clear();
            particlesBall.Stop();
               
        }
        
        if( particlesBounce != null )
        {
            particlesBounce.enableEmission = false;
            particlesBounce.Clear();
            particlesBounce.Stop();
        }
        if( particlesContact != null )
        {
            particlesContact.enableEmission = false;
            particlesContact.Clear();
            particlesContact.Stop();
        }
        if( particlesActivated != null )
        {
            particlesActivated.enableEmission = false;
            particlesActivated.Clear();
            particlesActivated.Stop();
        }
        if( particlesBat != null )
        {
            particlesBat.enableEmission = false;
            particlesBat.Clear();
            particlesBat.Stop();
        }
        if( particlesFallFromMovingBall != null )
        {
            particlesFallFromMovingBall.enableEmission = false;
            particlesFallFromMovingBall.Clear();
            particlesFallFromMovingBall.Stop();
        }
        if( particlesTrailOnGround != null )
        {
            particlesTrailOnGround.enableEmission = false;
            particlesTrailOnGround.Clear();
            particlesTrailOnGround.Stop();
        }
        if( particlesFirstBounce != null )
        {
            particlesFirstBounce.enableEmission = false;
            particlesFirstBounce.Clear();
            particlesFirstBounce.Stop();
        }

        // ball height
        Baseball.ball.CapHeight( false );
        // These are fixed neutral values, not the values the ball had before OnEnable. Overlapping
        // powerups therefore end with the defaults, not with the other powerup's settings.
        Baseball.ball.SetBallHitPowerMultiplier( 1.0f );
        Baseball.ball.SetBallThrowPowerMultiplier( 1.0f );
        Baseball.ball.SetBallMoveSpeedMultiplier( 1.0f );
        Baseball.ball.BallRandomBounce = false;
        Baseball.ball.BallNeverRolls = false;
        Baseball.ball.BallSticksToGround = false;
        Baseball.ball.BallStopDead = false;
        Baseball.ball.BallNeverLosesMomentum = false;
        
        Baseball.ball.BallRandomDirectionChange = false;
        Baseball.ball.BallPitchSplineSpeedMultiplier = 1.0f;
        Baseball.ball.BallHitGround = false;
        Baseball.ball.BallHitErrorMultiplier = 1.0f;
 
        // slow mo
        Baseball.ball.SlowMoSpeed = 1.0f;
        // Both timers go to zero and the speed goes back to 1, matching the neutral state the
        // other resets use.
        Baseball.ball.SlowMoOnTimer = 0.0f;
        Baseball.ball.SlowMoOffTimer = 0.0f;
        Baseball.ball.SlowMoEnable = false;
         
        // teleport
        Baseball.ball.BallTeleportEnable = false;
        Baseball.ball.BallGopherEnable = false;
        ballTeleportEnable = false; 
        ballGopherEnable = false;
        
        if( ballSplit == true )
        {
            // Colours go back to white on the model and on both fake balls, replacing the colours
            // chosen at activation.
            ball.gameObject.renderer.material.color = Color.white;
            Baseball.ball.fakeBall0.gameObject.renderer.material.color = Color.white;
            Baseball.ball.fakeBall1.gameObject.renderer.material.color = Color.white; 
        }
        
        // show powerup single ball
        if( ball != null )
        {
             // The powerup model is hidden and the ordinary game ball is made visible again.
             ball.SetActive( false );
        }
        Baseball.ball.SetVisible( true );
       
    }
    
    /// <summary>
    /// Selects the FAST pitch with this powerup's spline when one is assigned; without a spline it
    /// does nothing.
    /// </summary>
    public void OnPitch()
    {
       if (pitchSpline != null)
        {
            Baseball.ball.SelectPitch(PITCH.FAST, pitchSpline);
        }
    }
    
    // called when powerup selected
    void LateUpdate()
    {
        // Runs after Update, so the model uses the ball position for the current frame.
        if( Baseball.ball != null && ball != null )
        {
            ball.transform.position = Baseball.ball.Position;
            if( rotatePowerupBall == true )
            {
                ball.transform.rotation = Baseball.ball.transform.rotation;
            }
            else
            {
                // Used when rotatePowerupBall is false, so the model does not copy the game ball's
                // orientation.
                ball.transform.rotation = new Quaternion();
            }
        }    
    }
    
    // called when powerup selected
    void Update()
    {
        // Without a game ball, none of the frame's effects, latches or sounds are processed.
        if( Baseball.ball == null )
        {
            return;
        }
         
        // Every later check in this frame uses this value, so it is refreshed first.
        hitEnabled = Baseball.ball.BallInPlay;
        
        // ball
        if( ball != null )
        {          
            // BATTING selects its ball again on every in-play frame. PITCHING deselects it on
            // every in-play frame unless stayUntilPitcher keeps it.
            if( powerUpType == POWERUP_TYPE.BATTING && hitEnabled )
            {
                Singleton<BaseballGame>.Instance.SelectBall( ball );
            }
            if( powerUpType == POWERUP_TYPE.PITCHING && hitEnabled && !stayUntilPitcher )
            {
                Singleton<BaseballGame>.Instance.SelectBall( null );
            }
        }

        // When neither check passes, the else branch stops the two trail-related particle systems
        // and hides the trail on every such frame.
        if( (IsValidBatting() == true || IsValidPitching() == true) )
        {
            // trail 
            if( (powerUpType == POWERUP_TYPE.BATTING && hitEnabled == true ) || 
                (powerUpType == POWERUP_TYPE.PITCHING && Baseball.ball.IsLocked() == null ))   
            {
                // trailToggle picks which setter moves the mark; both write to the one object
                // Start assigned.
                if( trailToggle == true )
                {
                    SetTrail1( Baseball.ball.Position );
                }
                else
                {
                    SetTrail2( Baseball.ball.Position );
                }
            }
            
            // particle systems
            if( particlesFallFromMovingBall != null )
            {
                // The falling-particles system follows the ball every valid frame, even before it
                // is started.
                Vector3 pos = Baseball.ball.Position;
                particlesFallFromMovingBall.transform.position = pos;
                // PITCHING starts the effect on any valid frame, while BATTING waits until the
                // ball is in play.
                if( (powerUpType == POWERUP_TYPE.BATTING && hitEnabled == true ) || powerUpType == POWERUP_TYPE.PITCHING )
                {
                    if( particlesFallFromMovingBallEnable == false )
                    {
                        particlesFallFromMovingBall.Play();
                        particlesFallFromMovingBall.enableEmission = true;
                        particlesFallFromMovingBallEnable = true;
                    }
                }
            }
            if( particlesTrailOnGround != null )
            {
                Vector3 groundPos = Baseball.ball.Position;
                // The ground trail follows the ball's X and Z but stays at ground height.
                groundPos.y = Baseball.groundHeight;
                particlesTrailOnGround.gameObject.transform.position = groundPos;
                if( (powerUpType == POWERUP_TYPE.BATTING && hitEnabled == true ) || powerUpType == POWERUP_TYPE.PITCHING )
                {
                    if( particlesTrailOnGroundEnable == false )
                    {
                        particlesTrailOnGround.Play();
                        particlesTrailOnGround.enableEmission = true;
                        particlesTrailOnGroundEnable = true;
                    }
                }
            }
        }
        else // paticles and position for fall on ground and fly in air points
        {
            // clear existing particle systems
            DisableParticles();
            // disable trails
            DisableTrails();
        }
        
        // Follows the ball and starts once while IsLocked returns anything non-null. The block
        // below stops it as soon as IsLocked returns null.
        if( particlesBall != null && Baseball.ball.IsLocked() != null )
        {
            particlesBall.transform.position = Baseball.ball.Position;
            
            if( particlesBallEnable == false )
            {
                particlesBall.Play();
                particlesBall.enableEmission = true;
                particlesBallEnable = true;
            }
        }        
        // Only runs if this activation started the system, which ensures particlesBall is
        // assigned.
        if( particlesBallEnable == true && Baseball.ball.IsLocked() == null )
        {
            particlesBall.enableEmission = false;
            particlesBall.Clear();
            particlesBall.Stop();
            
            particlesBallEnable = false;
        }
        
        // Tracks the bat's position and rotation until the ball reports a hit; it is not gated by
        // the validity checks.
        if( particlesBat != null && Singleton<BaseballGame>.Instance.GetBatVisible() == true && Baseball.ball.GetBallHitStatus() == false )
        {
            Vector3 pos = Singleton<BaseballGame>.Instance.GetBatPosition();
            particlesBat.transform.position = pos;
            particlesBat.transform.rotation = Singleton<BaseballGame>.Instance.GetBatRotation();
            if( particlesBatEnable == false )
            {
                particlesBat.Play();
                particlesBat.enableEmission = true;
                particlesBatEnable = true;
            }
        }
        
        // After the hit the bat particles stop only when a validity check passes; otherwise they
        // keep running until OnDisable.
        if( particlesBatEnable == true && Baseball.ball.GetBallHitStatus() == true )
        {
            if( IsValidBatting() == true || IsValidPitching() == true )
            {
                particlesBat.enableEmission = false;
                particlesBat.Clear();
                particlesBat.Stop();  
            
                particlesBatEnable = false;
            }
        }

        // change bat after hit
        if( batChangeWhenHit != null && changeBatEnable == true && Baseball.ball.GetBallHitStatus() == true )
        {
            // Disarm first so the swap happens on exactly one frame.
            changeBatEnable = false;
            Singleton<BaseballGame>.Instance.SelectBat( batChangeWhenHit );
        }
        
        // Not latched, so the bounce particles are played again on every frame the ball reports
        // Bounced.
        if( Baseball.ball.Bounced == true && particlesBounce != null )
        {
            if( IsValidBatting() == true || IsValidPitching() == true )
            {                
                Vector3 pos = Baseball.ball.Position;
                pos.y = Baseball.groundHeight;
                particlesBounce.transform.position = pos;
                particlesBounce.Play();
                particlesBounce.enableEmission = true;
            }
        }     
        // The effect follows the ball on every bounce frame but starts only when FirstBounce is
        // reported and the latch is clear.
        if( Baseball.ball.Bounced == true && particlesFirstBounce != null )
        {
            if( IsValidBatting() == true || IsValidPitching() == true )
            {
                particlesFirstBounce.transform.position = Baseball.ball.Position;
                if( Baseball.ball.FirstBounce == true && particlesFirstBounceEnable == false )
                {
                    particlesFirstBounceEnable = true;
                    particlesFirstBounce.Play();
                    particlesFirstBounce.enableEmission = true;
                }
            }
        }
      
       
        // audio       
        
        if( Baseball.ball.Bounced == true )
        {
            // Runs on every bounce frame; the volume comes from the current speed.
            AudioPlayBounce();
            
            if( inFlightLoopSound != null )
            {
                AudioStopLoopingSound();
            }
        }
        // The contact sound and particles each fire once per activation through their latches.
        if( Baseball.ball.GetBallHitStatus() == true )
        {
            // A null hit sound skips the contact sound entirely, including the standard hit for
            // the default case.
            if( ballHitSound != null && soundContactEnable == false )
            {
                soundContactEnable = true;
                AudioPlayContact(); 
            }
            
            // The contact particles keep following the ball while the hit status is true, after
            // starting once.
            if( particlesContact != null )
            {
                particlesContact.transform.position = Baseball.ball.Position;
                if( particlesContactEnable == false )
                {
                    particlesContactEnable = true;
                    particlesContact.Play();
                    particlesContact.enableEmission = true;
                }
            }
        }
        
        // abilities: teleport at certain point in time
        if( ballTeleport == true && ballTeleportEnable == false && Baseball.ball.BallInPlay == true )
        {
            // Exact equality, so the teleport fires only if the ball reports precisely index 10 on
            // some frame; a skipped index means no teleport.
            if( Baseball.ball.GetCurrentBallPosition() == teleportStart )
            {
                ParticlePlay( ballTeleportStart );
                // The start effect appears at the ball's position for index 20, and the end effect
                // at the destination chosen in OnEnable.
                ballTeleportStart.transform.position = Baseball.ball.GetBallPositionAtIndex( teleportIn );
                ParticlePlay( ballTeleportEnd );
                ballTeleportEnd.transform.position = teleportPosition;
                ballTeleportEnable = true;
                // slow down time 25%
                Singleton<BaseballGame>.Instance.SetTimeMultiplier( 0.25f, 0f );
                // Both teleport sound names must be set; either one alone plays nothing.
                if(teleportStartSound != null && teleportEndSound != null)
                {
                    AudioPlayTeleportAppear();
                }
            }
        }
        // teleport to ground when bounce
        if( ballGopher == true  && ballGopherEnable == false && Baseball.ball.Bounced == true )
        {
            // Fires on the first Bounced frame, so the entry effect appears at the trajectory
            // point for index 22 dropped to ground height, not at the bounce itself.
            ParticlePlay( ballGopherStart );
            Vector3 pos = Baseball.ball.GetBallPositionAtIndex( gopherIn );
            pos.y = Baseball.groundHeight;
            ballGopherStart.transform.position = pos;
            ballGopherEnable = true;
            // slow down time 25%
            Singleton<BaseballGame>.Instance.SetTimeMultiplier( 0.25f, 1f );
            if(teleportStartSound != null && teleportEndSound != null)
            {
                AudioPlayTeleportAppear();
            }
        } 
    }
    
    /// <summary>
    /// Public hook that plays the exit effect at gopherPosition. It needs ballGopherEnd assigned,
    /// because it is not checked for null.
    /// </summary>
    public void GopherCallBack()
    {
        ParticlePlay( ballGopherEnd );
        ballGopherEnd.transform.position = gopherPosition;
    }
    
    /// <summary>
    /// True for a BATTING powerup while the ball is in play, or for any powerup with
    /// stayUntilPitcher set.
    /// </summary>
    private bool IsValidBatting()
    {
        if( Baseball.ball.BallInPlay == true && powerUpType == POWERUP_TYPE.BATTING )
        {
            return true;
        }
        if( stayUntilPitcher == true )
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// True for a PITCHING powerup while the ball is not in play, or for any powerup with
    /// stayUntilPitcher set.
    /// </summary>
    private bool IsValidPitching()
    {
        if( Baseball.ball.BallInPlay == false && powerUpType == POWERUP_TYPE.PITCHING )
        {
            return true;
        }    
        if( stayUntilPitcher == true )
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// With no trail assigned the call does nothing; otherwise the mark is moved and made visible.
    /// </summary>
    public void SetTrail1( Vector3 pos )
    {
        if( trail1 == null )
        {
            return;
        }
        trail1.transform.position = pos;
        trail1.renderer.enabled = true; 
    }
    
    /// <summary>
    /// Guarded on trail1 but writes trail2, which Start points at the same object.
    /// </summary>
    public void SetTrail2( Vector3 pos )
    {
        if( trail1 == null )
        {
            return;
        }
        
        trail2.transform.position = pos;
        trail2.renderer.enabled = true;
    }
    
    /// <summary>
    /// Public entry that starts particlesBall at a given position.
    /// </summary>
    public void SetParticlePosition( Vector3 pos )
    {
        if( particlesBall != null )
        {
            particlesBall.Play();
            particlesBall.enableEmission = true;
            particlesBall.transform.position = pos;        
        }
    }
    
    /// <summary>
    /// Stops only the falling and ground-trail systems. Their latches stay set, so Update restarts
    /// them only after the next OnEnable.
    /// </summary>
    public void DisableParticles()
    {
        if( particlesFallFromMovingBall != null )
        {
            particlesFallFromMovingBall.enableEmission = false;
            particlesFallFromMovingBall.Clear();
            particlesFallFromMovingBall.Stop();
        }
        if( particlesTrailOnGround != null )
        {
            particlesTrailOnGround.enableEmission = false;
            particlesTrailOnGround.Clear();
            particlesTrailOnGround.Stop(); 
        }
    }
    
    /// <summary>
    /// Hides the renderers of both trail names together; a null trail1 leaves nothing to hide.
    /// </summary>
    public void DisableTrails()
    {
        if( trail1 != null )
        {
            trail1.renderer.enabled = trail2.renderer.enabled = false;
        }
    }       
    
    /// <summary>
    /// Volume is speed divided by 7, capped at 1. Example: speed 3.5 gives 0.5, and speed 14 gives
    /// 2, which is capped to 1.
    /// </summary>
    private void AudioPlayBounce()
    {
        float vol = (Baseball.ball.Velocity.magnitude) / 7.0f;
        if( vol > 1.0f )
        {
            vol = 1.0f;
        }
        
        POWERUPS powerup = Baseball.ball.GetPowerUp();
        // BUTTER, GUMDROP and ORANGECRUSH play this powerup's bounce sound at the ball; every
        // other powerup uses the manager's standard landing sound.
        switch( powerup )
        {
            case POWERUPS.BUTTER:
                AudioManager.Instance.PlaySound3D( ballBounceSound, Baseball.ball.transform.position, 0f, vol );
                break;
            case POWERUPS.GUMDROP:
                AudioManager.Instance.PlaySound3D( ballBounceSound, Baseball.ball.transform.position, 0f, vol );
                break;
            case POWERUPS.ORANGECRUSH:
                AudioManager.Instance.PlaySound3D( ballBounceSound, Baseball.ball.transform.position, 0f, vol );
                break;
            default:
                AudioManager.Instance.BallLand3D( Baseball.ball.transform.position, 0f, vol );
                break;
        }
    }
    
    /// <summary>
    /// The case is chosen from the ball's own powerup value, not from powerUpType.
    /// </summary>
    private void AudioPlayContact()
    {
        POWERUPS powerup = Baseball.ball.GetPowerUp();
        // GOPHER, SONICBOOM and SCREAMING also start the looping flight sound following the ball;
        // AudioStopLoopingSound stops it on bounce or disable.
        switch( powerup )
        {
            case POWERUPS.ALUMINIUM:
                AudioManager.Instance.PlaySound2D( ballHitSound, 0f );
                break;
            case POWERUPS.BUTTER:
                AudioManager.Instance.PlaySound2D( ballHitSound, 0f );
                break;
            case POWERUPS.GOPHER:
                AudioManager.Instance.BatHitStandard();
                if(inFlightLoopSound != null)
                {
                    AudioManager.Instance.PlaySoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 1f, 0.1f );
                }
                break;
            case POWERUPS.ORANGECRUSH:
                AudioManager.Instance.PlaySound2D( ballHitSound, 0f );
                break;
            case POWERUPS.SONICBOOM:
                AudioManager.Instance.PlaySound2D( ballHitSound, 0f );
                if(inFlightLoopSound != null)
                {
                    AudioManager.Instance.PlaySoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 1f, 0.1f );
                }
                break;
            case POWERUPS.SCREAMING:
                AudioManager.Instance.PlaySound2D( ballHitSound, 0f );
                if(inFlightLoopSound != null)
                {
                    AudioManager.Instance.PlaySoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 1f, 0.1f );
                }
                break;
            case POWERUPS.WRECKING:
                AudioManager.Instance.PlaySound2D( ballHitSound, 0f );                
                break;
            default:
                AudioManager.Instance.BatHitStandard();                
                break;
        }
    }
    
    /// <summary>
    /// The end sound is placed at the gopher exit for GOPHER and at the teleport destination for
    /// VORTEX; other powerups play neither.
    /// </summary>
    private void AudioPlayTeleportAppear()
    {
        POWERUPS powerup = Baseball.ball.GetPowerUp();
        switch( powerup )
        {
            case POWERUPS.GOPHER:
                AudioManager.Instance.PlaySound3D( teleportStartSound, Baseball.ball.transform.position, 0f, 1f );
                AudioManager.Instance.PlaySound3D( teleportEndSound, gopherPosition, 2f, 1f );
                break;
            case POWERUPS.VORTEX:
                AudioManager.Instance.PlaySound3D( teleportStartSound, Baseball.ball.transform.position, 0f, 1f );
                AudioManager.Instance.PlaySound3D( teleportEndSound, teleportPosition, 2f, 1f );
                break;
            default:
            break;
        }
        // Logging runs whenever both names are set, whichever case was taken.
        if(teleportStartSound != null && teleportEndSound != null)
        {
            Debug.Log("teleport start: " + teleportStartSound );
            Debug.Log("teleport end: " + teleportEndSound );
        }
    }
    
    /// <summary>
    /// Batting and pitching powerups first play the manager's activation cue, then the optional
    /// custom sound with a different second argument.
    /// </summary>
    private void AudioPlayActivated()
    {
        POWERUPS powerup = Baseball.ball.GetPowerUp();
        switch( powerUpType )
        {
            case POWERUP_TYPE.BATTING:
                AudioManager.Instance.Powerup_BattingActivate();
                if( activateSound != null )
                {
                    AudioManager.Instance.PlaySound2D( activateSound, 0.1f );
                }
                break;
            case POWERUP_TYPE.PITCHING:
                AudioManager.Instance.Powerup_PitchingActivate();
                if( activateSound != null )
                {
                    AudioManager.Instance.PlaySound2D( activateSound, 0.6f );
                }
                break;
            default:
                if( activateSound != null )
                {
                    AudioManager.Instance.PlaySound2D( activateSound, 0f );
                }
                break;
        }
    }
    
    private void AudioPlayDeactivated()
    {
        POWERUPS powerup = Baseball.ball.GetPowerUp();
        switch( powerup )
        {
            case POWERUPS.SCREAMING:
                break;
        }
    }
    
    /// <summary>
    /// Each case stops the flight sound that follows the ball with the same 0.25 argument; callers
    /// check that the name is set before calling.
    /// </summary>
    private void AudioStopLoopingSound()
    {
        POWERUPS powerup = Baseball.ball.GetPowerUp();
        switch( powerup )
        {
            case POWERUPS.GOPHER:
                AudioManager.Instance.StopSoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 0.25f );
                break;
            case POWERUPS.SONICBOOM:
                AudioManager.Instance.StopSoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 0.25f );
                break;
            case POWERUPS.SCREAMING:
                AudioManager.Instance.StopSoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 0.25f );
                break;
            default:
                if( inFlightLoopSound != null )
                {
                    AudioManager.Instance.StopSoundFollowPosition( inFlightLoopSound, Baseball.ball.transform, 0.25f );                    
                }
                break;
        } 
    }
    
    /// <summary>
    /// Acts on every particle system GetComponentsInChildren returns for the object and its
    /// children.
    /// </summary>
    private void ParticleStop( GameObject go )
    {
        ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem>();
        foreach( ParticleSystem system in p )
        {
            system.Stop();
        }
    }
    
    /// <summary>
    /// Activates the object first, because GetComponentsInChildren without the include-inactive
    /// flag skips inactive objects.
    /// </summary>
    private void ParticlePlay( GameObject go )
    {
        go.SetActive( true );
        ParticleSystem[] p = go.GetComponentsInChildren<ParticleSystem>();
        foreach( ParticleSystem system in p )
        {
            system.Play();
        }
    }
    
}
