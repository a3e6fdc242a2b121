/*
 * Holds a position, with distance and proximity values starting at zero.
 */
using UnityEngine;

public class SpaceMarker
{
    public float sqrDistance;
    public float proximity;
    public float dis;
    public Vector3 pos;

    public SpaceMarker( Vector3 p )
    {
        this.pos = p;
        sqrDistance = 0.0f;
        proximity = 0.0f;
    }
}
