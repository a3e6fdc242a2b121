/*
 * Runs a multi-screen tutorial dialog whose content depends on Global.currentTutorial. OnEnable
 * sets the first screen and, for in-game tutorials, freezes play by zeroing the game's
 * TimeMultiplier and setting GameTime.Paused. Each onTutorialClicked call decrements
 * tutorialScreenCounter. Update then shows the text and sprite for the new counter value and
 * deactivates the object once the counter reaches zero. Deactivation runs OnDisable, which
 * restores speed, pause, sprite and position and resets currentTutorial to NONE.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// Backing field for DisplayTutorial; nothing in this class reads it apart from that property.
	/// </summary>
	private bool displayTutorial;
	
	public bool DisplayTutorial
	{
		get{return displayTutorial;}
		set{displayTutorial = value;}
	}

	/// <summary>
	/// The Background child; moved to y = -400 for the game-settings and shop screens and given
	/// back a local position in OnDisable.
	/// </summary>
	private GameObject tutorialRoot;
	private GameObject label;
	/// <summary>
	/// Looked up under fixed child paths in OnEnable; every later use is null-checked, so a missing
	/// child only skips that text or sprite change.
	/// </summary>
	private UILabel tutorialLabel;
	private GameObject sprite;
	private UISprite tutorialSprite;
	
	/// <summary>
	/// Total screens for the current tutorial, set once in OnEnable.
	/// </summary>
	private int tutorialScreenCount;
	/// <summary>
	/// Counts down by one per click from tutorialScreenCount; Update shows screen k+1 when it
	/// equals tutorialScreenCount - k and closes the dialog at 0 in every non-default case.
	/// </summary>
	private int tutorialScreenCounter;

	/// <summary>
	/// Holds a reference to this object's own Transform, not a copy of a position.
	/// </summary>
	private Transform originalTransform;
	
	/// <summary>
	/// Game speed saved before it is zeroed; written only for the five baseball play tutorials and
	/// the two basketball ones, the same cases OnDisable restores.
	/// </summary>
	private float originalTimeMultiplier;

	/// <summary>
	/// Scene references used only by the FIRSTPOWERUP click sequence to open the store and its
	/// power-up category.
	/// </summary>
	public MainMenu mainMenu;
	public StoreCategory storeCategory;

	// Use this for initialization
	void Start()
	{
	
	}
	/// <summary>
	/// Runs on every activation, so each showing re-finds the children and restarts the counter for
	/// whichever tutorial is current at that moment.
	/// </summary>
	void OnEnable()
	{
		tutorialRoot = GameObjectExtensions.FindChild(this.gameObject, "Background");
		
		label = GameObjectExtensions.FindChild(this.gameObject, "Background/Info Background/TutorialLabel");
		sprite = GameObjectExtensions.FindChild(this.gameObject, "Background/Character");
		
		if(label != null)
		{
			tutorialLabel = label.GetComponent<UILabel>();
		}
		if(sprite != null)
		{
			tutorialSprite = sprite.GetComponent<UISprite>();
		}
		// The Baseball case keeps the sprite already set on the object; tutorial cases below may
		// override this choice.
		switch(Global.GameType)
		{
		case GameType.Baseball:
			//nothing to do here, this is the default sprite
			break;
		case GameType.Basketball:
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_Curry";
			}
			break;
		case GameType.Football:
			Debug.Log("Football not set up for tutorials yet");
			break;
		}
		// OnDisable copies this transform's localPosition onto the Background root.
		originalTransform = this.transform;
		
		// Gameplay tutorials save the game's speed, set it to 0 and pause GameTime so play stops
		// behind the dialog. Only the first screen's text is set here; Update handles the rest.
		switch(Global.currentTutorial)
		{
		case Global.TUTORIAL.PITCHING:
			originalTimeMultiplier = BaseballGame.Instance.TimeMultiplier;
			BaseballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 3;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "Select your pitch type by tapping on the button of your choice.";
			}
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_Kershaw";
			}
			break;
		case Global.TUTORIAL.FIELDING:
			originalTimeMultiplier = BaseballGame.Instance.TimeMultiplier;
			BaseballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 2;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "Tap on the ball so your team can move to pick it up.";
			}
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_Kershaw";
			}
			break;
		case Global.TUTORIAL.PICKOFF:
			originalTimeMultiplier = BaseballGame.Instance.TimeMultiplier;
			BaseballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 2;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "When you're on the pitching mound, you can try to pick off the base runners.";
			}
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_Kershaw";
			}
			break;
		case Global.TUTORIAL.BATTING:
			originalTimeMultiplier = BaseballGame.Instance.TimeMultiplier;
			BaseballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 6;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "Select your swing type by tapping on the button of your choice.";
			}
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_McCutchen";
			}
			break;
		case Global.TUTORIAL.BASERUNNING:
			originalTimeMultiplier = BaseballGame.Instance.TimeMultiplier;
			BaseballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 3;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "To set a base runner's lead, just tap on them in the diamond map before the pitch has been thrown.";
			}
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_McCutchen";
			}
			break;
		// Menu-side tutorials leave game speed and pause alone; the two roster ones keep the
		// sprite chosen by game type.
		case Global.TUTORIAL.FIRSTROSTER_BASKET:
			tutorialScreenCount = 3;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "Nice Pick! In Backyard Sports you can power up your players to make them even better.";
			}
			break;
		case Global.TUTORIAL.FIRSTROSTER_BASEBALL:
			tutorialScreenCount = 3;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "Nice Pick! In Backyard Sports you can power up your players to make them even better.";
			}
			break;
		// Single screen shown lower on screen (y = -400); the first click takes the counter from 1
		// to 0 and closes it.
		case Global.TUTORIAL.FIRSTGAMESETTINGS:
			if(tutorialRoot != null)
			{
				tutorialRoot.transform.localPosition = new Vector3(0, -400, 0);
			}
			if(tutorialSprite != null)
			{
				tutorialSprite.spriteName = "Tute_TripleThreat";
			}
			tutorialScreenCount = 1;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "Pick a bat! Want more bats in your sports bag? Check out the Backyard Sports Shop or scan real Backyard Sports gear like the Triple Threat bat.";
			}
			break;
		case Global.TUTORIAL.FIRSTPOWERUP:
			tutorialScreenCount = 5;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "You can buy coins in the shop and use them to buy more players and power-ups!";
			}
			break;
		// Basketball play tutorials pause through BasketballGame instead and keep the game-type
		// sprite.
		case Global.TUTORIAL.BASK_DEFENSE:
			originalTimeMultiplier = BasketballGame.Instance.TimeMultiplier;
			BasketballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 6;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "When you're on defense, tap on the opposing team player who has the ball to defend him!";
			}
			break;
		case Global.TUTORIAL.BASK_OFFENSE:
			originalTimeMultiplier = BasketballGame.Instance.TimeMultiplier;
			BasketballGame.Instance.TimeMultiplier = 0.0f;
			GameTime.Paused = true;
			tutorialScreenCount = 6;
			tutorialScreenCounter = tutorialScreenCount;
			if(tutorialLabel != null)
			{
				tutorialLabel.text = "When you're on offense, tap and drag on the court to move the player who has the ball.";
			}
			break;
		// The Update and click handlers here have no default branch that reaches a close, so these
		// two-screen counts are never acted on in this class.
		default: //these tutorials have only 2 screen and are handled by Update.
			tutorialScreenCount = 2;
			tutorialScreenCounter = tutorialScreenCount;
			break;
		}
		
		// Called after all state is set, whichever branch ran.
		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogOpen();
	}
	
	/// <summary>
	/// Undoes OnEnable. Runs when Update deactivates the object on the last screen, or whenever it
	/// is disabled for another reason.
	/// </summary>
	void OnDisable()
	{
		// Clears the pause whether this dialog or something else set it.
		if(GameTime.Paused)
		{
			GameTime.Paused = false;
		}
		// Must run before currentTutorial is reset to NONE below, because this switch decides
		// which game's speed to restore; the cases match those that saved originalTimeMultiplier.
		switch(Global.currentTutorial)
		{
		case Global.TUTORIAL.PITCHING:
		case Global.TUTORIAL.FIELDING:
		case Global.TUTORIAL.PICKOFF:
		case Global.TUTORIAL.BATTING:
		case Global.TUTORIAL.BASERUNNING:
			BaseballGame.Instance.TimeMultiplier = originalTimeMultiplier;	
			break;
		case Global.TUTORIAL.BASK_OFFENSE:
		case Global.TUTORIAL.BASK_DEFENSE:
			BasketballGame.Instance.TimeMultiplier = originalTimeMultiplier;	
			break;
		default:
			break;
		}
		
		// Screens in Update swap the character mid-sequence, so a per-game default is put back;
		// the Football case leaves the sprite as it is.
		if(tutorialSprite != null)
		{
			switch(Global.GameType)
			{
			case GameType.Baseball:				
				tutorialSprite.spriteName = "Tute_McCutchen";
				break;
			case GameType.Basketball:
				tutorialSprite.spriteName = "Tute_Curry";
				break;
			case GameType.Football:
				Debug.Log("Football tutorial sprite not set up yet");
				break;
			default:
				tutorialSprite.spriteName = "Tute_McCutchen";
				break;
			}
		}
		
		if(tutorialRoot != null)
		{
			// Undoes the y = -400 moves made for game settings and the shop.
			tutorialRoot.transform.localPosition = originalTransform.localPosition;
		}
		// After this, Update's switch falls to default, and the next OnEnable uses whatever
		// tutorial is set at that time.
		Global.currentTutorial = Global.TUTORIAL.NONE;
	}
	
	// Update is called once per frame
	void Update() 
	{
		// Re-applies the current screen's text every frame while the counter stays on that value,
		// so a click shows up on the following frame.
		switch(Global.currentTutorial)
		{
		// Three screens: clicks move the counter 3 to 2 (power-up hint), 2 to 1 (strike-zone
		// hint), then 1 to 0 (close).
		case Global.TUTORIAL.PITCHING:
			//close this window when the player pitches the ball otherwise they will not be able to pitch.
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_Trick";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "If you have a power-up, select it now. Power-ups can be added to your sports bag in the Backyard Sports shop or by scanning real Backyard Sports gear.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_Kershaw";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "When you're ready, just tap in the strike zone to pitch the ball.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				// SetActive(false) calls OnDisable at once, which unpauses and restores game
				// speed.
				this.gameObject.SetActive(false);
			}
			break;
		// Two screens: the counter goes 2 to 1 for the throwing hint, then 1 to 0 closes.
		case Global.TUTORIAL.FIELDING:
			if(tutorialScreenCounter == tutorialScreenCount -1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "After you pick up the ball, tap on the map of the baseball diamond to throw the ball to the base of your choice.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				this.gameObject.SetActive(false);
			}
			break;
		case Global.TUTORIAL.PICKOFF:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "To try to pick off a runner, just tap on the base you want to throw the ball to!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				this.gameObject.SetActive(false);
			}
			break;	
		// Six screens: counter values 5 to 1 each set text, with the character swapped at 3 and 2,
		// and 0 closes.
		case Global.TUTORIAL.BATTING:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "If you have a power-up, select it now.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "But you better be quick! You will only have a few seconds to choose your power-ups before the pitch!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_SonicBoom";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Power-ups can be added to your sports bag in the Backyard Sports shop or by scanning real Backyard Sports gear.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-4)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_Swipe";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "When the pitch is thrown, swipe the screen through the center of the target. The closer to the center you get, the more powerful your hit will be.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-5)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_Swipe";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "As the target gets smaller it will become harder to swipe the center, but your swing will be more powerful. So choose when you swipe carefully!";
				}
			}			
			if(tutorialScreenCounter == tutorialScreenCount-6)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// Three screens: counter values 2 and 1 show the runner hints and 0 closes.
		case Global.TUTORIAL.BASERUNNING:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Be sure to watch out for the pitcher trying to pick you off!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "When the ball is in play, you can make a base runner go to the next base by tapping on their icon on the map of the baseball diamond.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// Swaps in a gear sprite on the second screen and back to the player sprite on the third,
		// then closes at 0.
		case Global.TUTORIAL.FIRSTROSTER_BASEBALL:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_SonicBoom";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Use real Backyard Sports gear like the Sonic Boom Bat to level up your players. Swing the bat, get codes and scan them into the game for action points!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_McCutchen";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Action points can be used to level up your players. I've given you a few action points so you can try it out! Just click on the + so you can level up your player!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// One screen: the first click brings the counter to 0 and closes it.
		case Global.TUTORIAL.FIRSTGAMESETTINGS:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// Five screens of text only; the store navigation and coin grant happen in
		// onTutorialClicked on the same counter values.
		case Global.TUTORIAL.FIRSTPOWERUP:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Get into the shop by tapping on the cart icon in the bottom right corner.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Select the type of item you want to buy. Let’s go into the power-ups!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Just tap and drag to scroll through the items you are able to buy.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-4)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Have a few coins on me and treat yourself to a few power-ups!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-5)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// Same three-step pattern as the baseball roster tutorial, with basketball sprites.
		case Global.TUTORIAL.FIRSTROSTER_BASKET:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_MegaMorph";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Use real Backyard Sports gear like the Mega Morph Super Hoop to level up your players. Make shots, get codes and scan them into the game for action points.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_Curry";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Action points can be used to power up your players. I've given you a few action points, so you can try it out! Just click on the + to increase the skills you want!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// Six screens: values 5 to 1 set the offense hints, with a sprite change at 1, and 0
		// closes.
		case Global.TUTORIAL.BASK_OFFENSE:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "To pass to another player on your team, just tap on them!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "You can shoot at the hoop by tapping on it! If you're making a shot from outside the 3-Point line, keep in mind that different players have different skills!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "If you're going up for that big dunk, just tap and hold on the backboard! If you're close enough and good enough, you'll get that monster slam!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-4)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "If you have a power-up, you can select it by tapping on its icon at the bottom of the screen.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-5)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_MegaMorph";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Power-ups can be added to your sports bag in the Backyard Sports shop or by scanning real Backyard Sports gear.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-6)
			{
				this.gameObject.SetActive(false);
			}
			break;
		// Mirrors BASK_OFFENSE: six screens with a sprite change at 1, and 0 closes.
		case Global.TUTORIAL.BASK_DEFENSE:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "You can change the player you're controlling by tapping on one of your teammates.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "If the other team is taking a shot, just tap and hold on the player shooting to try to block!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "And if you want to go up for the rebound, tap on the backboard when the ball is in the air!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-4)
			{
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Keep in mind that some power-ups work better when you're on defense!";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-5)
			{
				if(tutorialSprite != null)
				{
					tutorialSprite.spriteName = "Tute_MegaMorph";
				}
				if(tutorialLabel != null)
				{
					tutorialLabel.text = "Power-ups can be added to your sports bag in the Backyard Sports shop or by scanning real Backyard Sports gear.";
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-6)
			{
				this.gameObject.SetActive(false);
			}
			break;			
		default:
			break;
		}
	}

	/// <summary>
	/// Click handler for the dialog; each call advances exactly one screen, and Update does the
	/// actual screen change.
	/// </summary>
	public void onTutorialClicked()
	{
		switch(Global.currentTutorial)
		{
		// Checks use the counter before it is decremented, i.e. the screen being left. With count
		// 5, leaving 4 opens the store and lowers the dialog, leaving 3 opens power-ups, and
		// leaving 2 grants coins.
		case Global.TUTORIAL.FIRSTPOWERUP:
			if(tutorialScreenCounter == tutorialScreenCount-1)
			{
				mainMenu.Store();
				
				if(tutorialRoot != null)
				{
					tutorialRoot.transform.localPosition = new Vector3(0,-400,0);
				}
			}
			if(tutorialScreenCounter == tutorialScreenCount-2)
			{
				storeCategory.OnPowerupsClicked();
			}
			if(tutorialScreenCounter == tutorialScreenCount-3)
			{
				// Adds 70 coins and saves at once, on the click that leaves the scroll hint,
				// before the coin message appears.
				Profile.instance.coins += 70;
				Profile.Save();
			}
			// Decrementing after the checks keeps each side effect tied to the screen just
			// dismissed rather than the next one.
			tutorialScreenCounter--;
			GlobalSingleton<Quadarel.AudioManager>.Instance.ScrollLeft();
			break;
		default:
			// Other tutorials only advance the counter; Update turns the new value into text or a
			// close.
			tutorialScreenCounter--;
			GlobalSingleton<Quadarel.AudioManager>.Instance.ScrollLeft();
		break;		
		}
	}
}
