/*
 * Animates ambient scenery props, each sorted into one MOVING_PROP_TYPE by its exact GameObject
 * name in Start. Start also caches what that type needs (the car or tree body child, or Clanky's
 * Animator), draws a car's rocking rate, and can start the SplineController path and a looping
 * sound. Update relies on those cached fields: it rocks car bodies, sways the tree, runs Clanky's
 * idle-then-dance cycle, and may play a periodic sound. StopLoopingSound ends, by name, the loop
 * that Start began.
 */
using UnityEngine;

public class MovingProp : MonoBehaviour {
	
	/// <summary>
	/// Set once in Start and switched on every Update; any name that matches none of the checks
	/// becomes STANDARD.
	/// </summary>
	protected MOVING_PROP_TYPE movingPropType;
	
	private SplineController propSplineController;

	public bool UseSplinePath = true;
	
	public string LoopingSound = null;
	public string PeriodicSound = null;
	public float PeriodicSoundTimer = 10f;
	private float currentPeriodicSoundTimer;
	
	private GameObject propBody;
	
	private float mCurrentTime;
	private float randomInterval;
	/// <summary>
	/// Each car draws randomInterval between these bounds in Start, so cars rock at slightly
	/// different rates, for example 7.3 times mCurrentTime inside the cosine.
	/// </summary>
	private float frequencyMin = 7f, frequencyMax = 8f;
	
	/// <summary>
	/// Only z is ever changed, so the body tilts about its local z axis while x and y stay zero.
	/// </summary>
	private Vector3 anglesChange;
	
	//Clanky
	private bool danceTime = false;
	private float danceTimer = 10.75f; //This is based on the length of the audio file for dance
	private float moveTimer = 5f; //This is base on how long he should dance for
	
	protected Animator clankyAnimator;
		
	void Start () {
		// The name match is exact and case-sensitive, so an instance named "blueCar 2" falls
		// through to STANDARD and gets no motion.
		if (gameObject.name == "blueCar" || 
			gameObject.name == "greenCar" ||
			gameObject.name == "orangeCar" || 
			gameObject.name == "pinkCar" ||
			gameObject.name == "purpleCar" ||
			gameObject.name == "redCar" || 
			gameObject.name == "yellowCar") {
			
			movingPropType = MOVING_PROP_TYPE.CAR;			
		}
		
		else if (gameObject.name == "pineTreeAnimated_1") {
			movingPropType = MOVING_PROP_TYPE.TREE;
		}
	
		else if (gameObject.name == "Clanky") {
			movingPropType = MOVING_PROP_TYPE.CLANKY;
		}
		else if (gameObject.name == "boeing747_1") {
			movingPropType = MOVING_PROP_TYPE.PLANE747;
		}
		else {
			movingPropType = MOVING_PROP_TYPE.STANDARD;
		}
		
		// The countdown starts full, so no periodic sound can play until PeriodicSoundTimer
		// seconds (10 by default) have passed.
		if (PeriodicSound != null) {
			currentPeriodicSoundTimer = PeriodicSoundTimer;
		}
		
		switch (movingPropType) {
		case MOVING_PROP_TYPE.CAR:
			randomInterval = Random.Range(frequencyMin, frequencyMax);
			anglesChange = Vector3.zero;
		
			propBody = gameObject.FindChild("carBody");
			break;
		case MOVING_PROP_TYPE.TREE:
			anglesChange = Vector3.zero;
		
			propBody = gameObject.FindChild("pineTreeAnimated_body_1");
			break;
		case MOVING_PROP_TYPE.CLANKY:
			clankyAnimator = gameObject.GetComponentInChildren<Animator>();
			break;
		
		case MOVING_PROP_TYPE.STANDARD:
			break;
			
		}
        
        // With UseSplinePath on, a SplineController must be attached to this same GameObject for
        // FollowSpline to be called on it.
        if(UseSplinePath)
        {
		    propSplineController = GetComponent<SplineController>();

            propSplineController.FollowSpline();
        }
		
		if (LoopingSound != null) {
			GlobalSingleton<Quadarel.AudioManager>.Instance.MovingPropStartLoop(LoopingSound, this.transform);
			
		}
			
	}
	
	// Update is called once per frame
	void Update () {
		switch (movingPropType) {
		case MOVING_PROP_TYPE.CAR:
			mCurrentTime += GameTime.DeltaTime;
		
			if (!GameTime.Paused) {
				// The cosine term is added each frame rather than assigned, so the tilt is a
				// running sum that swings back and forth, changing by at most 0.025 degrees per
				// frame.
				anglesChange.z += Mathf.Cos(mCurrentTime * randomInterval) * 0.025f;
			
				propBody.transform.localEulerAngles = anglesChange;
			}
		
			break;
		
		case MOVING_PROP_TYPE.TREE:
			mCurrentTime += GameTime.DeltaTime;
		
			if (!GameTime.Paused) {
				// Assigned, not summed, and scaled by frame time: at a DeltaTime of 0.02 the z
				// angle peaks at 4 × 0.02 = 0.08 degrees.
				anglesChange.z = Mathf.Cos(mCurrentTime) * 4.0f * GameTime.DeltaTime;
				propBody.transform.localEulerAngles = anglesChange;
			}
		
			break;
		
		case MOVING_PROP_TYPE.CLANKY:
			// Pushed every frame so the Animator's "danceTime" parameter always matches the field.
			clankyAnimator.SetBool("danceTime", danceTime);
			
			if (danceTimer > 0) {
				danceTimer -= GameTime.DeltaTime;
			}
			
			// Once the 10.75 s countdown drops below zero, it is pinned at 0 so it stops, a 5 s
			// dance window opens, and the dance sound starts following Clanky.
			if (danceTimer < 0 && danceTime == false) {
				danceTimer = 0;
				moveTimer = 5f;
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlaySoundFollowPosition("MrClankyDance", gameObject.transform, 1.0f, 0f);
				danceTime = true;
			}
			
			if (danceTime == true) {
				clankyAnimator.speed = 2f;
				moveTimer -= GameTime.DeltaTime;
				
				// After 5 s of dancing, the sound stops and the countdown and playback speed
				// reset, so the cycle repeats as 10.75 s idle then 5 s of double-speed dance.
				if (moveTimer < 0) {
					GlobalSingleton<Quadarel.AudioManager>.Instance.StopSoundFollowPosition("MrClankyDance", gameObject.transform, 0.2f);
					danceTimer = 10.75f;
					danceTime = false;
					moveTimer = 0f;
					clankyAnimator.speed = 1f;
				}
			}
			break;
			
		case MOVING_PROP_TYPE.PLANE747:
			//Do nothing
			break;
			
		case MOVING_PROP_TYPE.STANDARD:
			//Do nothing
			break;
			
		}
			
		if (PeriodicSound != null) {
			currentPeriodicSoundTimer -= GameTime.DeltaTime;
			float randomChance = Random.Range(0f, 1f);
			
			// After the timer expires, each frame has about a 5% chance to fire; at 60 fps that
			// averages about 20 frames (a third of a second) before the sound plays and the timer
			// refills.
			if (randomChance > 0.95f && currentPeriodicSoundTimer < 0) {
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.MovingPropPeriodicSound(PeriodicSound, this.transform.position);
				
				currentPeriodicSoundTimer = PeriodicSoundTimer;	
			}
			
		}
		
	}
	
    /// <summary>
    /// Passes only the sound name, not the transform that Start gave MovingPropStartLoop.
    /// </summary>
    public void StopLoopingSound() 
    {
        GlobalSingleton<Quadarel.AudioManager>.Instance.MovingPropStopLoop(LoopingSound);
    }
}
