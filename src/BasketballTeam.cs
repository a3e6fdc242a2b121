/*
 * Runs one side of a basketball match whose code works on three players per side: it builds
 * BasketballPlayer objects from kid presets, places them on the court, and drives a team-level
 * state machine that hands individual players their states. Update refreshes the open-space map,
 * auto-selects a human team's ball carrier, then runs SetPieceUpdate while the game reports a set
 * piece and LogicUpdate otherwise. Team must be set and Init run first, then SetLeft or SetRight,
 * which fix the attack direction and build the space markers that Update, FindBestMovePoint and
 * the hoop and flip helpers read. Lead and support roles go through SetLeadPlayer, which resets
 * the cluster before appointing the new lead. The positioning helpers derive support spots,
 * open-space targets and exclusion-zone clamps from the ball holder and both rosters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BasketballTeam : STeam {
	enum CONTROL {
		AI,
		HUMAN,
		NETWORK,
	};

	/// <summary>
	/// Team-level phase read by SetPieceUpdate and LogicUpdate; it is written only through
	/// SetState, so being in DROP_IN when it changes clears dropJump.
	/// </summary>
	TEAM_STATE state;

	/// <summary>
	/// Players in creation order from Init; indices 0, 1 and 2 map to the court spots chosen in
	/// SetLeft or SetRight, and index 1 is the drop-in jumper.
	/// </summary>
	protected List<BasketballPlayer> roster;

	/// <summary>
	/// Set once roster[1] has jumped for the current drop-in, so the jump fires only once; cleared
	/// by SetState whenever the current state is DROP_IN.
	/// </summary>
	bool dropJump = false;

	public string name;
	public string id;
	public int score;
	
	/// <summary>
	/// Set by SetLeft or SetRight; it decides the attacking hoop, the x mirroring of space markers
	/// and the sign used by the flip and support helpers.
	/// </summary>
	Basketball.DIRECTION direction;

	/// <summary>
	/// Indices into roster written by the ball's GetClosestPlayer; Init sets them to -1 to mean no
	/// player known yet.
	/// </summary>
	int closest;
	int secondClosest;

	public int GetPlayerCount() { return roster.Count; }


	/// <summary>
	/// Static, so shared by every team: each created player is shifted a further 0.5 along x, and
	/// the running total carries over from one team's Init to the next.
	/// </summary>
	static float offset = 0.0f;
	/// <summary>
	/// Static cursor into Global.kids used when no presets exist; the modulo in Init wraps it, so a
	/// second team continues from where the first stopped.
	/// </summary>
	static int currentKid = 0;
	static int kidCount = 0;

	/// <summary>
	/// Player driven by input; for a human team Update overwrites it with the team's ball carrier
	/// each frame.
	/// </summary>
	BasketballPlayer selectedPlayer;

	Team team;

	bool frontCourt;

	/// <summary>
	/// Seconds left before roster[1] jumps in a drop-in; set by StartQuarter and counted down in
	/// LogicUpdate.
	/// </summary>
	float dropInTimer;

	/// <summary>
	/// Scene object whose children Zone0, Zone1 and Zone2 give each player's zone; it must be
	/// assigned before the first LogicUpdate, which looks the children up every frame.
	/// </summary>
	GameObject zoneDefence;

	/// <summary>
	/// Built by BuildOpenSpace; UpdateOpenSpace writes each marker's proximity and
	/// FindBestMovePoint sorts this list in place.
	/// </summary>
	List<SpaceMarker> spaceMarkers;

	/// <summary>
	/// Circle that SelectedToPosition keeps the selected player out of; a radius of 0, as
	/// StartQuarter sets, turns it off because no squared distance is below 0.
	/// </summary>
	Vector3 exclusionZonePosition;
	float exclusionZoneRadius;

	public float ExclusionZoneRadius { 
		get {
			return exclusionZoneRadius;
		}
		set {
			exclusionZoneRadius = value;
		}
	}

	public Vector3 ExclusionZonePosition { 
		get {
			return exclusionZonePosition;
		}
		set {
			exclusionZonePosition = value;
		}
	}

	public GameObject ZoneDefence { 
		get {
			return zoneDefence;
		}
		set {
			zoneDefence = value;
		}
	}

	/// <summary>
	/// Indicates whether the selected player has the ball
	/// </summary>
	/// <value><c>true</c> if selected player has ball; otherwise, <c>false</c>.</value>
	public bool SelectedPlayerHasBall { 
		get {
			// True only when a player is selected, someone holds the ball and that holder is the
			// selected player; Unity's object-to-bool conversion treats a missing selection or
			// holder as false.
			return SelectedPlayer && Basketball.ball.IsLocked() && SelectedPlayer == Basketball.ball.IsLocked ();
		}
	}

	public bool FrontCourt { 
		get {
			return frontCourt;
		}
		set {
			frontCourt = value;
		}
	}

	public bool ScoreCompleted {
		get {
			// Scoring counts as complete only when no roster player is still in a dunk.
			for( int i = 0; i < roster.Count; ++i ) {
				if ( roster[i].Dunking == true ) {
					return false;
				}
			}
			return true;
		}
	}

	public BasketballPlayer SelectedPlayer { 
		get {
			return selectedPlayer;
		}
	}

	public Team Team {
		get {
			return team;
		}
		set {
			team = value;
			// Copies the team's display name and ID into the public name and id fields; Init reads
			// team for its licence and shirt, so this must be set before Init.
			name = team.DisplayName;
			id = team.ID;
		}
	}

	/// <summary>
	/// Resets state and score, then creates one player per entry in the kid presets for this
	/// control type, falling back to three kids drawn in turn from Global.kids.
	/// </summary>
	public void Init()
	{
		SetState (TEAM_STATE.UNINITIALISED);

		roster = new List<BasketballPlayer> ();


		name = "Uninitialised";
		score = 0;

		closest = secondClosest = -1;

		FrontCourt = false;

		// Check for presets
		Dictionary<Kid,int> kidPositions = IsHuman ? Global.playerPositions : Global.aiPositions;

		// The dictionary is the global preset object itself, so filling it here leaves those
		// presets in place for later Init calls of the same control type.
		if ( kidPositions.Count == 0 )
		{
			Global.POSITION[] positions = new Global.POSITION[3] {Global.POSITION.LEFT, Global.POSITION.CENTER, Global.POSITION.RIGHT};

			for (int i = 0; i < positions.Length; ++i )
			{
				// Example: with two bundled kids and currentKid at 3, entry 3 % 2 = 1 is used,
				// then currentKid becomes 4.
				BundleItem item = Global.kids[currentKid % Global.kids.Count];

				currentKid++;

				Kid k = new Kid();
				k.Deserialize(item.Pack, item.Name);

				// The new Kid object is the key, so each pass adds one entry.
				kidPositions[k] = (int)(positions[i]);
			}
		}

		// Stays null for unlicensed teams; it is only applied inside the licensed branch below.
		Texture2D tshirt = null;
		if( team.IsLicensed ) {
			tshirt = AssetLoader.Load<Texture2D>(team.Shirt);
		} 

		// Create the players
		foreach ( Kid k in kidPositions.Keys )
		{
			// Loads the body model named by the kid's avatar from its asset pack and instantiates
			// a copy; roster order follows the dictionary's enumeration order.
			GameObject model = AssetLoader.Load<GameObject>(k.Pack.Bundle, k.Pack.Path+"/"+k.Avatar.body);
			GameObject newPlayer = UnityEngine.Object.Instantiate(model) as GameObject;

			BasketballPlayer bp = newPlayer.AddComponent<BasketballPlayer>();

			bp.kid = k;

			bp.CreateAvatar(null);

			bp.gameObject.layer = 9; // Do not bounce off these colliders.
			bp.SetTeam(this);
			// Set the players on the bench
			bp.SetPosition(Global.POSITION.DUGOUT);

			// Separate the starting positions
			Vector3 newPos = newPlayer.transform.position;
			newPos.x += offset;
			offset += 0.5f;
			
			newPlayer.transform.position = newPos;

			// Recolour the player to match the team
			if ( k.IsPro && team.IsLicensed && k.Team != team.ID ) {

				// Anyone signing to another team needs a team texture with their team colours 

				GameObject body = bp.gameObject.FindChildContains("_TShirt");
				
				// Models without a child whose name contains _TShirt keep their own look.
				if( body != null ) {

					SkinnedMeshRenderer smr = body.GetComponent<SkinnedMeshRenderer>();

					// Reading material gives this renderer its own material instance, into which
					// the team shirt texture and three team colours are written.
					smr.material.SetTexture("_MainTex", tshirt);
					smr.material.SetFloat("_ApplyFactor", 1.0f);
					smr.material.SetColor("_Color1", team.FillColor);
					smr.material.SetColor("_Color2", team.OutlineColor);
					smr.material.SetColor("_Color3", team.DropColor);
				}
			}

			// The player's own Init runs after its kid, avatar, team and position are set, and it
			// joins the roster only afterwards.
			bp.Init();

			roster.Add(bp);

			kidCount++;
		}
	}

	/// <summary>
	/// Clears the exclusion zone and draws the drop-in delay for roster[1]: 0.1 × (1 − Jumping) +
	/// 0.01 seconds plus a random 0 to 0.2. Example: Jumping 0.5 gives 0.06, so the delay falls
	/// between 0.06 and 0.26 seconds.
	/// </summary>
	public void StartQuarter()
	{
		exclusionZoneRadius = 0.0f;

		// Determine when the dropin should jump up to grab it
		BasketballPlayer bp = roster[1];

		if ( bp ) {
			float minTime = 0.1f;
			float timeForFENVIVIK = 0.01f;
			float reactionTime = (minTime * (1.0f - bp.kid.Jumping)) + timeForFENVIVIK; // 0.01f - lightning reflexes
			
			float variationTime = 0.2f; // Just a random amount to vary it
			float randomTime = UnityEngine.Random.Range(0.0f, variationTime);
			
			dropInTimer = reactionTime + randomTime;
		}
	}

	public Basketball.DIRECTION GetAttackDirection()
	{
		return direction;
	}

	public void Update()
	{
		if ( GameTime.Paused )
			return;

		// Proximities are refreshed before any logic so FindBestMovePoint sees current opponent
		// positions; spaceMarkers must already exist, so SetLeft or SetRight has to run before the
		// first Update.
		UpdateOpenSpace ();

		BasketballPlayer bp = Basketball.ball.IsLocked ();
		// A human team's selection follows the ball: whoever on this team holds it becomes
		// selectedPlayer, including the receiver of a pass started by SelectPlayer.
		if ( IsHuman && bp && bp.GetTeam () == this ) {
			// If this is a human controlled team and they have the ball...
			selectedPlayer = Basketball.ball.IsLocked ();
		}

		// Override any default behaviour if a set piece is active
		if ( Singleton<BasketballGame>.Instance.SetPiece != SET_PIECE.NONE )
		{
			SetPieceUpdate();
		}
		else
		{
			LogicUpdate();
		}
	}

	/// <summary>
	/// Asks the ball for this team's two nearest players, keeps both indices in closest and
	/// secondClosest, and returns the nearest.
	/// </summary>
	public BasketballPlayer GetClosestPlayer()
	{
		Basketball.ball.GetClosestPlayer(this, ref closest, ref secondClosest);

		return roster[closest];
	}

	/// <summary>
	/// Linear scan of the first three roster players by squared distance; a tie keeps the earlier
	/// index, and null comes back only if every distance is at least Global.veryLargeValue.
	/// </summary>
	public BasketballPlayer GetClosestPlayerOnThisTeam(Vector3 target)
	{
		float distance = Global.veryLargeValue;
		BasketballPlayer player = null;

		for ( int i = 0; i < 3; ++i )
		{
			float thisDistance = roster[i].DistanceToTargetSquared(target);

			if ( thisDistance < distance )
			{
				distance = thisDistance;
				player = roster[i];
			}
		}

		return player;
	}

	/// <summary>
	/// Returns the other team's first three players ordered nearest first, using three
	/// compare-and-swap steps on squared distances.
	/// </summary>
	public BasketballPlayer[] GetClosestPlayerOnOtherTeam(Vector3 target)
	{
		BasketballTeam otherTeam = Singleton<BasketballGame>.Instance.OtherTeam (this);
		BasketballPlayer[] others = new BasketballPlayer[3];

		// Build quick access to group
		for ( int i = 0; i < 3; ++i ) {
			others[i] = otherTeam.roster[i];
		}
		
		float d1 = others[0].DistanceToTargetSquared(target);
		float d2 = others[1].DistanceToTargetSquared(target);
		float d3 = others[2].DistanceToTargetSquared(target);
				
		BasketballPlayer f = null;
		
		// Example: distances 9, 4, 1 become 4, 9, 1 here, then 4, 1, 9 after the second swap and
		// 1, 4, 9 after the third.
		if ( d1 > d2 ) {
			f = others[0];
			others[0] = others[1];
			others[1] = f;
			
			float sf = d1;
			d1 = d2;
			d2 = sf;
		}
		if (d2 > d3) {
			f = others[1];
			others[1] = others[2];
			others[2] = f;
			
			float sf = d2;
			d2 = d3;
			d3 = sf;
		}
		// This swap needs no distance update because d1 and d2 are not read again.
		if ( d1 > d2 ) {
			f = others[0];
			others[0] = others[1];
			others[1] = f;
		}

		return others;
	}

	/// <summary>
	/// Same query as GetClosestPlayer, returning the second-nearest index instead.
	/// </summary>
	public BasketballPlayer GetSecondClosestPlayer()
	{
		Basketball.ball.GetClosestPlayer(this, ref closest, ref secondClosest);

		return roster[secondClosest];
	}

	/// <summary>
	/// Returns every player in a lead, support or retreat state to READY without ball control;
	/// every player's substate is cleared whatever its state.
	/// </summary>
	public void ResetCluster()
	{
		foreach ( BasketballPlayer bp in roster )
		{
			if ( bp.GetState() == PLAYER_STATE.LEAD_PLAYER ||
			    bp.GetState() == PLAYER_STATE.SUPPORT ||
			    bp.GetState() == PLAYER_STATE.SUPPORT_AI ||
			    bp.GetState() == PLAYER_STATE.SUPPORT_INBOUND ||
			    bp.GetState() == PLAYER_STATE.RETREAT ||
			    bp.GetState() == PLAYER_STATE.RETREAT_INIT )
			{
				bp.ResetBallControl();
				bp.SetState(PLAYER_STATE.READY);
			}
			bp.SetSubState(PLAYER_SUBSTATE.NONE);
		}
	}
				    
	/// <summary>
	/// Places roster 0, 1 and 2 on TEAM1_3, TEAM1_1 and TEAM1_2, shows all players in WAIT_MOVE,
	/// and makes this team attack the right hoop.
	/// </summary>
	public void SetLeft()
	{
		int j = 0;
		roster[j].SetID(Global.POSITION.TEAM1_3);
		roster[j++].MoveTo(Global.POSITION.TEAM1_3, true, true);
		roster[j].SetID(Global.POSITION.TEAM1_1);
		roster[j++].MoveTo(Global.POSITION.TEAM1_1, true, true);
		roster[j].SetID(Global.POSITION.TEAM1_2);
		roster[j++].MoveTo(Global.POSITION.TEAM1_2, true, true);

		for (int i = 0; i < roster.Count; ++i )
		{
			roster[i].SetState(PLAYER_STATE.WAIT_MOVE);
			roster[i].Visible(true);
		}
		// Direction has to be set before BuildOpenSpace, which mirrors the markers by it.
		direction = Basketball.DIRECTION.SCORE_ON_RIGHT;

		SetCollision ();

		BuildOpenSpace ();
    }

	/// <summary>
	/// Mirror of SetLeft using the TEAM2 spots and attacking the left hoop.
	/// </summary>
	public void SetRight()
	{
		int j = 0;
		roster[j].SetID(Global.POSITION.TEAM2_3);
		roster[j++].MoveTo(Global.POSITION.TEAM2_3, true, true);
		roster[j].SetID(Global.POSITION.TEAM2_1);
		roster[j++].MoveTo(Global.POSITION.TEAM2_1, true, true);
		roster[j].SetID(Global.POSITION.TEAM2_2);
		roster[j++].MoveTo(Global.POSITION.TEAM2_2, true, true);

		for (int i = 0; i < roster.Count; ++i )
		{
			roster[i].SetState(PLAYER_STATE.WAIT_MOVE);
			roster[i].Visible(true);
		}

		direction = Basketball.DIRECTION.SCORE_ON_LEFT;

		SetCollision ();

		BuildOpenSpace ();
    }

	/// <summary>
	/// Only a human team gets the named scene collision objects, matched to roster slots 0 to 2; AI
	/// players get null.
	/// </summary>
	void SetCollision()
	{
		// L, C, R collision objects
		if( IsHuman ) {
			roster[0].SetCollision (GameObject.Find ("CollisionObject1"));
			roster[1].SetCollision (GameObject.Find ("CollisionObject2"));
			roster[2].SetCollision (GameObject.Find ("CollisionObject3"));
		} else {
			roster[0].SetCollision (null);
			roster[1].SetCollision (null);
			roster[2].SetCollision (null);
		}

	}
	
	public TEAM_STATE GetState()
	{
		return state;
	}

	/// <summary>
	/// Returns true only when the state actually changes. Any call made while in DROP_IN clears
	/// dropJump, including one that sets DROP_IN again, which re-arms the drop-in jump.
	/// </summary>
	public bool SetState(TEAM_STATE s)
	{
		if ( state == TEAM_STATE.DROP_IN )
			dropJump = false;

		if (s != state)
		{
			state = s;
			return true;
		}

		state = s;
		return false;
	}

	/// <summary>
	/// The enum value is used directly as a roster index.
	/// </summary>
	public BasketballPlayer GetPlayer(Global.POSITION i)
	{
		return roster[(int)i];
	}

	public BasketballPlayer GetPlayer(PLAYER i)
	{
		return roster[(int)i];
	}

    /// <summary>
    /// Builds text for on-screen debugging: the team state, prefixed TEAMb when the team has the
    /// ball, then one line per player with index, kid ID, state and substate, with b- marking the
    /// ball holder.
    /// </summary>
    public string GetDebug()
    {
        string content;
		if ( HasBall() ) {
			content = "  TEAMb: " + state.ToString() + "\n";
		} else {
			content = "  TEAM: " + state.ToString() + "\n";
		}

		for ( int i = 0; i < roster.Count; ++i )
		{
			if ( Basketball.ball.IsLocked() == roster[i] ) {
				content += "  b-" + i + " " + roster[i].kid.ID + ": " + roster[i].GetStateString() + "(" + roster[i].GetSubStateString() + ")\n";
			} else {
				content += "  " + i + " " + roster[i].kid.ID + ": " + roster[i].GetStateString() + "(" + roster[i].GetSubStateString() + ")\n";
			}
		}

	    return content;
    }

	public void BallInPlay() {
		SetState(TEAM_STATE.BALL_IN_PLAY);
	}

	/// <summary>
	/// Gets the current position of the specified player
	/// </summary>
	/// <returns>The player position.</returns>
	/// <param name="i">The player index</param>
	public Vector3 GetPlayerPosition(int i)
	{
		return roster[i].GetPosition();
	}

	public BasketballPlayer GetPlayer(int i)
	{
		return roster[i];
	}

	public bool IsSelected(int i)
	{
		return roster[i] == selectedPlayer;
	}

	/// <summary>
	/// A human team's primary player is its selection; an AI team's is the first player in
	/// LEAD_PLAYER, or null if there is none.
	/// </summary>
	public BasketballPlayer GetPrimaryPlayer()
	{
		if ( IsHuman )
		{
			return selectedPlayer;
		}
		else
		{
			for ( int i = 0; i < roster.Count; ++i )
			{
				if ( roster[i].GetState() == PLAYER_STATE.LEAD_PLAYER )
					return roster[i];
			}
			return null;
		}
	}

	/// <summary>
	/// True only when every player is READY, so an empty roster also counts as ready.
	/// </summary>
	public bool IsReadyState()
	{
		foreach( BasketballPlayer bp in roster )
		{
			if ( bp.GetState() != PLAYER_STATE.READY )
				return false;
		}
		return true;
    }

    /// <summary>
    /// Mirrors x when this team scores on the left, so a position laid out for right-side attack
    /// fits either end. Example: (3, 0, 2) becomes (−3, 0, 2) for a left-scoring team and stays
    /// unchanged otherwise.
    /// </summary>
    public Vector3 FlipLeftRight(Vector3 input)
    {
        Vector3 output = new Vector3();
        output = input;

		if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT )
        {
            output.x = -input.x;
        }

        return output;
    }

    /// <summary>
    /// Opposite rule to FlipLeftRight: x is negated only for a team scoring on the right.
    /// </summary>
    public Vector3 FlipFriendly(Vector3 input)
    {
        Vector3 output = new Vector3();
        output = input;

		if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_RIGHT )
        {
            output.x = -input.x;
        }

        return output;
    }

	/// <summary>
	/// First roster player whose own HasBall reports true, or null.
	/// </summary>
	public BasketballPlayer GetPlayerWithBall()
	{
		for (int i = 0; i < roster.Count; ++i)
		{
			if (roster[i].HasBall())
				return roster[i];
		}

		return null;
	}


	/// <summary>
	/// Hoop this team attacks, chosen from its direction.
	/// </summary>
	public Vector3 GetHoop()
	{
		if (direction == Basketball.DIRECTION.SCORE_ON_LEFT)
			return Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.HOOP_LEFT);

		return Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.HOOP_RIGHT);
	}

	public Vector3 GetReboundHoop(Vector3 pos)
	{
        // The rebound hoop is picked by which half of the court the position is in: positive x
        // uses the right hoop.
        if (pos.x > 0.0f)
            return Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.HOOP_RIGHT);

        // An x of exactly 0 falls through to the left hoop.
        return Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.HOOP_LEFT);

    }

	/// <summary>
	/// Hoop this team defends, the opposite of GetHoop.
	/// </summary>
	public Vector3 GetOtherHoop()
	{
		if (GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_RIGHT)
			return Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.HOOP_LEFT);
		else
			return Singleton<BasketballGame>.Instance.GetPosition(Global.POSITION.HOOP_RIGHT);
	}


	/// <summary>
	/// Team-level flag read and written through these two overloads; GetDebug uses it for its
	/// prefix.
	/// </summary>
	public bool HasBall()
	{
		return hasBall;
	}

	public void HasBall(bool enable)
	{
		hasBall = enable;
	}


	/// <summary>
	/// Choosing another player while the current selection holds the ball passes to them and leaves
	/// selectedPlayer unchanged; otherwise the chosen player becomes both the selection and the
	/// lead.
	/// </summary>
	public void SelectPlayer(int index)
	{
		// If a player has the ball and they have selected another player
		if ( selectedPlayer && selectedPlayer != roster[index] && selectedPlayer == Basketball.ball.IsLocked() ) {
			selectedPlayer.PassTo(roster[index]);
		} else {
			selectedPlayer = roster[index];
			Global.Log ("SelectPlayer");
			SetLeadPlayer (roster [index]);
		}
	}

	public void SelectedToBall()
	{
		if (selectedPlayer)
			selectedPlayer.MoveTo(Global.POSITION.BALL_FLAT, false, false);
	}

	/// <summary>
	/// The target is pushed out of the exclusion zone before the move is issued.
	/// </summary>
	public void SelectedToPosition(Vector3 pos)
	{
		CheckExclusionZone (ref pos);

		if (selectedPlayer) {
			selectedPlayer.MoveTo(pos, false, false);
		}
	}

	/// <summary>
	/// Shoots only when dir matches this team's attack direction.
	/// </summary>
	public void SelectedShoot(Basketball.DIRECTION dir)
	{
		if ( selectedPlayer && direction == dir )
			selectedPlayer.Shoot();
	}

	public void SelectedRebound(Basketball.DIRECTION dir)
	{
		if ( selectedPlayer ) {
			Vector3 spos = selectedPlayer.gameObject.transform.position;

			// A rebound is tried only within Basketball.reboundDistance, on the XZ plane, of the
			// hoop on the player's own half.
			if ( Global.CloseEnoughXZ(spos, GetReboundHoop (spos), Basketball.reboundDistance) ) {
				Debug.DrawLine(spos, GetReboundHoop (spos), Color.black);

				selectedPlayer.Rebound();
			}
		}
	}

	/// <summary>
	/// Team state machine used while the game reports a set piece: init states act and advance in
	/// one frame, wait states hold until the state is changed elsewhere, and the return value is
	/// true while a throw-in is pending.
	/// </summary>
	bool SetPieceUpdate()
	{
		bool waitingForPlay = false;

		switch( state )
		{
		case TEAM_STATE.UNINITIALISED:
			{
				SetState(TEAM_STATE.WAIT_START_POSITIONS);
			}
			break;
		// Waits until every player has reached its start spot and is READY.
		case TEAM_STATE.WAIT_START_POSITIONS:
			if ( IsReadyState() )
			{
				SetState(TEAM_STATE.READY_TO_PLAY);
			}
			break;
		case TEAM_STATE.INBOUND_FROM_BASELINE_INIT:
		{
			BasketballPlayer bp = GetClosestPlayer();
			if ( bp )
			{
				Global.Log (Global.DEBUG_GAMEPLAY, "  " + bp.name + " moves to the ball for the inbound");
				bp.SetState(PLAYER_STATE.INBOUND_MOVE_TO_BALL_BASELINE);
			}

			// Teammates stay where they are except that x is clamped into
			// ±safeXForBaselineThrowIn; example: with a limit of 5, x = 7 becomes 5 and x = −8
			// becomes −5.
			for ( int i = 0; i < roster.Count; ++i )
			{
				if ( roster[i] != bp )
				{
					Vector3 pp = roster[i].GetPosition();

					if ( pp.x > Basketball.safeXForBaselineThrowIn )
						pp.x = Basketball.safeXForBaselineThrowIn;
					if ( pp.x < -Basketball.safeXForBaselineThrowIn )
						pp.x = -Basketball.safeXForBaselineThrowIn;

					roster[i].MoveTo(pp, false, false);
					roster[i].SetState(PLAYER_STATE.SUPPORT_INBOUND);
				}
			}

			BasketballTeam otherTeam = Singleton<BasketballGame>.Instance.OtherTeam(this);

			// Opponents get the same x clamp but keep their current states.
			for ( int i = 0; i < 3; ++i )
			{
				Vector3 pp = otherTeam.roster[i].GetPosition();

				if ( pp.x > Basketball.safeXForBaselineThrowIn )
					pp.x = Basketball.safeXForBaselineThrowIn;
				if ( pp.x < -Basketball.safeXForBaselineThrowIn )
					pp.x = -Basketball.safeXForBaselineThrowIn;
				
				otherTeam.roster[i].MoveTo(pp, false, false);
			}

			SetState(TEAM_STATE.INBOUND_FROM_BASELINE);
		}
		break;
		case TEAM_STATE.INBOUND_FROM_SIDELINE_INIT:
		{
			BasketballPlayer bp = GetClosestPlayer();
			if ( bp )
			{
				Global.Log(Global.DEBUG_GAMEPLAY, "  " + bp.name + " moves to the ball for the inbound");
				bp.SetState(PLAYER_STATE.INBOUND_MOVE_TO_BALL_SIDELINE);
			}

			// Same layout as the baseline case, but z is clamped against safeZForSidelineThrowIn
			// instead of x.
			for ( int i = 0; i < roster.Count; ++i )
			{
				if ( roster[i] != bp )
				{
					Vector3 pp = roster[i].GetPosition();

					if ( pp.z > Basketball.safeZForSidelineThrowIn )
						pp.z = Basketball.safeZForSidelineThrowIn;
					if ( pp.z < -Basketball.safeZForSidelineThrowIn )
						pp.z = -Basketball.safeZForSidelineThrowIn;

					roster[i].MoveTo(pp, false, false);
					roster[i].SetState(PLAYER_STATE.SUPPORT_INBOUND);
				}
			}

			BasketballTeam otherTeam = Singleton<BasketballGame>.Instance.OtherTeam(this);
			
			for ( int i = 0; i < 3; ++i )
			{
				Vector3 pp = otherTeam.roster[i].GetPosition();
				
				if ( pp.z > Basketball.safeZForSidelineThrowIn )
					pp.z = Basketball.safeZForSidelineThrowIn;
				if ( pp.z < -Basketball.safeZForSidelineThrowIn )
					pp.z = -Basketball.safeZForSidelineThrowIn;

				otherTeam.roster[i].MoveTo(pp, false, false);
			}
			
			SetState(TEAM_STATE.INBOUND_FROM_BASELINE);
		}
		break;
		case TEAM_STATE.INBOUND_FROM_BASELINE:
			break;
		case TEAM_STATE.RETREAT_INIT:
			// Assume the players are slightly behind the ball carrier
			roster[0].SetState(PLAYER_STATE.RETREAT_INIT);
			roster[1].SetState(PLAYER_STATE.RETREAT_INIT);
			roster[2].SetState(PLAYER_STATE.RETREAT_INIT);

			// All three players start retreating together, and the team then waits in RETREAT.
			SetState(TEAM_STATE.RETREAT);
			break;
		case TEAM_STATE.RETREAT:
			// Wait for players to make the attacking zone
			break;
		case TEAM_STATE.THROW_IN:
			{
				// The ball is lost
				Basketball.ball.Reset();

				// The ball is reset before being placed at the game's out-of-bounds point, and the
				// nearest player is then sent to the inbound point.
				Basketball.ball.SetPosition(Singleton<BasketballGame>.Instance.OutOfBoundsPosition);
				
				BasketballPlayer bp = GetClosestPlayer();
				
				if ( bp ) bp.SetState(PLAYER_STATE.MOVE_TO_INBOUND_POINT);

				SetState(TEAM_STATE.WAIT_THROW_IN);
			}
			waitingForPlay = true;
			break;
		case TEAM_STATE.OTHER_TEAM_THROW_IN:
			{
				// The other team runs the throw-in; this team only enters the shared waiting
				// state.
				SetState(TEAM_STATE.WAIT_THROW_IN);
			}
			waitingForPlay = true;
			break;
		case TEAM_STATE.WAIT_THROW_IN:
			waitingForPlay = true;
			break;
		}

		return waitingForPlay;
	}

	/// <summary>
	/// Team logic outside set pieces. Zones are reassigned from ZoneDefence every frame before the
	/// state switch, so zone objects moved in the scene take effect at once.
	/// </summary>
	void LogicUpdate()
	{
		Transform zoneTransform;
		zoneTransform = zoneDefence.transform.Find("Zone0");
		roster[0].SetZone (zoneTransform.position, zoneTransform.localScale);
		zoneTransform = zoneDefence.transform.Find("Zone1");
		roster[1].SetZone (zoneTransform.position, zoneTransform.localScale);
		zoneTransform = zoneDefence.transform.Find("Zone2");
		roster[2].SetZone (zoneTransform.position, zoneTransform.localScale);

		switch ( state ) {
			case TEAM_STATE.DROP_IN:
			{

				Vector3 pp = Basketball.ball.Position;

				// Check for jump if required
				if ( pp.y < 6.0f && dropJump == false ) {
					if ( Global.CountDown(ref dropInTimer) ) {
						roster[1].TriggerAnim(ANIM.JUMP_FROM_IDLE);
						dropJump = true;
					}
				}
			}
			break;
		case TEAM_STATE.READY:
			break;
		case TEAM_STATE.RUN_DOWN:
			break;
		case TEAM_STATE.BALL_IN_PLAY:
			{
				// Only AI teams contest a free ball here; when the game names a touch team, only
				// that team does.
				if (IsHuman == true)
					return;

				if (null != Singleton<BasketballGame>.Instance.GetTouchTeam()) {
					if (Singleton<BasketballGame>.Instance.GetTouchTeam () != this)
						return;
				}

				// AI teams look to take control of the ball if possible. 

				BasketballPlayer bPlayer = Basketball.ball.IsLocked();

				// First check that it is not locked
				if (null != bPlayer)
					return;

				Basketball.ball.GetClosestPlayer (this, ref closest, ref secondClosest);
				
				// The nearest player becomes lead only from one of the listed idle, support or
				// retreat states; a player already leading or in any other state is left alone.
				if (closest != -1) {
					switch (roster [closest].GetState ()) {
					case PLAYER_STATE.READY:
					case PLAYER_STATE.RETREAT:
					case PLAYER_STATE.RETREAT_INIT:
					case PLAYER_STATE.SUPPORT_AI:
					case PLAYER_STATE.SUPPORT_INBOUND:
					case PLAYER_STATE.SUPPORT:
						Global.Log ("BasketballTeam");
						SetLeadPlayer (roster [closest]);
						break;
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Finds the best support for the given player - checking if it will be blocked by the other team
	/// </summary>
	/// <returns><c>true</c>, if best support position was found, <c>false</c> otherwise.</returns>
	/// <param name="player">Player.</param>
	/// <param name="v">Vector returned of best spot.</param>
	public bool FindBestSupportPosition(BasketballPlayer player, ref Vector3 v)
	{
		BasketballPlayer lead = Basketball.ball.IsLocked ();
		if ( !lead )
			return false;

		// Calc the best point to move to

		Vector3 ll = lead.gameObject.transform.position;

		float allZ = 0;

		if ( player != roster[0] && lead != roster[0] )
			allZ += roster[0].transform.position.z;
		if ( player != roster[1] && lead != roster[1] )
			allZ += roster[1].transform.position.z;
		if ( player != roster[2] && lead != roster[2] )
			allZ += roster[2].transform.position.z;

		Vector3 target = Vector3.zero;
		if ( allZ > 0 ) {
			target.z = ll.z - Singleton<BasketballGame>.Instance.SupportOffsetZ;
			if ( target.z < -Basketball.courtSafeZ )
				target.z = -Basketball.courtSafeZ;
		}
		else {
			target.z = ll.z + Singleton<BasketballGame>.Instance.SupportOffsetZ;
			if ( target.z > Basketball.courtSafeZ )
				target.z = Basketball.courtSafeZ;
		}

		// x sits SupportOffsetX from the holder, away from the attacked hoop. Past ±supportEndX
		// the expression reduces to half of x; example: supportEndX 6 and x 10 give 5.
		if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT ) {
			float x = ll.x + Singleton<BasketballGame>.Instance.SupportOffsetX;

			if ( x > Basketball.supportEndX ) {
				target.x = Basketball.supportEndX + ((x*0.5f) - Basketball.supportEndX);
			}
			else {
				target.x = x;
			}
		}
		if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_RIGHT ) {
			float x = ll.x - Singleton<BasketballGame>.Instance.SupportOffsetX;

			if ( x < -Basketball.supportEndX ) {
				target.x = -Basketball.supportEndX + ((x*0.5f) + Basketball.supportEndX);
			}
			else {
				target.x = x;
			}
		}

		v = target;

		return true;
	}

	/// <summary>
	/// Computes the same point as FindBestSupportPosition step for step, with the same false return
	/// when no one holds the ball.
	/// </summary>
	public bool FindBestMarkPosition(BasketballPlayer player, ref Vector3 v)
	{
		BasketballPlayer lead = Basketball.ball.IsLocked();
		if (!lead)
			return false;

		// Calc the best point to move to

		Vector3 ll = lead.gameObject.transform.position;

		float allZ = 0;

		if ( player != roster[0] && lead != roster[0] )
			allZ += roster[0].transform.position.z;
		if ( player != roster[1] && lead != roster[1] )
			allZ += roster[1].transform.position.z;
		if ( player != roster[2] && lead != roster[2] )
			allZ += roster[2].transform.position.z;

		Vector3 target = Vector3.zero;
		if ( allZ > 0 ) {
			target.z = ll.z - Singleton<BasketballGame>.Instance.SupportOffsetZ;
			if ( target.z < -Basketball.courtSafeZ )
				target.z = -Basketball.courtSafeZ;
		}
		else {
			target.z = ll.z + Singleton<BasketballGame>.Instance.SupportOffsetZ;
			if ( target.z > Basketball.courtSafeZ )
				target.z = Basketball.courtSafeZ;
		}
		
		if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT ) {
			float x = ll.x + Singleton<BasketballGame>.Instance.SupportOffsetX;
			
			if ( x > Basketball.supportEndX ) {
				target.x = Basketball.supportEndX + ((x*0.5f) - Basketball.supportEndX);
			}
			else {
				target.x = x;
			}
		}
		if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_RIGHT ) {
			float x = ll.x - Singleton<BasketballGame>.Instance.SupportOffsetX;
			
			if ( x < -Basketball.supportEndX ) {
				target.x = -Basketball.supportEndX + ((x*0.5f) + Basketball.supportEndX);
			}
			else {
				target.x = x;
			}
		}
		
		v = target;
		
		return true;
	}
	
	/// <summary>
	/// Returns the smallest distance from any opponent, taken at ground height, to the line from
	/// pos along dir, or Global.veryLargeValue when the other roster is empty.
	/// </summary>
	public float SafeToMoveInDirection(Vector3 pos, Vector3 dir)
	{
		float friendlyProximity = Global.veryLargeValue;

		// Cast rays to opposing players
		BasketballTeam otherTeam = Singleton<BasketballGame>.Instance.OtherTeam(this);

		foreach( BasketballPlayer otherPlayer in otherTeam.roster )
		{

            Vector3 a1 = otherPlayer.gameObject.transform.position;
            a1.y = Basketball.groundHeight;
			// pos.y is reset for each opponent, so the 0.3 of debug-line lifts below does not pile
			// up from one opponent to the next.
			pos.y = Basketball.groundHeight;

			Vector3 b1 = pos + dir;
			
			pos.y += 0.1f;
			b1.y += 0.1f;
			Debug.DrawLine(pos, b1, Color.white);
			
			pos.y += 0.1f;
			b1.y += 0.1f;
			Debug.DrawLine(pos, b1, Color.red);
			
			pos.y += 0.1f;
			b1.y += 0.1f;
			Debug.DrawLine(pos, b1, Color.green);
			


            float cd = Singleton<BasketballGame>.Instance.ClosestDistanceToLine(a1, pos, b1);
            // Each opponent overwrites DebugDistance, so it ends holding the last one's value.
            Singleton<BasketballGame>.Instance.DebugDistance = cd;
            float distance = cd;

			if ( distance < friendlyProximity )
				friendlyProximity = distance;
		}

		return friendlyProximity;
	}

	/// <summary>
	/// Determines whether the defence support players are set player players 1 and 2 or 1 and 3.
	/// </summary>
	/// <returns><c>true</c> if  support players are defined as player1&2 otherwise <c>false</c> then player1&3.</returns>
	public bool GetSupportingPlayers(out BasketballPlayer bp1, out BasketballPlayer bp2)
	{
		// Supporters are taken in roster order: the first found is bp1 and any later one is bp2,
		// so with all three supporting bp2 ends as roster[2].
		bp1=bp2=null;

		if ( roster[0].GetState() == PLAYER_STATE.SUPPORT || roster[0].GetState() == PLAYER_STATE.SUPPORT_AI )
		{
			bp1 = roster[0];
		}

		if ( roster[1].GetState() == PLAYER_STATE.SUPPORT || roster[1].GetState() == PLAYER_STATE.SUPPORT_AI )
		{
			if ( !bp1 )
			{
				bp1 = roster[1];
			}
			else
			{
				bp2 = roster[1];
			}
		}

		if ( roster[2].GetState() == PLAYER_STATE.SUPPORT || roster[2].GetState() == PLAYER_STATE.SUPPORT_AI )
		{
			if ( !bp1 )
			{
				bp1 = roster[2];
			}
			else
			{
				bp2 = roster[2];
			}
		}

		// True only when two supporters were found.
		return (bp1 && bp2) ? true : false;
	}

	/// <summary>
	/// ResetCluster runs first so the previous lead drops to READY; each player then checks its
	/// support need with the new lead already in place.
	/// </summary>
	public void SetLeadPlayer(BasketballPlayer bp)
	{
		Global.Log ("  " + bp.name + " set to LEAD_PLAYER");
		ResetCluster();
		bp.SetState(PLAYER_STATE.LEAD_PLAYER);
		selectedPlayer = bp;

		for (int i = 0; i < roster.Count; ++i) {
			roster [i].CheckSupportRequired ();
		}
	}

	/// <summary>
	/// Finds the current lead player in the game, so we can be sure to ignore them
	/// </summary>
	/// <returns>The lead player.</returns>
	public BasketballPlayer FindLeadPlayer()
	{
		// Make sure there is not already a lead player
		for (int i = 0; i < roster.Count; ++i) {
			if ( roster[i].GetState() == PLAYER_STATE.LEAD_PLAYER ) {
				return roster[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Does nothing during a set piece or while a lead exists; otherwise the ball's nearest player
	/// on this team becomes lead, and if no index comes back nothing changes.
	/// </summary>
	public void NominateLeadPlayer()
	{
		if ( Singleton<BasketballGame>.Instance.IsSetPieceActive ) {
			return;
		}

		if (FindLeadPlayer ())
			return;

		// There was not a lead player anymore, and we have no passes in play. Pick the nearest player to the ball to attack
		int closestIndex = -1;
		int secondClosestIndex = -1;

		Basketball.ball.GetClosestPlayer (this, ref closestIndex, ref secondClosestIndex);
		
		if (closestIndex != -1) {
			BasketballPlayer b = GetPlayer (closestIndex);
			Global.Log ("NominateLeadPlayer");
			SetLeadPlayer (b);
		}
	}

	/// <summary>
	/// NominateLeadPlayer may appoint this very player; if not, it returns as a supporter, SUPPORT
	/// for a human team and SUPPORT_AI for an AI team.
	/// </summary>
	public void PlayerBackInPlay(BasketballPlayer player)
	{
		NominateLeadPlayer ();

		if ( player.GetState() == PLAYER_STATE.LEAD_PLAYER )
			return;

		if ( IsHuman )
		{
			player.SetState(PLAYER_STATE.SUPPORT);
		}
		else
		{
			player.SetState(PLAYER_STATE.SUPPORT_AI);
		}
	}

	public void ResetInbound()
	{
		foreach ( BasketballPlayer player in roster )
		{
			player.ResetInbound();
		}
	}

	public void ResetBackcourt()
	{
		FrontCourt = false; // Check that the ball has been in the front court when it has been fixed on the attackers backcourt
	}

	public BasketballPlayer GetBasketballPlayer(int index)
	{
		return roster [index];
	}

	/// <summary>
	/// True while any player dunks; ScoreCompleted reports the opposite.
	/// </summary>
	public bool Dunking()
	{
		for ( int i = 0; i < roster.Count; ++i ) {
			if ( roster[i].Dunking )
				return true;
		}
		return false;
	}

	public bool Shooting()
	{
		for (int i = 0; i < roster.Count; ++i) {
			if (roster [i].Shooting) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Pairs a marker with its squared distance to a player, taken at construction.
	/// </summary>
	private class Space {
		public SpaceMarker space;
		public float distance;

		public Space(SpaceMarker sm, BasketballPlayer player) {
			space = sm;
			distance = Global.GetSqrDistance(sm.pos, player.transform.position);
		}
	}

	/// <summary>
	/// Orders markers by dis ascending; FindBestMovePoint fills dis before sorting.
	/// </summary>
	static Comparison<SpaceMarker> nk = delegate(SpaceMarker p1, SpaceMarker p2) {
		return p1.dis.CompareTo(p2.dis);
	};

	public void ResetAll()
	{
		for ( int i = 0; i < roster.Count; ++i ) {
			roster[i].ResetPlayer();
		}
	}

	public void ResetBallControls()
	{
		for ( int i = 0; i < roster.Count; ++i ) {
			roster[i].ResetBallControl();
		}
	}

	/// <summary>
	/// Rebuilds the marker list from the children of the scene object Open Space Markers; SetLeft
	/// and SetRight call it after setting direction, so it runs again on every side change.
	/// </summary>
	public void BuildOpenSpace()
	{
		// Get the openspace marks
		spaceMarkers = new List<SpaceMarker>();

		GameObject p = GameObject.Find("Open Space Markers");

		foreach (Transform child in p.transform)
		{
			// These transforms are left - we need to mirror it for the other direction
			Vector3 pos = child.gameObject.transform.position;
			
			if ( GetAttackDirection() == Basketball.DIRECTION.SCORE_ON_LEFT )
			{
				pos.x = -pos.x;
			}

			spaceMarkers.Add(new SpaceMarker(pos));
		}
	}

	/// <summary>
	/// Scores every marker by its summed squared distance to the three opposing players, then
	/// divides by the largest sum so the most open marker gets proximity 1. Example: sums 20, 50
	/// and 100 give 0.2, 0.5 and 1.0.
	/// </summary>
	public void UpdateOpenSpace()
	{
		int t = Singleton<BasketballGame>.Instance.GetTeamIndex (this);
		
		// Team indices are 0 and 1, so 1 − t picks the opponent; a team at index 0 reads team 1.
		t = 1 - t;

		float val = 0;

		foreach( SpaceMarker sm in spaceMarkers ) {
			sm.sqrDistance = 0;
			
			sm.sqrDistance += CheckPlayer(sm.pos, t, 0);
			sm.sqrDistance += CheckPlayer(sm.pos, t, 1);
			sm.sqrDistance += CheckPlayer(sm.pos, t, 2);

			if ( val < sm.sqrDistance )
				val = sm.sqrDistance;
		}

		foreach( SpaceMarker sm in spaceMarkers ) {
			sm.proximity = sm.sqrDistance / val;
			
			Global.DrawMarker(sm.pos, Color.yellow, sm.proximity);
		}
	}

	/// <summary>
	/// Squared distance from pos to player i of team t, as the game returns it.
	/// </summary>
	float CheckPlayer(Vector3 pos, int t, int i)
	{
		BasketballPlayer bp = Singleton<BasketballGame>.Instance.GetPlayer (t, i);
		return Global.GetSqrDistance (pos, bp.transform.position);
	}

	/// <summary>
	/// Picks an open spot near player: markers within minimumPlayerDistance of a teammate get dis
	/// set to veryLargeValue, the list is sorted nearest first, and among the four nearest the one
	/// with the highest proximity wins, ties keeping the nearer.
	/// </summary>
	public Vector3 FindBestMovePoint(BasketballPlayer player)
	{
		int t = Singleton<BasketballGame>.Instance.GetTeamIndex (player.GetTeam ());

		foreach( SpaceMarker sm in spaceMarkers )
		{
			// get distance to space
			sm.dis = Global.GetSqrDistance(sm.pos, player.transform.position);

			// find if it is close to a player and choose the next one
			for ( int i = 0; i < 3; ++i ) {
				BasketballPlayer bp = Singleton<BasketballGame>.Instance.GetPlayer(t,i);

				if ( bp != player ) {
					float sqrDis = Global.GetSqrDistance(sm.pos, bp.transform.position);

					if ( sqrDis < Basketball.minimumPlayerDistance*Basketball.minimumPlayerDistance ) {
						sm.dis = Global.veryLargeValue;
					}
				}
			}
		}

		spaceMarkers.Sort (nk);

		float proximity = 0;
		int topChoice = 0;
		
		// At least four markers must exist; if none of the four has proximity above 0, index 0,
		// the nearest, is returned.
		for ( int i = 0; i < 4; ++i ) {
			if ( spaceMarkers[i].proximity > proximity ) {
				proximity = spaceMarkers[i].proximity;
				topChoice = i;
			}
		}
		
		Vector3 v = spaceMarkers [topChoice].pos;

		Debug.DrawLine (player.transform.position, v, Color.cyan);

		return v;
	}

	public void SetExclusionZone(Vector3 pos, float radius)
	{
		exclusionZonePosition = pos;
		exclusionZoneRadius = radius;
	}

	/// <summary>
	/// A target inside the zone is pushed straight out to its edge along the line from the centre;
	/// a target exactly on the centre gets a zero direction from Unity's Normalize and stays on the
	/// centre.
	/// </summary>
	public void CheckExclusionZone(ref Vector3 target)
	{
		if (Global.GetSqrDistance (target, ExclusionZonePosition) < ExclusionZoneRadius * ExclusionZoneRadius) {

			Vector3 dir = target - ExclusionZonePosition;
			dir.Normalize ();

			dir *= ExclusionZoneRadius;

			target = ExclusionZonePosition + dir;

			// If the push leaves the court past −CourtLength, x is clamped there and z is shifted
			// by the radius minus the remaining distance: added when z is negative, subtracted
			// otherwise.
			if( target.x < -Singleton<BasketballGame>.Instance.CourtLength ) {
				target.x = -Singleton<BasketballGame>.Instance.CourtLength;

				Vector3 dir1 = target - ExclusionZonePosition;
				float len = dir1.magnitude;

				if( target.z < 0.0f ) {
					target.z += (ExclusionZoneRadius-len);
				} else {
					target.z -= (ExclusionZoneRadius-len);
				}
			}
			// Example: CourtLength 10, zone (9.5, 0, 1) radius 2, target (10, 0, 1) is pushed to
			// (11.5, 0, 1), clamped to x 10 with len 0.5, so z becomes 1 − 1.5 = −0.5.
			if ( target.x > Singleton<BasketballGame>.Instance.CourtLength ) {
				target.x = Singleton<BasketballGame>.Instance.CourtLength;

				Vector3 dir2 = target - ExclusionZonePosition;
				float len = dir2.magnitude;

				if( target.z < 0.0f ) {
					target.z += (ExclusionZoneRadius-len);
				} else {
					target.z -= (ExclusionZoneRadius-len);
				}
			}
		}
	}

}
