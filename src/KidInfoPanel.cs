/*
 * Shows one kid's name, description, portrait and five skills, and lets the player spend action
 * points on skill boosts while the roster screen behind it is hidden. Kid and Selected are set
 * first, and OnEnable then snapshots each skill's Extra and the profile's action points. The plus
 * and minus handlers change skills, points and price together, and Update redraws every frame. OK
 * keeps the changes by zeroing price. Cancel restores the snapshot, and so does OnDisable whenever
 * price is still nonzero.
 */
using UnityEngine;

public class KidInfoPanel : MonoBehaviour 
{
	Kid kid;
	UITexture uiTexture;
	int price;
	bool selected;

	/// <summary>
	/// Extra values captured in OnEnable, so Cancel returns each skill to how it stood when the
	/// panel opened, not to zero.
	/// </summary>
	int skill0OriginalExtra, skill1OriginalExtra, skill2OriginalExtra, skill3OriginalExtra, skill4OriginalExtra;
	int originalActionPoints;

	void OnEnable()
	{
		// Price counts the points spent in this session only, so it restarts at zero on every
		// opening.
		price = 0;
		RosterSetEnable(false);
		
		var powerUps = gameObject.FindChild("Background/Info Background/Current Cost");
		
		var skill0PlusMinus = gameObject.FindChild("Background/Info Background/Skill0/PlusMinus");
		var skill1PlusMinus = gameObject.FindChild("Background/Info Background/Skill1/PlusMinus");
		var skill2PlusMinus = gameObject.FindChild("Background/Info Background/Skill2/PlusMinus");
		var skill3PlusMinus = gameObject.FindChild("Background/Info Background/Skill3/PlusMinus");
		var skill4PlusMinus = gameObject.FindChild("Background/Info Background/Skill4/PlusMinus");
		
		var cancelButton = gameObject.FindChild("Background/Info Background/Cancel Button");
		var okButton = gameObject.FindChild("Background/Info Background/OK Button");
		var largeOK = gameObject.FindChild("Background/Info Background/Large OK Button");
		var infoText = gameObject.FindChild("Background/Info Background/Kid Info");
		
		var monthlyDuel = gameObject.FindChild("Background/Panel/MojoPro");

		
		// Returns before any of the code below touches kid, so the snapshot and skill display are
		// skipped when the cost object is not found.
		if(powerUps == null)
			return;
		
		powerUps.SetActive(selected);
		
		skill0PlusMinus.SetActive(selected);
		skill1PlusMinus.SetActive(selected);
		skill2PlusMinus.SetActive(selected);
		skill3PlusMinus.SetActive(selected);
		skill4PlusMinus.SetActive(selected);
		
		cancelButton.SetActive(selected);
		okButton.SetActive(selected);
		
		largeOK.SetActive(!selected);
		infoText.SetActive(!selected);

		// OnEnable dereferences kid here, so Kid must be assigned before the panel is activated.
		DlcItem dlcItem = Dlc.GetItemById(kid.ID);
		// MojoPro is shown only for a kid whose item is marked IsMojo and whose ID is not yet a
		// key in the profile's pros.
		monthlyDuel.SetActive(dlcItem.IsMojo && !Profile.instance.pros.ContainsKey(kid.ID));
		
		
		NewApplySkill(kid.skills.skill0);
		NewApplySkill(kid.skills.skill1);
		NewApplySkill(kid.skills.skill2);
		NewApplySkill(kid.skills.skill3);
		NewApplySkill(kid.skills.skill4);
		
		skill0OriginalExtra = kid.skills.skill0.Extra;
		skill1OriginalExtra = kid.skills.skill1.Extra;
		skill2OriginalExtra = kid.skills.skill2.Extra;
		skill3OriginalExtra = kid.skills.skill3.Extra;
		skill4OriginalExtra = kid.skills.skill4.Extra;

		// Taken after the skills are drawn, and it is the point total that Cancel writes back.
		originalActionPoints = Profile.instance.actionPoints;
		
		UpdateUIDisplay();
	}

	void OnDisable()
	{
		// Undoes what is still held in price as Cancel does. OK and Cancel zero price first, so this
		// only returns points and skills when the panel is closed another way.
		if(price != 0) {
			Profile.instance.actionPoints = originalActionPoints;
			SkillResetOnCancel(kid.skills.skill0, skill0OriginalExtra);
			SkillResetOnCancel(kid.skills.skill1, skill1OriginalExtra);
			SkillResetOnCancel(kid.skills.skill2, skill2OriginalExtra);
			SkillResetOnCancel(kid.skills.skill3, skill3OriginalExtra);
			SkillResetOnCancel(kid.skills.skill4, skill4OriginalExtra);
		}
		RosterSetEnable(true);

		if(uiTexture != null) {
			uiTexture.mainTexture = null;
			Kid.Portrait = null;

			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// Every frame it searches the children again and redraws all five skills plus the cost and
	/// affordability labels, so point changes made by the click handlers show on the next frame.
	/// </summary>
	void Update()
	{
		NewApplySkill(kid.skills.skill0);
		NewApplySkill(kid.skills.skill1);
		NewApplySkill(kid.skills.skill2);
		NewApplySkill(kid.skills.skill3);
		NewApplySkill(kid.skills.skill4);

		UpdateUIDisplay();
	}

	public bool Selected
	{
		set
		{
			selected = value;
		}
	}
	
	public Kid Kid
	{
		set 
		{ 
			// The object cast makes this a reference comparison. Assigning the same kid again
			// skips the full relabel but still restores the portrait, which OK, Cancel and
			// OnDisable clear.
			if((object)kid != value) {
				kid = value; 				
				Apply();
			} else if(uiTexture != null) {				
				uiTexture.mainTexture = kid.Portrait;
			}
		}
		get
		{
			return kid;
		}
	}
	
	void Apply()
	{
		var name = gameObject.FindChild("Background/Panel/Name");
		if(name != null) 
		{
			var kidNameLabel = name.GetComponent<UILabel>();
			if(kidNameLabel != null) 
			{
				kidNameLabel.text = kid.DisplayName;
			}
		}
		
		name = gameObject.FindChild("Background/Info Background/Kid Info/Kid Text");
		if(name != null)
		{
			var desc = name.GetComponent<UILabel>();
			// Turns each literal backslash-n pair in the description text into a CRLF line break
			// for the label.
			desc.text = kid.Description.Replace("\\n", "\r\n");
		}
		
		name = gameObject.FindChild("Background/Info Background/Kid Info/Kid Name");
		if(name != null)
		{
			var kidNameLabel = name.GetComponent<UILabel>();
			kidNameLabel.text = kid.DisplayName;
		}
		
		//Update Portrait
		var uiObject = gameObject.FindChild("Background/Panel/Avatar Background/Avatar Foreground Texture");
		if(uiObject != null)
		{
			uiTexture = uiObject.GetComponent<UITexture>();
			if(uiTexture != null) 
			{ 
				uiTexture.mainTexture = kid.Portrait;
			}
		}
	}
	
	/// <summary>
	/// Same as NewApplySkill, except that the caller supplies the Extra value instead of it being
	/// read from the skill.
	/// </summary>
	void ApplySkill(Skill skill, int extra)
	{
		var uiObject = gameObject.FindChild("Skill" + skill.ID);
		if(uiObject != null)
		{
			var statUI = uiObject.GetComponent<StatDisplay>();
			if(statUI != null)
			{
				// The extra part of a stat is shown only when the panel was opened with Selected
				// set to true.
				statUI.ExtraEnable = selected;
				statUI.StatName = skill.DisplayName;
				statUI.Extra = extra;
				statUI.Value = skill.Actual;
			}
		}
	}

	void NewApplySkill(Skill skill)
	{
		var uiObject = gameObject.FindChild("Skill" + skill.ID);
		if(uiObject != null)
		{
			var statUI = uiObject.GetComponent<StatDisplay>();
			if(statUI != null)
			{
				statUI.ExtraEnable = selected;
				statUI.StatName = skill.DisplayName;
				statUI.Extra = skill.Extra;
				statUI.Value = skill.Actual;
			}
		}
		
	}
	
	public void OnSkill0PlusClicked()
	{
		NewPlus(kid.skills.skill0);
	}
	
	public void OnSkill0MinusClicked()
	{
		NewMinus(kid.skills.skill0);
	}
	
	public void OnSkill1PlusClicked()
	{
		NewPlus(kid.skills.skill1);
	}
	
	public void OnSkill1MinusClicked()
	{
		NewMinus(kid.skills.skill1);
	}
	
	public void OnSkill2PlusClicked()
	{
		NewPlus(kid.skills.skill2);
	}
	
	public void OnSkill2MinusClicked()
	{
		NewMinus(kid.skills.skill2);
	}
	
	public void OnSkill3PlusClicked()
	{
		NewPlus(kid.skills.skill3);
	}
	
	public void OnSkill3MinusClicked()
	{
		NewMinus(kid.skills.skill3);
	}
	
	public void OnSkill4PlusClicked()
	{
		NewPlus(kid.skills.skill4);
	}
	
	public void OnSkill4MinusClicked()
	{
		NewMinus(kid.skills.skill4);
	}

	void NewPlus(Skill skill)
	{
		// Needs enough points for one item and skill.InGame below 100. For example, with 10 dots
		// each click adds 100/10 = 10 to Extra. With 3 dots, integer division makes it 33.
		if(Profile.instance.actionPoints >= Global.costPerItem && skill.InGame < 100) {

			// Price, Extra and actionPoints move together, so that NewMinus or Cancel can undo
			// each step.
			price += Global.costPerItem;
			skill.Extra += (100 / Global.numberOfDots);
			Profile.instance.actionPoints -= Global.costPerItem;

			Quadarel.AudioManager.Instance.UIIncreaseStats();
		}
	}

	void NewMinus(Skill skill)
	{		
		if(skill.Extra > 0) {

			// The check keeps price from going below zero. The points are still returned and Extra
			// still lowered whenever Extra is positive.
			if (price > 0) {
				price -= Global.costPerItem;
			}
		
			Profile.instance.actionPoints += Global.costPerItem;
			skill.Extra -= (100 / Global.numberOfDots);

			Quadarel.AudioManager.Instance.UIDecreaseStats();
		}
	}

	void SkillResetOnCancel(Skill skill, int originalExtraValue)
	{
		skill.Extra = originalExtraValue;
	}

	public void OnCloseClicked()
	{
		if(uiTexture != null)
			uiTexture.mainTexture = null;

		Profile.instance.actionPoints = originalActionPoints;
		// With price zeroed first, the rollback in OnDisable does not run a second time when
		// SetActive(false) below disables the panel.
		price = 0;

		SkillResetOnCancel(kid.skills.skill0, skill0OriginalExtra);
		SkillResetOnCancel(kid.skills.skill1, skill1OriginalExtra);
		SkillResetOnCancel(kid.skills.skill2, skill2OriginalExtra);
		SkillResetOnCancel(kid.skills.skill3, skill3OriginalExtra);
		SkillResetOnCancel(kid.skills.skill4, skill4OriginalExtra);

		gameObject.SetActive(false);

		Quadarel.AudioManager.Instance.DialogClose();
	}

	public void OnOKClicked()
	{
		if(uiTexture != null)
			uiTexture.mainTexture = null;

		// Zeroing price is what commits the purchase, because OnDisable then skips restoring
		// points and skills.
		price = 0;
		gameObject.SetActive(false);

		Quadarel.AudioManager.Instance.DialogClose();
	}


	/// <summary>
	/// Shows or hides the roster controls and common menu items behind the panel. Positions is
	/// always hidden in arcade mode, and Arcade Positions is always hidden outside it. Each group
	/// follows enable only in its own mode.
	/// </summary>
	void RosterSetEnable(bool enable)
	{
		GameObject uiContainObject = gameObject.FindChild("/UI Root/Choose Roster/Container");
		if(uiContainObject != null)
		{
			uiContainObject.SetActive(enable);
		}
		
		uiContainObject = gameObject.FindChild("/UI Root/Choose Roster/DragPanel");
		if(uiContainObject != null)
		{
			uiContainObject.SetActive(enable);
		}
		
		uiContainObject = gameObject.FindChild("/UI Root/Choose Roster/Positions");
		if(uiContainObject != null)
		{
			if (Global.arcade) {
				uiContainObject.SetActive (false);
			}
			else {
				uiContainObject.SetActive(enable);
			}
		}

		uiContainObject = gameObject.FindChild("/UI Root/Choose Roster/Arcade Positions");
		if(uiContainObject != null)
		{
			if(Global.arcade) {
				uiContainObject.SetActive(enable);
			}
			else {
				uiContainObject.SetActive(false);
			}
		}
		
		uiContainObject = gameObject.FindChild("/UI Root/Choose Roster/Scroll View");
		if(uiContainObject != null)
		{
			uiContainObject.SetActive(enable);
		}
		
		uiContainObject = gameObject.FindChild("/UI Root/Common Menu Items/Play Background");
		if(uiContainObject != null)
		{
			uiContainObject.SetActive(enable);
		}
		
		uiContainObject = gameObject.FindChild("/UI Root/Common Menu Items/Back Container");
		if(uiContainObject != null)
		{
			uiContainObject.SetActive(enable);
		}
		
	}
	
	void UpdateUIDisplay()
	{
		var uiObject = gameObject.FindChild("Background/Info Background/Current Cost/PricePoints");
		if(uiObject != null)
		{
			var uiLabel = uiObject.GetComponent<UILabel>();
			// The price is drawn after a caret, so a price of 30 reads "^30".
			uiLabel.text = "^" + price.ToString();
		}
		
		var uiHave = gameObject.FindChild("Background/Info Background/HavePoints");
		var uiNoHave = gameObject.FindChild("Background/Info Background/DontHavePoints");
		if(uiHave != null && uiNoHave != null) 
		{
			// HavePoints appears only when another plus click is affordable. Neither indicator
			// shows when the panel is not in selected mode.
			if(selected) {
				if(Profile.instance.actionPoints >= Global.costPerItem) {
					uiHave.SetActive(true);
					uiNoHave.SetActive(false);
				} else {
					uiHave.SetActive(false);
					uiNoHave.SetActive(true);
				}
			}else{
				uiHave.SetActive(false);
				uiNoHave.SetActive(false);
			}
		}
	}
}
