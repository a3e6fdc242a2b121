/*
 * Animation identifiers for pitcher, batter, fielder, shooting and dunk moves, with NONE as zero.
 */
using UnityEngine;

public enum ANIM
{
    NONE,
    PITCHER_PREP_TO_THROW,
    BATTER_PREP_TO_SWING,
    PITCHER_THROW,
    BATTER_SWING_BUNT,
    BATTER_SWING_LINEDRIVE,
    FIELDER_PREP_PITCH,
    JUMP_FROM_IDLE,
    CATCH_INBOUND_HIGH,
    READY_TO_CATCH,
    SHOOT,
    SHOOT_RUN,
	ARCADE_BATTER_PREP_TO_SWING,
	DUNK,
	DUNK720,
}
