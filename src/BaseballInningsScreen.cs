/*
 * Shows a between-innings or end-of-game scoreboard whenever the screen is enabled. Enabling it
 * pauses game time, moves to the sky camera and fills the labels from the game and team state. It
 * then either shows the upcoming batters with a voice-over or, once a winner is set, shows the
 * final result, awards trophies and saves the profile. The game's time multiplier is zeroed while
 * the screen is up; OnClick restores it and then closes the screen or loads the menu. OnDisable
 * unpauses and, between half innings, restores audio, the HUD and the play camera.
 */
using UnityEngine;
using Quadarel;

public class BaseballInningsScreen : BaseScreen
{
	/// <summary>
	/// Holds the game's time multiplier from before OnEnable set it to zero; OnClick writes it
	/// back, so it only holds a real value after OnEnable has run.
	/// </summary>
	private float originalTimeMultiplier;
	
	protected override void OnEnable()
	{
		base.OnEnable();
        // Announcements are cleared and game time paused before the screen is filled. OnDisable
        // sets Paused back to false.
        Singleton<BaseballGame>.Instance.announcements.Clear();
        GameTime.Paused = true;
		Singleton<BaseballGame>.Instance.SwitchToSkyCamera();
	    
		// Update the left side table
		BaseballTeam defensiveTeam = Singleton<BaseballGame>.Instance.DefensiveTeam;
		// Logos and the batter and pitcher panels use the offensive and defensive teams. The score
		// table further down instead uses AITeam as away and HumanTeam as home.
		BaseballTeam offensiveTeam = Singleton<BaseballGame>.Instance.OffensiveTeam;
		UILabel valueLabel;
		GameObject panel;
		BaseballPlayer player;
		
		// Away team name
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Away Team Cell/Background/Name").GetComponent<UILabel>();
		// Team names come from Global.awayTeam and Global.homeTeam, not from the BaseballGame
		// teams.
		valueLabel.text = Global.awayTeam.ShortName;
		
		// Home team name
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Home Team Cell/Background/Name").GetComponent<UILabel>();
		valueLabel.text = Global.homeTeam.ShortName;
		
		// Offense team logo
		UITexture teamLogo = gameObject.FindChild("Background/Offense Logo").GetComponent<UITexture>();
		teamLogo.mainTexture = AssetLoader.Load<Texture>(offensiveTeam.Team.Logo);
	    // Defense team logo
		teamLogo = gameObject.FindChild("Background/Defense Logo").GetComponent<UITexture>();
		teamLogo.mainTexture = AssetLoader.Load<Texture>(defensiveTeam.Team.Logo);
		
		// Pitcher info
		player = defensiveTeam.GetPlayer(Global.POSITION.PITCHER);
		valueLabel = gameObject.FindChild("Background/Pitcher/Name Background/Name").GetComponent<UILabel>();
		valueLabel.text = player.kid.DisplayName;
		
        // Adding 1, 2 and 3 to the batter index modulo 9 picks the next three hitters and wraps
        // around the order. With index 7, Due Up is player 8, On Deck is 0 and In Hole is 1.
        int batterIndex = offensiveTeam.GetBatterIndex();
		player = offensiveTeam.GetPlayer((batterIndex + 1) % 9);
		valueLabel = gameObject.FindChild("Background/Due Up/Name Background/Name").GetComponent<UILabel>();
		valueLabel.text = player.kid.DisplayName;
		
		valueLabel = gameObject.FindChild("Background/Due Up/Name Background/Field Position").GetComponent<UILabel>();
		valueLabel.text = Loc.Get(player.DefensiveID.ToString());
		
		valueLabel = gameObject.FindChild("Background/Due Up/Avg Background/Avg").GetComponent<UILabel>();
		// The average combines season and today counts. For example, 12 plus 3 hits over 40 plus
		// 10 at bats gives 15 / 50 = 0.3. The float cast keeps integer division from truncating
		// this to 0, and zero at bats shows 0 instead of dividing.
		int hits = player.season.baseHits + player.today.baseHits;
		int AtBats = player.season.atBats + player.today.atBats;
		valueLabel.text = string.Format(Loc.Get("AvgFormat"), AtBats > 0 ? (float)hits / AtBats : 0f);
		
		valueLabel = gameObject.FindChild("Background/Due Up/Today Background/Today").GetComponent<UILabel>();
		// TodayFormat receives runs first and base hits second, so its placeholders must follow
		// that order.
		valueLabel.text = string.Format(Loc.Get("TodayFormat"), player.today.runs, player.today.baseHits);
		
		teamLogo = gameObject.FindChild("Background/Due Up/Avatar").GetComponent<UITexture>();
		teamLogo.mainTexture = (Texture)player.kid.Thumbnail;
		
		player = offensiveTeam.GetPlayer((batterIndex + 2) % 9);
		valueLabel = gameObject.FindChild("Background/On Deck/Name Background/Name").GetComponent<UILabel>();
		valueLabel.text = player.kid.DisplayName;
		
		valueLabel = gameObject.FindChild("Background/On Deck/Name Background/Field Position").GetComponent<UILabel>();
		valueLabel.text = Loc.Get(player.DefensiveID.ToString());
		
		valueLabel = gameObject.FindChild("Background/On Deck/Avg Background/Avg").GetComponent<UILabel>();
		hits = player.season.baseHits + player.today.baseHits;
		AtBats = player.season.atBats + player.today.atBats;
		valueLabel.text = string.Format(Loc.Get("AvgFormat"), AtBats > 0 ? (float)hits / AtBats : 0f);
		
		valueLabel = gameObject.FindChild("Background/On Deck/Today Background/Today").GetComponent<UILabel>();
		valueLabel.text = string.Format(Loc.Get("TodayFormat"), player.today.runs, player.today.baseHits);
		
		teamLogo = gameObject.FindChild("Background/On Deck/Avatar").GetComponent<UITexture>();
		teamLogo.mainTexture = (Texture)player.kid.Thumbnail;
		
		player = offensiveTeam.GetPlayer((batterIndex + 3) % 9);
		valueLabel = gameObject.FindChild("Background/In Hole/Name Background/Name").GetComponent<UILabel>();
		valueLabel.text = player.kid.DisplayName;
		
		valueLabel = gameObject.FindChild("Background/In Hole/Name Background/Field Position").GetComponent<UILabel>();
		valueLabel.text = Loc.Get(player.DefensiveID.ToString());
		
		valueLabel = gameObject.FindChild("Background/In Hole/Avg Background/Avg").GetComponent<UILabel>();
		hits = player.season.baseHits + player.today.baseHits;
		AtBats = player.season.atBats + player.today.atBats;
		valueLabel.text = string.Format(Loc.Get("AvgFormat"), AtBats > 0 ? (float)hits / AtBats : 0f);
		
		valueLabel = gameObject.FindChild("Background/In Hole/Today Background/Today").GetComponent<UILabel>();
		valueLabel.text = string.Format(Loc.Get("TodayFormat"), player.today.runs, player.today.baseHits);
		
		teamLogo = gameObject.FindChild("Background/In Hole/Avatar").GetComponent<UITexture>();
		teamLogo.mainTexture = (Texture)player.kid.Thumbnail;
		
		// The pitcher's ERA comes only from today's stats, unlike the batters' averages, which add
		// season numbers.
		player = defensiveTeam.GetPlayer(Global.POSITION.PITCHER);
		valueLabel = gameObject.FindChild("Background/Pitcher/Name Background/Name").GetComponent<UILabel>();
		valueLabel.text = player.kid.DisplayName;
		
		valueLabel = gameObject.FindChild("Background/Pitcher/ERA Background/ERA").GetComponent<UILabel>();
		valueLabel.text = string.Format(Loc.Get("ERAFormat"), player.today.ERA);
		
		// Update score table
		BaseballGame bg = Singleton<BaseballGame>.Instance;
		BaseballTeam awayTeam = Singleton<BaseballGame>.Instance.AITeam;
		BaseballTeam homeTeam = Singleton<BaseballGame>.Instance.HumanTeam;
		
		// Inning is zero-based. With no winner, the current inning also gets a column, so 3 gives
		// 4 columns; once a winner is set, only Inning columns count. The result is then raised to
		// at least Baseball.MaxInnings.
		int inningCount = bg.Inning + 1;
		
		if(bg.WinningTeam != BaseballGame.WINNING_TEAM.WINNING_NONE)
			inningCount = bg.Inning;
		
		inningCount = Mathf.Max(Baseball.MaxInnings, inningCount);
		
		// scores for each inning
		for(int i=0;i<10;i++)
		{
			// The table has ten inning columns, indexed 0 to 9. A column and both of its score
			// cells are hidden when i is at or past inningCount.
			bool visible = (i < inningCount);
			panel = gameObject.FindChild("Background/Teams Container/Table/Inning Column Header "+i+"/Label");
			panel.SetActive(visible);
			
			panel = gameObject.FindChild("Background/Teams Container/Table/Away Inning Score Cell "+i+"/Score");
			panel.SetActive(visible);
			if(visible)
			{
				valueLabel = panel.FindChild("Score").GetComponent<UILabel>();
				// An away cell shows its score once that inning is past, or when it is the current
				// inning and InningHalf is above 0; otherwise it shows "-". For Inning 2 with
				// InningHalf 1, away shows innings 0 to 2 and home shows 0 to 1.
				valueLabel.text = i < bg.Inning || (i == bg.Inning && bg.InningHalf > 0) ? awayTeam.scores[i].ToString() : "-";
			}
			
			panel = gameObject.FindChild("Background/Teams Container/Table/Home Inning Score Cell "+i+"/Score");
			panel.SetActive(visible);
			if(visible)
			{
				valueLabel = panel.FindChild("Score").GetComponent<UILabel>();
				// A home cell shows a score only for innings before bg.Inning.
				valueLabel.text = i < bg.Inning ? homeTeam.scores[i].ToString() : "-"; 
			}
		}
		
		// Set total score for the end
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Away Inning Score Cell R/Score/Score").GetComponent<UILabel>();
		valueLabel.text = awayTeam.Score.ToString();
		
		// Hits and errors are summed over every player's today stats, while runs come from the
		// team's Score.
		int hitCount = 0;
		for(int i=0;i<awayTeam.GetPlayerCount();i++)
			hitCount += awayTeam.GetPlayer(i).today.baseHits;
		
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Away Inning Score Cell H/Score/Score").GetComponent<UILabel>();
		valueLabel.text = hitCount.ToString();
		
		int errorCount = 0;
		for(int i=0;i<awayTeam.GetPlayerCount();i++)
			errorCount += awayTeam.GetPlayer(i).today.errors;
		
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Away Inning Score Cell E/Score/Score").GetComponent<UILabel>();
		valueLabel.text = errorCount.ToString();
		
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Home Inning Score Cell R/Score/Score").GetComponent<UILabel>();
		valueLabel.text = homeTeam.Score.ToString();
		
		hitCount = 0;
		for(int i=0;i<homeTeam.GetPlayerCount();i++)
			hitCount += homeTeam.GetPlayer(i).today.baseHits;
		
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Home Inning Score Cell H/Score/Score").GetComponent<UILabel>();
		valueLabel.text = hitCount.ToString();
		
		errorCount = 0;
		for(int i=0;i<homeTeam.GetPlayerCount();i++)
			errorCount += homeTeam.GetPlayer(i).today.errors;
		
		valueLabel = gameObject.FindChild("Background/Teams Container/Table/Home Inning Score Cell E/Score/Score").GetComponent<UILabel>();
		valueLabel.text = errorCount.ToString();

        string intro;
        
        // The intro clip depends on InningHalf. When it is 1, the away runs in the current inning
        // are checked; otherwise the home runs of the previous inning are checked, and inning 0 is
        // skipped because index -1 does not exist. More than 15 runs picks the HighRuns clip.
        if (bg.InningHalf == 1)
        {
            if (awayTeam.scores[bg.Inning] > 15)
            {
                intro = "VO_EndOfInnings_HighRuns";
            }
            else
            {
                intro = "VO_EndOfInnings";
            }
        }
        else
        {
            if (bg.Inning > 0 && homeTeam.scores[bg.Inning - 1] > 15)
            {
                intro = "VO_EndOfInnings_HighRuns";
            }
            else
            {
                intro = "VO_EndOfInnings";
            }
        }
		string extraInnings = "VO_Base_Vinnie_ExtraInning";
		string endOfInnings;
        // InningHalf 1 voices the bottom half, and any other value voices the top half.
        endOfInnings = bg.InningHalf == 1 ? "VO_Innings_Bottom" : "VO_Innings_Top";

        // Scores above 15 use one "a lot" clip. Otherwise the number is appended to the clip name:
        // a score of 7 gives VO_Numbers_7 for away and VO_Numbers_7_Down for home.
        string aScore = awayTeam.Score > 15 ? "VO_Numbers_ALot" : "VO_Numbers_" + awayTeam.Score;
        string bScore = homeTeam.Score > 15 ? "VO_Numbers_ALot" : "VO_Numbers_" + homeTeam.Score + "_Down";
        string intro2 = "VO_Base_GameOver_Intro";
        string finalScore = "VO_Base_GameOver_FinalScore";
        
        string teamWin = "VO_Base_Goodbye";

        switch(Singleton<BaseballGame>.Instance.WinningTeam)
		{
		case BaseballGame.WINNING_TEAM.WINNING_NONE:
			// Show the half innings details
			gameObject.FindChild("Background/Pitcher").SetActive(true);
			gameObject.FindChild("Background/Due Up").SetActive(true);
			gameObject.FindChild("Background/On Deck").SetActive(true);
			gameObject.FindChild("Background/In Hole").SetActive(true);
			gameObject.FindChild("Background/Offense Logo").SetActive(true);
			gameObject.FindChild("Background/Defense Logo").SetActive(true);
			gameObject.FindChild("Background/End Innings").SetActive(false);

            // When Inning equals MaxInnings, the extra-inning sound plays. Otherwise
            // Random.Range(0f, 1f) >= 0.8f gives roughly a one-in-five chance of BaseballCharge,
            // and HalfTime plays the rest of the time.
            if (bg.Inning == Baseball.MaxInnings)
            {
                GlobalSingleton<AudioManager>.Instance.ExtraInning();
            }
            else if (Random.Range(0f, 1f) >= 0.8f)
            {
                GlobalSingleton<AudioManager>.Instance.BaseballCharge();
            }
			else
			{
				GlobalSingleton<AudioManager>.Instance.HalfTime();
			}
			

		    // A tie at Inning == MaxInnings opens the voice-over with the extra-innings clip and
		    // leaves out the half and inning-number clips. Both sequences then voice the away team
		    // and score, followed by the home team's "_down" clip and score.
		    if (bg.Inning == Baseball.MaxInnings && homeTeam.Score == awayTeam.Score)
            {
                StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO(
                                                      extraInnings,
                                            intro,
                        "VO_Team_" + Global.awayTeam.ID,
                                                         aScore,
                        "VO_Team_" + Global.homeTeam.ID + "_down",
                                                        bScore   ));
            }
            else
            {
                StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO(
                                                       intro,
                                                 endOfInnings,
                        "VO_Innings_" + (bg.Inning + 1),
                        "VO_Team_" + Global.awayTeam.ID,
                                                         aScore,
                        "VO_Team_" + Global.homeTeam.ID + "_down",
                                                        bScore   ));
            }
		    break;
		
		case BaseballGame.WINNING_TEAM.WINNING_HOME:
		case BaseballGame.WINNING_TEAM.WINNING_AWAY:
			// With a winner set, the batter, pitcher and logo panels are hidden and End Innings is
			// shown. Because that panel is active, OnDisable returns early and skips restoring the
			// HUD and audio.
			gameObject.FindChild("Background/Pitcher").SetActive(false);
			gameObject.FindChild("Background/Due Up").SetActive(false);
			gameObject.FindChild("Background/On Deck").SetActive(false);
			gameObject.FindChild("Background/In Hole").SetActive(false);
			gameObject.FindChild("Background/Offense Logo").SetActive(false);
			gameObject.FindChild("Background/Defense Logo").SetActive(false);
			
			panel = gameObject.FindChild("Background/End Innings");
			panel.SetActive(true);

			GameObject panel2 = panel.FindChild("Away Logo");
			panel2.GetComponent<UITexture>().mainTexture = AssetLoader.Load<Texture>(Global.awayTeam.Logo);
			
			panel2 = panel.FindChild("Home Logo");
			panel2.GetComponent<UITexture>().mainTexture = AssetLoader.Load<Texture>(Global.homeTeam.Logo);
			
			panel2 = panel.FindChild("Away/Score");
			panel2.GetComponent<UILabel>().text = awayTeam.Score.ToString();
			
			panel2 = panel.FindChild("Home/Score");
			panel2.GetComponent<UILabel>().text = homeTeam.Score.ToString();
			
			valueLabel = panel.FindChild("Winning Team").GetComponent<UILabel>();
			// Current sounds are stopped and the stitched-audio flag is cleared before the win or
			// lose sound and the final voice-over start.
			GlobalSingleton<AudioManager>.Instance.StopAllSounds();
			GlobalSingleton<AudioManager>.Instance.StitchedAudioPlaying = false;

			if(Singleton<BaseballGame>.Instance.WinningTeam == BaseballGame.WINNING_TEAM.WINNING_HOME)
			{
				Trophies.Award(BaseballTrophy.WonAGame);
                Profile profile = Profile.instance;
                // The profile's win counter goes up on every home win, and the 10-game trophy is
                // awarded each time the count is 10 or more. The profile is saved at the end of
                // OnEnable.
                if (++profile.baseballWins >= 10)
                {
                    Trophies.Award(BaseballTrophy.Won10Games);
                }
				GlobalSingleton<AudioManager>.Instance.WinGame();
				valueLabel.text = string.Format(Loc.Get("Team Win!"), Global.homeTeam.ShortName);

			}
			else
			{
				GlobalSingleton<AudioManager>.Instance.LoseGame();
				valueLabel.text = string.Format(Loc.Get("Team Win!"), Global.awayTeam.ShortName);
			}


		    StartCoroutine(GlobalSingleton<AudioManager>.Instance.PlayStitchedVO(
                                      intro2,
                                     finalScore,
                "VO_Team_" + Global.awayTeam.ID,
                                         aScore,
                "VO_Team_" + Global.homeTeam.ID + "_down",
                                         bScore,
                              teamWin ));

			if(Singleton<BaseballGame>.Instance.WinningTeam == BaseballGame.WINNING_TEAM.WINNING_HOME)
			{
				// Win particles play only when the home team wins.
				Singleton<BaseballGame>.Instance.winGameParticles.GetComponent<ParticleSystem>().Play();
			}
			break;
		}

		// The multiplier is saved before being set to 0, and OnClick puts it back.
		originalTimeMultiplier = bg.TimeMultiplier;
		bg.TimeMultiplier = 0f;
		
		// The profile is saved on every enable, not only when a game ends.
		Profile.Save();
	}
	
	private void OnDisable()
	{
		// Unpausing happens before the early return, so it runs for every disable, including at
		// game end.
		GameTime.Paused = false;

        // dont' do any of this if we're sliding the dugout in
        if (gameObject.FindChild("Background/End Innings").activeSelf) return;

	    // Music and volumes are restored only while a stitched voice-over is still flagged, and
	    // the flag is cleared first so this happens once.
	    if (GlobalSingleton<AudioManager>.Instance.StitchedAudioPlaying)
	    {
            GlobalSingleton<AudioManager>.Instance.StitchedAudioPlaying = false;
            GlobalSingleton<AudioManager>.Instance.RestoreMusic();
            GlobalSingleton<AudioManager>.Instance.RestoreVolumes();
	    }
        
		switch(Singleton<BaseballGame>.Instance.WinningTeam)
		{
		case BaseballGame.WINNING_TEAM.WINNING_NONE:
			// Between half innings, the Hud and Always Visible roots are reactivated when found
			// and the play camera returns. The winning cases do nothing here.
			GameObject hud = gameObject.FindChild("/UI Root/Hud");
			if(hud != null)
				hud.SetActive(true);
			
			hud = gameObject.FindChild("/UI Root/Always Visible");
			if(hud != null)
				hud.SetActive(true);
			
			Singleton<BaseballGame>.Instance.SwitchToPlayCamera(false);
			break;
		case BaseballGame.WINNING_TEAM.WINNING_HOME:
			break;
		case BaseballGame.WINNING_TEAM.WINNING_AWAY:
			break;
		}
	}
	
	protected override void Update()
	{
		base.Update();
		
		// The initialized flag limits the button hiding to the first Update where it is still
		// false.
		if(!initialized)
		{
			initialized = true;

			HideNextButton();
			HideBackButton();
			HidePlayButton();
		}
	}
	
	public void OnClick()
	{
		// The time multiplier is restored before either branch, so it holds its saved value
		// whether the screen closes or a new level loads.
		Singleton<BaseballGame>.Instance.TimeMultiplier = originalTimeMultiplier;

		switch(Singleton<BaseballGame>.Instance.WinningTeam)
		{
		case BaseballGame.WINNING_TEAM.WINNING_NONE:
			// Deactivating the screen triggers OnDisable, which unpauses and hands control back to
			// the HUD.
			gameObject.SetActive(false);
			break;
		case BaseballGame.WINNING_TEAM.WINNING_HOME:
		case BaseballGame.WINNING_TEAM.WINNING_AWAY:
			// After a finished game, Loading.MainMenu is set and the scene named "loading" plus
			// Global.GameType is loaded.
			Loading.MainMenu = true;
			Application.LoadLevel("loading"+Global.GameType);
			break;
		}
	}
}
