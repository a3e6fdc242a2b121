/*
 * Makes an object pulse in size by adding a cosine-weighted amount to its scale on each unpaused
 * frame.
 */
using UnityEngine;

public class ScalingProp : MonoBehaviour 
{
	public float speedModifier = 1.0f;
	public float maxSizeModifier = 0.25f;
	float mCurrentTime = 0;
	Vector3 scaleChange = Vector3.zero;
	
	void Start () 
	{
	}
	
	void Update () 
	{
		mCurrentTime += GameTime.DeltaTime;
		
		if( !GameTime.Paused )
		{
			// The change integrates a cosine, so the scale swings around its starting size.
			gameObject.transform.localScale += Mathf.Cos( mCurrentTime * speedModifier ) * GameTime.DeltaTime  * Vector3.one * maxSizeModifier;
		}
	}
}
