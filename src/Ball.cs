using UnityEngine;

/// <summary>
/// Shared state and queries for a ball that follows a precomputed list of points.
/// </summary>
public class Ball : MonoBehaviour
{	   protected float currentTime;
    protected MOVEMENT_MODE moveMode;
    protected BallSpline ballSpline;
   
    protected Vector3 gravity;
    protected Vector3 velocity;
    protected float bounciness;
	protected int bounceCount;
    protected float lockRelease;            // time the lock assigned to the ball is released
    protected BallPoint[] ballPoints;
    protected int ballPositions;            // max ball point positions filled 
    protected int currentBallPosition;   
    protected float ballTime;
    protected float currentBallNodeTime;
    protected GameObject ball;
    protected bool ballMovement;
    protected bool ballHit;				// set if the ball is hit by the Batter
    protected bool ballInPlay;			// set if the ball is in play
    protected Vector3 extractedVelocity;	// solved ball velocity
    protected bool flyball;
	
	public GameObject ballShadow;
    public Vector3 firstBouncePosition;

	
    // Last Ball Position
    public float LastBall
    {
        get
        {
            // Index of the last point that can start a segment, since each segment needs the next
            // point too.
            return (float)(ballPositions - 2);
        }
    }
	
	public int BounceCount
	{
		get
		{
			return bounceCount;
		}
	}
	
	public Vector3 Velocity
	{
		get
		{
			return velocity;
		}
	}
	
	public Vector3 Position
    {
        get
        {
            return gameObject.transform.position;
        }
    }
	
    // Ball start
    protected void BallStart()
    {
        gravity = new Vector3(0, -9.8f, 0);
        // Overwrites the global physics gravity for every rigidbody in the scene.
        Physics.gravity = gravity;
        bounciness = 0.6f;
        velocity = new Vector3(0, 0, 0);
        ballPoints = new BallPoint[Global.maxBallPositions];
        ballMovement = false;
        ballPositions = 0;
        currentBallPosition = 0;
        ballTime = 0;
        currentBallNodeTime = 0;        
    }

    /// <summary>
    /// Sets the ball movement (used by physics)
    /// </summary>
    public void SetBallMovement(bool s)
    {
        ballMovement = s;
        // Deactivating also stops this object's own Update and collisions.
        this.gameObject.SetActive(s);
    }
	
    /// <summary>
    /// Returns the position of the landing of the ball
    /// </summary>
    public Vector3 PredictLandingPosition()
    {
        if (!ballHit)
		{
			// Before a hit there is no bounce prediction, so the current position stands in.
			return Position;
		}
		else
		{
			return firstBouncePosition;
		}
    }

  
	
	
	public Vector3 CalcBallXYVector()
	{
		Vector3 vec = velocity;
		vec.y = 0;
		// Flat direction stretched to 1000 units; zero horizontal velocity gives a zero vector.
		Vector3 ans = vec.normalized * 1000;
		return ans;
	}
	
	/// <summary>
	/// Returns the ending position of the ball.
	/// </summary>
	public Vector3 GetEndPosition()
	{
        if (ballPositions != 0)
        {
            return ballPoints[ballPositions - 1].position;
        }
        else
        {
            // Zero means no points are filled, not a real position.
            return Vector3.zero;
        }
	}
	
	/// <summary>
	/// Gets the bounce count.
	/// </summary>
	/// <returns>
	/// The bounce count.
	/// </returns>
	public int GetBounceCount()
	{
		return bounceCount;	
	}
	
	/// <summary>
    /// Returns true if the ball is moving
    /// </summary>
    public bool IsMoving()
    {
		// Empty paths and reaching the last segment both count as stopped.
		if (ballPositions == 0 || currentBallPosition >= LastBall)
        {			
			return false;
        }
        else
        {
            return true;
        }
    }
	
	/// <summary>
	/// Returns a string that represents the ball
	/// </summary>
	public string GetDebug()
	{
		string log  = string.Empty;
        if (flyball)
        {
            log = "FlyBall";
        }
        return log + "\nVel:" + velocity.magnitude.ToString("0.00") + " Len:" + ballPositions.ToString() + "\n";
	}
}
