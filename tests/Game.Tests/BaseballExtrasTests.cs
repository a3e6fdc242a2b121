using System.Linq;
using UnityEngine;
using Xunit;

public class BaseballExtrasTests : BaseballTest
{
	const string Menu = "/UI Root/Select Play/Right/";

	/// <summary>
	/// The ball prefab's power-up children, one for each POWERUPS value as PowerUpController indexes
	/// them: pitching ones double the pitch's speed, batting ones keep the hit on the ground. The
	/// wrecking ball's slot was left empty.
	/// </summary>
	static void PowerUps()
	{
		var objects = new GameObject[(int)POWERUPS.LOCO + 1];
		for (int i = 0; i < objects.Length; i++)
		{
			if (i == (int)POWERUPS.WRECKING)
			{
				continue;
			}
			objects[i] = new GameObject(((POWERUPS)i).ToString());
			objects[i].SetActive(false);
			objects[i].transform.parent = Baseball.ball.transform;
			var powerUp = objects[i].AddComponent<PowerUp>();
			bool pitching = i <= (int)POWERUPS.GLUE;
			powerUp.powerUpType = pitching ? PowerUp.POWERUP_TYPE.PITCHING : PowerUp.POWERUP_TYPE.BATTING;
			powerUp.ballPitchSplineSpeedMultiplier = pitching ? 2f : 1f;
			powerUp.ballHitGround = !pitching;
		}
		Baseball.ball.GetComponent<PowerUpController>().powerUps = objects;
	}

	static string Label(int panel)
	{
		return Make(Menu + "Bottom Panel/Powerup Panel " + panel + "/Button/Icon Background/Label").GetComponent<UILabel>().text;
	}

	[Fact]
	public void B8_PowerUpsFromTheMenuAndTheAIChangeThePitchAndTheHit()
	{
		StartMatch();
		PowerUps();
		Profile.instance.AwardConsumable("fastball1", 2);
		Profile.instance.AwardConsumable("fastball3", 1);
		Baseball.AIPowerupChance = 1f;
		Vector3 middle = V(0, 0.8f, 0);
		Play(() => game.IsHumanPitching() && game.DefensiveTeam.GetState() == TEAM_STATE.PITCHER_WIND_UP && game.OffensiveTeam.GetState() == TEAM_STATE.BATTER_READY, middle);
		Assert.True(NGUIHost.Click(Make(Menu + "Bottom Panel/Button")));
		Assert.Equal("2", Label(1));
		Assert.Equal("1", Label(2));
		Assert.Equal("UI_Button_PowerUp_Pitching_Wrecking", Make(Menu + "Bottom Panel/Powerup Panel 2/Button/Icon").GetComponent<UISprite>().spriteName);
		Assert.False(Make(Menu + "Bottom Panel/Powerup Panel 3").activeSelf);
		Assert.True(NGUIHost.Click(Make(Menu + "Bottom Panel/Powerup Panel 1/Button")));
		Assert.Equal(1, Profile.instance.GetPowerupQuantity(PowerupType.FastBall, Tier.One));
		Assert.Equal(2f, Baseball.ball.BallPitchSplineSpeedMultiplier);

		var advance = new float[2];
		var flyBall = new bool[2];
		for (int pitch = 0; pitch < 2; pitch++)
		{
			Play(() => game.DefensiveTeam.GetState() == TEAM_STATE.BALL_PITCHED && Baseball.ball.IsLocked() == null, middle);
			float z = Baseball.ball.Position.z;
			Host.Step();
			advance[pitch] = Baseball.ball.Position.z - z;
			// The AI batter's pick is left out while the human's power-up is on the ball.
			Assert.Equal(pitch == 0, Baseball.ball.GetPowerUp() == POWERUPS.ZINGER);
			Assert.Equal(pitch == 1, Baseball.ball.BallHitGround);
			Play(() => Baseball.ball.GetBallHitStatus(), middle);
			Assert.Equal(Baseball.HIT.POWER, game.HitType);
			flyBall[pitch] = Baseball.ball.Flyball;
			Play(() => Baseball.ball.IsLocked() != null, middle);
			Assert.Equal(POWERUPS.NONE, Baseball.ball.GetPowerUp());
			Assert.Equal(1f, Baseball.ball.BallPitchSplineSpeedMultiplier);
		}
		Assert.InRange(advance[0] / advance[1], 1.9f, 2.1f);
		Assert.Equal(new[] { true, false }, flyBall);
		Assert.Equal("1", Label(1));

		// The wrecking ball has no object on the ball: picking it still spends it and the pitch goes on.
		Play(() => game.IsHumanPitching() && game.DefensiveTeam.GetState() == TEAM_STATE.PITCHER_WIND_UP && game.OffensiveTeam.GetState() == TEAM_STATE.BATTER_READY, middle);
		Assert.True(NGUIHost.Click(Make(Menu + "Bottom Panel/Button")));
		Assert.True(NGUIHost.Click(Make(Menu + "Bottom Panel/Powerup Panel 2/Button")));
		Assert.Equal(POWERUPS.WRECKING, Baseball.ball.GetPowerUp());
		Assert.Equal(0, Profile.instance.GetPowerupQuantity(PowerupType.FastBall, Tier.Three));
		Play(() => PitchInFlight, middle);
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// An arcade prop as the arcade field holds it: tagged, with a collider, a renderer and the
	/// particle child it plays when broken.
	/// </summary>
	static GameObject Prop(string name, Vector3 at, Vector3 size, bool particle = true)
	{
		var go = new GameObject(name);
		go.tag = "Arcade";
		go.transform.position = at;
		go.AddComponent<BoxCollider>().size = size;
		go.AddComponent<MeshRenderer>();
		var child = new GameObject("destroyedParticle");
		child.transform.parent = go.transform;
		if (particle)
		{
			child.AddComponent<ParticleSystem>();
		}
		go.AddComponent<ArcadeProps>().DoBobbingMovement = false;
		return go;
	}

	[Fact]
	public void B9_ArcadePropsOnTheBallsPathBreakAndScore()
	{
		Global.arcade = true;
		StartMatch();
		// The second prop's particle child lacks its system: it breaks without one.
		GameObject first = Prop("Arcade_100", V(-0.6f, 8.3f, -14.2f), V(1.5f, 1.5f, 0.3f));
		GameObject second = Prop("Arcade_500", V(1.4f, 8f, -14.2f), V(1f, 2f, 2f), false);
		GameObject options = Make("/UI Root/Select Play");
		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		Assert.True(Host.RunUntil(() => options.activeSelf && batter.GetState() == PLAYER_STATE.ARCADE_BATTER_IDLE_READY, 600));
		Assert.Equal(2, game.ArcadePropsList.Count);
		Assert.True(NGUIHost.Click(Make(Menu + "Top Panel/Button")));
		Swing(7f, 0.3f);

		Assert.True(Host.RunUntil(() => !second.renderer.enabled, 300));
		foreach (GameObject prop in new[] { first, second })
		{
			Assert.False(prop.renderer.enabled || prop.collider.enabled);
		}
		Assert.True(first.FindChild("destroyedParticle").GetComponent<ParticleSystem>().isPlaying);
		Assert.Contains("Arcade_Hit_Medium", MasterAudio.played);
		Assert.Contains("Arcade_Hit_Hard", MasterAudio.played);
		Assert.Contains("Arcade score 600", Host.Logs);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void B9_ABlastLeavesABrokenPropAlone()
	{
		Global.arcade = true;
		StartMatch();
		// The ball breaks the 100 prop and goes on to the exploding one, whose blast reaches it.
		GameObject first = Prop("Arcade_100", V(-0.6f, 8.3f, -14.2f), V(1.5f, 1.5f, 0.3f));
		GameObject blast = Prop("Arcade_Exploding", V(1.2f, 8f, -14.2f), V(1f, 2f, 2f));
		GameObject options = Make("/UI Root/Select Play");
		BaseballPlayer batter = game.OffensiveTeam.GetBatter();
		Assert.True(Host.RunUntil(() => options.activeSelf && batter.GetState() == PLAYER_STATE.ARCADE_BATTER_IDLE_READY, 600));
		Assert.True(NGUIHost.Click(Make(Menu + "Top Panel/Button")));
		Swing(7f, 0.3f);

		Assert.True(Host.RunUntil(() => !blast.renderer.enabled, 300));
		Assert.False(first.renderer.enabled);
		Assert.Equal(1, MasterAudio.played.Count(s => s == "Arcade_Hit_Medium"));
		Assert.Equal("Arcade score 200", Host.Logs.Last(l => l.StartsWith("Arcade score")));
		Assert.Empty(Host.Exceptions);
	}

	static float[] Heights()
	{
		return new[] { "Top Panel", "Middle Panel", "Bottom Panel" }.Select(p => Make(Menu + p).transform.localPosition.y).ToArray();
	}

	/// <summary>
	/// The menu slides in when it opens; its first-time tutorial starts when it is in. Returns once
	/// the tutorial has been clicked through, with the menu still open.
	/// </summary>
	void OpensWithTutorial(Global.TUTORIAL tutorial, Vector3 aim)
	{
		GameObject options = Make("/UI Root/Select Play"), panel = Make("/UI Root/Tutorial");
		Play(() => options.activeSelf, aim);
		Assert.True(Host.RunUntil(() => panel.activeSelf, 20));
		Assert.Equal(new[] { 443f, 254f, 58f }, Heights());
		Assert.Equal(tutorial, Global.currentTutorial);
		Assert.True(GameTime.Paused && Profile.instance.HasTutorialShown((int)tutorial));
		Play(() => !panel.activeSelf, aim);
		Assert.False(GameTime.Paused);
	}

	/// <summary>
	/// A chosen option stays, the other two slide down and hide.
	/// </summary>
	void Chooses(string option)
	{
		Assert.True(NGUIHost.Click(Make(Menu + option + " Panel/Button")));
		Host.Step(16);
		Assert.Equal(new[] { 58f, 58f, 58f }, Heights());
		Assert.Equal(new[] { option == "Top", option == "Middle", option == "Bottom" },
			new[] { Make(Menu + "Top Panel").activeSelf, Make(Menu + "Middle Panel").activeSelf, Make(Menu + "Bottom Panel/Button").activeSelf });
	}

	[Fact]
	public void B10_SelectPlayMenuOpensClosesAndTeachesOnce()
	{
		moreUI = PauseScene.BuildTutorial;
		StartMatch();
		Vector3 middle = V(0, 0.8f, 0);
		GameObject options = Make("/UI Root/Select Play");
		OpensWithTutorial(Global.TUTORIAL.PITCHING, middle);
		Chooses("Bottom");
		Play(() => !options.activeSelf, middle);
		Assert.Equal(new[] { -158f, -158f, -158f }, Heights());
		OpensWithTutorial(Global.TUTORIAL.PICKOFF, middle);

		Play(() => game.InningHalf == 1 && game.OffensiveTeam.GetBatter() != null, middle);
		OpensWithTutorial(Global.TUTORIAL.BATTING, middle);
		Chooses("Top");
		Play(() => !options.activeSelf, middle);
		OpensWithTutorial(Global.TUTORIAL.BASERUNNING, middle);
		Chooses("Middle");
		// A second tap on the chosen option closes the menu; the pitch then finds it closed.
		Assert.True(NGUIHost.Click(Make(Menu + "Middle Panel/Button")));
		Host.Step(16);
		Assert.False(options.activeSelf);
		Play(() => Baseball.ball.IsLocked() == null, middle);
		Assert.Equal(Baseball.HIT.LINE_DRIVE, game.HitType);
		Assert.Empty(Host.Exceptions);
	}
}
