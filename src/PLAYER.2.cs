using UnityEngine;

/// <summary>
/// Picks a player either by fixed slot or by nearness to the ball.
/// </summary>
public enum PLAYER
{
    CENTER,
    LEFT,
    RIGHT,
    CLOSEST_TO_BALL,
    SECOND_CLOSEST_TO_BALL,
}
