/*
 * Holds one field player's game state on top of Avatar, whose _boneMap and animator it reads. Its
 * state, sub-state, AI sub-state, position ID and ball possession are set through small setters,
 * and SetState can be overridden. Handedness comes from the attached Kid and picks which hand bone
 * serves for throwing, catching or batting. SetID and HasBall write Animator parameters together
 * with their fields so animation stays in step. The saved fields form a snapshot of the live ones
 * for save games.
 */
using UnityEngine;
using System;

public class Player : Avatar
{
	/// <summary>
	/// GetBitState also reads this value as an integer bit mask, so the state's enum values carry
	/// flag bits.
	/// </summary>
	protected PLAYER_STATE state;
	protected PLAYER_SUBSTATE subState;
	
	protected Vector3 lookAtTarget;
	protected Vector3 moveToTarget;
	protected Vector3 defaultTarget;
	
	protected Global.POSITION id;
	
	public Kid kid;

	protected ANIM lastAnim;

	protected float facingDirection;
	protected float runSpeed;
	protected float delay;
	protected float animDelay;
	protected float minimumSafeDistance;
	protected float dejected;
	
	/// <summary>
	/// When true, SetState logs each state change through Global.Log.
	/// </summary>
	protected bool watched;
	protected bool looking;
	protected bool visible;
	protected bool highCatch;
	protected bool hasBall;
	protected bool inboundBall;

	protected BaseballPlayer tagTarget;
	protected int targetBase;

	public bool InboundBall
	{
		get { return inboundBall; }
		set { inboundBall = value; }
	}

	public float MinimumSafeDistance
	{
		get { return minimumSafeDistance; }
		set { minimumSafeDistance = value; }
	}

	//  Handed Functions
	public bool IsLeftHandedBat()
	{
		return kid.Bats == Handed.Left;
	}

	public bool IsLeftHandedThrow()
	{
		return kid.Throws == Handed.Left;
	}

	public bool IsRightHandedBat()
	{
		return kid.Bats == Handed.Right;
	}

	public bool IsRightHandedThrow()
	{
		return kid.Throws == Handed.Right;
	}

	public Vector3 GetHandThrow()
	{
		if (IsLeftHandedThrow())
			return GetLeftHand().position;

		return GetRightHand().position;
	}

	/// <summary>
	/// The catching hand is the one opposite the throwing hand, chosen by Throws, not Bats.
	/// </summary>
	public Vector3 GetHandCatch()
	{
		if (IsLeftHandedThrow())
			return GetRightHand().position;

		return GetLeftHand().position;
	}

	public Vector3 GetHandBat()
	{
		if (IsLeftHandedBat())
			return GetLeftHand().position;

		return GetRightHand().position;
	}
	
	public Transform GetRightHand()
	{
		return _boneMap["RightHandLocator"].transform;
	}

	public Vector3 GetRightHandVector(ref Vector3 rotation)
	{
		// Right and left versions share these steps. pt is the midpoint of the pinky and thumb
		// joints. e lies 1.4 times the middle-finger-to-pt distance from the middle finger, 40%
		// past pt. The cross product of the two unit directions is handed back through rotation
		// unscaled. The return value is e offset by that vector times Basketball.radius, so the
		// offset is the radius times the sine of the angle between the directions.
		Vector3 m3 = _boneMap["RightMiddle3"].transform.position;
		Vector3 p3 = _boneMap["RightPinky3"].transform.position;
		Vector3 t2 = _boneMap["RightThumb2"].transform.position;
		Vector3 pt = p3 + (t2 - p3) * 0.5f;
		Debug.DrawLine(p3, t2, Color.black);

		Vector3 v36 = pt - m3;
		Vector3 e = m3 + v36 * 1.4f;

		v36.Normalize();

		Vector3 v46 = t2 - p3;
		v46.Normalize();

		Vector3 normal = Vector3.Cross(v46, v36);
		rotation = normal;

		Debug.DrawLine(pt, v36, Color.green);

		normal *= Basketball.radius;
		normal += e;
		Debug.DrawLine(e, normal, Color.black);

		return normal;
	}
	
	public Vector3 GetLeftHandVector(ref Vector3 rotation)
	{
		Vector3 m3 = _boneMap["LeftMiddle3"].transform.position;
		Vector3 p3 = _boneMap["LeftPinky3"].transform.position;
		Vector3 t2 = _boneMap["LeftThumb2"].transform.position;
		Vector3 pt = p3 + (t2 - p3) * 0.5f;
		Debug.DrawLine(p3, t2, Color.black);

		Vector3 v36 = pt - m3;
		Vector3 e = m3 + v36 * 1.4f;

		v36.Normalize();

		Vector3 v46 = t2 - p3;
		v46.Normalize();

		// The cross operands are reversed relative to the right hand, so the normal flips to
		// mirror the left palm.
		Vector3 normal = Vector3.Cross(v36, v46);
		rotation = normal;

		Debug.DrawLine(pt, v36, Color.green);

		normal *= Basketball.radius;
		normal += e;
		Debug.DrawLine(e, normal, Color.black);

		return normal;
	}
	
	public Transform GetLeftHand()
	{
		return _boneMap["LeftHandLocator"].transform;
	}
	
	public Transform GetHips()
	{
		return _boneMap["Hips"].transform;
	}
	
	public void SetWatched( bool flag )
    {
        watched = flag;
    }
	
    public string GetStateString()
    {
        return state.ToString();
    }
    
    public string GetSubStateString()
    {
        return subState.ToString();
    }

    public PLAYER_STATE GetState()
    {
        return state;
    }

    /// <summary>
    /// Nonzero when any bit of bf is also set in the state's integer value; for example state 6 and
    /// bf 2 give true.
    /// </summary>
    public bool GetBitState(BIT_FLAGS bf)
	{
        return (((int)state & (int)bf) != 0);
	}
	
	public PLAYER_SUBSTATE GetSubState()
	{
		return subState;
	}

	public void SetID(Global.POSITION i)
	{
		if (id != i)
		{
			Global.POSITION oldID = id;
			id = i;
			// Team IDs update the field but leave the Animator alone; other IDs turn off the
			// Animator bool named after the old ID and turn on the one named after the new ID.
			if (i == Global.POSITION.TEAM1_1 || i == Global.POSITION.TEAM1_2 || i == Global.POSITION.TEAM1_3)
			{
				return;
			}
			else if (i == Global.POSITION.TEAM2_1 || i == Global.POSITION.TEAM2_2 || i == Global.POSITION.TEAM2_3)
			{
				return;
			}

			animator.SetBool(oldID.ToString(), false);
			animator.SetBool(id.ToString(), true);
		}
	}
	
	public Global.POSITION GetID() { return id; }

	public void HasBall( bool enable ) 
	{ 
		// The Animator parameter and the field are written together so HasBall() reports what the
		// animation shows.
		animator.SetBool( "hasBall", enable );
		hasBall = enable;
	}
	
	public bool HasBall()
    {
        return hasBall;
    }
	
	public Vector3 GetPosition() { return transform.position; }

	public Vector3 GetGroundPosition()
	{ 
		Vector3	pos = transform.position;
		// Keeps x and z and replaces only the height.
		pos.y = Basketball.groundHeight;
		return pos;
	}

	public virtual bool SetState(PLAYER_STATE s)
	{
		if (watched)
			Global.Log( Global.DEBUG_GAMEPLAY, "  STATE: " + name + " state changed to " + s.ToString() );

		// These side effects run before the equality check, so they apply even when s equals the
		// current state and false is returned.
		if (s == PLAYER_STATE.THROW_TO_PITCHER)
			runSpeed = 0f;

		if (s == PLAYER_STATE.RETURN_DEFAULT)
			tagTarget = null;

		// The return value tells callers whether the state actually changed.
		if (state == s)
			return false;

		state = s;
		return true;
	}

	public void SetSubState(PLAYER_SUBSTATE s)
	{
		subState = s;
	}	

	public void SetAIState(AI_SUBSTATE ai)
	{
		stateAI = ai;
	}

	protected AI_SUBSTATE stateAI;

	//Savegame stuff

	protected PLAYER_STATE savedState;
	/// <summary>
	/// These hold copies of the live state, sub-state, targets, id and delay fields for a save
	/// game, plus batting and pitching flags.
	/// </summary>
	protected PLAYER_SUBSTATE savedSubState;

	protected Vector3 savedLookAtTarget;
	protected Vector3 savedPosition;
	protected Vector3 savedMoveToTarget;
	protected Vector3 savedDefaultTarget;

	protected Global.POSITION savedId;

	protected int savedForceOutBase;
	protected int savedRuns;
	
	protected bool saveReadyToPitch;
	protected bool savedAtPlate;
	protected bool savedPrep;
	protected bool savedPitch;

	protected float savedDelay;

	protected bool savedBatterRunner;
	

}
