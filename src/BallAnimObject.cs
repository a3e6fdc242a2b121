/*
 * ScriptableObject asset storing a ball animation's length, sample count and samples.
 */
using UnityEngine;
 
[System.Serializable]
public class BallAnimObject : ScriptableObject 
{
	public	string          name;
	public 	float    		animLength;
	public  int		        samples;
	public  BallAnim[]      ballAnim;
}
