/*
 * Drives the game's Bootstrap through the host's boot scene. The cases are a first start with no
 * reachable content server, which falls back to the packaged index, then a restart that reuses the
 * bundle cached in the data folder. They also cover the Basketball legal panel's timing and a
 * ResourcesBundle reading a zip written to Application.dataPath.
 */
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Fact]
	public void BootsOfflineFromThePackageThenFromTheCache()
	{
		Boot(GameType.Baseball);

		Assert.Equal("Baseball", Host.LoadedLevel);
		Assert.Contains(Host.Logs, l => l.StartsWith("ERROR: ") && l.Contains("dlc.gamecontent.example"));
		Assert.Contains("^^^^ Loading offline index from package", Host.Logs);
		Assert.True(File.Exists(Path.Combine(dataPath, "ActionTrack_v1.unity3d")));
		Assert.True(Global.kids.Count >= 9);
		Assert.Equal(3, Global.teams.Count);
		Assert.True(Unibiller.Initialised);
		Assert.Same(FPHelper.script, Object.FindObjectOfType(typeof(Fingerprint)));
		Assert.Equal(0, Profile.instance.pros["mccutchen"]);
		int kids = Global.kids.Count;

		// Restart keeps the data folder, so the second boot must find the bundle the first one
		// wrote and must not add the same kids again.
		Restart();
		Boot(GameType.Baseball);

		Assert.Contains("Found cached bundle ActionTrack", Host.Logs);
		Assert.Contains("Already loaded bundle ActionTrack", Host.Logs);
		Assert.Equal("Baseball", Host.LoadedLevel);
		Assert.Equal(kids, Global.kids.Count);
	}

	[Fact]
	public void BasketballShowsTheLegalPanelForTwoSecondsBeforeItsLevel()
	{
		BootScene(GameType.Basketball);
		Host.RunUntil(() => BootHelper.loaded);
		Host.Step();
		int shownAt = Host.Frame;

		Assert.True(GameObject.Find("/UI Root/Panel/Legal") != null);
		Assert.Null(GameObject.Find("/UI Root/Panel/Initial"));
		Host.RunUntil(() => Host.LoadedLevel != null);
		Assert.Equal("Basketball", Host.LoadedLevel);
		// The panel is checked on the step after loading finishes; the level must follow 59 to 61
		// frames later.
		Assert.InRange(Host.Frame - shownAt, 59, 61);
	}

	[Fact]
	public void TheResourcesBundleServesItsBundleWhenItsSceneLoadsAgain()
	{
		string path = Application.dataPath + "\\ResourcesBundle.unity3d";
		using (ZipArchive zip = ZipFile.Open(path, ZipArchiveMode.Create))
		using (StreamWriter writer = new StreamWriter(zip.CreateEntry("ball.txt").Open()))
		{
			writer.Write("red");
		}
		try
		{
			Host.RegisterScene("Intro", () => new GameObject("Resources").AddComponent<ResourcesBundle>());
			Application.LoadLevel("Intro");
			Assert.True(Host.RunUntil(() => ResourcesBundle.instance != null && ResourcesBundle.instance.initialized, 10));

			// The same scene loads a second time, and one step later Load must still return the
			// text stored in ball.txt.
			Application.LoadLevel("Intro");
			Host.Step();
			Assert.Equal("red", ((TextAsset)ResourcesBundle.Load("ball")).text);
		}
		finally
		{
			File.Delete(path);
		}
	}
}
