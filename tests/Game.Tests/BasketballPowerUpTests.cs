using UnityEngine;
using Xunit;

public class BasketballPowerUpTests : BasketballScene
{
	static readonly string[] weak = { "amara", "dario", "eva" };
	static readonly string[] shooters = { "chloe", "felix", "curry" };
	static readonly string[] panels = { "Offensive Powerup Panel 1", "Offensive Powerup Panel 2", "Offensive Powerup Panel 3", "Defensive Powerup Panel 1", "Defensive Powerup Panel 2", "Defensive Powerup Panel 3" };
	readonly GameObject[] buttons = new GameObject[7];
	readonly UISprite[] rings = new UISprite[7];
	readonly BasketballPowerUp[] effects = new BasketballPowerUp[7];

	/// <summary>
	/// The HUD's power-up bar with its buttons wired, the effect objects that the controller
	/// switches, the hoop cover over the hoop the AI attacks and the ball's 720 dunk clip.
	/// </summary>
	void BuildPowerups()
	{
		Basketball.ball.gameObject.AddComponent<MeshRenderer>();
		var spin = ScriptableObject.CreateInstance<BallAnimObject>();
		spin.name = "o_Dunk_04_R";
		spin.samples = 2;
		spin.ballAnim = new[] { new BallAnim { offset = new Vector3(0, 1.1f, 0.45f) }, new BallAnim { offset = new Vector3(0, 1.1f, 0.45f) } };
		Basketball.ball.ballAnims = new[] { Basketball.ball.ballAnims[0], spin };
		for (int i = 1; i <= 6; i++)
		{
			string panel = "/UI Root/Powerups/" + panels[i - 1];
			Make(panel).AddComponent<UIPanel>();
			buttons[i] = Make(panel + "/Button");
			buttons[i].AddComponent<UIButton>();
			buttons[i].AddComponent<UseColorSet>();
			Make(panel + "/Button/Icon Background/Label").AddComponent<UILabel>();
			Make(panel + "/Button/Icon").AddComponent<UISprite>();
			rings[i] = Make(panel + "/Button/Powerup Timer").AddComponent<UISprite>();
		}
		var bar = Make("/UI Root/Powerups").AddComponent<BasketballSelectPowerup>();
		EventDelegate.Callback[] clicks = { null, bar.OnOffensePowerup1Clicked, bar.OnOffensePowerup2Clicked, bar.OnOffensePowerup3Clicked, bar.OnDefensePowerup1Clicked, bar.OnDefensePowerup2Clicked, bar.OnDefensePowerup3Clicked };
		var powerUps = new GameObject[7];
		for (int i = 1; i <= 6; i++)
		{
			buttons[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(clicks[i]));
			powerUps[i] = new GameObject("Powerup " + i);
			var effect = effects[i] = powerUps[i].AddComponent<BasketballPowerUp>();
			effect.id = (BASK_POWERUPS)i;
			if (effect.id == BASK_POWERUPS.SPEED_SHOES || effect.id == BASK_POWERUPS.ICE_SHOES)
			{
				effect.prefab0 = new GameObject("Shoes 1");
				effect.prefab1 = new GameObject("Shoes 2");
				effect.prefab2 = new GameObject("Shoes 3");
			}
			else if (effect.id == BASK_POWERUPS.COVER_BASKET)
			{
				effect.hoopPrefab = new GameObject("HoopCover");
				effect.hoopPrefab.transform.position = game.AITeam.GetHoop() + new Vector3(0, 0.2f, 0);
				effect.hoopPrefab.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.1f, 0.8f);
				effect.hoopPrefab.AddComponent<BasketballHoopCollide>();
			}
			else
			{
				effect.ballPrefab = new GameObject("Effect Ball " + i);
			}
			powerUps[i].SetActive(false);
		}
		game.GetComponent<BasketballPowerUpController>().powerUps = powerUps;
	}

	/// <summary>
	/// Taps a power-up button; true when it started that power-up.
	/// </summary>
	bool Use(int button)
	{
		NGUIHost.Click(buttons[button]);
		return (int)game.GetCurrentPowerUp() == button && rings[button].fillAmount == 1;
	}

	/// <summary>
	/// The longest step that any of the players takes in one of the frames played.
	/// </summary>
	float MaxStep(int frames, params BasketballPlayer[] players)
	{
		float max = 0;
		for (int f = 0; f < frames; f++)
		{
			var from = System.Array.ConvertAll(players, p => p.GetPosition());
			Play(1);
			for (int i = 0; i < players.Length; i++)
			{
				max = System.Math.Max(max, (players[i].GetPosition() - from[i]).magnitude);
			}
		}
		return max;
	}

	/// <summary>
	/// Plays until the ball leaves a player's hands; returns that player.
	/// </summary>
	BasketballPlayer NextThrow(int frames)
	{
		BasketballPlayer holder = null;
		Play(() => (holder = holder ?? Basketball.ball.IsLocked()) != null && Basketball.ball.IsLocked() == null, frames);
		return holder;
	}

	[Fact]
	public void K7_PowerUpsFromTheBarAreSpentAndActiveForTheirTimeWithTheirEffect()
	{
		StartMatch(weak, shooters);
		Profile.instance.offense = new[] { 1, 1, 1 };
		Profile.instance.defense = new[] { 2, 1, 1 };
		BuildPowerups();
		Assert.Equal("2", buttons[4].FindChild("Icon Background/Label").GetComponent<UILabel>().text);
		Assert.Equal("UI_Button_PowerUp_Bask_CoverBasket", buttons[6].FindChild("Icon").GetComponent<UISprite>().spriteName);

		// Speed shoes: the human runners 1.75 times as fast, shoes at their feet, for 10 s.
		Assert.True(Play(HumanHasBallInPlay, 3000));
		var holder = Basketball.ball.IsLocked();
		Host.SetMouse(true, Camera.main.WorldToScreenPoint(new Vector3(6, 0, 3)));
		float normal = MaxStep(5, holder);
		int start = Host.Frame;
		Assert.True(Use(1));
		Assert.Equal(0, Profile.instance.offense[0]);
		Assert.Equal(Basketball.Colors[6].Normal, buttons[1].GetComponent<UIButton>().defaultColor);
		Assert.Equal(1.75f, MaxStep(5, holder) / normal, 2);
		Assert.True((effects[1].prefab0.transform.position - game.HumanTeam.GetPlayer(1).GetPosition()).magnitude < 0.3f);
		Host.SetMouse(false, Vector3.zero);
		Play(145);
		Assert.InRange(rings[1].fillAmount, 0.45f, 0.55f);
		Assert.True(Play(() => game.GetCurrentPowerUp() == BASK_POWERUPS.NONE, 200));
		Assert.InRange((Host.Frame - start) * Host.FrameTime, 9.8f, 10.2f);
		Assert.Equal(0, rings[1].fillAmount);
		Assert.False(effects[1].prefab0.activeSelf);

		// None left: refused, with the cancel sound.
		MasterAudio.played.Clear();
		Assert.False(Use(1));
		Assert.Equal(0, Profile.instance.offense[0]);
		Assert.Contains("UICancel", MasterAudio.played);

		// Fire ball: the shot goes straight at the hoop, the fire ball shown in the ball's place.
		Assert.True(Play(HumanHasBallInPlay, 3000));
		DragTo(new Vector3(4.5f, 0, 0.5f));
		Assert.True(Use(2));
		Assert.False(Basketball.ball.renderer.enabled);
		int score = game.HumanTeam.score;
		Touch(game.HumanTeam.GetHoop());
		NextThrow(60);
		var v = Basketball.ball.rigidbody.velocity;
		var aim = game.HumanTeam.GetHoop() - Basketball.ball.Position;
		Assert.Equal(0, aim.x * v.z - aim.z * v.x, 3);
		Play(1);
		Assert.Equal(Basketball.ball.Position, effects[2].ballPrefab.transform.position);
		Assert.True(Play(() => game.HumanTeam.score != score, 300));

		// The 720 dunk is refused while the AI has the ball. Butter ball: the AI's pass misses the
		// hands it was thrown at.
		Assert.True(Play(() => game.AITeam.HasBall() && !game.IsSetPieceActive, 3000));
		Assert.False(Use(3));
		Assert.Equal(1, Profile.instance.offense[2]);
		Assert.True(Use(4));
		Assert.False(effects[2].ballPrefab.activeSelf);
		Assert.True(effects[4].ballPrefab.activeSelf);
		holder = NextThrow(300);
		Assert.False(game.ShotTaken);
		var ai = new[] { game.AITeam.GetPlayer(0), game.AITeam.GetPlayer(1), game.AITeam.GetPlayer(2) };
		foreach (var mate in ai)
		{
			var straight = Basketball.ball.FindInitialVelocity(holder.GetHandThrow(), mate.GetHips().position);
			Assert.True((Basketball.ball.rigidbody.velocity - straight).magnitude > 0.1f);
		}

		// Ice shoes: the AI runners at half speed. The hoop cover: the AI's shot does not go in.
		// (Seeded: on some courses a shot comes to rest on the cover, and the physics stand-in
		// lets a ball at rest sink through a collider.)
		Random.InitState(1);
		normal = MaxStep(10, ai);
		Assert.True(Use(5));
		Assert.InRange(MaxStep(10, ai) / normal, 0.45f, 0.55f);
		Assert.True(Play(() => Basketball.ball.IsLocked() != null && Basketball.ball.IsLocked().GetTeam() == game.AITeam && Basketball.ball.IsLocked().Shooting, 3000));
		Assert.True(Use(6));
		Assert.True(effects[6].hoopPrefab.activeSelf);
		score = game.AITeam.score;
		int shots = shotEvents.Count;
		Assert.True(Play(() => game.GetCurrentPowerUp() == BASK_POWERUPS.NONE, 300));
		Assert.Equal(score, game.AITeam.score);
		Assert.True(shotEvents.Count > shots);
		Assert.True(MasterAudio.played.FindAll(s => s == "Powerup_coverBasket_activate").Count > 1);

		// The 720 dunk with the ball: taken, it scores and ends the power-up as it lands; no other
		// power-up starts meanwhile.
		Assert.True(Play(HumanHasBallInPlay, 3000));
		DragTo(new Vector3(5.5f, 0, 0));
		holder = Basketball.ball.IsLocked();
		score = game.HumanTeam.score;
		Assert.True(Use(3));
		Play(1);
		Assert.True(holder.Dunking && game.TakingADunk);
		Assert.False(Use(4));
		Assert.Equal(1, Profile.instance.defense[0]);
		Assert.True(Play(() => game.GetCurrentPowerUp() == BASK_POWERUPS.NONE, 300));
		Assert.True(Play(() => game.HumanTeam.score != score, 60));
		Assert.Equal(new[] { 0, 0, 0 }, Profile.instance.offense);
		Assert.Equal(new[] { 1, 0, 0 }, Profile.instance.defense);
	}

	/// <summary>
	/// A power-up's timer ends that power-up only: a 720 dunk taken as the fire ball runs out stays
	/// current until the dunker lands.
	/// </summary>
	[Fact]
	public void TheDunkTakenAsAnotherPowerUpRunsOutLastsUntilItLands()
	{
		StartMatch(weak, shooters);
		Profile.instance.offense = new[] { 0, 0, 1 };
		BuildPowerups();
		Assert.True(Play(HumanHasBallInPlay, 3000));
		DragTo(new Vector3(5.5f, 0, 0));
		var holder = Basketball.ball.IsLocked();
		game.SelectPowerUp(BASK_POWERUPS.FIRE_BALL, 0.5f);
		Assert.True(Use(3));
		Assert.True(Play(() => holder.GetState() == PLAYER_STATE.WAIT_FOR_LANDING || game.GetCurrentPowerUp() != BASK_POWERUPS.DUNK_720, 300));
		Assert.Equal(BASK_POWERUPS.DUNK_720, game.GetCurrentPowerUp());
		Assert.True(Play(() => game.GetCurrentPowerUp() == BASK_POWERUPS.NONE, 60));
	}
}
