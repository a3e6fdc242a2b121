/*
 * Drives a pop-up play picker. When enabled, three play buttons slide up into a stack. Clicking
 * one gives its panel depth 20 and collapses the stack onto the bottom row, while up to three
 * stocked powerups slide out beside it. A powerup click applies it to the ball, spends it and
 * slides everything off before the object deactivates. The state field picks the target pose, and
 * t, running from 0 to 1 over half a second, eases every panel and shadow toward it, mirrored for
 * left hands.
 */
using UnityEngine;

public class BaseballSelectPlay : MonoBehaviour 
{
	/// <summary>
	/// Expanded is the three-button stack, Collapsed is the chosen button on the bottom row with
	/// its powerups, and Off is everything slid away.
	/// </summary>
	enum State { Off, Expanded, Collapsed }
	/// <summary>
	/// Local y targets for the three button rows; offY is where buttons start before expanding and
	/// end after going off.
	/// </summary>
	const float topY = 443.0f;
	const float middleY = 254.0f;
	const float bottomY = 58.0f;
	const float offY = -158.0f;
	
	const float duration = 0.5f;
	
	/// <summary>
	/// X targets for powerup slots 1 to 3, each roughly 196 units further out than the last, with
	/// powerupOffX as the slots' hidden x; ForHanded mirrors them.
	/// </summary>
	const float powerup3X = -863.0f;
	const float powerup2X = -667.0f;
	const float powerup1X = -471.0f;
	const float powerupOffX = -277.0f;

	GameObject rightContainer;
	GameObject leftContainer;
	
	UIPanel topPanel;
	UIPanel middlePanel;
	UIPanel bottomPanel;
	
	UISprite topShadow;
	UISprite middleShadow;
	UISprite bottomShadow;
	
	/// <summary>
	/// Parallel by slot: Collapse fills slots in tier order and records the type and tier each
	/// shown slot holds, which the powerup click handlers read back.
	/// </summary>
	UIPanel[] powerupPanel = new UIPanel[3];
	UISprite[] powerupPanelShadow = new UISprite[3];
	PowerupType[] types = new PowerupType[3];
	int[] tiers = new int[3];
	
	/// <summary>
	/// Transition progress from 0 to 1; every Update helper eases by it, and 1 means no transition
	/// is running.
	/// </summary>
	float t;
	
	/// <summary>
	/// Set by Dismiss so each finished transition triggers another AdvanceState until the Off slide
	/// completes and clears it.
	/// </summary>
	bool advanceOff;
	
	public bool batting;
	State state;
	
	PowerupType type;
	
	public Handed handed;
	
	void Start()
	{

	}
	
	/// <summary>
	/// Caches child panels and shadows by path, leaving any field already set, then parks every
	/// panel at its off position and sets t to 1 so nothing animates. Unity runs Awake before the
	/// first OnEnable, so Expand finds these references ready.
	/// </summary>
	void Awake()
	{
	    if(rightContainer == null)
	    {
	        rightContainer = gameObject.FindChild("Right");
	    }

	    if(leftContainer == null)
	    {
	        leftContainer = gameObject.FindChild("Left");
	    }

	    if(topPanel == null)
	    {
	        topPanel = gameObject.FindChild("Right/Top Panel").GetComponent<UIPanel>();
	    }
		
		if(middlePanel == null)
	    {
	        middlePanel = gameObject.FindChild("Right/Middle Panel").GetComponent<UIPanel>();
	    }
		
		if(bottomPanel == null)
	    {
	        bottomPanel = gameObject.FindChild("Right/Bottom Panel").GetComponent<UIPanel>();
	    }
		
		if(topShadow == null)
	    {
	        topShadow = topPanel.gameObject.FindChild("Button/Shadow").GetComponent<UISprite>();
	    }
		
		if(middleShadow == null)
	    {
	        middleShadow = middlePanel.gameObject.FindChild("Button/Shadow").GetComponent<UISprite>();
	    }
		
		if(bottomShadow == null)
	    {
	        bottomShadow = bottomPanel.gameObject.FindChild("Button/Shadow").GetComponent<UISprite>();
	    }

	    // Powerup panels are looked up under the bottom panel, so they move and hide along with
	    // it.
	    if(powerupPanel[0] == null)
	    {
	        powerupPanel[0] = bottomPanel.gameObject.FindChild("Powerup Panel 1").GetComponent<UIPanel>();
	    }
		
		if(powerupPanel[1] == null)
	    {
	        powerupPanel[1] = bottomPanel.gameObject.FindChild("Powerup Panel 2").GetComponent<UIPanel>();
	    }
		
		if(powerupPanel[2] == null)
	    {
	        powerupPanel[2] = bottomPanel.gameObject.FindChild("Powerup Panel 3").GetComponent<UIPanel>();
	    }
		
		if(powerupPanelShadow[0] == null)
	    {
	        powerupPanelShadow[0] = powerupPanel[0].gameObject.FindChild("Button/Shadow").GetComponent<UISprite>();
	    }
		
		if(powerupPanelShadow[1] == null)
	    {
	        powerupPanelShadow[1] = powerupPanel[1].gameObject.FindChild("Button/Shadow").GetComponent<UISprite>();
	    }
		
		if(powerupPanelShadow[2] == null)
	    {
	        powerupPanelShadow[2] = powerupPanel[2].gameObject.FindChild("Button/Shadow").GetComponent<UISprite>();
	    }

		

		SetY(topPanel, offY);
		SetY(middlePanel, offY);
		SetY(bottomPanel, offY);
		
		SetX(powerupPanel[0], powerupOffX);
		SetX(powerupPanel[1], powerupOffX);
		SetX(powerupPanel[2], powerupOffX);
		
		state = State.Off;
		t = 1.0f;
	}
	
	void Update()
	{
		// All animation, including the clamped final frame, happens inside this block; once t sits
		// at exactly 1 the poses stop being rewritten and the t == 1.0f checks below catch that
		// frame.
		if(t < 1.0f)
		{
			t += GameTime.DeltaTime / duration;
			
			if(t >= 1.0f)
			{
				t = 1.0f;

                // Tutorials run pitching, pickoff, batting, baserunning, but are checked in
                // reverse, and each needs its predecessor already shown, so at most one fires per
                // finished expand. A fresh profile gets only pitching; the next expand fires
                // pickoff while the later pitching check fails. Batting and baserunning also need
                // a human batter outside arcade mode.
                if(!Profile.instance.HasTutorialShown((int)Global.TUTORIAL.BASERUNNING) && Profile.instance.HasTutorialShown((int)Global.TUTORIAL.BATTING) && 
                                                !Global.arcade && Singleton<BaseballGame>.Instance.IsHumanBatting() && state == State.Expanded )
                {
                    Global.currentTutorial = Global.TUTORIAL.BASERUNNING;
                    Profile.instance.SetTutorialShown((int)Global.TUTORIAL.BASERUNNING);
                    if(Singleton<BaseballGame>.Instance.TutorialObject != null)
                        Singleton<BaseballGame>.Instance.TutorialObject.SetActive(true);
                }
				
				if(!Profile.instance.HasTutorialShown((int)Global.TUTORIAL.BATTING) && Profile.instance.HasTutorialShown((int)Global.TUTORIAL.PICKOFF) && 
                                              !Global.arcade && Singleton<BaseballGame>.Instance.IsHumanBatting() && state == State.Expanded )
                {
                    Global.currentTutorial = Global.TUTORIAL.BATTING;
                    Profile.instance.SetTutorialShown((int)Global.TUTORIAL.BATTING);
                    if(Singleton<BaseballGame>.Instance.TutorialObject != null)
                        Singleton<BaseballGame>.Instance.TutorialObject.SetActive(true);
                }
				
				if(!Profile.instance.HasTutorialShown((int)Global.TUTORIAL.PICKOFF) && Profile.instance.HasTutorialShown((int)Global.TUTORIAL.PITCHING) && state == State.Expanded)
                {
                    Global.currentTutorial = Global.TUTORIAL.PICKOFF;
                    Profile.instance.SetTutorialShown((int)Global.TUTORIAL.PICKOFF);
                    if(Singleton<BaseballGame>.Instance.TutorialObject != null)
                        Singleton<BaseballGame>.Instance.TutorialObject.SetActive(true);
                }
				
				if(!Profile.instance.HasTutorialShown((int)Global.TUTORIAL.PITCHING) && state == State.Expanded)
                {
                    Global.currentTutorial = Global.TUTORIAL.PITCHING;
                    Profile.instance.SetTutorialShown((int)Global.TUTORIAL.PITCHING);
                    if(Singleton<BaseballGame>.Instance.TutorialObject != null)
                        Singleton<BaseballGame>.Instance.TutorialObject.SetActive(true);
                }

                
            }
		
		// Each case eases from the previous pose to its own target, so the from values must match
		// where the prior state left the panels.
		switch(state)
		{
		case State.Expanded:
			
			UpdatePanelY(topPanel, offY, topY);
			UpdatePanelY(middlePanel, offY, middleY);
			UpdatePanelY(bottomPanel, offY, bottomY);
			
			UpdateShadow(topShadow, 0.0f, 1.0f);
			UpdateShadow(middleShadow, 0.0f, 1.0f);
			UpdateShadow(bottomShadow, 0.0f, 1.0f);
			
			break;
		
		// All three buttons converge on bottomY while the unchosen shadows fade; powerup slots are
		// moved even when inactive, so only filled ones show.
		case State.Collapsed:
			
			UpdatePanelY(topPanel, topY, bottomY);
			UpdatePanelY(middlePanel, middleY, bottomY);
			UpdatePanelY(bottomPanel, bottomY, bottomY);
			
			UpdateShadow(topShadow, 1.0f, 0.0f);
			UpdateShadow(middleShadow, 1.0f, 0.0f);
			UpdateShadow(bottomShadow, 1.0f, 1.0f);
			
			UpdatePanelX(powerupPanel[0], powerupOffX, powerup1X);
			UpdatePanelX(powerupPanel[1], powerupOffX, powerup2X);
			UpdatePanelX(powerupPanel[2], powerupOffX, powerup3X);
			
			UpdateShadow(powerupPanelShadow[0], 0.0f, 1.0f);
			UpdateShadow(powerupPanelShadow[1], 0.0f, 1.0f);
			UpdateShadow(powerupPanelShadow[2], 0.0f, 1.0f);
			
			// Once settled, only the depth-20 button stays visible. The bottom panel's Button
			// child is toggled instead of the panel itself because deactivating the panel would
			// also hide the powerup panels under it.
			if(t == 1.0f)
			{
				topPanel.gameObject.SetActive(topPanel.depth == 20);
				middlePanel.gameObject.SetActive(middlePanel.depth == 20);
				bottomPanel.gameObject.FindChild("Button").SetActive(bottomPanel.depth == 20);
				
				// At t = 1 these set alpha straight to the target: 1 for the chosen button, 0 for
				// the others.
				UpdateShadow(topShadow, 1.0f, topPanel.depth == 20 ? 1.0f : 0.0f);
				UpdateShadow(middleShadow, 1.0f, middlePanel.depth == 20 ? 1.0f : 0.0f);
				UpdateShadow(bottomShadow, 1.0f, bottomPanel.depth == 20 ? 1.0f : 0.0f);
				
			}
			
			break;
			
		// Only the buttons are eased down; the powerup panels ride along as children of the bottom
		// panel.
		case State.Off:
			
			UpdatePanelY(topPanel, bottomY, offY);
			UpdateShadow(topShadow, 1.0f, 0.0f);
			
			UpdatePanelY(middlePanel, bottomY, offY);
			UpdateShadow(middleShadow, 1.0f, 0.0f);
			
			UpdatePanelY(bottomPanel, bottomY, offY);
			UpdateShadow(bottomShadow, 1.0f, 0.0f);
			
			if(t == 1.0f)
			{
				topPanel.gameObject.SetActive(false);
				middlePanel.gameObject.SetActive(false);
				bottomPanel.gameObject.FindChild("Button").SetActive(false);
				powerupPanel[0].gameObject.SetActive(false);
				powerupPanel[1].gameObject.SetActive(false);
				powerupPanel[2].gameObject.SetActive(false);
				
				// Clearing advanceOff before deactivating stops the check below from advancing
				// again; the next OnEnable restarts from Expand.
				advanceOff = false;
				gameObject.SetActive(false);
			}
			
			break;
		}
		}
		
		// Dismiss chain: from Expanded it collapses, and when that finishes this advances to Off;
		// the Off case then clears the flag.
		if(t >= 1.0f && advanceOff)
		{
			AdvanceState();
			t = 0.0f;
		}
	}
	
	/// <summary>
	/// Right hands keep the value and any other handedness negates it, so -391 becomes 391 on the
	/// left.
	/// </summary>
	float ForHanded(float value)
	{
		return value * (handed == Handed.Right ? 1.0f : -1.0f);
	}
	
	void UpdatePanelY(UIPanel panel, float from, float to)
	{
		// Buttons stay in the mirrored x column while y eases with SmoothStep, which slows near
		// both ends.
		Vector3 position = new Vector3(ForHanded(-391.0f), Mathf.SmoothStep(from, to, t), 0.0f);
		
		panel.gameObject.transform.localPosition = position;		
	}
	
	void UpdatePanelX(UIPanel panel, float from, float to)
	{
		Vector3 position = new Vector3(ForHanded(Mathf.SmoothStep(from, to, t)), 2.0f, 0.0f);
		
		panel.gameObject.transform.localPosition = position;
	}
	
	void UpdateShadow(UISprite sprite, float from, float to)
	{		
		float alpha = Mathf.SmoothStep(from, to, t);
		
		sprite.color = new Color(1.0f, 1.0f, 1.0f, alpha);
	}
	
	/// <summary>
	/// Starts the chain to Off from either visible state and does nothing when already off.
	/// </summary>
	public void Dismiss()
	{
		if(state != State.Off)
		{
			AdvanceState();
			t = 0.0f;
			advanceOff = true;
		}
	}
	
	void OnEnable()
	{
		Expand();
	}
	
	/// <summary>
	/// Depth 20 marks the chosen button. Collapse reads it to pick the powerup family, and the
	/// collapse's final frame reads it to decide what stays visible. Clicks while collapsed go
	/// straight to Off.
	/// </summary>
	public void OnTopClicked()
	{
		topPanel.depth = 20;
		middlePanel.depth = 18;
		bottomPanel.depth = 19;
		
		AdvanceState();
	}
	
	public void OnMiddleClicked()
	{
		topPanel.depth = 19;
		middlePanel.depth = 20;
		bottomPanel.depth = 18;
		
		AdvanceState();
	}
	
	public void OnBottomClicked()
	{
		topPanel.depth = 18;
		middlePanel.depth = 19;
		bottomPanel.depth = 20;

        AdvanceState();
	}
	
	/// <summary>
	/// Tapping the strike zone while collapsed dismisses without spending a powerup; it is ignored
	/// while expanded.
	/// </summary>
	public void OnStrikeZoneClicked()
	{
		switch(state)
		{
			case State.Collapsed:	Off();		break;
		}
	}
	
	/// <summary>
	/// One-way: Expanded to Collapsed to Off. Off has no successor here; only OnEnable calls
	/// Expand.
	/// </summary>
	void AdvanceState()
	{
		switch(state)
		{
			case State.Expanded:	Collapse();			break;
			case State.Collapsed:	Off();				break;
		}
	}
	
	/// <summary>
	/// Snaps the world position with no easing; x is pinned to the mirrored button column.
	/// </summary>
	void SetY(UIPanel panel, float y)
	{	
		Vector3 position = panel.gameObject.transform.position;
		position.x = ForHanded(-391.0f);
		position.y = y;
		
		panel.gameObject.transform.position = position;
	}
	
	void SetX(UIPanel panel, float x)
	{
		Vector3 position = panel.gameObject.transform.position;
		position.y = 2.0f;
		position.x = ForHanded(x);
		
		panel.gameObject.transform.position = position;
	}
	
	/// <summary>
	/// Reparents the buttons under the Right or Left container, resets each button to off, hides
	/// every powerup slot, then starts the expand from t = 0.
	/// </summary>
	void Expand()
	{
		topPanel.transform.parent = handed == Handed.Right ? rightContainer.transform : leftContainer.transform;
		
		middlePanel.transform.parent = handed == Handed.Right ? rightContainer.transform : leftContainer.transform;
		bottomPanel.transform.parent = handed == Handed.Right ? rightContainer.transform : leftContainer.transform;
		
		topPanel.gameObject.SetActive(true);
		SetY(topPanel, offY);
		
		middlePanel.gameObject.SetActive(true);
		SetY(middlePanel, offY);
		
		bottomPanel.gameObject.FindChild("Button").SetActive(true);
		SetY(bottomPanel, offY);
		
		powerupPanel[0].gameObject.SetActive(false);
		SetX(powerupPanel[0], powerupOffX);
		
		powerupPanel[1].gameObject.SetActive(false);
		SetX(powerupPanel[1], powerupOffX);
		
		powerupPanel[2].gameObject.SetActive(false);
		SetX(powerupPanel[2], powerupOffX);
		
		state = State.Expanded;
		
		t = 0.0f;
	}
	
	/// <summary>
	/// Chooses the powerup family from the depth-20 button and whether the human bats; if no button
	/// has depth 20 it stays PowerHit.
	/// </summary>
	void Collapse()
	{
		state = State.Collapsed;
		
		batting = Singleton<BaseballGame>.Instance.IsHumanBatting();
		type = PowerupType.PowerHit;
		
		if(topPanel.depth == 20)
		{
			type = batting ? PowerupType.PowerHit : PowerupType.CurveBall;
		}
		else if (middlePanel.depth == 20)
		{
			type = batting ? PowerupType.LineDrive : PowerupType.Slider;
		}
		else if (bottomPanel.depth == 20)
		{
			type = batting ? PowerupType.Bunt : PowerupType.FastBall;
		}

		// Fills slots in tier order and skips empty tiers, so slots stay contiguous. With stock 0,
		// 2, 1 for tiers 0 to 2, slot 0 shows tier 1 labelled 2, slot 1 shows tier 2 labelled 1,
		// and slot 2 stays hidden.
		int panelIndex = 0;
		
		for(int i = 0; i < 3; ++i)
		{
			int count = Profile.instance.GetPowerupQuantity(type, (Tier)i);
			
			if(count > 0)
			{
				powerupPanel[panelIndex].gameObject.SetActive(true);
				
				UILabel label = powerupPanel[panelIndex].gameObject.FindChild("Button/Icon Background/Label").GetComponent<UILabel>();
				
				label.text = count.ToString();
				
				UISprite icon = powerupPanel[panelIndex].gameObject.FindChild("Button/Icon").GetComponent<UISprite>();
				
				PowerupInfo info = PowerupInfo.GetPowerup(type, (Tier)i);
				
				icon.spriteName = info.spriteName;
				
				types[panelIndex] = type;
				tiers[panelIndex] = i;
				
				++panelIndex;
			}
		}
		
		t = 0.0f;
	}
	
	void Off()
	{
		state = State.Off;
		t = 0.0f;
	}
	
	public void OnPowerup1Clicked()
	{
		ApplyPowerup(types[0], tiers[0]);
		Profile.instance.SpendPowerup(types[0], (Tier)tiers[0]);
		
		AdvanceState();
	}
	
	public void OnPowerup2Clicked()
	{
		ApplyPowerup(types[1], tiers[1]);
		Profile.instance.SpendPowerup(types[1], (Tier)tiers[1]);
		
		AdvanceState();
	}
	
	public void OnPowerup3Clicked()
	{
		ApplyPowerup(types[2], tiers[2]);
		Profile.instance.SpendPowerup(types[2], (Tier)tiers[2]);
		
		AdvanceState();
	}
	
	/// <summary>
	/// Maps tier and family to a ball powerup and logs a metric: batting families under the bat
	/// event, pitching families under the pitch event. A tier outside 0 to 2 does nothing.
	/// </summary>
	void ApplyPowerup(PowerupType type, int tier)
	{
		switch(tier)
		{
			case 0: switch(type)
			{
				case PowerupType.PowerHit:		Baseball.ball.SelectPowerUp(POWERUPS.ALUMINIUM); FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","ALUMINIUM"); 		break;
				case PowerupType.LineDrive:		Baseball.ball.SelectPowerUp(POWERUPS.SCREAMING); FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","SCREAMING"); 		break;
				case PowerupType.Bunt:			Baseball.ball.SelectPowerUp(POWERUPS.GUMDROP);	 FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","GUMDROP"); 			break;
				case PowerupType.CurveBall:		Baseball.ball.SelectPowerUp(POWERUPS.ELEVATOR);	 FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","ELEVATOR"); 		break;
				case PowerupType.Slider:		Baseball.ball.SelectPowerUp(POWERUPS.SLOWMO);	 FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","SLOWMO"); 			break;
				case PowerupType.FastBall:		Baseball.ball.SelectPowerUp(POWERUPS.ZINGER);	 FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","ZINGER"); 			break;
			}
			break;
		
			case 1: switch(type)
			{
				case PowerupType.PowerHit:		Baseball.ball.SelectPowerUp(POWERUPS.SONICBOOM);	FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","SONICBOOM"); 		break;
				case PowerupType.LineDrive:		Baseball.ball.SelectPowerUp(POWERUPS.BUTTER);	 	FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","BUTTER"); 		break;
				case PowerupType.Bunt:			Baseball.ball.SelectPowerUp(POWERUPS.GOPHER); 		FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","GOPHER"); 		break;
				case PowerupType.CurveBall:		Baseball.ball.SelectPowerUp(POWERUPS.SPLIT); 		FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","SPLIT"); 		break;
				case PowerupType.Slider:		Baseball.ball.SelectPowerUp(POWERUPS.FREEZE); 		FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","FREEZE"); 		break;
				case PowerupType.FastBall:		Baseball.ball.SelectPowerUp(POWERUPS.FLAME); 		FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","FLAME");		break;
			}
			break;
			
			case 2: switch(type)
			{
				case PowerupType.PowerHit:		Baseball.ball.SelectPowerUp(POWERUPS.ORANGECRUSH); 	FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","TRIPLE THREAT"); 	break;
				case PowerupType.LineDrive:		Baseball.ball.SelectPowerUp(POWERUPS.VORTEX); 		FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","VORTEX"); 		break;
				case PowerupType.Bunt:			Baseball.ball.SelectPowerUp(POWERUPS.LOCO); 		FPHelper.Metric("Player_GamePlay_BatPowerUpUsed","LOCO"); 			break;
				case PowerupType.CurveBall:		Baseball.ball.SelectPowerUp(POWERUPS.TRICK); 		FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","TRICK"); 		break;
				case PowerupType.Slider:		Baseball.ball.SelectPowerUp(POWERUPS.GLUE); 		FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","GLUE"); 		break;
				case PowerupType.FastBall:		Baseball.ball.SelectPowerUp(POWERUPS.WRECKING); 	FPHelper.Metric("Player_GamePlay_PitchPowerUpUsed","WRECKING"); 	break;
			}
			break;
		}
	}
}
