using UnityEngine;

/// <summary>
/// How something moves: standard motion, along a spline, or driven by animation.
/// </summary>
public enum MOVEMENT_MODE
{
    STANDARD,
    SPLINE,
    ANIM,
}
