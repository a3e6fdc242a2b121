using System.Linq;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	static T Prop<T>(string path) where T : Component
	{
		return Make(path).AddComponent<T>();
	}

	static MovingProp Moving(string name, string loop = null, string periodic = null)
	{
		var prop = Prop<MovingProp>("/" + name);
		prop.UseSplinePath = name == "redCar";
		prop.LoopingSound = loop;
		prop.PeriodicSound = periodic;
		prop.PeriodicSoundTimer = 2f;
		return prop;
	}

	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "got " + actual.x + ", " + actual.y + ", " + actual.z);
	}

	[Fact]
	public void S1_SceneryPropsMoveTurnScaleAndSound()
	{
		for (int i = 0; i < 3; i++)
		{
			Make("/Car Path/Node" + i).transform.position = new Vector3(10f * i, 0f, 0f);
		}
		var car = Moving("redCar", "CarEngine", "CarHorn");
		var carBody = Make("/redCar/carBody").transform;
		var spline = car.gameObject.AddComponent<SplineController>();
		spline.SplineRoot = GameObject.Find("Car Path");
		spline.Duration = 2f;
		Moving("redCar (1)");
		Moving("pineTreeAnimated_1");
		var treeBody = Make("/pineTreeAnimated_1/pineTreeAnimated_body_1").transform;
		Moving("Clanky");
		var clanky = Prop<Animator>("/Clanky/Robot");
		MasterAudio.groupLengths["MrClankyDance"] = 10.75f;

		var rotating = Prop<RotatingProp>("/Balloon");
		rotating.angleMagnitude = new Vector3(0f, 10f, 0f);
		rotating.frequencyMin = rotating.frequencyMax = rotating.speedModifier = 1f;
		var scaling = Prop<ScalingProp>("/Bouncy Castle");
		var ferris = Prop<ferrisWheelController>("/Ferris Wheel");
		ferris.wheel = Make("/Ferris Wheel/Wheel").transform;
		for (int i = 0; i < 20; i++)
		{
			ferris.carriages[i] = Make("/Ferris Wheel/Carriage" + i).transform;
		}
		var sky = Prop<skyDomeRotator>("/Sky Dome");
		sky.rotateSpeedYaw = 30f;
		sky.randomMin = sky.randomMax = 1f;
		var fireworks = Prop<ParticleSounds>("/Fireworks");
		fireworks.shootSound = "FireworkShoot";
		fireworks.explosionSound = "FireworkBang";
		fireworks.crackleSound = "FireworkCrackle";
		fireworks.crackleDelay = 0.5f;
		fireworks.crackleMultiplier = 3;
		fireworks.gameObject.AddComponent<ParticleSystem>().Play(); // play on awake
		Make("/Gulls").transform.position = new Vector3(5f, 0f, 5f);
		Prop<PlaySoundAtPosAtStart>("/Gulls").soundEventName = "GullCall";

		Host.Step();
		Near(new Vector3(5f, 0f, 5f), MasterAudio.playing.Single(v => v.soundGroup == "GullCall").position);
		Host.Step(29);

		Near(new Vector3(10f, 0f, 0f), car.transform.position);
		Assert.NotEqual(Vector3.zero, carBody.localEulerAngles);
		Assert.NotEqual(Vector3.zero, treeBody.localEulerAngles);
		Assert.Equal(10f * (float)System.Math.Sin(1), rotating.transform.localEulerAngles.y, 0);
		Assert.Equal(1f + 0.25f * (float)System.Math.Sin(1), scaling.transform.localScale.x, 1);
		Assert.Equal(10f, ferris.wheel.localEulerAngles.x, 1);
		Assert.Equal(10f, Vector3.Angle(Vector3.up, ferris.carriages[0].localPosition), 1);
		Assert.Equal(90f, Vector3.Angle(ferris.carriages[0].localPosition, ferris.carriages[5].localPosition), 1);
		Assert.All(ferris.carriages, c => Assert.Equal(11f, c.localPosition.magnitude, 2));
		Assert.Equal(30f, sky.transform.localEulerAngles.y, 1);
		Assert.Equal(new[] { "CarEngine", "GullCall", "FireworkShoot" }, MasterAudio.played);

		GameTime.Paused = true;
		Host.Step(15);
		GameTime.Paused = false;

		Assert.Equal(10f * (float)System.Math.Sin(1), rotating.transform.localEulerAngles.y, 0);
		Assert.Equal(45f, sky.transform.localEulerAngles.y, 1);
		Assert.Single(MasterAudio.played, "FireworkBang");
		Assert.Equal(new[] { 0.5f, 0.6f, 0.7f }, MasterAudio.playing.Where(v => v.soundGroup == "FireworkCrackle").Select(v => v.delay));

		Assert.True(Host.RunUntil(() => MasterAudio.IsPlaying("MrClankyDance"), 400));
		Host.Step();
		Assert.Equal(true, clanky.parameters["danceTime"]);
		Assert.Equal(2f, clanky.speed);
		Assert.True(Host.RunUntil(() => clanky.speed == 1f, 160));
		Host.Step(10);
		Assert.False(MasterAudio.IsPlaying("MrClankyDance"));
		Assert.True(MasterAudio.played.Count(s => s == "CarHorn") >= 2);
		Near(new Vector3(20f, 0f, 0f), car.transform.position);
		Assert.Empty(Host.Exceptions);
	}

	static int Shells()
	{
		return Host.SceneObjects().Count(go => go.GetComponent<TankProjectile>() != null);
	}

	[Fact]
	public void S2_TankDrivesShiftsLanesAndFires()
	{
		var forward = Prop<TankAlwaysForward>("/Tank");
		forward.TrailMaterial = new Material(Shader.Find("Trail"));
		forward.Speed = 0.1f;
		forward.TrailSpeed = 0.01f;
		var translator = Prop<TankTranslator>("/Tank");
		translator.TranslateDistance = 2f;
		translator.TrailTranslationEnabled = true;
		var trail = Prop<TrailRenderer_Base>("/Tank/Trail");
		Prop<Animation>("/Tank/Turret");
		var weapon = Prop<TankWeaponController>("/Tank/Turret");
		weapon.Nozzle = Make("/Tank/Turret/Nozzle").transform;
		weapon.Nozzle.localPosition = new Vector3(0f, 1f, 2f);
		var shell = Host.NewPrefab("Shell").AddComponent<TankProjectile>();
		shell.Speed = 30f;
		shell.Lifetime = 0.5f;
		weapon.ProjectilePrefab = shell;

		Host.Step(30);
		Near(new Vector3(0f, 0f, 2.9f), forward.transform.position);
		Assert.Equal(0.29f, forward.TrailMaterial.mainTextureOffset.x, 3);

		Host.PressKey(KeyCode.A);
		Host.Step();
		Assert.Equal(2f, forward.transform.position.x, 3);
		Assert.All(trail.points, p => Assert.Equal(2f, p.x, 3));
		Host.PressKey(KeyCode.D);
		Host.Step();
		Assert.Equal(0f, forward.transform.position.x, 3);
		Assert.All(trail.points, p => Assert.Equal(0f, p.x, 3));

		Host.PressKey(KeyCode.Space);
		Host.Step();
		var fired = (TankProjectile)Object.FindObjectOfType(typeof(TankProjectile));
		Near(weapon.Nozzle.position, fired.transform.position);
		Host.PressKey(KeyCode.Space);
		Host.Step(10);
		Assert.Equal(1, Shells());
		Assert.Equal(weapon.Nozzle.position.z + 9f, fired.transform.position.z, 1);
		Host.Step(7);
		Assert.Equal(0, Shells());
		Host.Step(15);
		Host.PressKey(KeyCode.Space);
		Host.Step();
		Assert.Equal(1, Shells());
		Assert.Empty(Host.Exceptions);
	}
}
