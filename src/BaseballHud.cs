/*
 * Routes the baseball HUD's button presses and the Escape key to the BaseballGame singleton. Each
 * swing choice stores a hit type and puts the batter-runner into a ready state; in arcade mode it
 * also starts the pitch. Pitch choices store the pitch and tell the defensive team, and base and
 * mound buttons forward straight to the game. Most actions play a click sound, and swing and pitch
 * choices also log a metric.
 */
using UnityEngine;
using Quadarel;

public class BaseballHud : BaseScreen
{
	// Allow keyboard hot keys
	protected override void Update() {
		base.Update();
		// Escape goes through the same method as the pause button, so it is ignored while the game
		// is already paused.
		if (Input.GetKeyDown(KeyCode.Escape))
			OnPauseButtonClicked();
	}

	public void OnPauseButtonClicked()
	{
        // The guard stops repeated presses during a pause from reopening the menu or replaying the
        // dialog sound.
        if(GameTime.Paused == false)
        {
			ShowUI("Pause Menu");
	        GlobalSingleton<AudioManager>.Instance.DialogOpen();
        }
	}
	
	public void OnFlyClicked()
	{
		// The hit type is stored before either branch runs. The two branches differ only in the
		// ready state given to the batter-runner, the click sound and the metric name.
		Singleton<BaseballGame>.Instance.SetPowerBall();

		if (Global.arcade) 
		{
			// In arcade mode, picking a swing also starts the pitch, with 1.2f passed to
			// StartArcadePitch. No click sound plays on this path.
			Singleton<BaseballGame>.Instance.StartArcadePitch(1.2f);
			Singleton<BaseballGame>.Instance.GetBatterRunner().SetState(PLAYER_STATE.ARCADE_BATTER_IDLE_READY);
			FPHelper.Metric("Player_Arcade_ChooseBatType", "PowerHit");
		}
		else
		{
			// Outside arcade mode the pitch is not started here; the batter-runner only moves to
			// BATTER_IDLE_READY.
			Singleton<BaseballGame>.Instance.GetBatterRunner().SetState(PLAYER_STATE.BATTER_IDLE_READY);
			GlobalSingleton<AudioManager>.Instance.Click();
			FPHelper.Metric("Player_GamePlay_ChooseBatType", "PowerHit");
		}
	}

	public void OnDriveClicked()
	{
		// Same flow as OnFlyClicked, with SetLineDrive and the LineDrive metric value.
		Singleton<BaseballGame>.Instance.SetLineDrive();

		if (Global.arcade)
		{
			Singleton<BaseballGame>.Instance.StartArcadePitch(1.2f);
			Singleton<BaseballGame>.Instance.GetBatterRunner().SetState(PLAYER_STATE.ARCADE_BATTER_IDLE_READY);
			FPHelper.Metric("Player_Arcade_ChooseBatType", "LineDrive");
		}
		else
		{
			Singleton<BaseballGame>.Instance.GetBatterRunner().SetState(PLAYER_STATE.BATTER_IDLE_READY);
			GlobalSingleton<AudioManager>.Instance.Click();
			FPHelper.Metric("Player_GamePlay_ChooseBatType", "LineDrive");
		}
	}

	public void OnBuntClicked()
	{
		// Same flow as OnFlyClicked, with SetBunt and the Bunt metric value.
		Singleton<BaseballGame>.Instance.SetBunt();

		if (Global.arcade)
		{
			Singleton<BaseballGame>.Instance.StartArcadePitch(1.2f);
			Singleton<BaseballGame>.Instance.GetBatterRunner().SetState(PLAYER_STATE.ARCADE_BATTER_IDLE_READY);
			FPHelper.Metric("Player_Arcade_ChooseBatType", "Bunt");
		} 
		else
		{
			Singleton<BaseballGame>.Instance.GetBatterRunner().SetState(PLAYER_STATE.BATTER_IDLE_READY);
			GlobalSingleton<AudioManager>.Instance.Click();
			FPHelper.Metric("Player_GamePlay_ChooseBatType", "Bunt");
		}
	}

	public void OnCurveClicked()
	{
		// The pitch is stored first and then DefensiveTeam.PitchSelected is called. Pitch buttons
		// have no arcade branch, so they always log under the GamePlay metric name.
		Singleton<BaseballGame>.Instance.SelectCurve();
		Singleton<BaseballGame>.Instance.DefensiveTeam.PitchSelected();
		GlobalSingleton<AudioManager>.Instance.Click();
		FPHelper.Metric("Player_GamePlay_ChoosePitch", "Curve");
	}

	public void OnSliderClicked()
	{
		Singleton<BaseballGame>.Instance.SelectSlider();
		Singleton<BaseballGame>.Instance.DefensiveTeam.PitchSelected();
		GlobalSingleton<AudioManager>.Instance.Click();
		FPHelper.Metric("Player_GamePlay_ChoosePitch", "Slider");
	}

	public void OnFastBallClicked()
	{
		Singleton<BaseballGame>.Instance.SelectFastBall();
		Singleton<BaseballGame>.Instance.DefensiveTeam.PitchSelected();
		GlobalSingleton<AudioManager>.Instance.Click();
		FPHelper.Metric("Player_GamePlay_ChoosePitch", "Fastball");
	}

	/// <summary>
	/// Base buttons forward to the game singleton and play a click, but log no metric.
	/// </summary>
	public void FirstBaseClicked()
	{
		Singleton<BaseballGame>.Instance.FirstBaseClicked();
		GlobalSingleton<AudioManager>.Instance.Click();
	}

	public void SecondBaseClicked()
	{
		Singleton<BaseballGame>.Instance.SecondBaseClicked();
		GlobalSingleton<AudioManager>.Instance.Click();
	}

	public void ThirdBaseClicked()
	{
		Singleton<BaseballGame>.Instance.ThirdBaseClicked();
		GlobalSingleton<AudioManager>.Instance.Click();
	}

	public void HomeBaseClicked()
	{
		// The home plate button maps to the game's FourthBaseClicked.
		Singleton<BaseballGame>.Instance.FourthBaseClicked();
		GlobalSingleton<AudioManager>.Instance.Click();
	}

	public void PitchersMoundClicked()
	{
		Singleton<BaseballGame>.Instance.PitchersMoundClicked();
		GlobalSingleton<AudioManager>.Instance.Click();
	}

	public void OnMouseDown()
	{
	}
	
	public void OnMouseUp()
	{
	}
	
}
