/*
 * Turns game events into voice lines, music, crowd sound, on-screen banners and a few score or
 * effect changes for baseball, basketball and the menus. Game code calls TriggerEvent with an
 * EVENT value, and a single switch picks the reaction. The reactions read and write state on
 * BaseballGame or BasketballGame and send sound requests to the global audio manager. Multi-clip
 * voice lines are built from clip keys, some joined with counts, team ids or player ids, and run
 * as coroutines started on this component. Two flags on BaseballGame, AllowBattingCountAudio and
 * DidStrikeVO, carry state from one event to the next and decide which voice line plays.
 */
using UnityEngine;

/// <summary>
/// Stitched voice lines are started with this component's StartCoroutine, so they run only while
/// this object is active. Deactivating or destroying it stops any stitched line that is still
/// playing.
/// </summary>
public class Events : Singleton<Events>
{

    /// <summary>
    /// Set to true by the matching initialisation-complete cases in TriggerEvent and set back to
    /// false in Start.
    /// </summary>
    private bool  gameInitialised;
    private bool hudInitialised;

    /// <summary>
    /// Unity calls Start once, before this component's first Update. An initialisation event
    /// triggered before that, for example from another object's Awake, would have its flag cleared
    /// again here.
    /// </summary>
    private void Start ()
    {
        gameInitialised = false;
        hudInitialised = false;
    }   
	

    /// <summary>
    /// Handles one event per call. Everything runs synchronously except the stitched voice lines,
    /// which only start here and keep playing over later frames. Values with no case, and cases
    /// with empty bodies, do nothing. The chance branches use Random.Range(0f, 1f), which can
    /// return both 0 and 1, so a test such as rnd &gt; 0.8f passes on roughly one event in five.
    /// </summary>
    public void TriggerEvent(EVENT ev)
    {
        switch (ev)
        {
            case EVENT.GAME_INITIALISATION_COMPLETE:
                gameInitialised = true;
                break;
			
			case EVENT.HUD_INITIALISATION_COMPLETE:
				hudInitialised = true;
                break;
			
			// The pitch-selection events are accepted but take no action in this method.
			case EVENT.CURVEBALL_SELECTED:
			
                break;
			
			case EVENT.SLIDER_SELECTED:
			{
			
				break;
			}
			
			case EVENT.FASTBALL_SELECTED:
			{
			

				break;
			}
			
			case EVENT.PITCHED:
			{
				
				// About one pitch in five gets the pitch voice line; the rest are silent.
				float rnd = Random.Range(0f, 1f);
				if(rnd < 0.2f){GlobalSingleton<Quadarel.AudioManager>.Instance.VOPitched();}
				
				break;
			}
			
			// The throw calls play one fixed line per base and ignore arcade mode.
			case EVENT.THROW_FIRST:
			{
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.VOThrowFirst();
				
				break;
			}
			
			case EVENT.THROW_SECOND:
			{
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.VOThrowSecond();
				
				break;
			}

			case EVENT.THROW_THIRD:
			{
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.VOThrowThird();
				
				break;
			}	
			
			case EVENT.THROW_HOME:
			{

				GlobalSingleton<Quadarel.AudioManager>.Instance.VOThrowHome();
				
				break;
				
			}
			
			case EVENT.STRIKE_ONE:
			{

				// In arcade mode this whole block, banners included, is skipped.
				if(!Global.arcade)
				{
					
					// The count calls share one pattern. About 20% of the time, and only when
					// AllowBattingCountAudio is true, the call is followed by a full count readout
					// and the flag is cleared. Otherwise a short call plays and the flag is set
					// again. In this class a readout clears the flag, and only a short call or a
					// batter intro sets it again, so the event right after a readout gets the
					// short call unless other code resets the flag.
					float rnd = Random.Range(0f, 1f);
					float rnd2 = Random.Range(0f, 1f);
			   	 	if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
						// The count keys use the live count at the moment of the event. With 1
						// ball, 1 strike and 0 outs, the last three keys are VO_Counts_Balls_1,
						// VO_Counts_Strikes_1 and VO_Counts_Outs_0, so a clip must exist for every
						// count value the game can report.
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_One", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			        }
			        else
					{
						// The second roll splits evenly: above 0.5 plays only the umpire call,
						// otherwise an extra commentary clip is appended.
						if(rnd2 > 0.5f){StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_One"));}
				    	else{StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_One", "VO_Base_Vinnie_Strike"));}	
						BaseballGame.Instance.AllowBattingCountAudio = true;
					
					}

					// A strike counts against the batting side. A human batter gets the STRIKE_BAD
					// banner and sound, and an AI batter gives the human the GOOD pair. The ball
					// cases reverse this.
					if(BaseballGame.Instance.IsHumanBatting())
					{
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.STRIKE_BAD);
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
					}
					else
					{
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.STRIKE_GOOD);
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
					}
				}
				
				break;
				
			}
			
			// Same flow as STRIKE_ONE with the "two" clip, so a change to one case usually needs
			// the same change here.
			case EVENT.STRIKE_TWO:
			{
				
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
					float rnd2 = Random.Range(0f, 1f);
			   	 	if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_Two", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			        }
			        else
					{
						if(rnd2 > 0.5f){StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_Two"));}
				    	else{StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_Two", "VO_Base_Vinnie_Strike"));}
						BaseballGame.Instance.AllowBattingCountAudio = true;
					}
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.STRIKE_BAD);
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
					}
					else
					{
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.STRIKE_GOOD);
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
					}
				}
				
				break;
				
			}

            case EVENT.STRIKE_THREE:
			{
				
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
			   	 	// The commentary clip is added only when the roll is above 0.75 and the out
			   	 	// count is not 2. For example, rnd 0.9 with 1 out plays four clips, while rnd
			   	 	// 0.9 with 2 outs plays three. A third strike shows no banner and leaves both
			   	 	// flags alone.
			   	 	if(rnd <= 0.75f || BaseballGame.Instance.GetOuts == 2)
			   	 	{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_Three", "VO_Umpire_Out"));
			        }
			        else
					{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Strike", "VO_Umpire_Three", "VO_Umpire_Out", "VO_Base_Vinnie_BatterOutStrike"));
					}	
				}

				break;
				
			}
			
			// The arcade strike plays one voice call and changes no flags and no banners.
			case EVENT.STRIKE_ARCADE:
			{
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.VOStrike();
				
				break;
				
			}
			
			// Balls follow the strike pattern, but the short call without commentary plays through
			// PlayVO directly instead of a coroutine.
			case EVENT.BALL_ONE:
			{
				
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
					float rnd2 = Random.Range(0f, 1f);
			   	 	if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallOne", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			        }
			        else
					{
						if(rnd2 > 0.5f){GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Umpire_BallOne");}
				    	else{StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallOne", "VO_Base_Vinnie_Ball"));}
						
						BaseballGame.Instance.AllowBattingCountAudio = true;
					}
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_BAD);
					}
				}
				
				break;
				
			}
			
			// Same flow as BALL_ONE with the "two" clip.
			case EVENT.BALL_TWO:
			{
				
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
					float rnd2 = Random.Range(0f, 1f);
			   	 	if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallTwo", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			        }
			        else
					{
						if(rnd2 > 0.5f){GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Umpire_BallTwo");}
				    	else{StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallTwo", "VO_Base_Vinnie_Ball"));}
						
						BaseballGame.Instance.AllowBattingCountAudio = true;
					}
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_BAD);
					}
				}
				
				break;
				
			}
			
			// Same flow as BALL_ONE with the "three" clip.
			case EVENT.BALL_THREE:
			{
				
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
					float rnd2 = Random.Range(0f, 1f);
			   	 	if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallThree", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			        }
			        else
					{
						if(rnd2 > 0.5f){GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Umpire_BallThree");}
				    	else{StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallThree", "VO_Base_Vinnie_Ball"));}
						
						BaseballGame.Instance.AllowBattingCountAudio = true;
					}
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_BAD);
					}
				}
				
				break;
				
			}
			
			// Ball four has no random branch and leaves AllowBattingCountAudio untouched; the walk
			// line plays every time outside arcade mode.
			case EVENT.BALL_FOUR:
			{
				
				if(!Global.arcade)
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallFour", "VO_Call_WalkBatter"));
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_BAD);
					}
				}
				
				break;
				
			}
			
			// The walk with loaded bases differs from BALL_FOUR only in its second clip.
			case EVENT.BALL_FOUR_LOADED:
			{
				
				if(!Global.arcade)
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_BallFour", "VO_Call_WalkPlayersOnBase"));
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.BALL_BAD);
					}
				}
				
				break;
				
			}

			
			// This case shows the ground-rule-double banners and may read the count, about 20% of
			// the time when the flag allows. Unlike the ball and strike cases, skipping the
			// readout leaves the flag as it was instead of setting it to true.
			case EVENT.OUT_OF_PLAY:
			{
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
			   	 	if(rnd < 0.2f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
							StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
							BaseballGame.Instance.AllowBattingCountAudio = false;
			        }

					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.GROUND_RULE_DOUBLE_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.GROUND_RULE_DOUBLE_BAD);
					}
				}
				break;
			}
			
			// After the readout check, a second roll above 0.2 (about 80%) plays VOFoul, and the
			// rest add a commentary clip. A foul counts against a human batter, so the banners are
			// the reverse of the ball cases.
			case EVENT.FOUL:
			{
				
				if(!Global.arcade)
				{
					float rnd = Random.Range(0f, 1f);
					float rnd2 = Random.Range(0f, 1f);
			   	 	if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 	{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Foul", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			        }
			        else
					{
						if(rnd2 > 0.2f){GlobalSingleton<Quadarel.AudioManager>.Instance.VOFoul();}
				    	else{StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Foul", "VO_Base_Vinnie_Foul"));}
						BaseballGame.Instance.AllowBattingCountAudio = true;
					}
					
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.FOUL_BAD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.FOUL_GOOD);
					}
				}
				
				break;
				
			}
			
			// The home-run cases run in both modes. Particles play only for a human batter, and
			// homeRunParticles must carry a ParticleSystem, because GetComponent returns null
			// without one and the Play call would then throw.
			case EVENT.HOMERUN_SINGLE:
			{

				if(BaseballGame.Instance.IsHumanBatting())
				{
					BaseballGame.Instance.homeRunParticles.GetComponent<ParticleSystem>().Play();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
				
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.HOMERUN_GOOD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.HOMERUN_BAD);
				}
				
				// The batter cheer plays whichever side is batting. Arcade mode adds a flat 200
				// points here, and only in this case; the multi-run cases add no arcade score in
				// this method.
				BaseballGame.Instance.audioSupport.BatterCheer();
				if (Global.arcade)
				{
					BaseballGame.Instance.AddScore(200);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.HitHomeRun();
				}
				
				break;
			}
			
			// Same as HOMERUN_SINGLE, but with the two-run banners and sting and no arcade score.
			case EVENT.HOMERUN_TWOSHOT:
			{

				if(BaseballGame.Instance.IsHumanBatting())
				{
					BaseballGame.Instance.homeRunParticles.GetComponent<ParticleSystem>().Play();
					
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.TWOSHOT_GOOD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.TWOSHOT_BAD);
				}
				
				BaseballGame.Instance.audioSupport.BatterCheer();
				if(!Global.arcade) {
					GlobalSingleton<Quadarel.AudioManager> . Instance . Hit2RunHomeRun ();
				}
				break;
				
			}
			
			// Same as HOMERUN_TWOSHOT with the three-run banners and sting.
			case EVENT.HOMERUN_THREESHOT:
			{

				if(BaseballGame.Instance.IsHumanBatting())
				{
					BaseballGame.Instance.homeRunParticles.GetComponent<ParticleSystem>().Play();
					
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.THREERUN_GOOD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.THREERUN_BAD);
				}
				
				BaseballGame.Instance.audioSupport.BatterCheer();
				
				if(!Global.arcade) {
					GlobalSingleton<Quadarel.AudioManager> . Instance . Hit3RunHomeRun ();
				}
				break;
				
			}
			
			// Same as HOMERUN_TWOSHOT with the grand-slam banners and sting.
			case EVENT.HOMERUN_GRANDSLAM:
			{

				if(BaseballGame.Instance.IsHumanBatting())
				{
					BaseballGame.Instance.homeRunParticles.GetComponent<ParticleSystem>().Play();
					
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.GRANDSLAM_GOOD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.GRANDSLAM_BAD);
				}
				
				BaseballGame.Instance.audioSupport.BatterCheer();
				
				if(!Global.arcade) {
					GlobalSingleton<Quadarel.AudioManager> . Instance . Hit4RunHomeRun ();
				}
				break;
				
			}
			
			// A ground-rule double gets a banner and sound outside arcade mode, with no voice
			// call.
			case EVENT.GROUNDRULE_DOUBLE:
			{
				
				if(!Global.arcade)
				{
					if(BaseballGame.Instance.IsHumanBatting())
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementGood();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.GROUND_RULE_DOUBLE_GOOD);
					}
					else
					{
						GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementBad();
						BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.GROUND_RULE_DOUBLE_BAD);
					}
				}
				
				break;
				
			}
			
			case EVENT.OUT:
			{
				
			   	 	// When DidStrikeVO is set, the generic out call is skipped once. The flag is
			   	 	// cleared right after the check, so the suppression covers one out event at
			   	 	// most. Outs react in both modes.
			   	 	if(!BaseballGame.Instance.DidStrikeVO)
			   	 	{
						GlobalSingleton<Quadarel.AudioManager>.Instance.VOOut();
			        }
					BaseballGame.Instance.DidStrikeVO = false;
				BaseballGame.Instance.audioSupport.DefensiveCheer(3, 0.5f);
				
				// An out counts against the batting side. A human batter hears jeers and sees
				// OUT_BAD; otherwise a short cheer plays with OUT_GOOD.
				if(BaseballGame.Instance.IsHumanBatting())
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.Jeer();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.OUT_BAD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.CheerShort();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.OUT_GOOD);
				}
				
				break;
				
			}
			
			case EVENT.DOUBLEPLAY:
			{
				
					// Double and triple plays add the roughly 20% count readout, when the flag
					// allows, in place of the out call. The out count read is whatever
					// BaseballGame reports when the event fires.
					if(!BaseballGame.Instance.DidStrikeVO)
		   	 		{
						float rnd = Random.Range(0f, 1f);
			   	 		if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 		{
							StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Out", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
							BaseballGame.Instance.AllowBattingCountAudio = false;
			       		}
			        	else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.VOOut();
							BaseballGame.Instance.AllowBattingCountAudio = true;
						}
					}
					BaseballGame.Instance.DidStrikeVO = false;
				BaseballGame.Instance.audioSupport.DefensiveCheer(3, 0.5f);
				
				if(BaseballGame.Instance.IsHumanBatting())
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.Jeer();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.DOUBLE_PLAY_BAD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.CheerShort();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.DOUBLE_PLAY_GOOD);
				}
				
				break;
				
			}
			
			// Same flow as DOUBLEPLAY with the triple-play banners.
			case EVENT.TRIPLEPLAY:
			{
			   	 	if(!BaseballGame.Instance.DidStrikeVO)
					{
						float rnd = Random.Range(0f, 1f);
			   	 		if(rnd > 0.8f && BaseballGame.Instance.AllowBattingCountAudio)
			   	 		{
							StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Umpire_Out", "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
							BaseballGame.Instance.AllowBattingCountAudio = false;
					       }
					    else
						{
							GlobalSingleton<Quadarel.AudioManager>.Instance.VOOut();
							BaseballGame.Instance.AllowBattingCountAudio = true;
						}
					}
					BaseballGame.Instance.DidStrikeVO = false;
				BaseballGame.Instance.audioSupport.DefensiveCheer(3, 0.5f);
				
				if(BaseballGame.Instance.IsHumanBatting())
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.Jeer();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyBad();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.TRIPLE_PLAY_BAD);
				}
				else
				{
					GlobalSingleton<Quadarel.AudioManager>.Instance.CheerShort();
					GlobalSingleton<Quadarel.AudioManager>.Instance.AnnouncementReallyGood();
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.TRIPLE_PLAY_GOOD);
				}
				
				break;
				
			}
			
			case EVENT.SAFE:
			{
				// VOSafe plays about half the time whichever side is batting; only the banner
				// depends on the side.
				float rnd = Random.Range(0f, 1f);
				if(BaseballGame.Instance.IsHumanBatting())
				{
					if(rnd < 0.5f){GlobalSingleton<Quadarel.AudioManager>.Instance.VOSafe();}
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.SAFE_GOOD);
				}
				else
				{
					if(rnd < 0.5f){GlobalSingleton<Quadarel.AudioManager>.Instance.VOSafe();}
					BaseballGame.Instance.announcements.ShowAnnouncement(Baseball.ANNOUNCEMENT.SAFE_BAD);
				}
				break;
				
			}

			
			case EVENT.NEXT_BATTER:
			{
				
				// The batter and its kid are read before any branch, so OffensiveTeam must return
				// a batter with a kid even when no line ends up playing.
				BaseballPlayer batter = BaseballGame.Instance.OffensiveTeam.GetBatter();

				string playerID = batter.kid.ID;

				float rnd = Random.Range(0f, 1f);
				float rnd2 = Random.Range(0f, 1f);
				// A readout needs a roll under 0.2, 1 or 2 outs, and the flag. For example, rnd
				// 0.1 with 1 out and the flag set gives the readout. Rnd 0.1 with 0 outs falls
				// through to the intro. Rnd 0.1 with 1 out and the flag cleared, or with 3 outs,
				// plays nothing and leaves the flag unchanged.
				if(rnd < 0.2f && BaseballGame.Instance.GetOuts > 0 && BaseballGame.Instance.GetOuts < 3 && BaseballGame.Instance.AllowBattingCountAudio)
				{
						StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO( "VO_Counts_CountIs", "VO_Counts_Balls_" + BaseballGame.Instance.GetBalls, "VO_Counts_Strikes_" + BaseballGame.Instance.GetStrikes, "VO_Counts_Outs_" + BaseballGame.Instance.GetOuts));
						BaseballGame.Instance.AllowBattingCountAudio = false;
			    }

				else if (BaseballGame.Instance.GetOuts == 0 || rnd >= 0.2f)
				{
				// About 40% of intros name the team and then the player. Otherwise a non-pro kid
				// gets their name followed by their taunt clip, and a pro gets the name only.
				if(rnd2 < 0.4f)
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_UpToBat_Intro", "VO_Team_Intro", "VO_Team_" + BaseballGame.Instance.OffensiveTeam.id + "_down", "Silence_QuarterSec", "VO_Player_" + playerID));
				}
				else if(batter.kid.IsPro == false)
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_UpToBat_Intro", "VO_Player_" + playerID, "Silence_HalfSec", "VO_BatterTaunt_" + playerID));
				}
				else
				{
					StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_UpToBat_Intro", "VO_Player_" + playerID));
				}

				// Any batter intro enables the count readout again for the next event.
				BaseballGame.Instance.AllowBattingCountAudio = true;
				}
				
				break;
				
			}
			
			case EVENT.START_GAME:
			{
				
				// Ambient and voice keys use Global.selectedField, so each selectable field needs
				// its own Ambient_ and VO_Stadium_ clips. The intro names the human team first and
				// the AI team second.
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlaySound2D("Ambient_" + Global.selectedField, 0);
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlayMusic("baseball_gameplay");

				StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Play_Intro01", "VO_Play_SunnyDay", "VO_Play_HereWith", "VO_Play_VinnieGooch", "VO_Play_Intro02", "VO_Stadium_Welcome_alt", "VO_Stadium_" + Global.selectedField, "VO_Matchup_Intro", "VO_Team_" + BaseballGame.Instance.HumanTeam.id, "VO_Matchup_Versus", "VO_Team_" + BaseballGame.Instance.AITeam.id + "_down"));					
				break;
				
			}
			
			case EVENT.START_ARCADE:
			{
				
				// The arcade intro ends with the current batter's name, so it has the same batter
				// precondition as NEXT_BATTER.
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlaySound2D("Ambient_" + Global.selectedField, 0);
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlayMusic("baseball_arcade");
				
				BaseballPlayer batter = BaseballGame.Instance.OffensiveTeam.GetBatter();
				
				string playerID = batter.kid.ID;
				
				StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO( "VO_Base_ArcadeIntro01", "VO_Base_ArcadeIntro02", "VO_Base_ArcadeIntro03", "VO_Player_" + playerID));
				
				
				break;
				
			}
			
			case EVENT.START_MENU:
			{

				// Only the three listed game types start menu music; any other Global.GameType
				// value starts none here.
				switch (Global.GameType)
				{
					case GameType.Baseball:
						GlobalSingleton<Quadarel.AudioManager>.Instance.PlayMusic("baseball_menu");
						break;

					case GameType.Basketball:
						GlobalSingleton<Quadarel.AudioManager>.Instance.PlayMusic("basketball_menu");
						break;

					case GameType.Football:
						GlobalSingleton<Quadarel.AudioManager>.Instance.PlayMusic("football_menu");
						break;
				}
				break;
				
			}

			case EVENT.BASKET_START_GAME:
			{			
				// The basketball intro has the same shape as the baseball one with fewer opening
				// clips, and it reads its teams from BasketballGame instead of BaseballGame.
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlaySound2D("Ambient_" + Global.selectedField, 0);
				GlobalSingleton<Quadarel.AudioManager>.Instance.PlayMusic("basketball_gameplay");
				
				StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Play_Intro01", "VO_Play_Intro02", "VO_Stadium_Welcome_alt", "VO_Stadium_" + Global.selectedField, "VO_Matchup_Intro", "VO_Team_" + BasketballGame.Instance.HumanTeam.id, "VO_Matchup_Versus", "VO_Team_" + BasketballGame.Instance.AITeam.id + "_Down"));

				break;
				
			}
			
			case EVENT.BASKET_RESTART_AMBIENT:
			{

				GlobalSingleton<Quadarel.AudioManager>.Instance.PlaySound2D("Ambient_" + Global.selectedField, 0);
				
				break;
				
			}
			
			
			// Slots 0 to 2 of each team are used without checks, so both teams need at least three
			// players with kids at this point. Human names are read first, then the versus clip,
			// then the AI names.
			case EVENT.BASKET_GAMEPLAY_START:
			{			
				//match up
				
				BasketballPlayer batter1 = BasketballGame.Instance.AITeam.GetPlayer(0);
				BasketballPlayer batter2 = BasketballGame.Instance.AITeam.GetPlayer(1);
				BasketballPlayer batter3 = BasketballGame.Instance.AITeam.GetPlayer(2);
				
				BasketballPlayer batter4 = BasketballGame.Instance.HumanTeam.GetPlayer(0);
				BasketballPlayer batter5 = BasketballGame.Instance.HumanTeam.GetPlayer(1);
				BasketballPlayer batter6 = BasketballGame.Instance.HumanTeam.GetPlayer(2);
				
				StartCoroutine(GlobalSingleton<Quadarel.AudioManager>.Instance.PlayStitchedVO("VO_Bask_MatchUpIntro", "VO_Player_" + batter4.kid.ID, "VO_Player_" + batter5.kid.ID, "VO_Player_" + batter6.kid.ID, "VO_Bask_Matchup_Versus", "VO_Player_" + batter1.kid.ID, "VO_Player_" + batter2.kid.ID, "VO_Player_" + batter3.kid.ID));
				
				
				break;
				
			}
			
			
			
			// The basketball shot and score events are accepted but take no action in this method.
			case EVENT.BASKET_3POINTSHOT:
			{
				
				break;
				
			}
			
			case EVENT.BASKET_2POINTSHOT:
			{
				
				break;
				
			}
			
			case EVENT.BASKET_3POINTSCORE:
			{
				
				break;
				
			}
			
			case EVENT.BASKET_2POINTSCORE:
			{
				
				break;
				
			}
			
			case EVENT.BASKET_720DUNKSCORE:
			{
				
				break;
				
			}

			case EVENT.KIDINFOPANEL_VO:
			{
				
				string PlayerID;
				
				// If no info panel is found, nothing happens. Otherwise the panel is activated and
				// its KidInfoPanel read, so it must carry that component with a Kid set. The pick
				// clip for that kid's ID then plays.
				GameObject infoPanel = gameObject.FindChild("Info Panel");
				
				if(infoPanel != null)
				{
					infoPanel.SetActive(true);
					
					KidInfoPanel kip = infoPanel.GetComponent<KidInfoPanel>();
					PlayerID = kip.Kid.ID;

					GlobalSingleton<Quadarel.AudioManager>.Instance.PlayVO("VO_Pick_" + PlayerID);
					
				}
				
				break;
				
			}

			// A scored run plays its sting and an offensive cheer in both modes.
			case EVENT.SCORE_RUN:
			{

				GlobalSingleton<Quadarel.AudioManager>.Instance.ScoreRun();
				
				BaseballGame.Instance.audioSupport.OffensiveCheer(3, 0.25f);
				
				break;
				
			}
			
			// Fouls and backcourt violations blow the whistle, while the shot-clock cases show
			// only a banner. Violations on the human side use the BAD banners, and those on the AI
			// side use the GOOD ones.
			case EVENT.BASKET_FOUL:
			{
				//baskethoops - foul on human
				BasketballGame.Instance.announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.FOUL_BAD);
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Whistle();
				
				break;
				
			}
			
			
			
			case EVENT.BASKET_FOUL_AI:
			{
				//baskethoops - foul on AI
				
				BasketballGame.Instance.announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.FOUL_GOOD);
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Whistle();
				
				break;
				
			}
			
			
			
			// No whistle plays for a shot-clock violation, only the banner.
			case EVENT.BASKET_SHOTCLOCK:
			{
				//baskethoops - shotclock on captain

				BasketballGame.Instance.announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.SHOTCLOCK_BAD);
				
				break;
				
			}
			
			
			case EVENT.BASKET_SHOTCLOCK_AI:
			{
				//baskethoops - shotclock on AI
				
				BasketballGame.Instance.announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.SHOTCLOCK_GOOD);
				
				break;
				
			}
			
			
			// The backcourt cases mirror the foul cases with their own banners.
			case EVENT.BASKET_BACKCOURT:
			{
				//baskethoops - backcourt on captain
				BasketballGame.Instance.announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.BACKCOURT_BAD);
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Whistle();
				
				break;
				
			}
			
			case EVENT.BASKET_BACKCOURT_AI:
			{
				//baskethoops - backcourt on AI
				BasketballGame.Instance.announcements.ShowAnnouncement_Basketball(Basketball.ANNOUNCEMENT.BACKCOURT_GOOD);
				
				GlobalSingleton<Quadarel.AudioManager>.Instance.BasketBall_Whistle();
				
				break;
				
			}
			
        }
		
    }
        

}
