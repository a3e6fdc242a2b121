/*
 * One point on a ball's path: position, offset, time and a bounce flag.
 */
using UnityEngine;

public struct BallPoint
{
	public Vector3 position;
	public Vector3 positionOffset;
	public float time;
	public bool bounce;
}
