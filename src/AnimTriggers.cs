/*
 * Passes callbacks from an animated object on to the baseball or basketball game singleton, or to
 * the BaseballPlayer or BasketballPlayer found on this object or a parent, so that game logic can
 * react to animation moments.
 */
using UnityEngine;

public class AnimTriggers : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BatterIdleFinished()
	{
		Singleton<BaseballGame>.Instance.BatterIdleFinished();
	}

	public void BallThrown()
	{
	}

	public void BuntFinished()
	{
		Singleton<BaseballGame>.Instance.BatterStartRun();
	}

	public void Shoot()
	{
		Singleton<BasketballGame>.Instance.Shoot();
	}

	public void PitchThrown () {
		Singleton<BaseballGame>.Instance.PitchThrown();
	}
	
	private void FootStep()
	{
	}

	private void Dribble()
	{
		BasketballPlayer bp = gameObject.GetComponentInParent<BasketballPlayer>();
		// The sounds play only when a parent player exists and equals what
		// Basketball.ball.IsLocked() returns.
		if(bp != null && bp == Basketball.ball.IsLocked())
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBallBat();
			GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBallBounce();
		} 

	}

	public void EndOfDiveCatch()
	{
		// The player is looked up on each call, and nothing happens if no parent has one.
		BaseballPlayer bp = gameObject.GetComponentInParent<BaseballPlayer>();
		if(bp)
		{
			bp.ResetDiveCatch();
		}
	}

	public void DribbleStart()
	{
		Global.DB("Start Dribble");
		BasketballPlayer bp = gameObject.GetComponentInParent<BasketballPlayer>();
		if(bp)
		{
			bp.DribbleStart();
		}
	}
}
