/*
 * Freezes play while the pause screen is shown and restores it on resume or on a confirmed exit.
 * On enable it sets GameTime.Paused and saves, then zeroes, the current game's time multiplier.
 * ResetPausedState puts both back, except while the Settings detour is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseMenu : BaseScreen
{
	bool gotoSettings = false;
	float originalTimeMultiplier;

	void Start()
	{
		gotoSettings = false;
	}

	protected override void Update()
	{
		base.Update();

		// Only set up the menu when this screen is first enabled.
		if (!initialized)
		{
			initialized = true;
			HideNextButton();
			HideBackButton();
			HidePlayButton();
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		GameTime.Paused = true;
		// Returning from Settings re-runs OnEnable. Skipping the save then keeps
		// originalTimeMultiplier from being overwritten with the 0 already set, which would leave
		// the game frozen after resume.
		if (!gotoSettings)
		{
			switch(Global.GameType)
			{
			case GameType.Baseball:
				originalTimeMultiplier = Singleton<BaseballGame>.Instance.TimeMultiplier;
				Singleton<BaseballGame>.Instance.TimeMultiplier = 0f;
				break;
			case GameType.Basketball:
				originalTimeMultiplier = Singleton<BasketballGame>.Instance.TimeMultiplier;
				Singleton<BasketballGame>.Instance.TimeMultiplier = 0f;
				break;
			case GameType.Football:
				Debug.Log("Football not set up yet for time multiplier");
				break;
			}
		}
	}

	public void OnMainMenuClick()
	{
		Notification.ShowDialog(Loc.Get("Exit Confirmation"));
		StartCoroutine(DoExitMainMenu());
	}

	IEnumerator DoExitMainMenu()
	{
		// Waits a frame at a time until the dialog's Yes or No sets a result.
		while (Notification.DialogResult == 0)
		{
			yield return null;
		}

		if (Notification.DialogResult == 2) // answer is NO
		{
			Debug.Log("Game exit cancelled.");
			yield break;
		}

		gotoSettings = false;
		ResetPausedState();
		Loading.MainMenu = true;
		// Loads the per-game loading scene, for example loadingBaseball.
		Application.LoadLevel("loading" + Global.GameType.ToString());
	}

	public void OnResumeGameClick()
	{
		// Clearing the flag first lets ResetPausedState restore time even after a visit to
		// Settings.
		gotoSettings = false;
		ResetPausedState();
		ShowUI("Hud");
		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogClose();
	}

	public void OnSettingsClick()
	{
		gotoSettings = true;
		ShowUI("Settings");
		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogOpen();
	}

	private void ResetPausedState(){
		if(!gotoSettings){
			GameTime.Paused = false;
			switch(Global.GameType)
			{
			case GameType.Baseball:
				Singleton<BaseballGame>.Instance.TimeMultiplier = originalTimeMultiplier;
				break;
			case GameType.Basketball:
				Singleton<BasketballGame>.Instance.TimeMultiplier = originalTimeMultiplier;
				break;
			case GameType.Football:
				Debug.Log("Football not set up yet for time multiplier");
				break;
			}
		}
	}
}
