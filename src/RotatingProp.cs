/*
 * Makes an object wobble: each unpaused frame adds a cosine-weighted fraction of angleMagnitude to
 * its local rotation, and each instance gets a random frequency.
 */
using UnityEngine;

public class RotatingProp : MonoBehaviour 
{
	public Vector3 angleMagnitude = new Vector3(0, 5, 0);
	public float frequencyMin = 0.5f;
	public float frequencyMax = 0.75f;
	public float speedModifier = 0.25f;
	float mCurrentTime = 0;
	float frequency = 0;
	Vector3 anglesChange = Vector3.zero;
	
	void Start () 
	{
		frequency = Random.Range( frequencyMin, frequencyMax );
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Time advances even while paused, so the phase keeps moving during a pause.
		mCurrentTime += GameTime.DeltaTime;
		
		if( !GameTime.Paused )
		{
			// The added angles integrate a cosine, so the rotation swings back and forth around
			// its starting angle instead of drifting.
			anglesChange += Mathf.Cos( mCurrentTime * speedModifier * frequency ) * GameTime.DeltaTime * angleMagnitude;
		 	transform.localEulerAngles = anglesChange;
		}
	}
}
