/// <summary>
/// Gameplay enums for set pieces, team and player state machines, pitch types, strategies and
/// powerups. SET_PIECE and TEAM_STATE both name STARTUP and THROW_IN but with different numbers, so
/// values must not be cast between them.
/// </summary>
public enum SET_PIECE { NONE = 0, STARTUP = 1, THROW_IN = 2, INBOUND_BASELINE = 3, INBOUND_SIDELINE =4}

/// <summary>
/// Members are numbered implicitly from UNINITIALISED = 0. Inserting a member shifts every later
/// number, which matters wherever states are stored as ints.
/// </summary>
public enum TEAM_STATE
{
    UNINITIALISED,
    READY,
    MOVE_TO,
    WAIT_START_POSITIONS,
    WAIT_BATTER_UP,
    PITCHER_WIND_UP,
    BATTER_READY,
    BALL_PITCHED,
    BALL_IN_PLAY,
    DROP_IN,
    RETREAT,
    RETREAT_INIT,
    WAIT_STRIKEZONE_TAP,
    STRIKEZONE_TAPPED,
    ARCADE_READY_BAT,
    ARCADE_WALK_TO_BAT,
    ARCADE_BATTING,
    TEST,
    READY_TO_GO,
    OTHER_TEAM_THROW_IN,
    THROW_IN,
    WAIT_THROW_IN,
    STARTUP,
    READY_TO_PLAY,
    INBOUND_FROM_BASELINE,
    INBOUND_FROM_BASELINE_INIT,
    INBOUND_FROM_SIDELINE_INIT,
    RUN_DOWN,

}

/// <summary>
/// The implicit baseball block runs from UNINITIALISED = 0 to CATCH_REBOUND_JUMP = 55, well below
/// the explicit restarts at 128 and 256.
/// </summary>
public enum PLAYER_STATE
{
    UNINITIALISED = 0,
    READY, LOOK_AT, READY_FOR_PITCH,
    LEAD_FIELDER, BACKUP_FIELDER,
    TEST_FIELDER,
    RETURN_DEFAULT, WAIT_RETURN_DEFAULT,
    WAIT_MOVE,
    RUN_TO_FIRST, RUN_TO_SECOND, RUN_TO_THIRD,
    RUN_BACK_TO_FIRST, RUN_BACK_TO_SECOND, RUN_BACK_TO_THIRD,
    RUN_TO_FOURTH,
    WAIT_RUN_TO_FIRST, WAIT_RUN_TO_SECOND, WAIT_RUN_TO_THIRD,
    WAIT_RUN_BACK_TO_FIRST, WAIT_RUN_BACK_TO_SECOND, WAIT_RUN_BACK_TO_THIRD, WAIT_RUN_TO_FOURTH,
    THROW_TO_FIRST, THROW_TO_SECOND, THROW_TO_THIRD, THROW_TO_FOURTH, THROW_TO_PITCHER,
    AT_FIRST, AT_SECOND, AT_THIRD,
    CATCHER_WAITING,
    BATTER_IDLE_READY,
    WAIT_RECEIVE_BALL,
    LEAD_PLAYER,
    WALK_TO_FIRST, WAIT_WALK_TO_FIRST,
    PLAYER_OUT,
    BATTER_PREP_SWING,
    ARCADE_BATTER, ARCADE_BATTER_PREP_SWING, ARCADE_BATTER_IDLE_READY,
    DELAY_THROW_TO_FIRST, DELAY_THROW_TO_SECOND, DELAY_THROW_TO_THIRD, DELAY_THROW_TO_FOURTH, DELAY_THROW_TO_PITCHER,
    ANIMATION_INITIALIZE,
    STEAL_SECOND, STEAL_THIRD, STEAL_FOURTH,
    TAG,
    INVALID,
    CATCH_REBOUND,
    CATCH_REBOUND_JUMP,
    //BASKETBALL
    BASKETBALL = 128, BLOCK, BLOCK_SHOT, BLOCK_JUMP,
    MOVE_TO_INBOUND_POINT,
    INBOUND_THROW, SUPPORT, SUPPORT_AI, SUPPORT_INBOUND,
    RETREAT, RETREAT_INIT,
    INBOUND_MOVE_TO_BALL_BASELINE, INBOUND_MOVE_TO_BASELINE,
    INBOUND_MOVE_TO_BALL_SIDELINE, INBOUND_MOVE_TO_SIDELINE,
    PICKLE,
    /// <summary>
    /// Restarting at 256 gives SHOOT through WAIT_FOR_LANDING the values 256 to 263.
    /// </summary>
    SHOOT = 256, READY_TO_SHOOT, WAIT_SHOOT, WAIT_DUNK, WAIT_DUNK_START, WAIT_BEFORE_SHOOT,
    DUNK720_INIT, WAIT_FOR_LANDING
}

public enum PLAYER_SUBSTATE { NONE, MOVE_TO }

/// <summary>
/// Declared without an access modifier, so it is internal to the assembly, unlike the public enums
/// here.
/// </summary>
enum PowerupType 
{
    PowerHit, LineDrive, Bunt, CurveBall, Slider, FastBall, Offense, Defense
}

/// <summary>
/// Explicit values 0 to 5 follow declaration order, so None is also the default value.
/// </summary>
public enum PitchType
{ 
    None = 0,
	Free = 1,
	ChangeUp = 2, 	
	Curveball = 3, 	
	Screwball = 4, 	
	Fastball = 5 	
}
public enum STRATEGY { UNINITIALISED, OFFENSIVE, DEFENSIVE }

/// <summary>
/// Because NONE is -1, ALL is 0 and LOCO is 18. A default or zeroed POWERUPS therefore reads as
/// ALL, not NONE.
/// </summary>
public enum POWERUPS
{
    NONE = -1, ALL, ZINGER, FLAME, WRECKING ,ELEVATOR ,SPLIT, TRICK
    , SLOWMO, FREEZE, GLUE, SCREAMING, BUTTER ,VORTEX ,ALUMINIUM
	, SONICBOOM, ORANGECRUSH, GUMDROP, GOPHER, LOCO
}
