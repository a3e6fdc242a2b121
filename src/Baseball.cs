using UnityEngine;

public class Baseball
{
    // Used to track ball height for different styles
    public static BaseballBall ball;
    
    /// <summary>
    /// Indexed by position. Reordering the entries changes every colorSetIndex that points into
    /// this table.
    /// </summary>
    public static ColorSet[] Colors = new ColorSet[]
    {
        new ColorSet() { Normal = ColorSet.FromRgb(124, 195, 67), Pressed = ColorSet.FromRgb(50, 175, 73) },
        new ColorSet() { Normal = ColorSet.FromRgb(63, 188, 236), Pressed = ColorSet.FromRgb(58, 154, 212) },
        new ColorSet() { Normal = ColorSet.FromRgb(241, 92, 34), Pressed = ColorSet.FromRgb(231, 61, 38) },
        new ColorSet() { Normal = ColorSet.FromRgb(212, 43, 62), Pressed = ColorSet.FromRgb(184, 32, 46) },
        new ColorSet() { Normal = ColorSet.FromRgb(255, 255, 255), Pressed = ColorSet.FromRgb(192, 192, 192) },
        new ColorSet() { Normal = ColorSet.FromRgb(89, 155, 85), Pressed = ColorSet.FromRgb(79, 140, 70) },
        new ColorSet() { Normal = ColorSet.FromRgb(128, 128, 128), Pressed = ColorSet.FromRgb(92, 92, 92) },
    };

    public static float MinRunSpeed = 0.50f;
    public static float MaxRunSpeed = 3.20f;
    public static float DejectedRunSpeed = 0.70f;
    // Walk & jog speed are used by non-player controlled AI
    public static float WalkSpeed = 1.00f;
    public static float JogSpeed = 2.00f;
    // Actual speed is in meters per second
    // This has to be tweaked based on the skill of the pitcher, ideally going from 60 to 90ish mph
    public static float MaxThrowVelocity = 12.0f;
    public static float StrikeZoneIndicatorRange = 4.0f;
    // How many "laps" are we going to play
    public static int MaxInnings = 9;
    // How close to the next target does the fielder need to get
    public static float movingTolerance = 0.20f;
    // How close should the fielder be when they are ready to field a ball
    // This is in real-world terms, so 1 unit is approximately 1 meter
    public static float initialMovingTolerance = 0.20f;
    // Stop fielders snapping to 90-degree angles
    public static float facingTolerance = 0.4f;
    // The turn speed when a character is on the spot
    public static float turnOnSpotSpeed = 6.28f;
    // The turn speed when a character is running
    public static float turnWhileMovingSpeed = 6.28f;
    // How close to the ball should the fielder be in order to wait for it to bounce and pick it up
    // in meters, the ball is around 1cm radius so this should encompass a couple of feet to allow for
    // cleanly picking the ball up
    public static float pickupDistance = 0.30f;
    // How close to the ball should the fielder be in order to wait for it to bounce and pick it up vertically
    // in meters, the ball is around 1cm radius so this should encompass a couple of feet to allow for
    // cleanly picking the ball up
    public static float pickupDistanceY = 1f;
    // When fielding the ball we need to know if we are close enough to field it
    public static float pickupDistanceCatch = 0.30f;
    public static float ballOnGround = 0.20f;
    // How far should any fielder keep away from the ball if it's still rolling
    public static float minSafeDistanceBaseFielder = 1f;        // This is very dependent on how fast we throw from the pitcher
    public static float minSafeDistancePitcher = 4.5f;          // This should allow for throwing to a base except home
    public static float minSafeDistanceDefault = 1000.0f;       // Packers are out there, best to just worry about your own game
    public static float minSafeDistanceRunner = 2.5f;
    /// <summary>
    /// Upper bound on the recorded ball positions.
    /// </summary>
    public static int maxBallPositions = 2048;
    public static float maxCatchHeight = 1.20f;
    public static float minBallVelocity = 0.05f;
    public static float highCatchHeight = 1.4f;
    public static float highCatchAnimTriggerDistanceSquared = 5.0f;
    public static float midCatchAnimTriggerDistanceSquared = 3.0f;
    public static float groundHeight = 0.04f;
    public static float indicatorHeight = 0.02f;
    public static float pitchInaccuracyRadius = 0.50f;
    public static float hitDistanceMultiplier = 8.0f;     // Allows us to hit it out of the park on power
    public static float hitValidityPower = 0.09f;
    public static float hitPowerFadeSpeed = 0.40f;
    public static float throwDelay = 0.25f;
    public static float throwFinishDelay = 1.0f;
    // http://en.wikipedia.org/wiki/Baseball_%28ball%29 is about 7cm diameter, 23.1g and 142.1 FPS speed in major league.
    // In Unity, the ball is very large at scale == 1, so shrink it down a bit.
    // 2*pi? Really, 7 = r * 2 * pi -> (7/2) / pi -> r = 1.114 cm
    // Divide by 100 for Unity scale: 0.01114
    // Since size is now to 0.01114, scaled by transform.localScale.y * 10, so * 10/100
    // Finally, I've scaled it a little more to make it more pronounced: 0.104
    // But - it's easier to have a smaller ball to work with atm, so...
    public static float radius = 0.104f;
    public static float maximumSlideDistance = 3.0f;
    public static float minimumSlideDistance = 0.5f;
    public static float maximumBallDistanceToSlide = 40.0f;
    public static float minSwipeTime = 0.2f;
    public static float maxSwipeTime = 0.6f;
    public static float minimumSwingSpeed = 1.0f;
    public static float hitIndicatorScale = 0.4f;
    public static float swipeIndicatorRadius = 0.2f;
    public static float maxNearestDistance = 10000f;
    public static float throwMultiplier = 0.5f;

    /* Dynamic game parameters*/
    public static int lastInnings = 9;
    public static int playersInTeam = 9;
    public static int maxSetupAnims = 7;
    public static int maxCatchAnims = 5;

    public static float catchSettleDelay = 0.6f;
    public static float catchGroundSettleDelay = 0.1f;


    // Timer settings
    public static float runBackReactionTime = 0.7f;
    /// <summary>
    /// In seconds, despite sitting among distance values.
    /// </summary>
    public static float maxLeadOff = 6f;                // Max number of seconds you will get before fielding team runs you back
    public static float safeOnBaseDistance = 0.3f;      // max distance we want from the base
    public static float tagTolerance = 1f;              // how close does the player have to be
    public static float humanClickTolerance = 2f;       // how close does the player have to be to allow the humanAI choose where to run
    public static float timeToStrikePlane = 0.72f;
    public static float standardSwingToImpact = 0.25f;

    public static float aiPitchDelay = 3f;         // Delay for each pitch after the last for ai vs ai games
    public static float humanFieldingTime = 5f;           // Max time when no fielder is controlled for the "attractor" camera
    public static float humanFieldingRefreshTime = 5f;    // After 5 seconds, find a new active fielder for the "attractor" camera
    public static float footstepDelay = 0.3f;             // Step sounds need to be at least this far apart                                                         
    /// <summary>
    /// Used as a floor so that a fielding stat divisor is never zero.
    /// </summary>
    public static float minimumFieldingStat = 0.2f;       // To stop us dividing by 0
    public static float startFieldingDelay = 1.0f;        // This is roughly how quickly you want the fielders to get up and perform an action
    public static float smallVelocity = 3.0f;             // Amount of velocity we consider to be down to stochastics, anything small we wont display or consider anything came off the bat
    // We will be assuming you are facing the catcher if you are holding the ball to throw (though, technically, there should be a little bit of randomness)
    public static float handHeight = 0.7f;        // Where the ball would be when the player is trying to throw

    // Speed the ball moves between actions, this may only be applicable to the throw at the end but seems to work quite well
    public static float throwMetersPerSecond = 8.0f;

    // Tweaks to assist the "attractor" camera
    public static float cameraLeadVelocity = 1.0f;        // Ignore the velocity of the ball if it's too slow, this affects how the camera will lead the ball
    public static float cameraLeadMultiplier = 0.30f;     // How much do we want the camera to lead the ball we are trying to catch (hint: not much)
    public static float minimumLookAtDistance = 1.5f;     // When checking if we should be looking at a player it must be this far away
    public static float homeRunLeadDistance = 2.0f;       // How far ahead of the batter do we point the camera for home run
    public static float maxCameraDistance = 14.0f;        // Maximum distance we will set the camera to - any further and it just gets silly 

    public static float flyballHeight = 3.0f;             // Arbitrarily, anything higher at the end of a curved throw is classed as an "air" ball, not ground ball

    // Power up settings
    // Pickle goes very fast at the start then slows down over time, this is handled by the animation
    // so the multiplier is a kind of magic number that overpowers the normal speed
    public static float picklePower = 0.6f;  // Allows you to get those home run hits out of the park on default power

    // AI settings
    public static float randomChanceStrike = 0.2f;
    public static float randomChanceHit = 0.4f;
    public static float powerLevelForBunt = 3f;
    public static float randomAIPower = 0.4f;
    public static float maxMomentum = 3f;
    public static float chanceToDropScreamer = 0.5f;
    public static float minDistanceForSonicBoom = 6f;
    public static float AIPowerupChance = 0.2f;
    public static float closeToButterBall = 2f;
    /// <summary>
    /// Number of trail samples, which depends on how often positions are recorded per second.
    /// </summary>
    public static int butterBallTrailLength = 100; // assuming even a high speed curve ball is only going to be a second old
    public static float butterTrailSlipDistance = 2f;    // Target around 1.5ish to slip it


    // Idle fielder taunting
    public static float fieldingTauntTime = 12.0f;   // Countdown before a fielder taunts if idle

    public enum LOAD_TYPE
    {
        FOUL,
        AUTOMATIC_DOUBLE,
        RUNNING
    };

    public enum ANNOUNCEMENT : int
    {
        BALL_GOOD,
        BALL_BAD,
        FOUL_GOOD,
        FOUL_BAD,
        HOMERUN_GOOD,
        HOMERUN_BAD,
        TWOSHOT_GOOD,
        TWOSHOT_BAD,
        THREERUN_GOOD,
        THREERUN_BAD,
        GRANDSLAM_GOOD,
        GRANDSLAM_BAD,
        OUT_GOOD,
        OUT_BAD,
        STRIKE_GOOD,
        STRIKE_BAD,
        OUT_OF_PLAY_GOOD,
        OUT_OF_PLAY_BAD,
        DOUBLE_PLAY_GOOD,
        DOUBLE_PLAY_BAD,
        TRIPLE_PLAY_GOOD,
        TRIPLE_PLAY_BAD,
        GROUND_RULE_DOUBLE_GOOD,
        GROUND_RULE_DOUBLE_BAD,
        SAFE_GOOD,
        SAFE_BAD,
        AUTOMATIC_DOUBLE_GOOD,
        AUTOMATIC_DOUBLE_BAD
    }
    public enum CATCH : int
    {
        /// <summary>
        /// -1 means no catch, and the values from 0 can be used as indices. Reordering the entries
        /// changes those indices.
        /// </summary>
        CATCH_NONE = -1,
        CATCH_GROUND_BALL = 0,
        CATCH_DIVE_RIGHT,
        CATCH_MID,
        CATCH_HIGH,
        CATCH_HIGH_FUMBLE,
        CATCH_DIVE_LEFT,
    };

    public enum HIT
    {
        POWER,
        LINE_DRIVE,
        BUNT
    };
}
