using UnityEngine;

/// <summary>
/// Steps of a scripted team play: moves, waits, passes, shots, team state changes and facing a
/// player.
/// </summary>
public enum PLAY
{
    MOVE_PLAYER,
    WAIT_FOR_PLAYER_IN_POSITION,
    PASS_TO_PLAYER,
    SHOOT,
    STOP,
    WAIT_PLAYER_HAS_BALL,
    MOVE_PLAYER_RANDOM_OFFSET,
    GET_BALL,
    MOVE_PLAYER_NO_FLIP,
    PASS_TO_PLAYER_WAIT,
	SET_TEAM_STATE,
	SET_OTHER_TEAM_STATE,
	FACE_PLAYER,
}
