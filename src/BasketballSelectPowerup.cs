/*
 * Runs the six in-game powerup buttons, three offense tiers and three defense tiers. Awake finds
 * each button panel by name and PowerupSetUp caches its count label, icon and timer sprite through
 * ref parameters. A click checks the game state and the player's stock, asks BasketballGame to
 * start the powerup for a set duration, spends one, and refills that button's timer ring. Each
 * frame Update drains the ring of whichever powerup BasketballGame reports as running, and empties
 * every ring when none is running.
 */
using System.Linq;
using UnityEngine;

public class BasketballSelectPowerup : MonoBehaviour
{
    /// <summary>
    /// Each slot has four references: the panel found in Awake, and the label, icon and timer
    /// sprites that PowerupSetUp fills in through ref arguments; click handlers and Update read
    /// them later.
    /// </summary>
    UIPanel offense1PowerupPanel;
    UILabel offense1PowerupLabel;
    UISprite offense1PowerupSprite;
    UISprite offense1PowerupTimer;

    UIPanel offense2PowerupPanel;
    UILabel offense2PowerupLabel;
    UISprite offense2PowerupSprite;
    UISprite offense2PowerupTimer;

    UIPanel offense3PowerupPanel;
    UILabel offense3PowerupLabel;
    UISprite offense3PowerupSprite;
    UISprite offense3PowerupTimer;

    UIPanel defense1PowerupPanel;
    UILabel defense1PowerupLabel;
    UISprite defense1PowerupSprite;
    UISprite defense1PowerupTimer;

    UIPanel defense2PowerupPanel;
    UILabel defense2PowerupLabel;
    UISprite defense2PowerupSprite;
    UISprite defense2PowerupTimer;

    UIPanel defense3PowerupPanel;
    UILabel defense3PowerupLabel;
    UISprite defense3PowerupSprite;
    UISprite defense3PowerupTimer;
	
	/// <summary>
	/// Each duration is both passed to SelectPowerUp and used as the divisor that drains the
	/// matching timer ring, so changing one value keeps the ring in step with the effect.
	/// </summary>
	float offense1PowerupTime = 10f; //speedshoes
	float offense2PowerupTime = 10f; //flame ball
	float offense3PowerupTime = 1f; //720 Dunk
	float defense1PowerupTime = 10f; //butter ball
	float defense2PowerupTime = 10f; //ice shoes
	float defense3PowerupTime = 10f; //cover basket
	
    /// <summary>
    /// A panel is looked up by its exact scene name only while its field is still null, and its
    /// setup is skipped if no UIPanel comes back.
    /// </summary>
    private void Awake()
    {
        if (offense1PowerupPanel == null)
        {
            offense1PowerupPanel = GameObject.Find("Offensive Powerup Panel 1").GetComponent<UIPanel>();
        }
        if (offense1PowerupPanel != null)
        {
            PowerupSetUp(offense1PowerupPanel, ref offense1PowerupLabel, PowerupType.Offense, Tier.One,
                            ref offense1PowerupSprite, ref offense1PowerupTimer);
        }


        if (offense2PowerupPanel == null)
        {
            offense2PowerupPanel = GameObject.Find("Offensive Powerup Panel 2").GetComponent<UIPanel>();
        }
        if (offense2PowerupPanel != null)
        {
            PowerupSetUp(offense2PowerupPanel, ref offense2PowerupLabel, PowerupType.Offense, Tier.Two,
                            ref offense2PowerupSprite, ref offense2PowerupTimer);
        }

        if (offense3PowerupPanel == null)
        {
            offense3PowerupPanel = GameObject.Find("Offensive Powerup Panel 3").GetComponent<UIPanel>();
        }
        if (offense3PowerupPanel != null)
        {
            PowerupSetUp(offense3PowerupPanel, ref offense3PowerupLabel, PowerupType.Offense, Tier.Three,
                            ref offense3PowerupSprite, ref offense3PowerupTimer);
        }



        if (defense1PowerupPanel == null)
        {
            defense1PowerupPanel = GameObject.Find("Defensive Powerup Panel 1").GetComponent<UIPanel>();
        }
        if (defense1PowerupPanel != null)
        {
            PowerupSetUp(defense1PowerupPanel, ref defense1PowerupLabel, PowerupType.Defense, Tier.One,
                            ref defense1PowerupSprite, ref defense1PowerupTimer);
        }


        if (defense2PowerupPanel == null)
        {
            defense2PowerupPanel = GameObject.Find("Defensive Powerup Panel 2").GetComponent<UIPanel>();
        }
        if (defense2PowerupPanel != null)
        {
            PowerupSetUp(defense2PowerupPanel, ref defense2PowerupLabel, PowerupType.Defense, Tier.Two,
                            ref defense2PowerupSprite, ref defense2PowerupTimer);
        }

        if (defense3PowerupPanel == null)
        {
            defense3PowerupPanel = GameObject.Find("Defensive Powerup Panel 3").GetComponent<UIPanel>();
        }
        if (defense3PowerupPanel != null)
        {
            PowerupSetUp(defense3PowerupPanel, ref defense3PowerupLabel, PowerupType.Defense, Tier.Three,
                            ref defense3PowerupSprite, ref defense3PowerupTimer);
        }
    }

    void Update()
    {
        // The powerup object, not just its id, is checked, so a null object and an id of NONE both
        // count as nothing running.
        BasketballPowerUp powerUpClass = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
        if (powerUpClass != null && (powerUpClass.id != BASK_POWERUPS.NONE))
        {
            UpdateUITimers();
        }
        else
        {
            // Emptying all six rings every frame while nothing runs clears any ring left
            // part-filled when a powerup ends early.
            ResetAllUITimers();
        }
    }
    public void OnOffensePowerup1Clicked()
    {
        // A set piece or a running 720 dunk blocks every button, and pressing the button of the
        // powerup already running is refused rather than restarting it.
        if (IsBadActivate() || CurrentPowerUp() == BASK_POWERUPS.SPEED_SHOES)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
            return;
        }

        // The order matters: the powerup starts, then one is spent, then the label is redrawn, so
        // the label shows the count after spending.
        if (Profile.instance.GetPowerupQuantity(PowerupType.Offense, Tier.One) > 0)
        {
            Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.SPEED_SHOES, offense1PowerupTime);
            Profile.instance.SpendPowerup(PowerupType.Offense, Tier.One);
            UpdateUIPowerupCount(offense1PowerupPanel, offense1PowerupLabel, PowerupType.Offense, Tier.One,
                offense1PowerupTimer);
            FPHelper.Metric("Player_GamePlay_OffensePowerupUsed", "SpeedShoes");
        }
        else
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
        }
    }

    public void OnOffensePowerup2Clicked()
    {        
		if (IsBadActivate() || CurrentPowerUp() == BASK_POWERUPS.FIRE_BALL)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
            return;
        }

		// In debug mode the powerup starts before the stock check, whether or not any are held;
		// the !Global.debug guard below then keeps it from being selected a second time.
		if (Global.debug) {
			Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.FIRE_BALL, offense2PowerupTime);
		}

        if (Profile.instance.GetPowerupQuantity(PowerupType.Offense, Tier.Two) > 0)
        {
			if (!Global.debug) {
				Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.FIRE_BALL, offense2PowerupTime);
			}
            Profile.instance.SpendPowerup(PowerupType.Offense, Tier.Two);
            UpdateUIPowerupCount(offense2PowerupPanel, offense2PowerupLabel, PowerupType.Offense, Tier.Two,
                offense2PowerupTimer);
                FPHelper.Metric("Player_GamePlay_OffensePowerupUsed", "FireBall");
        }
        else
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
        }
    }

    public void OnOffensePowerup3Clicked()
    {
        if (IsBadActivate() || CurrentPowerUp() == BASK_POWERUPS.DUNK_720)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
            return;
        }

		if (Global.debug) {
			Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.DUNK_720, offense3PowerupTime);
		}
        // The dunk also needs the human player to have the ball; without it the click plays the
        // no-powerup sound and nothing is spent.
        if (Profile.instance.GetPowerupQuantity(PowerupType.Offense, Tier.Three) > 0 && Singleton<BasketballGame>.Instance.HumanHasBall())
        {
			if (!Global.debug) {
				Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.DUNK_720, offense3PowerupTime);
			}
            Profile.instance.SpendPowerup(PowerupType.Offense, Tier.Three);
            UpdateUIPowerupCount(offense3PowerupPanel, offense3PowerupLabel, PowerupType.Offense, Tier.Three,
                offense3PowerupTimer);
                FPHelper.Metric("Player_GamePlay_OffensePowerupUsed", "720Dunk");
        }
        else
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
        }
    }
    
    
    public void OnDefensePowerup1Clicked()
    {
        if (IsBadActivate() || CurrentPowerUp() == BASK_POWERUPS.BUTTER_BALL)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
            return;
        }

        if (Profile.instance.GetPowerupQuantity(PowerupType.Defense, Tier.One) > 0)
        {
            Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.BUTTER_BALL, defense1PowerupTime);
            Profile.instance.SpendPowerup(PowerupType.Defense, Tier.One);
            UpdateUIPowerupCount(defense1PowerupPanel, defense1PowerupLabel, PowerupType.Defense, Tier.One,
                defense1PowerupTimer);
                FPHelper.Metric("Player_GamePlay_DefensePowerupUsed", "ButterBall");
        }
        else
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
        }
    }

    public void OnDefensePowerup2Clicked()
    {
        if (IsBadActivate() || CurrentPowerUp() == BASK_POWERUPS.ICE_SHOES)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
            return;
        }

        if (Profile.instance.GetPowerupQuantity(PowerupType.Defense, Tier.Two) > 0)
        {
            Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.ICE_SHOES, defense2PowerupTime);
            Profile.instance.SpendPowerup(PowerupType.Defense, Tier.Two);
            UpdateUIPowerupCount(defense2PowerupPanel, defense2PowerupLabel, PowerupType.Defense, Tier.Two,
                defense2PowerupTimer);
                FPHelper.Metric("Player_GamePlay_DefensePowerupUsed", "IceShoes");
        }
        else
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
        }
    }

    public void OnDefensePowerup3Clicked()
    {
        if (IsBadActivate() || CurrentPowerUp() == BASK_POWERUPS.COVER_BASKET)
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
            return;
        }

        if (Profile.instance.GetPowerupQuantity(PowerupType.Defense, Tier.Three) > 0)
        {
            Singleton<BasketballGame>.Instance.SelectPowerUp(BASK_POWERUPS.COVER_BASKET, defense3PowerupTime);
            Profile.instance.SpendPowerup(PowerupType.Defense, Tier.Three);
            UpdateUIPowerupCount(defense3PowerupPanel, defense3PowerupLabel, PowerupType.Defense, Tier.Three,
                defense3PowerupTimer);
                FPHelper.Metric("Player_GamePlay_DefensePowerupUsed", "CoverBasket");
        }
        else
        {
            GlobalSingleton<Quadarel.AudioManager>.Instance.NoPowerup();
        }
    }

    /// <summary>
    /// Shared by all six click handlers; true while a set piece is active or a 720 dunk is the
    /// current powerup.
    /// </summary>
    bool IsBadActivate()
    {
        return Singleton<BasketballGame>.Instance.IsSetPieceActive ||
               Singleton<BasketballGame>.Instance.GetCurrentPowerUp() == BASK_POWERUPS.DUNK_720;
    }

    BASK_POWERUPS CurrentPowerUp()
    {
        return Singleton<BasketballGame>.Instance.GetCurrentPowerUp();
    }

    /// <summary>
    /// Enables the panel, shows the stock count and the tier's icon from PowerupInfo, and starts
    /// the timer ring empty; the found components are written back to the caller's fields through
    /// the ref parameters.
    /// </summary>
    void PowerupSetUp(UIPanel panel, ref UILabel label, PowerupType powerupType, Tier tier,
                        ref UISprite sprite, ref UISprite timer)
    {
        panel.gameObject.SetActive(true);
        // With none in stock, the button is switched to colour set 6 but still enabled, so a click
        // reaches the handler and plays the no-powerup sound.
        if (Profile.instance.GetPowerupQuantity(powerupType, tier) == 0)
        {
            panel.gameObject.SetActive(true);
            var button = panel.gameObject.FindChild("Button").GetComponent<UIButton>();
            button.GetComponent<UseColorSet>().SetColorSetIndex(6);
        }

        // These child paths must match the panel hierarchy exactly, since FindChild looks them up
        // by path.
        label = panel.gameObject.FindChild("Button/Icon Background/Label").GetComponent<UILabel>();
        // Concatenating with an empty string turns the integer quantity into label text, e.g. 3
        // becomes "3".
        label.text = "" + Profile.instance.GetPowerupQuantity(powerupType, tier);

        sprite = panel.gameObject.FindChild("Button/Icon").GetComponent<UISprite>();
        PowerupInfo info = PowerupInfo.GetPowerup(powerupType, tier);
        sprite.spriteName = info.spriteName;
        

        timer = panel.gameObject.FindChild("Button/Powerup Timer").GetComponent<UISprite>();
        timer.fillAmount = 0f;
    }

    /// <summary>
    /// Called right after a powerup is spent, so the label and the colour change reflect the
    /// reduced stock.
    /// </summary>
    void UpdateUIPowerupCount(UIPanel panel, UILabel label, PowerupType powerupType, Tier tier, UISprite timer)
    {
        label.text = "" + Profile.instance.GetPowerupQuantity(powerupType, tier);
        if (Profile.instance.GetPowerupQuantity(powerupType, tier) == 0)
        {
            var button = panel.gameObject.FindChild("Button").GetComponent<UIButton>();
            button.GetComponent<UseColorSet>().SetColorSetIndex(6);
        }

        // Clearing every ring before filling this one means only one ring shows at a time, because
        // starting a new powerup replaces the one before it.
        ResetAllUITimers();

        // A full ring of 1 is the start point that UpdateUITimers drains down to 0 over the
        // powerup's duration.
        timer.fillAmount = 1f;
    }

    /// <summary>
    /// Writes to all six timer sprites, so every panel must have been set up in Awake before Update
    /// or a click runs this.
    /// </summary>
    void ResetAllUITimers()
    {
        offense1PowerupTimer.fillAmount = 0;
        offense2PowerupTimer.fillAmount = 0;
        offense3PowerupTimer.fillAmount = 0;
        defense1PowerupTimer.fillAmount = 0;
        defense2PowerupTimer.fillAmount = 0;
        defense3PowerupTimer.fillAmount = 0;
    }

    /// <summary>
    /// Only the ring of the running powerup changes. Each frame takes off deltaTime divided by its
    /// duration, e.g. 0.02 / 10 = 0.002 per frame, so a full ring empties after 500 such frames,
    /// which is 10 seconds.
    /// </summary>
    void UpdateUITimers()
    {
        BasketballPowerUp powerUpClass = Singleton<BasketballGame>.Instance.GetCurrentPowerUpClass();
        if (powerUpClass != null)
        {
            switch(powerUpClass.id)
            {
                case BASK_POWERUPS.BUTTER_BALL:
                    // Once the fill is zero or below it is pinned to exactly zero, so the ring
                    // never shows a negative amount.
                    if (defense1PowerupTimer.fillAmount > 0)
                    {
                        //subtract from fill amount
						defense1PowerupTimer.fillAmount -= GameTime.DeltaTime / defense1PowerupTime;
                    }
                    else
                    {
                        defense1PowerupTimer.fillAmount = 0;
                    }
                    break;
                case BASK_POWERUPS.ICE_SHOES:
                    if (defense2PowerupTimer.fillAmount > 0)
                    {
                        //subtract from fill amount
						defense2PowerupTimer.fillAmount -= GameTime.DeltaTime / defense2PowerupTime;
                    }
                    else
                    {
                        defense2PowerupTimer.fillAmount = 0;
                    }
                    break;
                case BASK_POWERUPS.COVER_BASKET:
                    if (defense3PowerupTimer.fillAmount > 0)
                    {
                        //subtract from fill amount
						defense3PowerupTimer.fillAmount -= GameTime.DeltaTime / defense3PowerupTime;
                    }
                    else
                    {
                        defense3PowerupTimer.fillAmount = 0;
                    }
                    break;
                case BASK_POWERUPS.SPEED_SHOES:
                    if (offense1PowerupTimer.fillAmount > 0)
                    {
                        //subtract from fill amount
						offense1PowerupTimer.fillAmount -= GameTime.DeltaTime / offense1PowerupTime;
                    }
                    else
                    {
                        offense1PowerupTimer.fillAmount = 0;
                    }
                    break;
                case BASK_POWERUPS.FIRE_BALL:
                    if (offense2PowerupTimer.fillAmount > 0)
                    {
                        //subtract from fill amount
						offense2PowerupTimer.fillAmount -= GameTime.DeltaTime / offense2PowerupTime;
                    }
                    else
                    {
                        offense2PowerupTimer.fillAmount = 0;
                    }
                    break;
                // The dunk drains on time that ignores slow motion over its 1-second duration, so
                // the ring empties in about one real second even when play is slowed.
                case BASK_POWERUPS.DUNK_720:
                    if (offense3PowerupTimer.fillAmount > 0)
                    {
                        //subtract from fill amount
						offense3PowerupTimer.fillAmount -= GameTime.DeltaTimeNoSlowMotion / offense3PowerupTime;
                    }
                    else
                    {
                        offense3PowerupTimer.fillAmount = 0;
                    }
                    break;
                // NONE and any id without a button leave every ring as it is.
                default:
                    break;

            }
        }
    }
}
