/*
 * Runs the screen shown between quarters and at the end of the match. OnEnable pauses play,
 * decides the result on the last quarter, fills in names, logos, scores and a heading, and starts
 * the voice-over. Clicks are ignored for the first three seconds. In mid-match, a click
 * deactivates the screen, and OnDisable then restores the HUD, camera and next quarter. After the
 * last quarter, a click loads the loading scene instead. The three handlers coordinate through
 * BasketballGame.WinningTeam, which OnEnable sets.
 */
using UnityEngine;
using Quadarel;

public class BasketballQuarterTime : BaseScreen
{
    /// <summary>
    /// Seconds left before OnClick accepts input. It is set to 3 in OnEnable, counted down in
    /// Update and clamped to 0.
    /// </summary>
    private float clickTimer;

	protected override void OnEnable()
	{
		base.OnEnable();

		clickTimer = 3.0f;
		Singleton<BasketballGame>.Instance.announcements.Clear();

		//Pause Game
		GameTime.Paused = true; 
		// The multiplier is set back to 1 only in OnClick; OnDisable clears GameTime.Paused.
		Singleton<BasketballGame>.Instance.TimeMultiplier = 0.0f;

		#region Update Texts

		BasketballTeam AI = Singleton<BasketballGame>.Instance.AITeam;
		BasketballTeam Human = Singleton<BasketballGame>.Instance.HumanTeam;

		// Quarter is zero-based, so the result is decided only on quarter MaxQuarters-1. For
		// example, AI 88 against Human 90 gives WINNING_HOME. On every other quarter the value is
		// WINNING_NONE, which later tells OnClick and OnDisable to resume play.
		if (Singleton<BasketballGame>.Instance.Quarter == Basketball.MaxQuarters-1)
        {
			if (AI.score == Human.score)
				Singleton<BasketballGame>.Instance.WinningTeam = BasketballGame.WINNING_TEAM.WINNING_DRAW;
			else if (AI.score > Human.score)
				Singleton<BasketballGame>.Instance.WinningTeam = BasketballGame.WINNING_TEAM.WINNING_AWAY;
			else
                Singleton<BasketballGame>.Instance.WinningTeam = BasketballGame.WINNING_TEAM.WINNING_HOME;
        }
        else
            Singleton<BasketballGame>.Instance.WinningTeam = BasketballGame.WINNING_TEAM.WINNING_NONE;


		UILabel text;
		// The hierarchy paths must match this screen's child object names exactly.
		text = gameObject.FindChild("Background/AwayTeam/Away Team Cell/Background/Name").GetComponent<UILabel>();
		text.text = Global.awayTeam.ShortName;

		UITexture texture;
		texture = gameObject.FindChild("Background/AwayTeam/Away Logo").GetComponent<UITexture>();
		texture.mainTexture = AssetLoader.Load<Texture>(Global.awayTeam.Logo);

		text = gameObject.FindChild("Background/HomeTeam/Home Team Cell/Background/Name").GetComponent<UILabel>();
		text.text = Global.homeTeam.ShortName;

		texture = gameObject.FindChild("Background/HomeTeam/Home Logo").GetComponent<UITexture>();
		texture.mainTexture = AssetLoader.Load<Texture>(Global.homeTeam.Logo);
	
		// The away side shows the AI team's score and the home side the human team's, matching the
		// home and away roles used in the result above.
		text = gameObject.FindChild("Background/AwayTeam/AwayScore/Score/Score").GetComponentInChildren<UILabel>();
		text.text = AI.score.ToString();
		
		text = gameObject.FindChild("Background/HomeTeam/HomeScore/Score/Score").GetComponentInChildren<UILabel>();
		text.text =Human.score.ToString();

        text = gameObject.FindChild("Background/MenuHeading/Background/Name").GetComponentInChildren<UILabel>();
		switch(Singleton<BasketballGame>.Instance.WinningTeam)
		{
		// For an unfinished match, the heading is the QuarterText entry for the current quarter
		// index.
		case BasketballGame.WINNING_TEAM.WINNING_NONE: 	text.text = Singleton<BasketballGame>.Instance.QuarterText[Singleton<BasketballGame>.Instance.Quarter];    break;
		case BasketballGame.WINNING_TEAM.WINNING_AWAY: 	text.text = Global.awayTeam.ShortName + " Win!";											break;
		case BasketballGame.WINNING_TEAM.WINNING_HOME: 	text.text = Global.homeTeam.ShortName + " Win!";                     				break;
		case BasketballGame.WINNING_TEAM.WINNING_DRAW: 	text.text = "Drawn Game!";						   										break;
		}

		#endregion

		EndOfQuarterSounds();
    }

	private void OnDisable()
	{
		//Unpause game
		GameTime.Paused = false;

		// The AudioManager instance is checked for existence first. If a stitched voice-over is
		// still playing, it is cut off by restoring music and volumes.
		if(GlobalSingleton<Quadarel.AudioManager>.Instance && GlobalSingleton<Quadarel.AudioManager>.Instance.StitchedAudioPlaying)
		{
			GlobalSingleton<Quadarel.AudioManager>.Instance.StitchedAudioPlaying = false;
			GlobalSingleton<Quadarel.AudioManager>.Instance.RestoreMusic();
			GlobalSingleton<Quadarel.AudioManager>.Instance.RestoreVolumes();
		}

		if (Singleton<BasketballGame>.Instance != null)
		{
			switch (Singleton<BasketballGame>.Instance.WinningTeam)
			{
				// Mid-match only: re-enables each HUD panel found, returns to the game camera and
				// starts the next quarter. For a finished match nothing resumes, because OnClick
				// loads another scene.
				case BasketballGame.WINNING_TEAM.WINNING_NONE:
					GameObject go;
					
					go = this.gameObject.FindChild("/UI Root/Hud");
					if (go != null) go.SetActive(true);
					
					go = this.gameObject.FindChild("/UI Root/Always Visible");
					if (go != null) go.SetActive(true);
					
					go = this.gameObject.FindChild("/UI Root/Away Team");
					if (go != null) go.SetActive(true);
					
					go = this.gameObject.FindChild("/UI Root/Home Team");
					if (go != null) go.SetActive(true);
					
					go = this.gameObject.FindChild("/UI Root/Game Panel");
					if (go != null) go.SetActive(true);
					
					go = this.gameObject.FindChild("/UI Root/Powerups");
					if (go != null) go.SetActive(true);				
					
					Singleton<BasketballGame>.Instance.SwitchToGameCamera();
					
					Singleton<BasketballGame>.Instance.StartQuarter();
					break;

				case BasketballGame.WINNING_TEAM.WINNING_HOME:
				case BasketballGame.WINNING_TEAM.WINNING_AWAY:
				case BasketballGame.WINNING_TEAM.WINNING_DRAW:
					break;
			}
		}
	}

	protected override void Update ()
	{
		base.Update();

		// Hides the navigation buttons on the first Update while initialized is false, then sets
		// it so this runs once.
		if(!initialized)
		{
			initialized = true;
			this.HideNextButton();
			this.HideBackButton();
			this.HidePlayButton();
		}

		// Uses the paused delta time because game time is stopped here. Once the timer reaches 0
		// it is pinned there, so this branch stops running.
		if (clickTimer != 0.0f)
		{
            clickTimer -= GameTime.DeltaTimeWhenPaused;
			if (clickTimer <= 0.0f) 
			{
				clickTimer = 0.0f;
			}
		}
	}

	/// <summary>
	/// Mid-match, this restarts the ambient sound and deactivates the screen, which triggers
	/// OnDisable to resume play. After a result, it flags Loading.MainMenu and loads the scene
	/// named "loading" plus the game type.
	/// </summary>
	public void OnClick()
	{
		if (clickTimer <= 0.0f) 
		{
			if (Singleton<BasketballGame>.Instance != null)
				Singleton<BasketballGame>.Instance.TimeMultiplier = 1.0f;

			switch( Singleton<BasketballGame>.Instance.WinningTeam)
			{
			case BasketballGame.WINNING_TEAM.WINNING_NONE: 
				Singleton<Events>.Instance.TriggerEvent(EVENT.BASKET_RESTART_AMBIENT);
				gameObject.SetActive(false);
				break;
				
			case BasketballGame.WINNING_TEAM.WINNING_HOME:
			case BasketballGame.WINNING_TEAM.WINNING_AWAY:
			case BasketballGame.WINNING_TEAM.WINNING_DRAW:
				
				Loading.MainMenu = true;
				UnityEngine.Application.LoadLevel("loading" + Global.GameType.ToString());
				break;
			}
		}
	}

	/// <summary>
	/// Builds the voice-over clip names from the scores and plays them as one stitched sequence
	/// chosen by the quarter. With both scores at 100 or less, each team's score is read out: Human
	/// 45 and AI 38 give "VO_Score_045_Up" and "VO_Score_038_Down". Above that, the home team's
	/// margin is read instead. For 112 to 98 the margin is 14, giving "VO_Score_014_Down" after
	/// LeadsBy. Margins over 100 use VO_Numbers_ALot, and equal high scores use
	/// VO_Score_TooHighDraw.
	/// </summary>
	private void EndOfQuarterSounds()
	{
		BasketballTeam AI = Singleton<BasketballGame>.Instance.AITeam;
		BasketballTeam Human = Singleton<BasketballGame>.Instance.HumanTeam;
		BasketballGame game = Singleton<BasketballGame>.Instance;

		string introVO;
		string scoreIntroVO = "VO_EndOfGameIntro";
		string wonByUpVO;
		string lostByDownVO;
		string finalScoreIntroVO = "VO_GameOver_FinalScore";
		string outroVO = "VO_Goodbye";

		// Used for playing VO correctly. 
		int diff = 0;
		// diff becomes non-zero and draw becomes true only in the branch where a score is above
		// 100. This picks between the margin, high-draw and two-score sequences below.
		bool scoreUp = false;	
		bool draw = false;

		wonByUpVO = "VO_Score_" + (Human.score).ToString("D3") + "_Up";
		lostByDownVO = "VO_Score_" + (AI.score).ToString("D3") + "_Down";

		// If either team score is over 100 then we need to play a different VO
		if (Human.score > 100 || AI.score > 100) //No VO for 100pts 
		{
			if (Human.score > AI.score)
			{
				// scoreUp records that the home team leads, which selects LeadsBy rather than
				// TrailsBy. The margin clip is the same either way.
				scoreUp = true;
				
				diff = Human.score - AI.score;
				
				if (diff > 100)
					wonByUpVO = "VO_Numbers_ALot";
				else
					wonByUpVO = "VO_Score_" + (diff).ToString("D3") + "_Down"; //Needed for range -23,-33,-43,-53,-56,-63,-67,-73,-76,-83,-85,-88
			}
			else if (AI.score > Human.score)
			{
				scoreUp = false;
				
				diff = AI.score - Human.score;

				if (diff > 100)
					wonByUpVO = "VO_Numbers_ALot";
				else
					wonByUpVO = "VO_Score_" + (diff).ToString("D3") + "_Down"; //Needed for range -23,-33,-43,-53,-56,-63,-67,-73,-76,-83,-85,-88
			}
			else if (Human.score == AI.score)
			{
				draw = true;

				wonByUpVO = "VO_Score_TooHighDraw";
				lostByDownVO = "VO_Score_TooHighDraw";
			}
		}
			
		// Stops any earlier voice-over and clears the stitched flag before the new sequence
		// starts.
		GlobalSingleton<Quadarel.AudioManager>.Instance.StopAllVO();
		GlobalSingleton<Quadarel.AudioManager>.Instance.StitchedAudioPlaying = false;

		// Quarters 0 to 2 play the end-of-quarter sting and an intro: first quarter, half time, or
		// third quarter. Quarter 3 plays the final-score sequence with an outro, then a win, lose
		// or draw sting. Any other quarter value plays nothing.
		switch (game.Quarter)
        {
        	case 0: 
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_EndOfQuarter();

				if (diff != 0)
				{
					introVO = "VO_EndOfQuarterIntro";
					string quarterVO = "VO_QuarterFirst"; 
				
					if (scoreUp == true)
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_LeadsBy", wonByUpVO));
					else
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_TrailsBy", wonByUpVO));
				}
				else if (draw == true)
				{
					introVO = "VO_EndOfQuarterIntro";
                	string quarterVO = "VO_QuarterFirst"; 

					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, wonByUpVO));
				}
				else
				{
					introVO = "VO_EndOfQuarterIntro";
                	string quarterVO = "VO_QuarterFirst"; 

					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, "VO_Team_" + Global.homeTeam.ID, wonByUpVO, "VO_Team_" + Global.awayTeam.ID + "_Down", lostByDownVO));
				}
				break;

			case 1:
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_EndOfQuarter();

				if (diff != 0)
				{
					introVO = "VO_HalfTime"; 
				
					if (scoreUp == true)
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_LeadsBy", wonByUpVO));
					else
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_TrailsBy", wonByUpVO));
				}
				else if (draw == true)
				{
					introVO = "VO_HalfTime"; 
			
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, wonByUpVO));
				}
				else
				{
					introVO = "VO_HalfTime"; 
				
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, "VO_Team_" + Global.homeTeam.ID, wonByUpVO, "VO_Team_" + Global.awayTeam.ID + "_Down", lostByDownVO));
				}
				break;

			case 2:
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_EndOfQuarter();

				if (diff != 0)
				{
					introVO = "VO_EndOfQuarterIntro";
					string quarterVO = "VO_QuarterThird"; 
				
					if (scoreUp == true)
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_LeadsBy", wonByUpVO));
					else
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_TrailsBy", wonByUpVO));
				}
				else if (draw == true)
				{
					introVO = "VO_EndOfQuarterIntro";
					string quarterVO = "VO_QuarterThird"; 
					
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, wonByUpVO));
				}
				else
				{
					introVO = "VO_EndOfQuarterIntro";
					string quarterVO = "VO_QuarterThird"; 
				
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(introVO, quarterVO, "VO_Team_" + Global.homeTeam.ID, wonByUpVO, "VO_Team_" + Global.awayTeam.ID + "_Down", lostByDownVO));
				}
				break;

			case 3: 
				if (diff != 0)
				{
					if (scoreUp == true)
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(scoreIntroVO, finalScoreIntroVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_LeadsBy", wonByUpVO, outroVO));
					else
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(scoreIntroVO, finalScoreIntroVO, "VO_Team_" + Global.homeTeam.ID, "VO_Score_TrailsBy", wonByUpVO, outroVO));
				}
				else if (draw == true)
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(scoreIntroVO, finalScoreIntroVO, wonByUpVO, outroVO));

				}
				else
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO(scoreIntroVO, finalScoreIntroVO, "VO_Team_" + Global.homeTeam.ID, wonByUpVO, "VO_Team_" + Global.awayTeam.ID + "_Down", lostByDownVO, outroVO));
				}

				// WinningTeam was set in OnEnable. WINNING_NONE matches no case here, so no result
				// sting plays.
				switch (game.WinningTeam)
				{
					case BasketballGame.WINNING_TEAM.WINNING_HOME: 
						GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Win();
						break;
				
					case BasketballGame.WINNING_TEAM.WINNING_AWAY: 
						GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Lose();
						break;
				
					case BasketballGame.WINNING_TEAM.WINNING_DRAW: 
						GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Draw();
						break;
				}
				break;
        }
	}
}
