/*
 * Picks and plays sound effects and voice lines for basketball actions: shots, dunks, passes,
 * throw-ins, power-up activation and deactivation, scores, calls for the ball and misses. Most
 * methods roll UnityEngine.Random.Range to decide whether a voice line plays. Pass, shot and
 * throw-in sounds depend on the power-up that BasketballGame reports as current, and fall back to
 * the plain pass sound otherwise. Stitched voice lines run as coroutines started on this
 * component. Shot and score methods also raise 2-point or 3-point events through the Events
 * singleton, and the class keeps no state of its own between calls.
 */
using System;
using UnityEngine;
using Quadarel;

public class BasketballAudioSupport : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Plays the pass sound for the current power-up, then uses NextPoints to pick the shot type. A
	/// 3-point shot has a 30% chance of the player's 3-point line. A 2-point shot has a 20% chance
	/// of the generic 2-point line and another 20% chance (roll above 0.8) of the player's own
	/// line. Any other NextPoints value plays only the pass sound and raises no event.
	/// </summary>
	public void AudioShoot (string kidId)
	{
		BasketballPowerUp powerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		
		if(powerUp != null)
		{
			switch(powerUp.id)
			{
			case BASK_POWERUPS.FIRE_BALL:
				GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_FireballPass();
				break;
			case BASK_POWERUPS.BUTTER_BALL:
				GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_ButterballPass();
				break;
			default:
				GlobalSingleton<AudioManager>.Instance.BasketBallPass();
				break;
			}
		}
		else
		{
			GlobalSingleton<AudioManager>.Instance.BasketBallPass();
		}
		
		float randomNumber = UnityEngine.Random.Range(0.0f, 1.0f);
		
		if(Singleton<BasketballGame>.Instance.NextPoints == 3.0f)
		{
			if(randomNumber < 0.3f)
			{
				// Joins the player's name clip with the 3-point clip; for example, kidId "7" gives
				// "VO_Player_7".
				StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Player_" + kidId, "VO_Bask_3Point", null, null, null, null, null, null, null, null, null, null, false));
			}
			
			// Fires on every 3-point shot, whether or not the voice line played.
			Singleton<Events>.Instance.TriggerEvent(EVENT.BASKET_3POINTSHOT);
		}
		else if(Singleton<BasketballGame>.Instance.NextPoints == 2.0f)
		{
			if(randomNumber < 0.2f)
			{
				GlobalSingleton<AudioManager>.Instance.BasketBall2PointShotVO();
			}
			else if(randomNumber > 0.8f)
			{
				StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Player_" + kidId, "VO_Bask_2Point", null, null, null, null, null, null, null, null, null, null, false));
			}
			
			// Fires on every 2-point shot, whatever the roll chose.
			Singleton<Events>.Instance.TriggerEvent(EVENT.BASKET_2POINTSHOT);
		}
	}
	
	/// <summary>
	/// There is about a 51% chance of the player's dunk line, and the dunk sound always plays after
	/// it.
	/// </summary>
	public void AudioDunk (string kidId)
	{
		if(UnityEngine.Random.Range(0.0f, 1.0f) < 0.51f)
		{
			StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Player_" + kidId, "VO_Bask_Dunk", null, null, null, null, null, null, null, null, null, null, false));
		}
		GlobalSingleton<AudioManager>.Instance.BasketBallDunk();
	}
	
	/// <summary>
	/// One roll picks the voice line. A roll above 0.2 and below 0.4 plays the player's pass line,
	/// and a roll of 0.2 or below plays the shared pass line. Each has about a 20% chance, and 60%
	/// of passes get no voice. The pass sound then follows the same power-up switch used for shots.
	/// </summary>
	public void AudioPass (string kidId)
	{
		float randomNumber = UnityEngine.Random.Range(0.0f, 1.0f);
		
		if(randomNumber < 0.4f)
		{
			if(randomNumber > 0.2f)
			{
				StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Player_" + kidId, "VO_Bask_Passes", null, null, null, null, null, null, null, null, null, null, false));
			}
			else
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_Pass", false, 0f, 1f);
			}
		}
		
		BasketballPowerUp powerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		
		if(powerUp != null)
		{
			switch(powerUp.id)
			{
			case BASK_POWERUPS.FIRE_BALL:
				GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_FireballPass();
				break;
			case BASK_POWERUPS.BUTTER_BALL:
				GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_ButterballPass();
				break;
			default:
				GlobalSingleton<AudioManager>.Instance.BasketBallPass();
				break;
			}
		}
		else
		{
			GlobalSingleton<AudioManager>.Instance.BasketBallPass();
		}
	}
	
	/// <summary>
	/// Throw-ins reuse the pass sounds. Only fire ball and butter ball have their own sound; every
	/// other case, including no power-up, plays the plain pass.
	/// </summary>
	public void AudioThrowIn ()
	{
		BasketballPowerUp powerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		
		if(powerUp != null)
		{
			switch(powerUp.id)
			{
			case BASK_POWERUPS.FIRE_BALL:
				GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_FireballPass();
				break;
			case BASK_POWERUPS.BUTTER_BALL:
				GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_ButterballPass();
				break;
			default:
				GlobalSingleton<AudioManager>.Instance.BasketBallPass();
				break;
			}
		}
		else
		{
			GlobalSingleton<AudioManager>.Instance.BasketBallPass();
		}
	}
	
	/// <summary>
	/// Offensive power-ups (speed shoes, fire ball, 720 dunk) play the common offense activate
	/// sound before their own. Fire ball and 720 dunk also start a loop, passing 0.95 and 0.8
	/// respectively.
	/// </summary>
	public void ActivateSpeedShoes (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CommonOffsenseActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_SpeedShoesActivate();
	}
	
	public void ActivateFireBall (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CommonOffsenseActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_FireballActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_FireballLoop(0.95f);
	}
	
	public void ActivateDunk720 (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CommonOffsenseActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_720DunkActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_720DunkLoop(0.8f);
	}

	/// <summary>
	/// Defensive power-ups (butter ball, ice shoes, cover basket) play the common defense activate
	/// sound first. Cover basket also starts a loop.
	/// </summary>
	public void ActivateButterBall (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CommonDefenseActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_ButterballActivate();
	}
	
	public void ActivateIceShoes (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CommonDefenseActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_IceShoesActivate();
	}
	
	public void ActivateCoverBasket (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CommonDefenseActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CoverBasketActivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CoverBasketLoop(0.8f);
	}
	
	/// <summary>
	/// Each deactivate plays its own deactivate sound. Fire ball, 720 dunk and cover basket also
	/// stop the loop their activate method started.
	/// </summary>
	public void DeactivateSpeedShoes (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_SpeedShoesDeactivate();
	}

	public void DeactivateFireBall (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_FireballDeactivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_StopFireballLoop();
	}
	
	public void DeactivateDunk720 (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_720DunkDeactivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_Stop720DunkLoop();
	}
	
	public void DeactivateButterBall (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_ButterballDeactivate();
	}
	
	public void DeactivateIceShoes (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_IceShoesDeactivate();
	}
	
	public void DeactivateCoverBasket (BasketballPowerUp powerUp)
	{
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CoverBasketDeactivate();
		GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_StopCoverBasketLoop();
	}
	
	/// <summary>
	/// A human score has a 50% chance of a short cheer, and an AI score a 50% chance of a jeer.
	/// Points 2 and 3 raise the matching event and go on to ScoreInternal. A value of 4 plays only
	/// the 720 dunk score sound, and any other value plays nothing further.
	/// </summary>
	public void Score (int points, bool isHuman, BasketballPlayer player)
	{
		if(isHuman)
		{
			if(UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
			{
				GlobalSingleton<AudioManager>.Instance.CheerShort();
			}
		}
		else
		{
			if(UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f)
			{
				GlobalSingleton<AudioManager>.Instance.Jeer();
			}
		}
		
		switch(points)
		{
		case 2:
			Singleton<Events>.Instance.TriggerEvent(EVENT.BASKET_2POINTSCORE);
			ScoreInternal(2, player);
			break;
		case 3:
			Singleton<Events>.Instance.TriggerEvent(EVENT.BASKET_3POINTSCORE);
			ScoreInternal(3, player);
			break;
		case 4:
			GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_720DunkScore();
			break;
		}
	}
	
	/// <summary>
	/// Splits one roll into outcomes. Above 0.75 plays the plain score line, and above 0.5 adds the
	/// player's cheer clip. At 0.5 or below, a closing clip is added, chosen by dunk state,
	/// power-up and gender. For example, points 3 builds "VO_Bask_Scores3".
	/// </summary>
	private void ScoreInternal(int points, BasketballPlayer player)
	{
		var randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
		if(randomValue > 0.5f)
		{
			if(randomValue > 0.75f)
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_Scores" + points, false, 0f, 1f);
			}
			else
			{
				StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Bask_Scores" + points, "VO_Cheer_" + player.kid.ID, null, null, null, null, null, null, null, null, null, null, false));
			}
		}
		else
		{
			// A dunk takes the plain closing clip even when a power-up is active.
			if(Singleton<BasketballGame>.Instance.TakingADunk)
			{
				StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Bask_Scores" + points, "VO_Bask_BarryDJ_Scores", null, null, null, null, null, null, null, null, null, null, false));
			}
			else
			{
				BasketballPowerUp powerUp = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
		
				if(powerUp != null)
				{
					BASK_POWERUPS usedPowerup = powerUp.id;
					
					// With a power-up active, the closing clip depends on the scorer's gender, not
					// on which power-up it is.
					if(player.kid.IsMale)
					{
						StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Bask_Scores" + points, "VO_Bask_BarryDJ_PowerupScoreMale", null, null, null, null, null, null, null, null, null, null, false));
					}
					else
					{
						StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Bask_Scores" + points, "VO_Bask_BarryDJ_PowerupScoreFemale", null, null, null, null, null, null, null, null, null, null, false));
					}
				}
				else
				{
					StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO("VO_Bask_Scores" + points, "VO_Bask_BarryDJ_Scores", null, null, null, null, null, null, null, null, null, null, false));
				}
			}
		}
	}
	
	/// <summary>
	/// Skips a null player and pro players; the clip name is keyed by the kid ID.
	/// </summary>
	public void CallForBall (BasketballPlayer player, float volumePercent = 0.5f)
	{
		if(player != null && player.kid.IsPro == false)
		{
			GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_CallForBall_" + player.kid.ID, true, 0, volumePercent);
		}
	}
	
	/// <summary>
	/// Plays numberOfKids calls, each from a random pick among five slots. Rolls 0–2 pick AI team
	/// players 0–2, and rolls 3–4 pick human team players 0–1, since the integer Range excludes 5.
	/// Calls are staggered by 0.45 s each, so the third call waits 0.9 s. The same player can be
	/// picked twice, and null or pro picks are skipped, so fewer calls may sound.
	/// </summary>
	public void CallForRebound (int numberOfKids, float volumePercent  = 0.5f)
	{
		for(int index = 0; index < numberOfKids; index++)
		{
			BasketballPlayer otherTeamPlayer;
			
			int kidSelection = UnityEngine.Random.Range(0, 5);
			
			if(kidSelection >= 3)
			{
				otherTeamPlayer = Singleton<BasketballGame>.Instance.HumanTeam.GetPlayer(kidSelection - 3);
			}
			else
			{
				otherTeamPlayer = Singleton<BasketballGame>.Instance.AITeam.GetPlayer(kidSelection);
			}
			
			float delay = index * 0.45f;
			
			if(otherTeamPlayer != null && otherTeamPlayer.kid.IsPro == false)
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_CallForBall_" + otherTeamPlayer.kid.ID, true, delay, volumePercent);
			}
		}
	}
	
	/// <summary>
	/// There is a 10% chance of the gender-specific missed-shot line; otherwise the missed 2-point
	/// line plays.
	/// </summary>
	public void MissedAShot (BasketballPlayer player)
	{
		float randomNumber = UnityEngine.Random.Range(0.0f, 1.0f);
		
		if(randomNumber > 0.9f)
		{
			if(player.kid.IsMale)
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_MissedShotMale", false, 0f, 1f);
			}
			else
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_MissedShotFemale", false, 0f, 1f);
			}
		}
		else
		{
			GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_Missed2Point", false, 0f, 1f);
		}
	}
	
	/// <summary>
	/// Uses two independent rolls. There is a 10% chance of the 3-point miss line. Otherwise a
	/// second 10% roll gives the gender line (9% overall), and the remaining 81% fall back to the
	/// 2-point miss line.
	/// </summary>
	public void MissedA3PointShot (BasketballPlayer player)
	{
		float randomNumber = UnityEngine.Random.Range(0.0f, 1.0f);
		float randomNumber2 = UnityEngine.Random.Range(0.0f, 1.0f);
		
		if(randomNumber > 0.9f)
		{
			GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_Missed3Point", false, 0f, 1f);
		}
		else if(randomNumber2 > 0.9f)
		{
			if(player.kid.IsMale)
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_MissedShotMale", false, 0f, 1f);
			}
			else
			{
				GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_MissedShotFemale", false, 0f, 1f);
			}
		}
		else
		{
			GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_Missed2Point", false, 0f, 1f);
		}
	}
	
	/// <summary>
	/// Dunk misses always use the 2-point miss line.
	/// </summary>
	public void MissedADunk (BasketballPlayer player)
	{
		GlobalSingleton<AudioManager>.Instance.PlayVO("VO_Bask_BarryDJ_Missed2Point", false, 0f, 1f);
	}
}
