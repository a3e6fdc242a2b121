// The start: does the host's part for the boot scene, then steps frames until the game loads its level.
using System;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		// The game type is taken from the first argument, or "Baseball" when there is none.
		// Enum.Parse throws on a name that is not in GameType, so an unknown argument ends the run
		// before any frame.
		var gameType = (GameType)Enum.Parse(typeof(GameType), args.Length > 0 ? args[0] : "Baseball");
		Host.Reset();
		Host.Logged += Console.WriteLine;

		var root = new GameObject("UI Root");
		var panel = new GameObject("Panel");
		panel.transform.parent = root.transform;
		new GameObject("Initial").transform.parent = panel.transform;
		var legal = new GameObject("Legal");
		legal.transform.parent = panel.transform;
		legal.SetActive(false);
		// Warning starts inactive. Its becoming active is the second way the frame loop below can
		// stop.
		var warning = new GameObject("Warning");
		warning.transform.parent = root.transform;
		warning.SetActive(false);
		var bar = new GameObject("Progress Bar");
		bar.transform.parent = panel.transform;

		var bootstrap = new GameObject("Bootstrap").AddComponent<Bootstrap>();
		bootstrap.gameType = gameType;
		bootstrap.progressBar = bar.AddComponent<UIProgressBar>();

		// Frames step until some level loads or the warning shows. The exit code is 0 only when
		// the loaded level's name equals the game type's name, as with "Baseball".
		Host.RunUntil(() => Host.LoadedLevel != null || warning.activeSelf);
		Console.WriteLine(Host.LoadedLevel == gameType.ToString() ? "Reached level " + Host.LoadedLevel : "Boot stopped before its level");
		return Host.LoadedLevel == gameType.ToString() ? 0 : 1;
	}
}
