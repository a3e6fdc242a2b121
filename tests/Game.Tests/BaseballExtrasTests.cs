using System.Linq;
using UnityEngine;
using Xunit;

public class BaseballExtrasTests : BaseballTest
{
	const string Menu = "/UI Root/Select Play/Right/";

	/// <summary>
	/// The ball prefab's power-up children, one for each POWERUPS value as PowerUpController indexes
	/// them: pitching ones double the pitch's speed, batting ones keep the hit on the ground.
	/// </summary>
	static void PowerUps()
	{
		var objects = new GameObject[(int)POWERUPS.LOCO + 1];
		for (int i = 0; i < objects.Length; i++)
		{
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
		Assert.Empty(Host.Exceptions);
	}
}
