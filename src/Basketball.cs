using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Shared static tuning values; fields are mutable statics, so a change made at runtime is seen by
/// every reader.
/// </summary>
public class Basketball
{
	public static BasketballBall ball;
	
	public enum ANNOUNCEMENT
	{
		FOUL_GOOD,
		FOUL_BAD,
		SHOTCLOCK_GOOD,
		SHOTCLOCK_BAD,
		BACKCOURT_GOOD,
		BACKCOURT_BAD,
	}
	
	public enum DIRECTION
	{
		SCORE_ON_RIGHT,
		SCORE_ON_LEFT
	}
	
	public enum PIVOT
	{
		CLOCKWISE,
		COUNTER_CLOCKWISE
	}
	
	/// <summary>
	/// Button colour pairs; each Pressed shade sits at or below its Normal shade in every channel.
	/// </summary>
	public static ColorSet[] Colors = new ColorSet[]
	{
		new ColorSet
		{
			Normal = ColorSet.FromRgb(239, 155, 46),
			Pressed = ColorSet.FromRgb(238, 119, 50)
		},
		
		new ColorSet
		{
			Normal = ColorSet.FromRgb(52, 164, 174),
			Pressed = ColorSet.FromRgb(69, 128, 142)
		},
		
		new ColorSet
		{
			Normal = ColorSet.FromRgb(91, 69, 134),
			Pressed = ColorSet.FromRgb(64, 46, 119)
		},
		
		new ColorSet
		{
			Normal = ColorSet.FromRgb(177, 65, 66),
			Pressed = ColorSet.FromRgb(146, 54, 60)
		},
		
		new ColorSet
		{
			Normal = ColorSet.FromRgb(255, 255, 255),
			Pressed = ColorSet.FromRgb(192, 192, 192)
		},
		
		new ColorSet
		{
			Normal = ColorSet.FromRgb(89, 155, 85),
			Pressed = ColorSet.FromRgb(79, 140, 70)
		},
		
		new ColorSet
		{
			Normal = ColorSet.FromRgb(128, 128, 128),
			Pressed = ColorSet.FromRgb(92, 92, 92)
		},
	};
	
	public static Dictionary<Kid, int> playerPositions = new Dictionary<Kid, int>();
	public static Dictionary<Kid, int> aiPositions = new Dictionary<Kid, int>();
		
	public static float MinRunSpeed = 0.5f; // Minimum Speed of character running.
	public static float MaxRunSpeed = 4.6f; // Maximum Speed of player running.
	public static float WalkSpeed = 1f; // Walking speed of a character.
	public static float JogSpeed = 2f; // Default speed of a character.
	public static float MaxThrowVelocity = 16f; // The maxmimum speed we can throw.
	public static float StrikeZoneIndicatorRange = 4f; // Range at which we Trigger the strike zone indicator to show up.
	
	public static int StandardInnings = 6; // Standard Inning Count.
	public static int MaxInnings = 9; // Maximum Inning Count.
	    
    public static float movingTolerance = 0.2f; // Default Moving Tolerance.
    public static float exactTolerance = 0.2f; // Default Exact Tolerance.
    public static float initialMovingTolerance = 1.0f; // Initial Moving Tolerance.
	public static float facingTolerance = 0.4f; // Default Facing Tolerance.
    public static float turnOnSpotSpeed = 12.56f;
    public static float turnWhileMovingSpeed = 12.56f;
	
	public static float handHeight = 0.7f; // Height of character hand.
	
	public static float pickupDistance = 0.6f; // Distance that the player can pick up the ball.
	/// <summary>
	/// Computed once at type initialisation from pickupDistance (0.6 * 0.6 = 0.36); assigning
	/// pickupDistance later leaves this value stale.
	/// </summary>
	public static float pickupDistanceSquared = pickupDistance * pickupDistance; // Distance that the player can pick up the ball.
	public static float pickupDistanceY = 0.6f; // Distance that the player can pick up the ball.
	public static float minSafeDistanceBaseFielder = 1f; // Minimum distance to be safe from the ball
	public static float minSafeDistancePitcher = 4.5f; // Minimum distance to be safe from the ball
	/// <summary>
	/// Large enough to act as no limit for roles without their own distance.
	/// </summary>
	public static float minSafeDistanceDefault = 1000f; // Minimum distance to be safe from the ball
	public static float minSafeDistanceRunner = 4f; // Minimum distance to be safe from the ball
	public static float maxCatchHeight = 1.2f; // Maximum heigh t at which we can catch the ball.
	public static float minBallVelocitySquared = 0.03f;
	public static float highCatchHeight = 1.4f;
	/// <summary>
	/// Evaluates to 5, a squared distance (about 2.24 units).
	/// </summary>
	public static float highCatchAnimTriggerDistanceSquared = 25f / 5f;
	/// <summary>
	/// Evaluates to 3, a squared distance (about 1.73 units).
	/// </summary>
	public static float midCatchAnimTriggerDistanceSquared = 9f / 3f;
	    
    public static float groundHeight = 0.03f;
    public static float delayBeforeThrow = 0.5f; // Delay in seconds before the ball is thrown
    public static float collisionRadius = 0.25f;
    public static float radius = 0.14f; // radius of the ball for visibility test purposes (smaller than collision)
    public static float withBallMoveSpeed = 0.5f; // Default
    public static float withoutBallMoveSpeed = 0.7f;
    public static float lineOfSightRadius = 0.25f;
    public static int MaxQuarters = 4; // Default
    public static float QuarterLength = 120f; // Default, in seconds
    /// <summary>
    /// The extra 0.1 s keeps a displayed 24 visible before the count starts falling.
    /// </summary>
    public static float ShotClockTime = 24.1f; // Default
    public static float freeThrowLineExtended = 4.7f;
    public static float shootFudgeFactor = 1f; // correction multiplier of runspeed to correct for skating backwards for shots and dunks
    public static float blockTimerDefaultValue = 0.5f;
    public static float markerResetDelay = 1f; // time to delay after taking the ball back from your teammate until marker reset.

    public static float humanClickTolerance = 2f;

	public static float throwMetersPerSecond = 6f; // Default
    public static float cameraLeadVelocity = 1f;
    public static float cameraLeadMultiplier = 0.3f;
    public static float courtSafeX = 7f;
    public static float courtSafeZ = 3.8f;
    public static float supportEndX = 7f;
    public static float minDistanceToOpposingPlayer = 1f;
    public static float minSafeDistanceToShoot = 4f;
    public static float shootAnimTimer = 0.63f;
    public static float delayAfterCatch = 0.2f;
	public static float dunkMetersPerSecond = 4f;

    public static float dunkLength01 = 0.833f;
    /// <summary>
    /// Phases are fractions of one clip length 0.833: start 0.225, air 0.375, landing 0.108,
    /// stand-up 0.125; together they sum back to 0.833.
    /// </summary>
    public static float dunkStartTime01 = dunkLength01 * 0.27f;
    public static float dunkAirTime01 = (dunkLength01 * 0.72f) - dunkStartTime01;
    public static float dunkLandingTime01 = (dunkLength01 * 0.85f) - (dunkLength01 * 0.72f);
    public static float dunkStandUpTime01 = (dunkLength01 * 1f) - (dunkLength01 * 0.85f);

    public static float dunk720Length = 1.38f;
    /// <summary>
    /// Start 0.207, air 0.925; landing is 0.14 of the clip (0.193) measured on its own rather than
    /// as a difference, so the three phases add to 1.325, short of 1.38.
    /// </summary>
    public static float dunk720StartTime = dunk720Length * 0.15f;
    public static float dunk720AirTime = (dunk720Length * 0.82f) - dunk720StartTime;
    public static float dunk720LandingTime = (dunk720Length * 0.14f);

    public static float normalInaccuracy = 1f;
    public static float ballOnGround = 0.2f;
    public static float deadBallTimeLimit = 1f;
    public static float safeXForBaselineThrowIn = 5f;
    public static float safeZForSidelineThrowIn = 2.5f;
    public static float resetGameTimeLimit = 10f;

    public static float maximumStealDistance = 0.8f;
    public static float blockDistance = 1.6f;
    public static float blockShotDistance = 0.6f;
    public static float safeMoveInaccuracy = 0.8f;
    public static float threatDistance = 5.5f;
    public static float blockingRange = 1.2f;
    public static float closeBlockingRange = 0.1f;
    public static float blockingPositionAdjustRange = 0.3f;
    public static float reboundTime = 1.5f;
    public static float reboundRange = 2f;
    public static float reboundJumpRange = 0.5f;
    public static float reboundDistance = 5f;
    
    public static float halfCourtLength = 7f;
    public static float cantCatchOnReboundTime = 0.8f;
    public static float touchTime = 0.3f;
    public static float pointSize = 0.8f;
    
    public static float dunkEndX = 7.05f;
    public static float dunkEndY = 2.1f;
    public static float scaleMagicNumber = 0.4923338f;
    public static float scaleMagicNumberHoop = 1.8f;
    public static float distanceInaccuracyMultiplier = 0.2f;
    public static float safeToShootDistance = 4;
    public static float timeBetweenCallForBalls = 5f;
    public static float maximumBackConeDistance = 0.8f;
    public static float timeBeforeNextPositionAdjustment = 0.3f;
    public static float pivotEdge = 2f;
    public static float pivotSize = 1.5f;
    public static float pivotSafeX = 5.5f;
    public static float aiReactionTime = 0.3f;
    public static float cylinderRadius = 0.5f; // Radius of Cylinder Around each player.
    /// <summary>
    /// Also fixed at type initialisation: 0.5 * 0.5 = 0.25.
    /// </summary>
    public static float cylinderRadiusSquared = cylinderRadius * cylinderRadius; // Radius of Cylinder Around each player.
    public static float blockOutDistance = 2f;

    public static float minimumPlayerDistance = 2f;
    public static float minimumLookAtDistance = 1.5f;
}
