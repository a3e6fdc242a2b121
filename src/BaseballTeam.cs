/*
 * Builds a roster of BaseballPlayer objects from a kid-to-position map and then runs the team as a
 * state machine whose Update is called repeatedly from outside. The game sets a DEFENSIVE or
 * OFFENSIVE strategy on the team, and the state moves from setup through waiting for start
 * positions, batter up, pitching and ball in play. On defense, Update picks a lead fielder and a
 * backup fielder from the players closest to the ball; on offense, ForceOutUpdate works out again
 * which base each runner is forced toward. Most runner queries scan the offensive team's roster,
 * taken from the BaseballGame singleton, so they give the same answer whichever team calls them.
 * SaveState and LoadState store and restore the batter, the state, the current inning's score and
 * the AI pitch timer, together with each player's own saved state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BaseballTeam : STeam
{
    /// <summary>
    /// Filled from the Team setter, which copies the team's display name and ID here.
    /// </summary>
    public string name;
    public string id;
    /// <summary>
    /// Runs per inning, indexed by BaseballGame's current inning; Score adds them up and
    /// SaveState/LoadState touch only the current inning's slot.
    /// </summary>
    public int[]  scores;
	
    enum CONTROL { AI, HUMAN, NETWORK };

    /// <summary>
    /// Written only through SetState, so the AI pitch-timer rearm in SetState applies to every
    /// state change.
    /// </summary>
    TEAM_STATE              state;
    /// <summary>
    /// Player order follows the enumeration order of the position dictionary's keys in Init;
    /// batter, closest and secondClosest are indexes into this list.
    /// </summary>
    List<BaseballPlayer>    roster;
    STRATEGY                strategy;
    /// <summary>
    /// Roster index of the current batter, or -1 before anyone has batted; NextBatterUp cycles it
    /// through 0 to 8.
    /// </summary>
    int                     batter;
    /// <summary>
    /// Roster indexes filled by Baseball.ball.GetClosestPlayer while the ball is in play, -1 when
    /// there is no candidate.
    /// </summary>
    int                     closest;
    int                     secondClosest;
    /// <summary>
    /// Armed by StartPickOff; when Update's countdown finishes it sends every runner back through
    /// RunBack.
    /// </summary>
    float                   runBackTimer;
    /// <summary>
    /// Delay before an AI pitch in STRIKEZONE_TAPPED; SetState resets it to Baseball.aiPitchDelay
    /// whenever the team leaves PITCHER_WIND_UP.
    /// </summary>
    float                   aiPitchTimer;
    float                   startRunDelay;   // tiny time to wait for animation cancel
    /// <summary>
    /// Snapshot fields written by SaveState and read back by LoadState.
    /// </summary>
    int                     savedBatter;
    TEAM_STATE              savedState;

    /// <summary>
    /// Set at the end of Init; until then Update stays in UNINITIALISED and touches no player.
    /// </summary>
    bool                    teamInitialised;

    int                     savedScore;
	float					savedAITimer;
    
    public int GetPlayerCount()
    {
        return roster.Count;
    }

    /// <summary>
    /// Sums every inning slot; for example, slots {1, 0, 2, 0, ...} give 3.
    /// </summary>
    public int Score
    {
        get
        {
            int Total = 0;
            for (int i = 0; i < scores.Length; i++)
            {
                Total += scores[i];
            }
            return Total;
        }
    }

    /// <summary>
    /// Bit flags OR-ed into a mask in ForceOutUpdate to record which bases have a runner headed to
    /// or standing on them; runners on first and third give 0x01 | 0x04 = 5.
    /// </summary>
    private enum ForceOutBits
    {
        FIRST = 0x01,
        SECOND = 0x02,
        THIRD = 0x04,
    }

    private Team team;
    /// <summary>
    /// Setting the team also copies its DisplayName and ID into the public name and id fields, so
    /// Team must be set before anything reads them, and before Init, which reads team.IsLicensed.
    /// </summary>
    public Team Team
    {
        get
        {
            return team;
        }

        set
        {
            team = value;
            name = team.DisplayName;
            id = team.ID;
        }
    }

    /// <summary>
    /// Resets the team to UNINITIALISED with no strategy, no batter and zeroed scores, then creates
    /// one player per entry in the position map. Update finishes setup later, once every player's
    /// animations report ready.
    /// </summary>
    public void Init()
    {
        SetState(TEAM_STATE.UNINITIALISED);
        strategy = STRATEGY.UNINITIALISED;
        roster = new List<BaseballPlayer>();
        batter = -1;
        // One slot per inning plus one, so Scored and SaveState can index directly by inning
        // number up to Baseball.MaxInnings.
        scores = new int[Baseball.MaxInnings + 1];
        Array.Clear(scores, 0, scores.Length);
        closest = secondClosest = -1;
        runBackTimer = 0;
		aiPitchTimer = Baseball.aiPitchDelay;

        // Human and AI teams read separate global maps of kid to position; a filled map is shared
        // by every later Init for that side.
        Dictionary<Kid, int> pos = (IsHuman) ? Global.playerPositions : Global.aiPositions;

        // When the map is empty, it is filled with the nine listed positions. Kids are drawn from
        // Global.kids in turn, and the results are stored in the global map, so they stay for
        // later inits.
        if (pos.Count == 0)
        {
            Global.POSITION[] AllPositions = {
              Global.POSITION.PITCHER,
              Global.POSITION.BASE_1,
              Global.POSITION.BASE_2,
              Global.POSITION.BASE_3,
              Global.POSITION.CATCHER,
              Global.POSITION.CENTER_FIELD,
              Global.POSITION.LEFT_FIELD,
              Global.POSITION.RIGHT_FIELD,
              Global.POSITION.SHORT_STOP,
            };
            for (int i = 0; i < AllPositions.Length; ++i)
            {
                // Kids cycle with a modulo: with four bundles, positions 0 to 8 take kids
                // 0,1,2,3,0,1,2,3,0. Each one is a new Kid object, so a repeated bundle still adds
                // a separate dictionary key.
                BundleItem b = Global.kids[i % Global.kids.Count];
                Kid k = new Kid();
                k.Deserialize(b.Pack, b.Name);
                pos[k] = (int)AllPositions[i];
            }
        }

        // Shirt and hat stay null unless the team is licensed; they are used only inside the
        // licensed branch below.
        Texture2D shirt = null;
        Texture2D hat = null;

        if (team.IsLicensed)
        {
            shirt = AssetLoader.Load<Texture2D>(team.Shirt);
            hat = AssetLoader.Load<Texture2D>(team.Hat);
        }
       
        // The roster has exactly one player per map key, in the order the dictionary enumerates
        // them.
        foreach (Kid k in pos.Keys)
        {
            GameObject src = AssetLoader.Load<GameObject>(k.Pack.Bundle, k.Pack.Path + "/" + k.Avatar.body);
            GameObject i = (GameObject) GameObject.Instantiate(src);
            BaseballPlayer player = i.AddComponent<BaseballPlayer>();
            player.kid = k;
            player.CreateAvatar(null);
            player.gameObject.layer = 9;
            // The player starts in the dugout; DefensiveID keeps its fielding position so
            // SetDefensiveStrategy can move it there later through SetToDefensiveID.
            player.SetTeam(this);
            player.SetPosition(Global.POSITION.DUGOUT);
            player.DefensiveID = (Global.POSITION) pos[k];
            // Add a glove, they're removed when selecting the batter
            GameObject g = (k.Throws == Handed.Left)
              ? GameObject.Find("Glove_Left_Low")
              : GameObject.Find("Glove_Right_Low")
              ;
            // The glove is created even in arcade mode but is attached only outside it. In arcade
            // mode the copy is destroyed.
            GameObject glove = (GameObject)GameObject.Instantiate(g, player.transform.position, player.transform.rotation);
            SkinnedMeshRenderer[] sms = glove.GetComponentsInChildren<SkinnedMeshRenderer>();
            foreach(SkinnedMeshRenderer s in sms)
            {
			    s.receiveShadows = false;
            }

            if (!Global.arcade)
            {
                player.AddAvatarItem(glove);
            }
            else
            {
                GameObject.Destroy(glove);
            }

            // Only pro kids whose own team differs from this licensed team are recoloured; the
            // other players keep the clothing their avatar was built with.
            if (k.IsPro && team.IsLicensed && k.Team != team.ID)
            {
                // Shirt
                GameObject shirtObject = i.FindChildContains("_TShirt");
                if (shirtObject != null)
                {
                    SkinnedMeshRenderer shirtRenderer = shirtObject.GetComponent<SkinnedMeshRenderer>();
                    shirtRenderer.material.SetTexture("_MainTex", shirt);
                    shirtRenderer.material.SetFloat("_ApplyFactor", 1.0f);
                    shirtRenderer.material.SetColor("_Color1", team.FillColor);
                    shirtRenderer.material.SetColor("_Color2", team.OutlineColor);
                    shirtRenderer.material.SetColor("_Color3", team.DropColor);
                }

                // Hat
                GameObject hatObject = i.FindChildContains("_Cap");
                if (hatObject != null)
                {
                    SkinnedMeshRenderer hatRenderer = hatObject.GetComponent<SkinnedMeshRenderer>();
                    hatRenderer.material.SetTexture("_MainTex", hat);
                }
            }

            // The player is initialised only after its avatar, glove and clothing are in place,
            // and then added to the roster.
            player.Init();
            roster.Add (player);
        }

        teamInitialised = true;
    }

    /// <summary>
    /// Adds one run to the current inning's slot and raises the score event; the inning must be
    /// within 0 to Baseball.MaxInnings, or the array index throws.
    /// </summary>
    public void Scored()
    {
        scores [Singleton<BaseballGame>.Instance.Inning]++;
        Singleton<Events>.Instance.TriggerEvent(EVENT.SCORE_RUN);
    }

    public void SetStrategy (STRATEGY s)
    {
        strategy = s;
    }
    
    public STRATEGY GetStrategy()
    {
        return strategy;
    }

	/// <summary>
	/// Runs the two timers first, then force-out tracking, then the state switch, and finally
	/// checks whether a home-run or automatic-double sequence has finished.
	/// </summary>
	public void Update()
	{
        // When Global.CountDown reports that the delay set by BatterStartRun has finished, the
        // batter starts running to first.
        if (Global.CountDown(ref startRunDelay))
        {
            StartRun();
        }

        // Pick-off reaction: when the timer armed in StartPickOff runs out, every runner is sent
        // back.
        if (Global.CountDown(ref runBackTimer))
        {
            RunBack();
        }

        // Runs every call, before the switch; it returns at once for the defensive team or during
        // a tag-up.
        ForceOutUpdate();

        switch (state)
        {
            case TEAM_STATE.UNINITIALISED:
                if (teamInitialised)
                {
                    // Clears any pending batter run that was left from before setup finished.
                    startRunDelay = 0;

                    bool ready = true;
                    for (int i = 0; i < roster.Count; ++i)
                    {
                        BaseballPlayer p = roster [i];
						// AnimationInitialize is called on every player each pass until all of
						// them report ready, then the team moves to READY_TO_GO.
						p.AnimationInitialize ();
						if (!p.IsAnimationReady ())
						{
							ready = false;
						}
                    }
					if (ready)
					{
						SetState (TEAM_STATE.READY_TO_GO);
					}
                }
                break;

            case TEAM_STATE.READY_TO_GO:
                // Waits here until the game sets a strategy, then places the roster for defense or
                // offense and waits for players to reach their start positions.
                if (strategy != STRATEGY.UNINITIALISED)
                {
                    switch (strategy)
                    {
                        case STRATEGY.DEFENSIVE:
                            SetDefensiveStrategy();
                            break;
                        case STRATEGY.OFFENSIVE:
                            SetOffensiveStrategy();
                            break;
                    }
                    SetState(TEAM_STATE.WAIT_START_POSITIONS);
                }
                break;


            case TEAM_STATE.WAIT_START_POSITIONS:
                bool done = true;
                foreach (BaseballPlayer p in roster)
                {
                    // Base and steal states count as settled, so runners already on base don't
                    // hold up the move to READY.
                    if (p.GetState() != PLAYER_STATE.READY 
                        && p.GetState() != PLAYER_STATE.AT_FIRST 
                        && p.GetState() != PLAYER_STATE.AT_SECOND 
                        && p.GetState() != PLAYER_STATE.AT_THIRD 
                        && p.GetState() != PLAYER_STATE.STEAL_SECOND
                        && p.GetState() != PLAYER_STATE.STEAL_THIRD 
                        && p.GetState() != PLAYER_STATE.STEAL_FOURTH)
                    {
                        done = false;
                    }
                }
                if (done)
                {
                    SetState(TEAM_STATE.READY);
                }
                break;

            case TEAM_STATE.WAIT_BATTER_UP:
                // Defense moves to PITCHER_WIND_UP once the pitcher is READY, and on each pass
                // sets the second baseman's spot from whether a runner is on second or stealing
                // third.
                if (strategy == STRATEGY.DEFENSIVE)
                {
                    // wait for pitcher and base 2 to be in the correct position
                    BaseballPlayer p = roster[GetID(Global.POSITION.PITCHER)];

                    if (p.GetState() == PLAYER_STATE.READY)
                    {
                        SetState(TEAM_STATE.PITCHER_WIND_UP);
                    }

                    if (Singleton<BaseballGame>.Instance.OffensiveTeam.IsRunnerAtSecond() != null
                        || Singleton<BaseballGame>.Instance.OffensiveTeam.IsRunnerStealingThird() != null)
                    {
                        roster[GetID(Global.POSITION.BASE_2)].MoveTo(Global.POSITION.BASE_2_PLATE, false);
                    }
                    else
                    {
                        roster[GetID(Global.POSITION.BASE_2)].MoveTo(Global.POSITION.BASE_2, false);
                    }
                }

                if (strategy == STRATEGY.OFFENSIVE)
                {
                    // Offense moves to BATTER_READY once the batter reaches BATTER_IDLE_READY;
                    // this covers the case where BatterToPlate's MoveTo returned false.
                    if (batter != -1 && roster[batter].GetState() == PLAYER_STATE.BATTER_IDLE_READY)
                    {
                        SetState(TEAM_STATE.BATTER_READY);
                    }
                }
                break;
            
            case TEAM_STATE.BALL_IN_PLAY:

                BaseballGame baseballGame = Singleton<BaseballGame>.Instance;
                // During home-run and automatic-double sequences, fielder selection is skipped;
                // the checks after the switch end those modes.
                if (baseballGame.HomeRunMode || baseballGame.AutomaticDoubleMode)
                {
                    break;
                }

                // A sonic-boom ball still moving faster than Baseball.smallVelocity only switches
                // the camera; no fielder is assigned that pass.
                if (Baseball.ball.GetPowerUp() == POWERUPS.SONICBOOM && Baseball.ball.xzVelocity > Baseball.smallVelocity)
                {
                    Singleton<BaseballGame>.Instance.SwitchToPlayCamera();
                }
                else
                {
                    // An unlocked ball means no fielder holds it, so lead and backup fielders are
                    // chosen again on every pass from the closest players.
                    if (strategy == STRATEGY.DEFENSIVE && Baseball.ball.IsLocked() == null)
                    // ball isn't locked, and therefore wasn't fielded
                    {
                        Singleton<BaseballGame>.Instance.SwitchToPlayCamera();

                        float minDistance = 0f;
                        float secondDistance = 0f;
                        Baseball.ball.GetClosestPlayer(this, ref closest, ref secondClosest, ref minDistance, ref secondDistance);
                        // A new lead fielder is chosen only when the closest player is READY. Any
                        // current LEAD_FIELDER is sent back to default first, so at most one
                        // player chases as lead.
                        if (closest != -1 && roster[closest].GetState() == PLAYER_STATE.READY)
                        {
                            // tell all players playing pursuit to go back to default
                            foreach (BaseballPlayer p in roster)
                            {
                                if (p.GetState() == PLAYER_STATE.LEAD_FIELDER)
                                {
                                    p.SetState(PLAYER_STATE.RETURN_DEFAULT);
                                }
                            }

                            // SetState reports whether the change happened; only then is the
                            // fielding delay set. With a base delay of 0.5 and Fielding 0.8, the
                            // delay is 0.5 × 0.2 = 0.1.
                            if (roster[closest].SetState(PLAYER_STATE.LEAD_FIELDER))
                            {
                                float fielding = roster[closest].kid.Fielding;
                                roster[closest].SetStartFieldingDelay(Baseball.startFieldingDelay * (1f - fielding));
                            }
                        }

                        if (secondClosest != -1)
                        {
                            // The second player is sent back when the leader is much nearer the
                            // landing spot. With squared distances 4 and 16, 4 × 3 = 12 < 16, so
                            // the second player returns; with 6 and 16, 18 ≥ 16, so they stay.
                            if (closest != -1 && roster[closest].SqrDistanceToLandingPosition() * 3f < roster[secondClosest].SqrDistanceToLandingPosition())
                            {
                                roster[secondClosest].SetState(PLAYER_STATE.RETURN_DEFAULT);
                            }
                            else if (closest != -1 && (roster[closest].transform.position - roster[secondClosest].transform.position).sqrMagnitude < 2.25f)
                            {
                                roster[secondClosest].SetState(PLAYER_STATE.RETURN_DEFAULT);
                            }
                            else if (roster[secondClosest].GetState() == PLAYER_STATE.READY)
                            {
                                foreach (BaseballPlayer p in roster)
                                {
                                    if (p.GetState() == PLAYER_STATE.BACKUP_FIELDER)
                                    {
                                        p.SetState(PLAYER_STATE.RETURN_DEFAULT);
                                    }
                                }

                                if (roster[secondClosest].SetState(PLAYER_STATE.BACKUP_FIELDER))
                                {
                                    float fielding = roster[secondClosest].kid.Fielding;
                                    roster[secondClosest].SetStartFieldingDelay(Baseball.startFieldingDelay * (1f - fielding));
                                }
                            }
                        }

                        // cancel the batter running towards second
                        if (closest != GetID(Global.POSITION.BASE_2) && secondClosest != GetID(Global.POSITION.BASE_2)
                            && (this.IsRunnerSecond() != null || this.IsRunnerAtSecond() != null))
                        {
                            if (GetState() == TEAM_STATE.BALL_IN_PLAY)
                            {
                                roster[GetID(Global.POSITION.BASE_2)].MoveTo(Global.POSITION.BASE_2_PLATE, false);
                            }
                        }
                    }
                    else if (strategy == STRATEGY.DEFENSIVE && Baseball.ball.IsLocked() != null)
                    {
                        Singleton<BaseballGame>.Instance.SwitchToPlayCamera();
                    }
                }

                break;
            
            case TEAM_STATE.BALL_PITCHED:
                break;
            
            case TEAM_STATE.WAIT_STRIKEZONE_TAP:                   
                break;

            // Human teams, and any team when the profile has no batting power-ups, pitch at once.
            // Otherwise the pitch waits for aiPitchTimer, and display options are switched off
            // when it fires.
            case TEAM_STATE.STRIKEZONE_TAPPED:
                if (IsHuman || Profile.instance.BattingPowerUpCount == 0)
                {
                    SelectAIPowerUp();
                    SetState(TEAM_STATE.BALL_PITCHED);
                    Singleton<Events>.Instance.TriggerEvent(EVENT.PITCHED);
                    roster[GetID(Global.POSITION.PITCHER)].TriggerAnim(ANIM.PITCHER_THROW);
                }
                else if (Global.CountDown(ref aiPitchTimer))
                {
                    SelectAIPowerUp();
					Singleton<BaseballGame>.Instance.SetDisplayOptions (false);
                    SetState(TEAM_STATE.BALL_PITCHED);
                    Singleton<Events>.Instance.TriggerEvent(EVENT.PITCHED);
                    roster[GetID(Global.POSITION.PITCHER)].TriggerAnim(ANIM.PITCHER_THROW);
                }
                break;
		}
	
        // A home run or automatic double ends when no offensive player is still running or on
        // base; the ball then goes back to the pitcher's position.
        if (Singleton<BaseballGame>.Instance.HomeRunMode)
        {
            if (AreAnyRunners() == null)
            {
                Singleton<BaseballGame>.Instance.HomeRunMode = false;
                Baseball.ball.Reset();
                Baseball.ball.SetPosition(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER));
            }
        }
        if (Singleton<BaseballGame>.Instance.AutomaticDoubleMode)
        {
            if (AutomaticRunners() == null)
            {
                Singleton<BaseballGame>.Instance.AutomaticDoubleMode = false;
                Baseball.ball.Reset();
                Baseball.ball.SetPosition(Singleton<BaseballGame>.Instance.GetPosition(Global.POSITION.PITCHER));
            }
        }
	}

    /// <summary>
    /// Power-ups the AI may give the ball when a human is batting; battingPowerUps below is used
    /// when a human is pitching.
    /// </summary>
    private POWERUPS[] pitchingPowerUps = {
                                    POWERUPS.ZINGER,
                                    POWERUPS.FLAME,
                                    POWERUPS.WRECKING,
                                    POWERUPS.ELEVATOR,
                                    POWERUPS.SPLIT,
                                    POWERUPS.TRICK,
                                    POWERUPS.SLOWMO,
                                    POWERUPS.FREEZE,
                                    POWERUPS.GLUE,
    };

    private POWERUPS[] battingPowerUps = {
                                    POWERUPS.BUTTER,
                                    POWERUPS.ALUMINIUM,
                                    POWERUPS.SONICBOOM,
                                    POWERUPS.SCREAMING,
                                    POWERUPS.VORTEX,
                                    POWERUPS.ORANGECRUSH,
                                    POWERUPS.GUMDROP,
                                    POWERUPS.GOPHER,
                                    POWERUPS.LOCO,
    };


    /// <summary>
    /// Does nothing in debug mode or when the ball already carries a power-up. Otherwise each
    /// human-controlled side faces a chance of Baseball.AIPowerupChance that the AI adds a random
    /// power-up of the matching kind.
    /// </summary>
    private void SelectAIPowerUp()
    {
        if (Global.debug)
        {
            return;
        }

        if (Baseball.ball.GetPowerUp() == POWERUPS.NONE)
        {
            if (Singleton<BaseballGame>.Instance.IsHumanBatting())
            {
                if (UnityEngine.Random.Range(0.0f, 1.0f) < Baseball.AIPowerupChance)
                {
                    Baseball.ball.SelectPowerUp(pitchingPowerUps[UnityEngine.Random.Range(0, pitchingPowerUps.Length)]);
                }
            }
            if (Singleton<BaseballGame>.Instance.IsHumanPitching())
            {
                if (UnityEngine.Random.Range(0.0f, 1.0f) < Baseball.AIPowerupChance)
                {
                    Baseball.ball.SelectPowerUp(battingPowerUps[UnityEngine.Random.Range(0, battingPowerUps.Length)]);
                }
            }
        }
    }

    /// <summary>
    /// Sends each player to its defensive ID and waiting-to-move state and makes it visible;
    /// outside arcade mode it also shows the glove items again after SetOffensiveStrategy hid them.
    /// </summary>
    private void SetDefensiveStrategy()
    {
        for (int i = 0; i < roster.Count; i++)
        {
            BaseballPlayer p = roster[i];
            p.SetToDefensiveID();
            p.ClearAnimFlags();
            switch (p.GetID())
            {
                case Global.POSITION.PITCHER:
                    // Only the pitcher gets its own minimum safe distance.
                    p.MinimumSafeDistance = Baseball.minSafeDistancePitcher;
                    break;
                case Global.POSITION.BASE_1:
                    break;
            }
            p.SetState(PLAYER_STATE.WAIT_MOVE);
            p.Visible(true);
            if (!Global.arcade)
            {
                GameObject[] objs = p.GetAvatarItems();
                foreach (GameObject obj in objs)
                {
                    // Gloves are found by the name Unity gives instantiated copies, the source
                    // object's name plus "(Clone)", as created in Init.
                    if (obj.name == "Glove_Left_Low(Clone)" || obj.name == "Glove_Right_Low(Clone)")
                    {
                        obj.SetActive(true);
                        SkinnedMeshRenderer[] sms = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
                        foreach (SkinnedMeshRenderer s in sms)
                        {
                            s.enabled = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends every player to the dugout as waiting to move, and hides and disables the gloves so
    /// batters and runners appear without them.
    /// </summary>
    private void SetOffensiveStrategy()
    {
        for (int i = 0; i < roster.Count; i++)
        {
            BaseballPlayer p = roster[i];
            p.ClearAnimFlags();
            p.SetID(Global.POSITION.DUGOUT);
            p.MoveTo(Global.POSITION.DUGOUT);
            p.SetState(PLAYER_STATE.WAIT_MOVE);
            GameObject[] objs = p.GetAvatarItems();
            foreach (GameObject obj in objs)
            {
                if (obj.name == "Glove_Left_Low(Clone)" || obj.name == "Glove_Right_Low(Clone)")
                {
                    obj.SetActive(false);
                    SkinnedMeshRenderer[] sms = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
                    foreach (SkinnedMeshRenderer s in sms)
                    {
                        s.enabled = false;
                    }
                }
            }
        }
    }

    public void ClearAnimFlags()
    {
        for (int i = 0; i < roster.Count; i++)
        {
            BaseballPlayer p = roster[i];
            p.ClearAnimFlags();
        }
    }

    public TEAM_STATE GetState()
    {
        return state;
    }

    /// <summary>
    /// Any change away from PITCHER_WIND_UP, including setting the same state again, rearms the AI
    /// pitch timer before the new state is stored.
    /// </summary>
    public void SetState(TEAM_STATE s)
    {
        if (state == TEAM_STATE.PITCHER_WIND_UP)
        {
			aiPitchTimer = Baseball.aiPitchDelay;
        }
        state = s;
    }

    /// <summary>
    /// Returns the first player in roster order with the given state, or null;
    /// GetPlayer(PLAYER_STATE) below gives the same result.
    /// </summary>
    public BaseballPlayer GetPlayerWithState(PLAYER_STATE ps)
    {
        for (int i = 0; i < roster.Count; ++i)
        {
            if (roster[i].GetState() == ps)
            {
                return roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Goes through GetID, so a position that no player holds returns roster[0] rather than null.
    /// </summary>
    public BaseballPlayer GetPlayer(Global.POSITION i)
    {
        return roster[GetID(i)];
    }

    public BaseballPlayer GetPlayer(int i)
    {
        return roster[i];
    }

    public BaseballPlayer GetBatter()
    {
        return (batter > -1) ? roster [batter] : null;
    }
    public int GetBatterIndex()
    {
        return batter;
    }

    /// <summary>
    /// One line per player, prefixed "B-" when that player holds the ball and "M-" when GetMotion
    /// is true.
    /// </summary>
    public string GetDebug()
    {
        string s = "  TEAM: " + state.ToString() + "\n";
        for (int i = 0; i < roster.Count; i++)
        {
            if (Baseball.ball.IsLocked() == roster[i])
            {
                s += "  B-";
            }
            if (roster[i].GetMotion())
            {
                s += " M-";
            }
            s += "  " + i + " " + roster[i].kid.ID + ": " + roster[i].GetStateString() + "(" + roster[i].GetSubStateString() + ")\n";
        }
        return s;
    }
    
    /// <summary>
    /// Put next batter up to bat
    /// </summary>
    public bool NextBatterUp()
    {
        // The state is set to WAIT_BATTER_UP first, so if BatterToPlate can't place the batter,
        // Update later promotes it to BATTER_READY.
        SetState(TEAM_STATE.WAIT_BATTER_UP);
        // A previous batter who has left the dugout becomes a runner and is shown by the game.
        if (batter != -1 && roster [batter].GetID() != Global.POSITION.DUGOUT)
        {
            roster [batter].SetID(Global.POSITION.RUNNER);
            Singleton<BaseballGame>.Instance.ShowRunner(roster [batter]);
        }

        // Batting order wraps after nine: batter 8 becomes 9, which resets to 0. With batter -1,
        // the first call gives 0.
        batter++;
        if (batter >= 9)
        {
            batter = 0;
        }

        Singleton<BaseballGame>.Instance.NewBatterToPlate = true;

        BatterToPlate();
        return true;
    }

    /// <summary>
    /// Places the current batter in the box on the side that matches their batting hand. It returns
    /// true and sets BATTER_READY only when MoveTo reports immediate success; arcade mode always
    /// hands off to ArcadeSetupBatter and returns false.
    /// </summary>
    public bool BatterToPlate()
    {
        if (Global.arcade)
        {
            ArcadeSetupBatter();
            return false;
        }

        // No batter yet means the first roster player bats.
        if (batter == -1)
        {
            batter = 0;
        }
        roster [batter].SetID(Global.POSITION.BATTER);
        roster [batter].Visible(true);
        roster [batter].SetState(PLAYER_STATE.READY);
        if (roster [batter].IsLeftHandedBat())
        {
            if (roster[batter].MoveTo(Global.POSITION.BATTER_LH, false))
            {
                SetState(TEAM_STATE.BATTER_READY);
                return true;
            }
        }
        else if (roster [batter].MoveTo(Global.POSITION.BATTER_RH, false))
        {
            SetState(TEAM_STATE.BATTER_READY);
            return true;
        }
        return false;
    }

    public void BatterStrike (bool enable)
    {
        if (batter != -1)
        {
            roster [batter].SetStrike(enable);
        }
    }

    /// <summary>
    /// Arcade mode always bats roster index 0, in the ARCADE_BATTER state, and leaves the team
    /// state unchanged.
    /// </summary>
    public void ArcadeSetupBatter()
    {
        batter = 0;
        roster[batter].SetID (Global.POSITION.BATTER);
        roster[batter].Visible(true);
        roster[batter].SetState (PLAYER_STATE.ARCADE_BATTER);
        if (roster[batter].IsLeftHandedBat())
        {
            roster[batter].MoveTo(Global.POSITION.BATTER_LH, false);
        }
        else
        {
            roster[batter].MoveTo(Global.POSITION.BATTER_RH, false);
        }
    }

    /// <summary>
    /// Returns the team to WAIT_BATTER_UP, puts the ball at the pitcher's position and starts the
    /// prep animations, so Update moves to PITCHER_WIND_UP when the pitcher is READY.
    /// </summary>
    public void PitcherPrepToThrow()
    {
        SetState(TEAM_STATE.WAIT_BATTER_UP);
        roster[GetID(Global.POSITION.PITCHER)].TriggerAnim(ANIM.PITCHER_PREP_TO_THROW);
        Baseball.ball.SetPosition(roster[GetID(Global.POSITION.PITCHER)].GetPosition());
        roster[GetID(Global.POSITION.SHORT_STOP)].TriggerAnim(ANIM.FIELDER_PREP_PITCH);
        roster[GetID(Global.POSITION.BASE_2)].TriggerAnim(ANIM.FIELDER_PREP_PITCH);
        roster[GetID(Global.POSITION.RIGHT_FIELD)].TriggerAnim(ANIM.FIELDER_PREP_PITCH);
        roster[GetID(Global.POSITION.LEFT_FIELD)].TriggerAnim(ANIM.FIELDER_PREP_PITCH);
        roster[GetID(Global.POSITION.CENTER_FIELD)].TriggerAnim(ANIM.FIELDER_PREP_PITCH);
    }

    /// <summary>
    /// Linear search by current position ID; when no player matches, it returns 0, so callers then
    /// act on the first roster player.
    /// </summary>
    private int GetID(Global.POSITION p)
    {
        for (int i = 0; i < roster.Count; i++)
        {
            if (roster[i].GetID() == p)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Reports whether the play is over for this team. It needs BALL_IN_PLAY or READY, every player
    /// in a ready state and the ball not flagged as hit. In home-run mode, offense finishes only
    /// when no runners are left, and defense never finishes.
    /// </summary>
    public bool FinishedRound()
    {
        if (GetState() == TEAM_STATE.BALL_IN_PLAY || GetState() == TEAM_STATE.READY)
        {
            if (Singleton<BaseballGame>.Instance.HomeRunMode)
            {
                if (strategy == STRATEGY.OFFENSIVE)
                {
                    if (AreAnyRunners() != null)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
                 
            if (strategy == STRATEGY.OFFENSIVE)
            {
                // Offense with no batter yet finishes as soon as everyone is settled and the ball
                // isn't hit.
                if (batter == -1 && IsReadyState() && Baseball.ball.GetBallHitStatus() == false)
                {
                    return true;
                }
                if (batter != -1)
                {
                    // Offense with a batter finishes only once that batter is standing, idle, on a
                    // base or stealing.
                    if (roster [batter].GetState() == PLAYER_STATE.AT_FIRST ||
                        roster [batter].GetState() == PLAYER_STATE.AT_SECOND ||
                        roster [batter].GetState() == PLAYER_STATE.AT_THIRD ||
                        roster [batter].GetState() == PLAYER_STATE.STEAL_SECOND ||
                        roster [batter].GetState() == PLAYER_STATE.STEAL_THIRD ||
                        roster [batter].GetState() == PLAYER_STATE.STEAL_FOURTH ||
                        roster [batter].GetState() == PLAYER_STATE.BATTER_IDLE_READY ||
                        roster [batter].GetState() == PLAYER_STATE.READY)
                    {
                        if (IsReadyState() && Baseball.ball.GetBallHitStatus() == false)
                        {
                            return true;
                        }
                    }
                }
            }
            else
            {
                // Defense finishes when the pitcher holds the ball and is READY.
                if (Baseball.ball.IsLocked() == roster[GetID(Global.POSITION.PITCHER)] &&
                    roster[GetID(Global.POSITION.PITCHER)].GetState() == PLAYER_STATE.READY &&
                    IsReadyState() && Baseball.ball.GetBallHitStatus() == false)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// A human pitcher waits for a strike-zone tap; an AI pitcher counts as tapped at once, so
    /// Update handles the pitch.
    /// </summary>
    public void PitchSelected()
    {
        if (IsHuman)
        {
            SetState(TEAM_STATE.WAIT_STRIKEZONE_TAP);
        }
        else
        {
            SetState(TEAM_STATE.STRIKEZONE_TAPPED);
        }
    }

    /// <summary>
    /// On defense, the second baseman moves to the BASE_2_PLATE spot as the ball goes into play.
    /// </summary>
    public void BallInPlay()
    {
        SetState (TEAM_STATE.BALL_IN_PLAY);
        if (GetStrategy() == STRATEGY.DEFENSIVE)
        {
            BaseballPlayer p = GetPlayer(Global.POSITION.BASE_2);
            p.MoveTo(global::Global.POSITION.BASE_2_PLATE);
        }
    }

    /// <summary>
    /// Called on the running team: it takes the opposing pitcher out of ready-to-pitch and arms
    /// runBackTimer with a small random lag; a reaction time of 0.4 gives between 0.4 and 0.7.
    /// </summary>
    public void StartPickOff()
    {
        BaseballPlayer pitcher = Singleton<BaseballGame>.Instance.OtherTeam(this).GetPlayer(global::Global.POSITION.PITCHER);
        if (pitcher)
        {
            pitcher.SetReadyToPitch(false);
        }
        runBackTimer = Baseball.runBackReactionTime + (UnityEngine.Random.Range(0, 0.3f));
    }

    /// <summary>
    /// Null-checked through Unity's object bool, so destroyed players are skipped.
    /// </summary>
    public void RunBack()
    {
        for (int i = 0; i < roster.Count; i++)
        {
            BaseballPlayer p = roster[i];
            if (p)
            {
                p.RunBack();
            }
        }
    }

    public void BatterTriggerAnimHitBall()
    {
        roster[batter].TriggerAnim(Singleton<BaseballGame>.Instance.GetBatAnim());
    }

    public Vector3 GetPlayerPosition(int i)
    {
        return roster[i].GetPosition();
    }

    public BaseballPlayer GetPrimaryPlayer()
    {
        for (int i = 0; i < roster.Count; i++)
        {
            if (roster[i].GetState() == PLAYER_STATE.LEAD_FIELDER)
            {
                return roster[i];
            }
        }
        return null;
    }

    public BaseballPlayer GetSecondaryPlayer()
    {
        for (int i = 0; i < roster.Count; i++)
        {
            if (roster[i].GetState() == PLAYER_STATE.BACKUP_FIELDER)
            {
                return roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Always true in home-run mode. Otherwise it returns false when any opposing player is within
    /// Baseball.minSafeDistanceRunner of the ball, comparing squared distances; with a limit of 2,
    /// any player closer than 4 squared units blocks the run. It indexes the other roster with this
    /// roster's count, so both rosters are expected to have the same length.
    /// </summary>
    public bool IsSafeToRun()
    {
        if (Singleton<BaseballGame>.Instance.HomeRunMode)
        {
            return true;
        }

        BaseballTeam other = Singleton<BaseballGame>.Instance.OtherTeam(this);
        bool result = true;

        for (int i = 0; i < roster.Count; i++)
        {
            if ((Baseball.ball.Position - other.roster[i].GetPosition()).sqrMagnitude < Mathf.Pow(Baseball.minSafeDistanceRunner, 2))
            {
                result = false;
            }
        }
        return result;
    }
    /// <summary>
    /// Returns the first offensive player still waiting to run or running between bases, or null;
    /// Update uses null to end the automatic-double sequence.
    /// </summary>
    public BaseballPlayer AutomaticRunners()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FOURTH ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_FOURTH)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// True only while the offense is in BALL_IN_PLAY and some offensive player is running, waiting
    /// to run or stealing; an empty roster gives false.
    /// </summary>
    public bool IsUrgent()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.GetState() != TEAM_STATE.BALL_IN_PLAY)
            {
                return false;
            }
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FOURTH ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_TO_FIRST ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_TO_SECOND ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_TO_THIRD ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_FIRST ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_SECOND ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_THIRD ||
                off.roster[i].GetState() == PLAYER_STATE.RUN_TO_FOURTH ||
                off.roster[i].GetState() == PLAYER_STATE.STEAL_SECOND ||
                off.roster[i].GetState() == PLAYER_STATE.STEAL_THIRD ||
                off.roster[i].GetState() == PLAYER_STATE.STEAL_FOURTH)                
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Like AutomaticRunners, but also counts players standing on a base or stealing; Update and
    /// FinishedRound use it to decide when a home run is done.
    /// </summary>
    public BaseballPlayer AreAnyRunners()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FOURTH ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.RUN_TO_FOURTH ||
            off.roster[i].GetState() == PLAYER_STATE.AT_FIRST ||
            off.roster[i].GetState() == PLAYER_STATE.AT_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.AT_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.STEAL_SECOND ||
            off.roster[i].GetState() == PLAYER_STATE.STEAL_THIRD ||
            off.roster[i].GetState() == PLAYER_STATE.STEAL_FOURTH)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Same result as GetBatter: null while no one has batted, otherwise the current batter, even
    /// after they start running.
    /// </summary>
    public BaseballPlayer GetBatterRunner()
    {
        if (batter == -1)
        {
            return null;
        }
        return roster[batter];
    }

    public BaseballPlayer GetPlayer(PLAYER_STATE toGet)
    {
        for (int i = 0; i < roster.Count; i++)
        {
            if (roster[i].GetState() == toGet)
            {
                return roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// This query and the ones below return the first offensive player, in roster order, in the
    /// named state or states, and null if there is none.
    /// </summary>
    public BaseballPlayer IsRunnerFirst()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    public BaseballPlayer IsInboundFirst()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_FIRST)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    public BaseballPlayer IsRunnerSecond()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Skips the given player, so a runner can ask whether someone else is also headed to second or
    /// stealing it.
    /// </summary>
    public BaseballPlayer IsRunnerWaitSecond(BaseballPlayer player)
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (player != off.roster[i])
            {
                if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND
                    || off.roster[i].GetState() == PLAYER_STATE.STEAL_SECOND)
                {
                    return off.roster[i];
                }
            }
        }
        return null;
    }
    public BaseballPlayer IsInboundSecond()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    public BaseballPlayer IsRunnerAtSecond()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.AT_SECOND)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// A runner heading back to second also counts here, so defense keeps the second-base cover
    /// while that runner is between bases.
    /// </summary>
    public BaseballPlayer IsRunnerStealingThird()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.STEAL_THIRD
                || off.roster[i].GetState() == PLAYER_STATE.RUN_BACK_TO_SECOND)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    public BaseballPlayer IsRunnerThird()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD)
            {
                return off.roster[i];
            }
        }
        return null;
    }
    
    public BaseballPlayer IsRunnerWaitThird(BaseballPlayer player)
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (player != off.roster[i])
            {
                if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD
                    || off.roster[i].GetState() == PLAYER_STATE.STEAL_THIRD)
                {
                    return off.roster[i];
                }
            }
        }
        return null;
    }

    public BaseballPlayer IsInboundThird()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD ||
                off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    public BaseballPlayer IsRunnerFourth()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FOURTH)
            {
                return off.roster[i];
            }
        }
        return null;
    }
    
    public BaseballPlayer IsRunnerWaitFourth(BaseballPlayer player)
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (player != off.roster[i])
            {
                if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FOURTH
                    || off.roster[i].GetState() == PLAYER_STATE.STEAL_FOURTH)
                {
                    return off.roster[i];
                }
            }
        }
        return null;
    }

    public BaseballPlayer IsInboundFourth()
    {
        BaseballTeam off = Singleton<BaseballGame>.Instance.OffensiveTeam;

        for (int i = 0; i < roster.Count; i++)
        {
            if (off.roster[i].GetState() == PLAYER_STATE.WAIT_RUN_TO_FOURTH)
            {
                return off.roster[i];
            }
        }
        return null;
    }

    /// <summary>
    /// True when every player is idle, in a batter-ready state, on a base or stealing; an empty
    /// roster gives true.
    /// </summary>
    public bool IsReadyState()
    {
        foreach (BaseballPlayer p in roster)
        {
            if (p.GetState() != PLAYER_STATE.READY &&
                p.GetState() != PLAYER_STATE.BATTER_IDLE_READY &&
                p.GetState() != PLAYER_STATE.ARCADE_BATTER_IDLE_READY &&
                p.GetState() != PLAYER_STATE.ARCADE_BATTER &&
                p.GetState() != PLAYER_STATE.AT_FIRST &&
                p.GetState() != PLAYER_STATE.AT_SECOND &&
                p.GetState() != PLAYER_STATE.AT_THIRD &&
                p.GetState() != PLAYER_STATE.STEAL_SECOND &&
                p.GetState() != PLAYER_STATE.STEAL_THIRD &&
                p.GetState() != PLAYER_STATE.STEAL_FOURTH)
            {
                return false;
            }
        }
        return true;
    }

    public void BatterStartRun()
    {
        // Update starts the run when this half-second runs out, which gives the swing animation
        // time to be cancelled; BatterStopRun clears it first.
        startRunDelay = 0.5f;
    }

    public void BatterStopRun()
    {
        startRunDelay = 0;
    }

    /// <summary>
    /// Needs a current batter: the bat is added back and the batter is set to RUN_TO_FIRST before
    /// the player's own run starts.
    /// </summary>
    public void StartRun()
    {
        roster [batter].AddBat();
        roster[batter].SetState(PLAYER_STATE.RUN_TO_FIRST);
        roster [batter].StartRun();
    }

    public void BatterStartWalk()
    {
        roster [batter].SetState(PLAYER_STATE.WALK_TO_FIRST);
    }

    public void BatterIdleFinished()
    {
    }

    public void CatcherVisible(bool enable)
    {
        roster [GetID (Global.POSITION.CATCHER)].Visible(enable);
    }

    public void BatterIsOut()
    {
        roster [batter].PlayerIsOut(false);
    }

    /// <summary>
    /// Stores each player's state, then the team's batter, state, current-inning score and AI
    /// timer; LoadState restores them into the same inning slot.
    /// </summary>
    public void SaveState()
    {
        foreach (BaseballPlayer p in roster)
        {
            p.SaveState();
        }
        savedBatter = batter;

        savedState = GetState();
        savedScore = scores[Singleton<BaseballGame>.Instance.Inning];
        savedAITimer = aiPitchTimer;
    }

    public void LoadState(Baseball.LOAD_TYPE loadType)
    {
        scores[Singleton<BaseballGame>.Instance.Inning] = savedScore;
    
        // SetState rearms the AI timer when it leaves PITCHER_WIND_UP, so the saved timer is
        // restored last, after every SetState here.
        SetState(savedState);
        // The batter index is restored only for a RUNNING load; other load types keep the current
        // batter.
        if (loadType == Baseball.LOAD_TYPE.RUNNING)
        {
            batter = savedBatter;
        }
        foreach (BaseballPlayer p in roster)
        {
            p.LoadState(loadType);
        }
        // A RUNNING load that lands mid wind-up restarts the pitcher's prep, re-seats the ball and
        // drops back to WAIT_BATTER_UP, which Update turns into wind-up again.
        if (loadType == Baseball.LOAD_TYPE.RUNNING && GetState() == TEAM_STATE.PITCHER_WIND_UP)
        {
            roster[GetID(Global.POSITION.PITCHER)].TriggerAnim(ANIM.PITCHER_PREP_TO_THROW);
            Baseball.ball.SetPosition(roster[GetID(Global.POSITION.PITCHER)].GetPosition());
            SetState(TEAM_STATE.WAIT_BATTER_UP);
        }
        aiPitchTimer = savedAITimer;
    }

    /// <summary>
    /// The player holding the ball keeps its catch flags; every other player's are cleared.
    /// </summary>
    public void ClearCatchFlags()
    {
        foreach (BaseballPlayer p in roster)
        {
            if (p != Baseball.ball.IsLocked())
            {
                p.ClearPlayerCatchFlags();
            }
        }
    }

    /// <summary>
    /// A pick-off is allowed only when the pitcher holds the ball during wind-up and the other team
    /// is BATTER_READY, or is human and still in WAIT_BATTER_UP.
    /// </summary>
    public bool IsPickOfValid()
    {
        BaseballPlayer pitcher = roster[GetID(Global.POSITION.PITCHER)];
        if (pitcher == Baseball.ball.IsLocked())
        {
            if (GetState() == TEAM_STATE.PITCHER_WIND_UP)
            {
                if (Singleton<BaseballGame>.Instance.OtherTeam(this).GetState() == TEAM_STATE.BATTER_READY
                    || (Singleton<BaseballGame>.Instance.OtherTeam(this).IsHuman && Singleton<BaseballGame>.Instance.OtherTeam(this).GetState() == TEAM_STATE.WAIT_BATTER_UP))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public void PickOff(Global.POSITION p)
    {
        // The thrower is whoever holds the ball, so callers should check IsPickOfValid first; any
        // position other than the four bases leaves the holder's state unchanged.
        BaseballPlayer pitcher = Baseball.ball.IsLocked();
        switch (p)
        {
            case Global.POSITION.BASE_1:
                Global.Log(Global.DEBUG_GAMEPLAY, "Pitcher attempts a pick-off on first base");
                pitcher.SetState(PLAYER_STATE.THROW_TO_FIRST);
                break;
            case Global.POSITION.BASE_2:
                Global.Log(Global.DEBUG_GAMEPLAY, "Pitcher attempts a pick-off on second base");
                pitcher.SetState(PLAYER_STATE.THROW_TO_SECOND);
                break;
            case Global.POSITION.BASE_3:
                Global.Log(Global.DEBUG_GAMEPLAY, "Pitcher attempts a pick-off on third base");
                pitcher.SetState(PLAYER_STATE.THROW_TO_THIRD);
                break;
            case Global.POSITION.PLATE:
                Global.Log(Global.DEBUG_GAMEPLAY, "Pitcher attempts a pick-off on home plate");
                pitcher.SetState(PLAYER_STATE.THROW_TO_FOURTH);
                break;
        }
    }

    /// <summary>
    /// Every fielder whose tag target is the given runner returns to default.
    /// </summary>
    public void ClearTag(BaseballPlayer bp)
    {
        for (int i = 0; i < roster.Count; i++)
        {
            BaseballPlayer p = roster[i];
            if (p.TagTarget == bp)
            {
                p.SetState(PLAYER_STATE.RETURN_DEFAULT);
            }
        }
    }

    /// <summary>
    /// Runs only for the offensive team and not during a tag-up. It builds a mask of occupied or
    /// targeted bases and tells each runner which base it is forced to: 1 for the batter-runner, 2,
    /// 3 or 4 for a runner pushed on by a player behind, 0 for none. Example: a runner at index 2
    /// is AT_FIRST and the batter at index 5 is RUN_TO_FIRST; first becomes the batter, the runner
    /// differs from first and first isn't AT_FIRST, so the runner is forced to 2.
    /// </summary>
    void ForceOutUpdate()
    {
        if (strategy == STRATEGY.DEFENSIVE)
            return;

        if (Singleton<BaseballGame>.Instance.TagUp())
        {
            return;
        }

        BaseballPlayer first = null;
        BaseballPlayer second = null;
        BaseballPlayer third = null;
        int forceBases = 0;

        for (int i = 0; i < roster.Count; ++i)
        {
            BaseballPlayer p = roster[i];
            if (p.GetState() == PLAYER_STATE.WAIT_RUN_TO_FIRST ||
                p.GetState() == PLAYER_STATE.RUN_TO_FIRST ||
                p.GetState() == PLAYER_STATE.AT_FIRST ||
                p.GetState() == PLAYER_STATE.WALK_TO_FIRST ||
                p.GetState() == PLAYER_STATE.WAIT_WALK_TO_FIRST)
            {
                forceBases |= ((int)ForceOutBits.FIRST);
                // When more than one player matches a base, the one later in the roster ends up as
                // first, second or third.
                first = p;
            }
            if (p.GetState() == PLAYER_STATE.WAIT_RUN_TO_SECOND ||
                p.GetState() == PLAYER_STATE.AT_SECOND ||
                p.GetState() == PLAYER_STATE.RUN_TO_SECOND)
            {
                forceBases |= ((int)ForceOutBits.SECOND);
                second = p;
            }
            if (p.GetState() == PLAYER_STATE.WAIT_RUN_TO_THIRD ||
                p.GetState() == PLAYER_STATE.AT_THIRD ||
                p.GetState() == PLAYER_STATE.RUN_TO_THIRD)
            {
                forceBases |= ((int)ForceOutBits.THIRD);
                third = p;
            }
        }

        // enable force-out checking
        for (int i = 0; i < roster.Count; ++i)
        {
            BaseballPlayer p = roster[i];
            if (!p)
                continue;
            PLAYER_STATE state = p.GetState();
            int existing;
            int newState = 0;
            if (p.IsBatterRunner)
            {
                newState = 1;
                // SetForceOutBase returns the value it replaces, kept in existing, so changes can
                // be detected. Every player is first reset to 0, or to 1 for the batter-runner.
                existing = p.SetForceOutBase(newState);
            }
            else
            {
                existing = p.SetForceOutBase(0);
            }

            if (state == PLAYER_STATE.AT_FIRST ||
                state == PLAYER_STATE.STEAL_SECOND ||
                state == PLAYER_STATE.WAIT_RUN_TO_SECOND ||
                state == PLAYER_STATE.WAIT_RUN_BACK_TO_SECOND)
            {
                if ((forceBases & (int)ForceOutBits.FIRST) != 0)
                {
                    if (p != first)
                    {
                        // When the player at first is already standing there, only another player
                        // also AT_FIRST is forced on; runners already heading to second are forced
                        // whenever the first-base player is still arriving.
                        if (first.GetState() == PLAYER_STATE.AT_FIRST)
                        {
                            if (state == PLAYER_STATE.AT_FIRST)
                            {
                                newState = 2;
                                p.SetForceOutBase(2);
                            }
                        }
                        else
                        {
                            newState = 2;
                            p.SetForceOutBase(newState);
                        }
                    }
                }
            }
            if (state == PLAYER_STATE.AT_SECOND ||
                    state == PLAYER_STATE.STEAL_THIRD ||
                    state == PLAYER_STATE.WAIT_RUN_TO_THIRD ||
                    state == PLAYER_STATE.WAIT_RUN_BACK_TO_THIRD)
            {
                if ((forceBases & (int)ForceOutBits.SECOND) != 0)
                {
                    if (p != second)
                    {
                        if (second.GetState() == PLAYER_STATE.AT_SECOND)
                        {
                            if (state == PLAYER_STATE.AT_SECOND)
                            {
                                newState = 3;
                                p.SetForceOutBase(3);
                            }
                        }
                        else
                        {
                            newState = 3;
                            p.SetForceOutBase(newState);
                        }
                    }
                }
            }

            if (state == PLAYER_STATE.AT_THIRD ||
                state == PLAYER_STATE.STEAL_FOURTH ||
                state == PLAYER_STATE.WAIT_RUN_TO_FOURTH)
            {
                if ((forceBases & (int)ForceOutBits.THIRD) != 0)
                {
                    if (p != third)
                    {
                        if (third.GetState() == PLAYER_STATE.AT_THIRD)
                        {
                            if (state == PLAYER_STATE.AT_THIRD)
                            {
                                newState = 4;
                                p.SetForceOutBase(4);
                            }
                        }
                        else
                        {
                            newState = 4;
                            p.SetForceOutBase(newState);
                        }
                    }
                }
            }

            // React only on a change: a lost force sends the runner to the safest base, and a new
            // or different force starts that runner toward the forced base.
            if (newState != existing)
            {
                if (newState == 0)
                {
                    p.RunToSafest();
                }
                else
                {
                    p.ForceOut(newState);
                }
            }

            // Runs for every player on each pass, whether the force changed or not.
            p.RunFromTag();
        }
    } // ForceOutUpdate

    /// <summary>
    /// Every player in PICKLE returns to READY.
    /// </summary>
    public void ClearPickle()
    {
        for (int i = 0; i < roster.Count; ++i)
        {
            BaseballPlayer p = roster[i];
            if (p.GetState() == PLAYER_STATE.PICKLE)
            {
                p.SetState(PLAYER_STATE.READY);
            }
        }
    }

    /// <summary>
    /// Only players whose ID is RUNNER are told to tag up; the batter and dugout players are left
    /// alone.
    /// </summary>
    public void TagUpPlayers()
    {
        for (int i = 0; i < roster.Count; ++i)
        {
            BaseballPlayer p = roster[i];
            if (p.GetID() == Global.POSITION.RUNNER)
            {
                p.SetTagUp();
            }
        }
    }

    public void ClearTaggingPlayer(BaseballPlayer player)
    {
        // The roster is null until Init runs, so these clean-up calls may arrive before setup and
        // do nothing.
        if (roster == null)
            return;
        for (int i = 0; i < roster.Count; ++i)
        {
            roster[i].StopTagging(player);
        }
    }

    public void ClearTagUp()
    {
        if (roster == null)
            return;
        for (int i = 0; i < roster.Count; ++i)
        {
            roster[i].ClearTagUp();
        }
    }
} // BaseballTeam
