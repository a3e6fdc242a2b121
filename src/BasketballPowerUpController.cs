/*
 * Keeps at most one basketball power-up current at a time and switches between them through
 * SelectPowerUp. A new selection first runs the old power-up's deactivation audio and hides its
 * object. ActivatePowerUp then plays the new one's audio and sets the shared countdown, and the
 * matching powerUps entry is shown only if that succeeds. Update counts powerupTimer down, and
 * when Global.CountDown reports true it selects NONE, which clears the state through Reset.
 */
using UnityEngine;

public class BasketballPowerUpController : MonoBehaviour
{
	/// <summary>
	/// NONE means nothing is active, and currentPowerUpGameObject is then null.
	/// </summary>
	private BASK_POWERUPS currentPowerUp;
	private float powerupTimer;
	/// <summary>
	/// Indexed by the power-up's enum value cast to int, so each activatable value needs an entry
	/// at that index.
	/// </summary>
	public GameObject[] powerUps;
	private GameObject currentPowerUpGameObject;

	// Use this for initialization
	void Start ()
	{
		Reset();
	}

	// Update is called once per frame
	void Update ()
	{
		// Selecting NONE while nothing is active returns false at once, so an expired timer with
		// no power-up does nothing.
		if (Global.CountDown(ref powerupTimer))
			SelectPowerUp(BASK_POWERUPS.NONE);
	}

	void Reset()
	{
		powerupTimer=0;
		currentPowerUp = BASK_POWERUPS.NONE;
		currentPowerUpGameObject=null;
	}

	public BasketballPowerUp GetCurrentPowerUpClass()
	{
		if (currentPowerUpGameObject == null)
			return null;
		
		return currentPowerUpGameObject.GetComponent<BasketballPowerUp>();
	}
										 
	public BASK_POWERUPS GetCurrentPowerUp()
	{
		return currentPowerUp;
	}

	/// <summary>
	/// Returns false only when pu is already current; a switch whose activation fails still returns
	/// true. Example: going from FIRE_BALL to ICE_SHOES with time 10 runs fire-ball deactivation
	/// audio, hides its object, sets the timer to 10, plays ice-shoes audio and shows
	/// powerUps[(int)ICE_SHOES]. The time argument is ignored for DUNK_720, which clears the timer
	/// instead.
	/// </summary>
	public bool SelectPowerUp(BASK_POWERUPS pu, float time=0)
	{
		if (pu==currentPowerUp)
			return false;

		if (currentPowerUp!=BASK_POWERUPS.NONE)
		{
			// Deactivation audio is given the old object's BasketballPowerUp before that object is
			// hidden.
			DeactivatePowerUp(currentPowerUp, currentPowerUpGameObject);
			currentPowerUpGameObject.SetActive(false);
		}

		currentPowerUpGameObject=null;	
		currentPowerUp = pu;

		if (pu==BASK_POWERUPS.NONE)
		{
			Reset();
			return true;
		}

		// The object is passed to ActivatePowerUp while still inactive and is shown only after
		// activation succeeds.
		if(ActivatePowerUp(currentPowerUp, powerUps[(int)pu], time))
		{
			currentPowerUpGameObject=powerUps[(int)pu];	
			currentPowerUpGameObject.SetActive(true);
		}
		else
		{
			// Failure happens when the game refuses DUNK_720 or the value has no case. Nothing is
			// left current, because the previous power-up was already turned off above.
			currentPowerUp=BASK_POWERUPS.NONE;
			currentPowerUpGameObject=null;	
		}

		return true;		
	}

	/// <summary>
	/// Sets the countdown for timed power-ups; DUNK_720 clears the timer, so it stays current until
	/// another selection replaces it.
	/// </summary>
	bool ActivatePowerUp(BASK_POWERUPS pu, GameObject go, float time)
	{
		switch(pu)
		{
		case BASK_POWERUPS.SPEED_SHOES:	
			powerupTimer = time;
			Singleton<BasketballGame>.Instance.audioSupport.ActivateSpeedShoes(go.GetComponent<BasketballPowerUp>());
			break;   
		case BASK_POWERUPS.FIRE_BALL:
			Singleton<BasketballGame>.Instance.audioSupport.ActivateFireBall(go.GetComponent<BasketballPowerUp>());
			powerupTimer = time;
			break;
		case BASK_POWERUPS.DUNK_720:
			if (Singleton<BasketballGame>.Instance.ActivateDunk720() == false)
				return false;
			Singleton<BasketballGame>.Instance.audioSupport.ActivateDunk720(go.GetComponent<BasketballPowerUp>());
			powerupTimer = 0;
			break;
		case BASK_POWERUPS.BUTTER_BALL:
			Singleton<BasketballGame>.Instance.audioSupport.ActivateButterBall(go.GetComponent<BasketballPowerUp>());
			powerupTimer = time;
			break;
		case BASK_POWERUPS.ICE_SHOES:
			Singleton<BasketballGame>.Instance.audioSupport.ActivateIceShoes(go.GetComponent<BasketballPowerUp>());
			powerupTimer = time;
			break;
		case BASK_POWERUPS.COVER_BASKET:
			Singleton<BasketballGame>.Instance.audioSupport.ActivateCoverBasket(go.GetComponent<BasketballPowerUp>());
			powerupTimer = time;
			break;
		default:
			return false;
		}
		return true;
	}

	void DeactivatePowerUp(BASK_POWERUPS pu, GameObject go)
	{
		switch(pu)
		{
		case BASK_POWERUPS.SPEED_SHOES:	
			Singleton<BasketballGame>.Instance.audioSupport.DeactivateSpeedShoes(go.GetComponent<BasketballPowerUp>());
			break;			
		case BASK_POWERUPS.FIRE_BALL:
			Singleton<BasketballGame>.Instance.audioSupport.DeactivateFireBall(go.GetComponent<BasketballPowerUp>()) ;
			break;
		case BASK_POWERUPS.DUNK_720:
			Singleton<BasketballGame>.Instance.audioSupport.DeactivateDunk720(go.GetComponent<BasketballPowerUp>());
			break;
		case BASK_POWERUPS.BUTTER_BALL:
			Singleton<BasketballGame>.Instance.audioSupport.DeactivateButterBall(go.GetComponent<BasketballPowerUp>()) ;
			break;
		case BASK_POWERUPS.ICE_SHOES:
			Singleton<BasketballGame>.Instance.audioSupport.DeactivateIceShoes(go.GetComponent<BasketballPowerUp>()) ;
			break;
		case BASK_POWERUPS.COVER_BASKET:					
			Singleton<BasketballGame>.Instance.audioSupport.DeactivateCoverBasket(go.GetComponent<BasketballPowerUp>());
			break;
		}			
	}
}
