/*
 * Runs one scoring target in an arcade baseball mode. On Start each prop registers itself in
 * BaseballGame's shared list, picks its type from its GameObject name, and then either bobs in
 * place or follows a spline. A ball hit enters through ArcadeCollide: an exploding prop detonates
 * and hits every visible prop in range through ObjectHit, and any other type goes straight to
 * ObjectHit. A broken prop plays sound and particles, adds score, and hides its renderer and
 * collider. When respawnTime is positive, Update counts down, shows the prop again at zero scale
 * and grows it back to its original size over respawningTime.
 */
using UnityEngine;
using Quadarel;

public class ArcadeProps : MonoBehaviour {

    /// <summary>
    /// ArcadeCollide sets this to true on every call, and nothing in this class resets it, so it
    /// stays true after a respawn.
    /// </summary>
    public bool ArcadeHasCollided{ get { return arcadeHasCollided; } set { arcadeHasCollided = value; } }
    /// <summary>
    /// Start sets this only when the GameObject name matches exactly; any other name keeps the
    /// enum's default value.
    /// </summary>
    protected ARCADE_PROP_TYPE arcadePropType;
    /// <summary>
    /// When true, Start starts the SplineController on this object and Update skips the bobbing, so
    /// the two movements never combine.
    /// </summary>
    public bool UseSplinePath = false;
	public bool DoBobbingMovement = true;
    /// <summary>
    /// Captured in Start; the grow phase of a respawn ends by snapping back to it.
    /// </summary>
    private Vector3 originalScale;
	
	public float frequency = 0.65f;         // Speed
    public float magnitude = 0.25f;          // Bobbing magnitude
	public Vector3 angleMagnitude = new Vector3(5,10f,10f);              // Rotation magnitude
	
	/// <summary>
	/// Only y is ever written, so each frame moves the prop vertically only.
	/// </summary>
	private Vector3 positionChange = new Vector3();
	/// <summary>
	/// Seeded in Start from the placed orientation and accumulated every frame, so the rocking is
	/// centred on how the prop was placed.
	/// </summary>
	private Vector3 anglesChange = new Vector3();
	private float mCurrentTime;
	
	private SplineController propSplineController;

    private ParticleSystem destroyedParticle;

    public float explosionRange = 2;

    /// <summary>
    /// Seconds a broken prop stays hidden. At zero or less, doRespawn is never set and the
    /// countdown stays at 0, so the prop never comes back.
    /// </summary>
    public float respawnTime = 0;
    private float currentRespawnTime;
    private bool doRespawn = false;
    private ParticleSystem respawnParticle;
    /// <summary>
    /// Seconds a respawned prop takes to grow from zero scale back to originalScale.
    /// </summary>
    public float respawningTime = 0.5f;
    private float currentRespawningTime;
    /// <summary>
    /// Growth per second on every axis, taken from originalScale.x alone. A scale x of 2 with
    /// respawningTime 0.5 gives 4, which reaches 2 in 0.5 s; y and z grow at the same rate until
    /// the final snap.
    /// </summary>
    private float scaleMultiplier;

    private bool breakObject = false;
    private bool arcadeHasCollided = false;

	void Start()
	{
        // Registering here is what lets other props' explosions reach this one in OnExplosion.
        BaseballGame.Instance.ArcadePropsList.Add(this);
        originalScale = this.gameObject.transform.localScale;

        // Names are compared exactly, so a suffixed name, such as one ending in (Clone), matches
        // none of these checks.
        if (this.gameObject.name == "Arcade_100")
            arcadePropType = ARCADE_PROP_TYPE.POINT100;

        if (this.gameObject.name == "Arcade_500")
            arcadePropType = ARCADE_PROP_TYPE.POINT500;

        if (this.gameObject.name == "Arcade_Exploding")
            arcadePropType = ARCADE_PROP_TYPE.EXPLODE;

        if (this.gameObject.name == "Arcade_BlockerShatterable" || this.gameObject.name == "Arcade_BlockerGroundShatterable")
            arcadePropType = ARCADE_PROP_TYPE.SHATTERBLOCKER;

        if (this.gameObject.name == "Arcade_BlockerUnshatterable" || this.gameObject.name == "Arcade_BlockerGroundUnshatterable")
            arcadePropType = ARCADE_PROP_TYPE.UNBREAKABLE;

        if (this.gameObject.name == "Arcade_FeatureBaseball")
            arcadePropType = ARCADE_PROP_TYPE.FEATURE;

        if (DoBobbingMovement)
        {
		    positionChange = Vector3.zero;
		    anglesChange = this.gameObject.transform.localEulerAngles;	
	    }
		
		if (UseSplinePath)
		{
			propSplineController = this.GetComponent<SplineController>();
			propSplineController.FollowSpline();			
		}

        // Without this, currentRespawnTime stays 0, and Update acts only once it drops below zero.
        if (respawnTime > 0)
        {
            currentRespawnTime = respawnTime;
            scaleMultiplier = originalScale.x / respawningTime;
        }

        // The sound follows the prop until the FEATURE case in ObjectHit stops it.
        if (arcadePropType == ARCADE_PROP_TYPE.FEATURE && featurePropLoopingSound != null)
        {
            GlobalSingleton<AudioManager>.Instance.PlaySoundFollowPosition(featurePropLoopingSound, this.gameObject.transform);
        }
	}

    public string featurePropLoopingSound;

	void Update()
	{
		// Bobbing motion
		if (DoBobbingMovement && !UseSplinePath)
		{
			mCurrentTime += GameTime.DeltaTime;
			
			if(!GameTime.Paused)
			{
                // The cosine drives velocity rather than position, so the offset follows
                // (magnitude/frequency)·sin(frequency·t) around the start point. With 0.25 and
                // 0.65 that is about 0.38 units up and down, with a period of about 9.7 s.
                float sin = Mathf.Cos(mCurrentTime * frequency);
				positionChange.y = sin * magnitude * GameTime.DeltaTime;
				this.gameObject.transform.position += positionChange;
				
		        // Rotation follows the same curve, so each axis swings by
		        // angleMagnitude/frequency; 10 becomes about 15.4 degrees either side of the
		        // start.
		        anglesChange += sin * GameTime.DeltaTime * angleMagnitude;
				this.gameObject.transform.localEulerAngles = anglesChange;
			}
		}

        // Ticks only after a break has armed doRespawn.
        if (currentRespawnTime >= 0 && doRespawn == true)
        {
            currentRespawnTime -= GameTime.DeltaTime;
        }

        // Fires on the frame the countdown passes zero. It rearms the countdown for the next
        // break, shows the prop at zero scale with its collider live again, and starts the grow
        // phase.
        if (currentRespawnTime < 0)
        {
            doRespawn = false;
            currentRespawnTime = respawnTime;
            currentRespawningTime = respawningTime;
            
            this.gameObject.transform.localScale = Vector3.zero;
            this.gameObject.renderer.enabled = true;
            this.gameObject.collider.enabled = true;

            respawnParticle = this.gameObject.FindChild("respawnParticle").GetComponent<ParticleSystem>();
            if(respawnParticle != null)
            {
                respawnParticle.Play();
            }
        }

        // Grows every axis by scaleMultiplier each second while the grow timer runs.
        if (currentRespawningTime > 0)
        {
            currentRespawningTime -= GameTime.DeltaTime;
            this.gameObject.transform.localScale = 
                this.gameObject.transform.localScale + new Vector3(scaleMultiplier, scaleMultiplier, scaleMultiplier) * GameTime.DeltaTime;
        }

        // The last frame of growth can overshoot; snapping to originalScale corrects that, and
        // also fixes y and z, which grew at the x rate.
        if (currentRespawningTime < 0)
        {            
            currentRespawningTime = 0;
            this.gameObject.transform.localScale = originalScale;
        }
	}

    public void ArcadeCollide()
    {
        ArcadeHasCollided = true;

        switch (arcadePropType)
        {
            case ARCADE_PROP_TYPE.EXPLODE:
                // The blast runs while this prop is still visible, so for any nonzero range
                // OnExplosion reaches this prop too. ObjectHit has no EXPLODE case, so nothing
                // happens to it there, and other exploding props in range are not set off either.
                OnExplosion(this.transform.position);
                destroyedParticle = this.gameObject.FindChild("destroyedParticle").GetComponent<ParticleSystem>();
                if (destroyedParticle != null)
                {
                    destroyedParticle.Play();
                }
                GlobalSingleton<AudioManager>.Instance.BallHitExplodeArcade(this.transform.position);
                this.gameObject.renderer.enabled = false;
                this.gameObject.collider.enabled = false;

                if (respawnTime > 0)
                {
                    doRespawn = true;
                }

                // These 100 points come on top of whatever the blast scored on nearby props.
                BaseballGame.Instance.AddScore(100);
                break;
            // Unless a blast has set breakObject, a direct hit on an unbreakable blocker only
            // plays the deflect sound.
            case ARCADE_PROP_TYPE.UNBREAKABLE:
                ObjectHit();
                break;
            case ARCADE_PROP_TYPE.FEATURE:
                ObjectHit();
                break;
            default:
                ObjectHit();
                break;
        }
    }

    /// <summary>
    /// The blast uses the exploding prop's explosionRange, not each target's own range.
    /// </summary>
    private void OnExplosion(Vector3 explosionPosition)
    {
        foreach (ArcadeProps ap in BaseballGame.Instance.ArcadePropsList)
        {    
            // Both sides are squared, avoiding a square root; range 2 means squared distance under
            // 4. Props already hit and hidden are left alone.
            if (ap.renderer.enabled && QuickDistance(explosionPosition, ap.transform.position) < (explosionRange * explosionRange))
            {
                ArcadeProps arcadeProperty = ap.GetComponent<ArcadeProps>();
                if (arcadeProperty.arcadePropType == ARCADE_PROP_TYPE.UNBREAKABLE)
                {
                    // A blast is the only way to break an unbreakable blocker; the break clears
                    // the flag, so after a respawn plain hits deflect again.
                    arcadeProperty.breakObject = true;
                }

                ap.ObjectHit();               
            }
        }
    }

    /// <summary>
    /// Returns the squared distance, so callers must compare it with a squared range.
    /// </summary>
    private float QuickDistance(Vector3 a, Vector3 b)
    {
        Vector3 diff = b - a;
        return diff.sqrMagnitude;
    }

    /// <summary>
    /// Applies a hit by type. Each breaking case plays the destroyedParticle child, hides the
    /// renderer and collider, arms the respawn when respawnTime is positive, and adds score: 100,
    /// 500, 25 for a shatterable blocker, 50 for a blast-broken unbreakable one, and 2500 for the
    /// feature. A type with no case, such as EXPLODE, does nothing.
    /// </summary>
    private void ObjectHit()
    {
        switch (arcadePropType)
        {
            case ARCADE_PROP_TYPE.POINT100:
                GlobalSingleton<AudioManager>.Instance.BallHitMediumArcade(this.transform.position);
                destroyedParticle = this.gameObject.FindChild("destroyedParticle").GetComponent<ParticleSystem>();
                if (destroyedParticle != null)
                {
                    destroyedParticle.Play();
                }
                this.gameObject.renderer.enabled = false;
                this.gameObject.collider.enabled = false;

                if (respawnTime > 0)
                {
                    doRespawn = true;
                }

                BaseballGame.Instance.AddScore(100);
                break;
            case ARCADE_PROP_TYPE.POINT500:
                GlobalSingleton<AudioManager>.Instance.BallHitHardArcade(this.transform.position);
                destroyedParticle = this.gameObject.FindChild("destroyedParticle").GetComponent<ParticleSystem>();
                if (destroyedParticle != null)
                {
                    destroyedParticle.Play();
                }

                if (respawnTime > 0)
                {
                    doRespawn = true;
                }

                this.gameObject.renderer.enabled = false;
                this.gameObject.collider.enabled = false;
                BaseballGame.Instance.AddScore(500);
                break;
            case ARCADE_PROP_TYPE.SHATTERBLOCKER:
                GlobalSingleton<AudioManager>.Instance.BallHitShatter(this.transform.position);
                destroyedParticle = this.gameObject.FindChild("destroyedParticle").GetComponent<ParticleSystem>();
                if (destroyedParticle != null)
                {
                    destroyedParticle.Play();
                }

                if (respawnTime > 0)
                {
                    doRespawn = true;
                }

                this.gameObject.renderer.enabled = false;
                this.gameObject.collider.enabled = false;
                BaseballGame.Instance.AddScore(25);
                break;
            case ARCADE_PROP_TYPE.UNBREAKABLE:
                if (breakObject)
                {
                    breakObject = false;
                    GlobalSingleton<AudioManager>.Instance.BallHitShatter(this.transform.position);
                    destroyedParticle = this.gameObject.FindChild("destroyedParticle").GetComponent<ParticleSystem>();
                    if (destroyedParticle != null)
                    {
                        destroyedParticle.Play();
                    }

                    if (respawnTime > 0)
                    {
                        doRespawn = true;
                    }

                    this.gameObject.renderer.enabled = false;
                    this.gameObject.collider.enabled = false;
                    BaseballGame.Instance.AddScore(50);
                }
                else
                {
                    GlobalSingleton<AudioManager>.Instance.BallHitDeflect(this.transform.position);
                }
                break;
            case ARCADE_PROP_TYPE.FEATURE:
                {
                    // Stops the looping sound that Start began for this prop, before the hit sound
                    // plays.
                    GlobalSingleton<AudioManager>.Instance.StopSoundFollowPosition(featurePropLoopingSound, this.gameObject.transform);
                    GlobalSingleton<AudioManager>.Instance.BallHitExtremeArcade(this.transform.position);
                    destroyedParticle = this.gameObject.FindChild("destroyedParticle").GetComponent<ParticleSystem>();
                    if (destroyedParticle != null)
                    {
                        destroyedParticle.Play();
                    }
                    this.gameObject.renderer.enabled = false;
                    this.gameObject.collider.enabled = false;

                    if (respawnTime > 0)
                    {
                        doRespawn = true;
                    }

                    BaseballGame.Instance.AddScore(2500);
                }
                break;
        }
    }
}
