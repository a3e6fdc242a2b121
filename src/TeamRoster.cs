using UnityEngine;
using System.Collections.Generic;
using Quadarel;

public class TeamRoster : BaseScreen
{
	/// <summary>
	/// Indexed by (int)Global.GameType, so the entry order must follow the GameType values.
	/// AwayPick stops choosing locked kids once the away team holds this many.
	/// </summary>
	private int[] maxLockedPros = {5, 2, 9};
	public UIScrollView scrollView;
	public UIGrid grid;
	bool awayPicksFirst;
	int maxTeamCount;

	GameObject arcadePositions;
	GameObject normalPositions;

	int rosterOriginalActionPoints;

	#region MonoBehaviour
	/// <summary>
	/// Awake runs once per instance, so the coin flip holds for every later OnEnable of this
	/// screen.
	/// </summary>
	void Awake()
	{
		// coin flip to see if away team starts picking first
		awayPicksFirst = Random.value > 0.5f;
	}

	protected override void Update()
	{
		base.Update();

		// Show the play ball button if all roster slots are full
		if(!initialized)
		{
			initialized = true;
			HideNextButton();
			ShowPlayButton(new EventDelegate(OnNextClick));
			ShowBackButton(new EventDelegate(OnBackClicked));
			ShowPointsContainer();
			
		}
		
		// Full means the player has exactly maxTeamCount kids. Every roster button is then
		// disabled and greyed.
		if(Global.playerPositions.Count == maxTeamCount)
		{
			// Disable extra kid selection once roster is full
			RosterKid[] kids = grid.GetComponentsInChildren<RosterKid>();
			foreach(RosterKid kid in kids)
			{
				kid.enabled = false;
				kid.gameObject.GetComponent<UIButton>().defaultColor = Color.grey;
			}
			NextButtonUnlocked = true;
			
			EnablePlayButton();
			
		}
		else
		{
			NextButtonUnlocked = false;
			DisablePlayButton();
		}
	}
	#endregion
	
	/// <summary>
	/// Compares ids with any "dir/" prefix removed. Locked kids sort after unlocked ones and Pros
	/// before others. Remaining ties go to string.Compare on the ids. Kids with no DLC item count
	/// as neither locked nor Pro.
	/// </summary>
	int KidComparison(BundleItem kid1, BundleItem kid2)
	{
		// Ignore the subdirectory name, if any
		string id1 = kid1.Name;
		int i = id1.LastIndexOf('/');
		if(i >= 0)
		{
			id1 = id1.Substring(i + 1);
		}

		var item1 = Dlc.GetItemById(id1);

		// Ignore the subdirectory name, if any
		string id2 = kid2.Name;
		i = id2.LastIndexOf('/');
		if(i >= 0)
		{
			id2 = id2.Substring(i + 1);
		}
		
		var item2 = Dlc.GetItemById(id2);

		// Locked before unlocked
		bool locked1 = item1 != null && item1.IsMojo && !Profile.instance.pros.ContainsKey(id1);
		bool locked2 = item2 != null && item2.IsMojo && !Profile.instance.pros.ContainsKey(id2);
		if(locked1 != locked2)
		{
			return locked1 ? 1 : -1;
		}

		// Pros before regular kids
		bool pro1 = item1 != null && item1.Filter == "Pros";
		bool pro2 = item2 != null && item2.Filter == "Pros";
		if(pro1 != pro2)
		{
			return pro1 ? -1 : 1;
		}

		// Alphabetize Pros
		return string.Compare(id1, id2);

	}
	
	protected override void OnEnable()
	{
		base.OnEnable();

		// Zero means "not yet captured", so a real balance of 0 is read again on every enable.
		if(rosterOriginalActionPoints == 0)
		{
			rosterOriginalActionPoints = Profile.instance.actionPoints;
		}
		
		
		arcadePositions = GameObject.Find("Arcade Positions");
		normalPositions = GameObject.Find("Positions");
		
		// Arcade positions are used only when that object exists. Otherwise the normal set gets
		// this roster.
		if(Global.arcade && arcadePositions != null)
		{
			RosterPosition[] positions = arcadePositions.GetComponentsInChildren<RosterPosition>();
			if(positions != null)
			{
				foreach(RosterPosition item in positions)
				{
					item.TeamRoster = this;
				}
			}
		}
		else if(normalPositions != null)
		{
			RosterPosition[] positions = normalPositions.GetComponentsInChildren<RosterPosition>();
			if(positions != null)
			{
				foreach(RosterPosition item in positions)
				{
					item.TeamRoster = this;
				}
			}
		}
		
		// Every enable starts with empty selections for both teams.
		Global.playerPositions.Clear();
		Global.playerByPosition.Clear();
		Global.aiPositions.Clear();
		
		
		// Baseball uses 9 slots (1 in arcade) and Basketball uses 3. Other game types keep the
		// previous value.
		switch(Global.GameType)
		{
			case GameType.Baseball:
				if(Global.arcade)
				{
					maxTeamCount = 1;
				}
				else
				{
					maxTeamCount = 9;
				}
				
				break;
			
			case GameType.Basketball:
				maxTeamCount = 3;
				break;
		}
		
		Object prefab = Resources.Load("Menus/Roster Kid");
		
		// Sort the kids so that they show up properly in the menu
		Global.kids.Sort(KidComparison);

		int index = 0;
		foreach(BundleItem item in Global.kids)
		{
			// Ignore the subdirectory name, if any
			string id = item.Name;
			int i = id.LastIndexOf('/');
			if(i >= 0)
			{
				id = id.Substring(i + 1);
			}
			var dlcItem = Dlc.GetItemById(id);
			// Kids with no DLC entry get no button and don't advance index.
			if(dlcItem == null)
				continue;

			Kid kid = new Kid();
			kid.Deserialize(item.Pack, item.Name);
			
			GameObject button = Instantiate(prefab) as GameObject;
		
			// Update kid thumbnail on the roster screen
			UITexture tex = button.GetComponent<UITexture>();
			tex.mainTexture = kid.Thumbnail;
			
			UIButton buttonID = button.GetComponent<UIButton>();
			buttonID.onClick.Add(new EventDelegate(OnKidClicked));
			buttonID.enabled = true;
			buttonID.defaultColor = Global.GetColorSet(button.GetComponent<UseColorSet>().colorSetIndex).Normal;
			
			RosterKid rosterKid = button.GetComponent<RosterKid>();
			rosterKid.Kid = kid;
			if(dlcItem.IsMojo)
			{
				rosterKid.Locked = !Profile.instance.pros.ContainsKey(id);
			}

			button.name = kid.ID;
			
			button.transform.parent = grid.transform;
			// Provisional 320-unit spacing. grid.Reposition lays the buttons out afterwards.
			button.transform.localPosition = new Vector3(index++ * 320, 0, 0);
			button.transform.localScale = Vector3.one;

			_scrollItems.Add(button);
		}
		
		grid.Reposition();
		scrollView.ResetPosition();
		
		
		// Must refill awayPositionsLeft before AwayPick, which consumes its first entry.
		SetInitialPositions(awayPositionsLeft);
		
		// Arcade mode now gives player home team, but forces away team to random pick.
		if(awayPicksFirst && !Global.arcade)
		{
			AwayPick();
		}
		
		if(Global.arcade)
		{
			SetPositionsForArcade(true);
		}
		else
		{
			SetPositionsForArcade(false);
		}
	}
	
	void OnDisable()
	{
		for(int i = _scrollItems.Count - 1; i >= 0; --i)
		{
			GameObject item = _scrollItems[i];
			RosterKid rosterKid = item.GetComponent<RosterKid>();
			rosterKid.Kid = null;
			item.GetComponent<UITexture>().mainTexture = null;
			item.GetComponent<UIButton>().onClick.Clear();
			// Destroy is deferred to the end of the frame. Detaching first removes the button from
			// the grid at once.
			item.transform.parent = null;
			Destroy(item);
		}
		_scrollItems.Clear();
	}

	private List<GameObject> _scrollItems = new List<GameObject>(); 
	private List<int> awayPositionsLeft = new List<int>();

	void OnNextClick()
	{
		if(NextButtonUnlocked)
		{
			Profile.Save();
			FPHelper.MetricRoster();
			
			// load game
			Application.LoadLevel("loading" + Global.GameType.ToString());
			
			GlobalSingleton<AudioManager>.Instance.Click();
		}
	}
	
	void OnBackClicked()
	{
		// Clear the lists
		Global.playerPositions.Clear();
		Global.playerByPosition.Clear();
		Global.aiPositions.Clear();
		
		// Destroy the thumbnails on the field
		foreach(RosterPosition item in RosterPosition.rosterPositions.Values)
		{
			// Only the detach lowers childCount immediately. Because Destroy is deferred, the loop
			// would not end without it.
			while(item._grid.childCount > 0)
			{
				Transform child = item._grid.GetChild(0);
				child.parent = null;
				GameObject.Destroy(child.gameObject);
			}
		}
		
		NextButtonUnlocked = true;
		
		EnablePlayButton();

		switch(Global.GameType)
		{
		case GameType.Baseball:
			ShowUI("Game Settings");
			break;
		default:
			ShowUI("Choose Field");
			break;
		}

		GlobalSingleton<AudioManager>.Instance.Back();

		// Restores the balance captured on enable, then resets it to zero so the next enable
		// captures again.
		if(rosterOriginalActionPoints != 0)
		{
			Profile.instance.actionPoints = rosterOriginalActionPoints;
			rosterOriginalActionPoints = 0;
		}

		if(arcadePositions != null)
		{
			arcadePositions.SetActive(true);
		}

		if(normalPositions != null)
		{
			normalPositions.SetActive(true);
		}
	}

	/// <summary>
	/// Only opens the info panel for the clicked kid. Selected shows whether the home team already
	/// has this kid.
	/// </summary>
	void OnKidClicked()
	{
		if(!initialized)
			return;

		UIButton button = UIButton.current;
		var item = button.gameObject.GetComponent<RosterKid>();
		Kid kid = item.Kid;
		
		// Select/Deselect the clicked kid
		GameObject kidInfo = gameObject.FindChild("Info Panel");
		
		if(kidInfo != null)
		{
			kidInfo.GetComponent<KidInfoPanel>().Kid = kid;
            kidInfo.GetComponent<KidInfoPanel>().Selected = (item.Taken == Taken.Home);
			kidInfo.SetActive(true);
		}

		Singleton<Events>.Instance.TriggerEvent(EVENT.KIDINFOPANEL_VO);
		GlobalSingleton<AudioManager>.Instance.DialogOpen();
		EnablePlayButton();
	}

	/// <summary>
	/// Picks a random available, unlocked kid and consumes the first entry of homePositionsLeft,
	/// which must not be empty.
	/// </summary>
	void HomePick(List<int> homePositionsLeft)
	{
		// Initial selection of kids, should be excluding currently selected kids
		var rosterKids = new List<RosterKid>(grid.GetComponentsInChildren<RosterKid>());
		for(int i = rosterKids.Count - 1; i >= 0; --i)
		{
			if(rosterKids[i].Taken != Taken.Available || rosterKids[i].Locked == true)
			{
				rosterKids.RemoveAt(i);
			}
		}

		if(rosterKids.Count == 0)
		{
			Debug.Log("Oh dear. Home team ended up with no players to select from.");
			return;
		}

		int selection = Random.Range(0, rosterKids.Count);
		var home = rosterKids[selection];
		Global.playerPositions[home.Kid] = homePositionsLeft[0];
		homePositionsLeft.RemoveAt(0);
		home.Taken = Taken.Home;
	}
	
	/// <summary>
	/// p counts available locked kids. Under the cap, if any exist, only locked kids stay
	/// candidates. At the cap, locked kids are removed.
	/// </summary>
	void AwayPick()
	{

		var p = 0;
		// Initial selection of kids, should be excluding currently selected kids
		var rosterKids = new List<RosterKid>(grid.GetComponentsInChildren<RosterKid>());
		for(int i = rosterKids.Count - 1; i >= 0; --i)
		{
			if(rosterKids[i].Taken != Taken.Available)
			{
				rosterKids.RemoveAt(i);
			}
			else if(rosterKids[i].Locked == true)
			{
				p++;
			}
		}
		// If we've reached our limit
		if(Global.aiPositions.Count >= maxLockedPros[(int)Global.GameType])
		{
			// Remove any Pros from the array
			for(int i = rosterKids.Count - 1; i >= 0; --i)
			{
				if(rosterKids[i].Locked == true)
				{
					rosterKids.RemoveAt(i);
				}
			}
		}

		// We have selected a pro
		else if(p > 0)
		{
			// Remove any non-Pros from the array
			for(int i = rosterKids.Count - 1; i >= 0; --i)
			{
				if(rosterKids[i].Locked != true)
				{
					rosterKids.RemoveAt(i);
				}
			}
		}
		
		if(rosterKids.Count == 0)
		{
			Debug.Log("Oh dear. Away team ended up with no players to select from.");
			return;
		}

		int selection = Random.Range(0, rosterKids.Count);
		var away = rosterKids[selection];
		// awayPositionsLeft must not be empty, because its first entry is consumed.
		Global.aiPositions[away.Kid] = awayPositionsLeft[0];
		awayPositionsLeft.RemoveAt(0);
		away.Taken = Taken.Away;
	}

	// Try not to break the callback interface
	internal void HomePicked()
	{
		// Continually pick away players until their roster is full
		if(awayPositionsLeft.Count > 0 && !Global.arcade)
		{
			AwayPick();
		}
	}
	
	public void HomePickedTutorial(RosterKid kidName)
	{
		if(!initialized)
			return;

		// Select/Deselect the clicked kid
		var kidInfo = gameObject.FindChild("Info Panel");
		
		if(kidInfo != null)
		{
			kidInfo.GetComponent<KidInfoPanel>().Kid = kidName.Kid;
			kidInfo.GetComponent<KidInfoPanel>().Selected = (kidName.Taken == Taken.Home);
			kidInfo.SetActive(true);
		}
	
		GlobalSingleton<AudioManager>.Instance.DialogOpen();
		EnablePlayButton();
		
		var tutPanel = gameObject.FindChild("/UI Root/Tutorial Panel");
		if(tutPanel != null)
		{
			tutPanel.SetActive(true);
		}
		
	}

	/// <summary>
	/// All the positions enum listed in order from left to right.
	/// </summary>
	/// <param name="list">
	/// The list of positions to fill.
	/// </param>
	void SetInitialPositions(List<int> list)
	{
		list.Clear();

		// In all cases we always start with the left hand side
		switch(Global.GameType)
		{
			case GameType.Baseball:
				list.Add((int)BaseballPositions.P);
				list.Add((int)BaseballPositions.C);
				list.Add((int)BaseballPositions.SS);
				list.Add((int)BaseballPositions.TW);
				list.Add((int)BaseballPositions._1B);
				list.Add((int)BaseballPositions._2B);
				list.Add((int)BaseballPositions.RW);
				list.Add((int)BaseballPositions.LF);
				list.Add((int)BaseballPositions.CF);
				break;
			
			case GameType.Basketball:
				// 3P Left Wing
				list.Add((int)BasketballPositions.PositionLeftWing);
				// 3P Right Wing
				list.Add((int)BasketballPositions.PositionRightWing);
				// 3P Top of Key
				list.Add((int)BasketballPositions.PositionKey);
				break;
			
			default:
				break;
		}
	}

	/// <summary>
	/// Both game types switch the same objects. Any other type leaves them unchanged.
	/// </summary>
	void SetPositionsForArcade(bool enable)
	{
		switch(Global.GameType)
		{
			case GameType.Baseball:
				// Control Camera/Uniform etc switches
				if(arcadePositions != null)
				{
					arcadePositions.SetActive(enable);
				}
				
				if(normalPositions != null)
				{
					normalPositions.SetActive(!enable);
				}
				break;
			
			case GameType.Basketball:
				// Control Camera/Uniform etc switches
				if(arcadePositions != null)
				{
					arcadePositions.SetActive(enable);
				}
				
				if(normalPositions != null)
				{
					normalPositions.SetActive(!enable);
				}
				break;
			
			default:
				break;
		}
	}
}
