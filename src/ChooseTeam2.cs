/*
 * Team-selection screen with home and away carousels, each holding one logo button per entry in
 * Global.teams. OnEnable deserializes the teams and builds both grids, naming buttons by file name
 * with slashes turned to backslashes; OnDisable destroys them. On its first Update it centres the
 * previously chosen teams, or two different random ones. Every frame it then copies each
 * carousel's centred button into Global.homeTeam or Global.awayTeam, and locks Next while both are
 * the same Team. ChooseRandom loads a random team other than a given one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChooseTeam2 : BaseScreen
{
	public UIScrollView homeScrollView;
	public UIScrollView awayScrollView;
	public UIGrid homeGrid;
	public UIGrid awayGrid;
	public UILabel homeTeamName;
	public UILabel awayTeamName;

	/// <summary>
	/// Maps a button name to the Team deserialized for it. Home and away buttons share a key, so
	/// both resolve to the same instance.
	/// </summary>
	private Dictionary<string, Team> teams;
	private UnityEngine.GameObject homeCenteredObject;
	private UnityEngine.GameObject awayCenteredObject;

	private UICenterOnChild homeCenter;
	private UICenterOnChild awayCenter;

	void Start()
	{
		// Start runs before this component's first Update, so both centring helpers exist when
		// Update uses them.
		this.homeCenter = this.homeGrid.gameObject.GetComponent<UICenterOnChild>();
		this.awayCenter = this.awayGrid.gameObject.GetComponent<UICenterOnChild>();
	}

	protected override void Update ()
	{
		base.Update();
		
		if(!initialized)
		{
			initialized = true;
			ShowNextButton(new EventDelegate(NextClicked));
			HidePlayButton();
			ShowBackButton(new EventDelegate(BackClicked));
			HidePointsContainer();

			// Reuses the earlier choices by finding their buttons under the same backslash naming
			// used in OnEnable.
			if(Global.homeTeam != null && Global.awayTeam != null)
			{
				// Center home team
				UnityEngine.GameObject homeTeamGo = this.homeGrid.gameObject.FindChild(Global.homeTeam._fileName.Replace("/", @"\"));
				if(homeTeamGo != null)
				{
					this.homeCenter.CenterOn(homeTeamGo.transform);
				}
				
				// Center away team
				UnityEngine.GameObject awayTeamGo = this.awayGrid.gameObject.FindChild(Global.awayTeam._fileName.Replace("/", @"\"));
				if(awayTeamGo != null)
				{
					this.awayCenter.CenterOn(awayTeamGo.transform);
				}
			}
			else
			{
				// Randomize home
				int randH = NGUITools.RandomRange(0, this.homeGrid.transform.childCount - 1);
				// This check rejects any index outside the grid, including when the grid is empty.
				if(randH >= 0 && randH <= (this.homeGrid.transform.childCount - 1))
				{
					this.homeCenter.CenterOn(this.homeGrid.transform.GetChild(randH));
				}
				
				// Randomize away
				int randA = NGUITools.RandomRange(0, this.awayGrid.transform.childCount - 1);
				// On a clash, away moves one slot right if there is one, else one left. Example:
				// with 4 teams and both rolls 3, away becomes 2. With a single team, away becomes
				// -1 and is not centred.
				if(randA == randH && (randA + 1) <= this.awayGrid.transform.childCount - 1)
				{
					randA = randH + 1;
				}
				else if(randA == randH)
				{
					randA = randH - 1;
				}

				if(randA >= 0 && randA < this.awayGrid.transform.childCount && randA != randH)
				{
					this.awayCenter.CenterOn(this.awayGrid.transform.GetChild(randA));
				}
			}
		}

		// Compares with the cached object to detect a new centring. OnEnable nulls the cache, so
		// the first centring always updates Global and the label.
		if(this.homeCenteredObject != this.homeCenter.centeredObject)
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.SliderMove();
			this.homeCenteredObject = this.homeCenter.centeredObject;
			Global.homeTeam = this.teams[this.homeCenteredObject.name];
			this.homeTeamName.text = Global.homeTeam.DisplayName;
		}
		
		if(this.awayCenteredObject != this.awayCenter.centeredObject)
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.SliderMove();
			this.awayCenteredObject = this.awayCenter.centeredObject;
			Global.awayTeam = this.teams[this.awayCenteredObject.name];
			this.awayTeamName.text = Global.awayTeam.DisplayName;
		}
		
		// A reference comparison: both carousels look up the same dictionary, so the same team
		// yields the same object.
		if(Global.awayTeam == Global.homeTeam)
		{
			NextButtonUnlocked = false;
			DisableNextButton();
		}
		else
		{
			NextButtonUnlocked = true;
			EnableNextButton();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		
		this.homeCenteredObject = null;
		this.awayCenteredObject = null;
		this.homeScrollView.ResetPosition();
		this.awayScrollView.ResetPosition();
		
		this.teams = new Dictionary<string, Team>();
		
		Object prefab = Resources.Load("Menus/TeamButton");
		
		foreach(var t in Global.teams)
		{
			var teamFilename = t.Name;
			var team = new Team();
		
			team.Deserialize(t.Pack, teamFilename);

			teamFilename = teamFilename.Replace(@"/", @"\");
			GameObject newChildHome = Instantiate(prefab) as GameObject;
			newChildHome.name = teamFilename;
			UITexture textureHome = newChildHome.GetComponent<UITexture>();
			textureHome.mainTexture = AssetLoader.Load<Texture>(team.Logo);
			newChildHome.transform.parent = this.homeGrid.transform;

			UIButton buttonHome = newChildHome.GetComponent<UIButton>();
			buttonHome.onClick.Add(new EventDelegate(HomeTeamClicked));
			
			GameObject newChildAway = Instantiate(prefab) as GameObject;
			newChildAway.name = teamFilename;
			UITexture textureAway = newChildAway.GetComponent<UITexture>();
			textureAway.mainTexture = AssetLoader.Load<Texture>(team.Logo);
			newChildAway.transform.parent = this.awayGrid.transform;

			UIButton buttonAway = newChildAway.GetComponent<UIButton>();
			buttonAway.onClick.Add(new EventDelegate(AwayTeamClicked));
			
			this.teams[teamFilename] = team;
		}

		// Resets each new button's scale before the grids lay them out. Both grids hold the same
		// count because one loop builds them together.
		int count = this.homeGrid.transform.childCount;
		for(int index = 0; index < count; index++)
		{
			this.homeGrid.GetChild(index).transform.localScale = Vector3.one;
			this.awayGrid.GetChild(index).transform.localScale = Vector3.one;
		}

		this.homeGrid.Reposition();
		this.awayGrid.Reposition();
		this.homeScrollView.ResetPosition();
		this.awayScrollView.ResetPosition();
	}

	private void Cleanup(UIGrid grid)
	{
		int count = grid.transform.childCount;
		for(int index = count - 1; index >= 0; index--)
		{
			GameObject child = grid.transform.GetChild(index).gameObject;
			GameObject.Destroy(child);
		}
		
		grid.Reposition();
	}

	void OnDisable()
	{
		Cleanup(this.homeGrid);
		Cleanup(this.awayGrid);
	}

	private void BackClicked()
	{
		FPHelper.Metric("BYS" + Global.GameType + "_TeamSelect_Back_Tap");
		ShowUI("Main Menu");
		
		GameObject cameras = GameObject.Find("MenuSceneCamera");

		if(cameras != null)
		{
			MainMenuCamera mainMenuCamera = cameras.GetComponent<MainMenuCamera>();

			mainMenuCamera.MoveToSecondCamera = false;
			mainMenuCamera.ReturnToFirstCamera = true;
			
			mainMenuCamera.CalculateCurrentCamera();
		}

		// Leaves Next unlocked for the next time the screen opens.
		NextButtonUnlocked = true;
		EnableNextButton();
		GlobalSingleton<Quadarel.AudioManager>.Instance.Back();
	}

	private void HomeTeamClicked()
	{
		UIButton me = UIButton.current;
		homeCenter.CenterOn(me.transform);
	}
	
	private void AwayTeamClicked()
	{
		UIButton me = UIButton.current;
		awayCenter.CenterOn(me.transform);
	}

	private void NextClicked()
	{
		if(NextButtonUnlocked)
		{
			FPHelper.Metric("BYS" + Global.GameType + "_HomeTeamSelect_Choose", Global.homeTeam.ID);
			FPHelper.Metric("BYS" + Global.GameType + "_AwayTeamSelect_Choose", Global.awayTeam.ID);
			FPHelper.Metric("BYS" + Global.GameType + "_TeamSelect_Next_Tap");
			ShowUI("Choose Field");
			GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
		}
	}

	/// <summary>
	/// Rerolls until the team's Name differs from exclude's file name; the list needs at least one
	/// such team for the loop to end. Random.Range with int bounds excludes Count, so every index
	/// is valid.
	/// </summary>
	public static Team ChooseRandom(Team exclude)
	{
		int index = 0;
		
		do
		{
			index = Random.Range(0, Global.teams.Count);
		}
		while(exclude != null && Global.teams[index].Name == exclude._fileName);
		
        var item = Global.teams[index];
        var result = new Team();
		result.Deserialize(item.Pack, item.Name);
		return result;
	}
}
