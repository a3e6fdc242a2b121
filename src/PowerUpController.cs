/*
 * Manages which power-up object is active. SelectPowerUp casts the POWERUPS value to an index into
 * the powerUps array, deactivates every entry, activates the chosen one and hides the baseball
 * while a power-up is active. A power-up flagged stayUntilPitcher refuses a switch to NONE unless
 * BackWithPitcher sets withPitcher first. OnPitch and GopherCallBack forward to the active PowerUp
 * component.
 */
using UnityEngine;

public class PowerUpController : MonoBehaviour 
{
	public GameObject[] powerUps;
	
	public GameObject currentPowerUp;
	
	private POWERUPS currentIndex;
	/// <summary>
	/// One-shot flag that BackWithPitcher sets so the next switch to NONE is allowed; SelectPowerUp
	/// clears it.
	/// </summary>
	private bool withPitcher;
	
	void Start () 
	{
		withPitcher = false;
	}
	
	void Update () 
	{
	}
	
	public POWERUPS GetPowerUp()
	{
		return currentIndex;
	}
	
	public PowerUp GetPowerUpInstance()
	{
		return currentPowerUp.GetComponent<PowerUp>();
	}
	
	public void BackWithPitcher()
	{
		if ( currentPowerUp != null )
		{
			PowerUp loadedPowerUp = currentPowerUp.GetComponent<PowerUp>();
		
			if ( loadedPowerUp )
			{	
				withPitcher = true;
				SelectPowerUp( POWERUPS.NONE );
			}
		}
	}
	
	public void SelectPowerUp( POWERUPS index )
	{
		// Only a request for NONE can be refused, and only when the active power-up has
		// stayUntilPitcher set.
		if ( index == POWERUPS.NONE && currentPowerUp != null )
		{
			PowerUp loadedPowerUp = currentPowerUp.GetComponent<PowerUp>();

			if ( loadedPowerUp && !withPitcher && loadedPowerUp.stayUntilPitcher == true )
				return;
		}
	
		withPitcher = false;
		currentIndex = index;
		int power = (int)index;
		
		foreach( GameObject power_up in powerUps )
		{
			if ( power_up )
				power_up.SetActive( false );
		}
		
		if ( index != POWERUPS.NONE )
			Baseball.ball.SetVisible( false );
		else
			Baseball.ball.SetVisible( true );
			
				
		// Cleared before the lookup, so an empty or out-of-range slot leaves no power-up active.
		currentPowerUp = null;
		
		if ( power < powerUps.Length )
		{
			if( index != POWERUPS.NONE )
				Global.Log( Global.DEBUG_GAMEPLAY, "  Powerup Selected: " + index.ToString() );
			
			// Negative values pass the length check, so they are rejected here.
			if ( power >= 0 && powerUps[power] )
			{
				powerUps[power].SetActive( true );
			
				currentPowerUp = powerUps[power];
			}
		}
		else
		{
			Global.DB( "PowerUp Index out of range)" );
		}	
	}
	
	public void OnPitch()
	{
		if ( currentPowerUp != null )
		{
			PowerUp thePowerUp = currentPowerUp.GetComponent<PowerUp>();
		
			if ( thePowerUp )
			{
				thePowerUp.OnPitch();
			}
		}
	}
	
	public void GopherCallBack()
	{
		if( currentPowerUp )
		{
			PowerUp thePowerUp = currentPowerUp.GetComponent<PowerUp>();
	
			if( thePowerUp )
			{
				thePowerUp.GopherCallBack();
			}
		}
	}
}
