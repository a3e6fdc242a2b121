/*
 * One serializable ball animation sample: a time and a position offset.
 */
using UnityEngine;

[System.Serializable]
public class BallAnim 
{
	public float time;
	public Vector3 offset;

}
