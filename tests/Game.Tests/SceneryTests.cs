/*
 * Builds scenery props and tools from bare game objects, steps the host's frames, and checks
 * positions, angles and sounds against numbers worked out from the settings. S1 covers the moving,
 * rotating, scaling and sound props over timed frames and a pause. S2 covers the keyboard-driven
 * tank. S3 covers animation sampling, collider fitting, menu cameras, bat placement, avatar
 * thumbnails and the debug helpers. Prop and Moving add a component at a scene path, and Near
 * compares vectors within a distance. S3 changes the working directory, which Dispose restores
 * from the value saved at construction.
 */
using System.IO;
using System.Linq;
using PigeonCoopToolkit.Effects.Trails;
using UnityEngine;
using Xunit;

public class SceneryTests : GameTest
{
	readonly string cwd = Directory.GetCurrentDirectory();

	public override void Dispose()
	{
		Directory.SetCurrentDirectory(cwd);
		base.Dispose();
	}

	static T Prop<T>(string path) where T : Component
	{
		return Make(path).AddComponent<T>();
	}

	/// <summary>
	/// Only the prop named redCar follows a spline. Every moving prop gets a 2 second periodic
	/// sound timer, which is why the horn has sounded at least twice by the end of S1.
	/// </summary>
	static MovingProp Moving(string name, string loop = null, string periodic = null)
	{
		var prop = Prop<MovingProp>("/" + name);
		prop.UseSplinePath = name == "redCar";
		prop.LoopingSound = loop;
		prop.PeriodicSound = periodic;
		prop.PeriodicSoundTimer = 2f;
		return prop;
	}

	/// <summary>
	/// Compares by distance rather than axis by axis; the message prints the actual vector so a
	/// failure shows where the object ended up.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "got " + actual.x + ", " + actual.y + ", " + actual.z);
	}

	[Fact]
	public void S1_SceneryPropsMoveTurnScaleAndSound()
	{
		// Three nodes at x 0, 10 and 20 make the car path. With a 2 second Duration the car is
		// halfway, at x 10, after one second, and at x 20 at the end.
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
		// The first step plus these 29 make 30 frames. The sky dome turning at 30 degrees per
		// second reaches 30 degrees, so the 30 frames are one second and each frame is 1/30 s.
		Host.Step(29);

		Near(new Vector3(10f, 0f, 0f), car.transform.position);
		Assert.NotEqual(Vector3.zero, carBody.localEulerAngles);
		Assert.NotEqual(Vector3.zero, treeBody.localEulerAngles);
		// With angle 10 and frequency 1, the balloon's yaw after one second is 10·sin(1), about
		// 8.4; the bouncy castle's scale is 1 + 0.25·sin(1), about 1.21.
		Assert.Equal(10f * (float)System.Math.Sin(1), rotating.transform.localEulerAngles.y, 0);
		Assert.Equal(1f + 0.25f * (float)System.Math.Sin(1), scaling.transform.localScale.x, 1);
		Assert.Equal(10f, ferris.wheel.localEulerAngles.x, 1);
		// Twenty carriages sit on a circle of radius 11. Carriage 0 is 10 degrees from up after
		// the wheel has turned 10, and carriages five apart are 5 × 18 = 90 degrees apart.
		Assert.Equal(10f, Vector3.Angle(Vector3.up, ferris.carriages[0].localPosition), 1);
		Assert.Equal(90f, Vector3.Angle(ferris.carriages[0].localPosition, ferris.carriages[5].localPosition), 1);
		Assert.All(ferris.carriages, c => Assert.Equal(11f, c.localPosition.magnitude, 2));
		Assert.Equal(30f, sky.transform.localEulerAngles.y, 1);
		Assert.Equal(new[] { "CarEngine", "GullCall", "FireworkShoot" }, MasterAudio.played);

		// During 15 paused frames, half a second, the balloon keeps its angle while the sky dome
		// turns on to 45 degrees. The firework bang, absent from the list before the pause, plays
		// during these frames.
		GameTime.Paused = true;
		Host.Step(15);
		GameTime.Paused = false;

		Assert.Equal(10f * (float)System.Math.Sin(1), rotating.transform.localEulerAngles.y, 0);
		Assert.Equal(45f, sky.transform.localEulerAngles.y, 1);
		Assert.Single(MasterAudio.played, "FireworkBang");
		// crackleMultiplier 3 gives three crackles, with delays starting at crackleDelay 0.5 and
		// rising by 0.1.
		Assert.Equal(new[] { 0.5f, 0.6f, 0.7f }, MasterAudio.playing.Where(v => v.soundGroup == "FireworkCrackle").Select(v => v.delay));

		// Once the dance sound plays, the robot's animator gets danceTime and double speed, then
		// goes back to speed 1; ten frames later the sound has stopped.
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
		// 29 moves of Speed 0.1 give z 2.9, and 29 of TrailSpeed 0.01 give the texture offset
		// 0.29.
		Near(new Vector3(0f, 0f, 2.9f), forward.transform.position);
		Assert.Equal(0.29f, forward.TrailMaterial.mainTextureOffset.x, 3);

		// A and D each shift the tank one TranslateDistance of 2 sideways. With trail translation
		// on, every trail point moves with it.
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
		// A second Space within these ten frames adds no shell; by then the first shell is 9 ahead
		// of the nozzle along z at Speed 30.
		Host.PressKey(KeyCode.Space);
		Host.Step(10);
		Assert.Equal(1, Shells());
		Assert.Equal(weapon.Nozzle.position.z + 9f, fired.transform.position.z, 1);
		// A Lifetime of 0.5 s is 15 frames, so seventeen frames after firing the shell is gone;
		// after 15 more frames Space fires again.
		Host.Step(7);
		Assert.Equal(0, Shells());
		Host.Step(15);
		Host.PressKey(KeyCode.Space);
		Host.Step();
		Assert.Equal(1, Shells());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void S3_ToolsDoWhatTheirCodeSays()
	{
		// Screenshot makes "d:/Screenshots", a relative folder off Windows: keep it in dataPath.
		Directory.CreateDirectory(dataPath);
		Directory.SetCurrentDirectory(dataPath);
		var kid = Prop<Animator>("/KidAnimator");
		kid.transform.position = new Vector3(3f, 0f, 0f);
		var ball = Prop<Animator>("/Animation Ball");
		Make("/Animation Ball/AnimBall");
		Prop<SkinnedMeshRenderer>("/Sampler/Mesh").bones = new[] { Make("/Sampler/Hips").transform };
		var preprocess = Prop<Preprocess>("/Sampler");
		preprocess.animset = new[] { new AnimSet { playerAnim = Host.NewPrefab("Swing"), ballAnim = Host.NewPrefab("SwingBall") }, new AnimSet { playerAnim = Host.NewPrefab("Catch"), ballAnim = Host.NewPrefab("CatchBall") } };

		var stack = Prop<BoxCollider>("/Crate Stack");
		stack.size = new Vector3(8f, 8f, 8f);
		stack.transform.position = new Vector3(1f, 0f, 0f);
		stack.transform.localScale = new Vector3(2f, 2f, 2f);
		Prop<BoxCollider>("/Crate Stack/A").transform.localPosition = new Vector3(-2f, 0f, 0f);
		Prop<BoxCollider>("/Crate Stack/B").transform.localPosition = new Vector3(2f, 1f, 0f);
		var fit = Prop<FitColliderToChildren>("/Crate Stack");
		fit.xPadding = 0.5f;
		fit.zScale = 2f;
		// A box with no child colliders keeps its own size of 3.
		var lone = Prop<BoxCollider>("/Lone Crate");
		lone.size = new Vector3(3f, 3f, 3f);
		Prop<FitColliderToChildren>("/Lone Crate");

		var menuCamera = Make("/MenuSceneCamera").transform;
		Make("/FirstCameraTrans");
		var second = Make("/SecondCameraTrans").transform;
		second.position = new Vector3(0f, 0f, 10f);
		second.rotation = Quaternion.Euler(0f, 90f, 0f);
		var cameras = Prop<MainMenuCamera>("/Cameras");

		var right = Make("/slugger.avatar/Rig/RightHandLocator").transform;
		var left = Make("/slugger.avatar/Rig/LeftHandLocator").transform;
		right.position = new Vector3(0f, 1f, 0f);
		left.position = new Vector3(0.4f, 1f, 0f);
		Prop<SkinnedMeshRenderer>("/slugger.avatar/Body").bones = new[] { right, left };
		var bat = Prop<MeshRenderer>("/Bat_Wooden");
		bat.enabled = false;
		var attach = Prop<BaseballMenuBatAttach>("/slugger.avatar");
		attach.bat = bat.gameObject;
		attach.menuBatAdjust = 0.1f;

		string[] avatars = { "achmed", "ashley", "dante", "pablo", "ricky", "stephanie", "luanne", "sidney", "tony", "kimmy", "cabrera", "cano", "goldschmidt", "kershaw", "mccutchen", "ortiz", "trout", "wright", "molina", "darvish", "jones", "ellsbury", "gomez", "posey", "ross", "samardzija", "stanton", "utley" };
		foreach (var avatar in avatars)
		{
			Make("/" + avatar + ".avatar").transform.position = Vector3.one;
		}
		var shooter = Prop<Screenshot>("/Screenshot");

		Host.Step();
		// With the hands at x 0 and 0.4 and menuBatAdjust 0.1, the bat is enabled at x 0.3,
		// pointing along -x from the left hand toward the right. Moving the left hand to the
		// origin later puts the bat at (0, 0.4, 0).
		Near(new Vector3(0.3f, 1f, 0f), bat.transform.position);
		Near(Vector3.left, bat.transform.forward);
		Assert.True(bat.enabled);
		Assert.True(Global.debug);
		Assert.Equal("Swing", kid.currentState);
		Assert.Equal("SwingBall", ball.currentState);
		Near(new Vector3(1f, 1f, 0f), stack.bounds.center);
		Near(new Vector3(11f, 3f, 2f), stack.bounds.size);
		Near(new Vector3(3f, 3f, 3f), lone.size);
		// After the first frame only achmed.avatar can still be found, and it is at the origin.
		// The Screenshot tool then takes one thumbnail per avatar in list order and deactivates
		// itself.
		Assert.Equal(new[] { "achmed.avatar" }, avatars.Select(a => GameObject.Find(a + ".avatar")).Where(go => go != null).Select(go => go.name));
		Assert.Equal(Vector3.zero, GameObject.Find("achmed.avatar").transform.position);

		var spot = Make("/CamFirstBase");
		Make("/CamFirstBase/Camera").transform.position = new Vector3(0f, 5f, -10f);
		var zone = Prop<SphereCollider>("/CamFirstBase/Zone");
		zone.transform.position = new Vector3(10f, 0f, 0f);
		zone.radius = 3f;
		// Position is read at construction, so moving the spot afterwards leaves it at (0, 5,
		// -10).
		var camSphere = new CamSphere("CamFirstBase");
		spot.transform.position = Vector3.one;
		Assert.Equal(new Vector3(0f, 5f, -10f), camSphere.Position);
		// InSphere uses the zone's centre and radius 3: (11, 1, 1) is √3 away and counts, while
		// (10, 3, 0) is exactly 3 away and does not.
		Assert.True(camSphere.InSphere(new Vector3(11f, 1f, 1f)));
		Assert.False(camSphere.InSphere(new Vector3(10f, 3f, 0f)));

		// Each camera move takes about 31 frames. Moving to the second transform passes z 5 after
		// 15 frames and arrives with yaw 90 after 31. The return reaches the first transform, at
		// the origin, after another 31.
		cameras.MoveToSecondCamera = true;
		cameras.CalculateCurrentCamera();
		Host.Step(15);
		Assert.True(menuCamera.position.z > 5f);
		Host.Step(16);
		Near(second.position, menuCamera.position);
		Assert.Equal(90f, menuCamera.rotation.eulerAngles.y, 1);
		cameras.MoveToSecondCamera = false;
		cameras.ReturnToFirstCamera = true;
		cameras.CalculateCurrentCamera();
		left.position = new Vector3(0f, 0f, 0f);
		Host.Step(31);
		Near(Vector3.zero, menuCamera.position);
		Near(new Vector3(0f, 0.4f, 0f), bat.transform.position);

		// Preprocess plays each anim set in turn on the kid and ball animators, Swing before Catch
		// as the logs show. It leaves the kid at the origin near the end of its clip.
		Assert.True(Host.RunUntil(() => Host.Logs.Contains("Catch"), 300));
		Assert.Equal("Swing", Host.Logs.First(l => l == "Swing" || l == "Catch"));
		Assert.Equal("CatchBall", ball.currentState);
		Assert.Equal(Vector3.zero, kid.transform.position);
		Assert.True(kid.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f);

		Assert.True(Host.RunUntil(() => !shooter.gameObject.activeSelf, 3400));
		// The folder name with its drive prefix is created under dataPath, the current directory
		// set above.
		Assert.True(Directory.Exists(Path.Combine(dataPath, "d:/Screenshots")));
		Assert.Equal(avatars.Select(a => "d:/Screenshots/" + a + "_thumbnail.png"), Host.Screenshots);
		Assert.Empty(Host.Exceptions);

		// DebugAI shows the game's debug text in a single GUI text area. TestSly places the sly
		// prefab under Sly at its position, turns root motion off, sets Velocity to 1 and adds an
		// Avatar Items child.
		Global.GameType = GameType.Baseball;
		var game = Prop<BaseballGame>("/BaseballGame");
		Prop<DebugAI>("/Debug");
		var sly = Host.NewPrefab("Avatars/sly.body");
		sly.AddComponent<BaseballPlayer>();
		var rig = new GameObject("Kid");
		rig.transform.parent = sly.transform;
		rig.AddComponent<Animator>().applyRootMotion = true;
		Prop<TestSly>("/Sly").Avatar = "sly";
		Make("/Sly").transform.position = new Vector3(4f, 0f, 4f);
		Host.Step();
		Assert.Equal(new[] { game.GetDebug() }, GUI.textAreas);
		var player = GameObject.Find("Sly").GetComponentInChildren<BaseballPlayer>();
		Assert.Equal(new Vector3(4f, 0f, 4f), player.transform.position);
		var animator = player.GetComponentInChildren<Animator>();
		Assert.False(animator.applyRootMotion);
		Assert.Equal(1f, animator.parameters["Velocity"]);
		Assert.NotNull(animator.transform.Find("Avatar Items"));
	}
}
