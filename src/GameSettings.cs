/*
 * Settings screen. Its first Update sets up the Next and Back buttons and shows a one-time
 * tutorial. The choice handlers store the picked innings, bat and ball in the profile; Next goes
 * to Choose Roster and Back to Choose Field.
 */
using UnityEngine;

public class GameSettings : BaseScreen
{
	protected override void Update()
	{
		base.Update();

		// Runs once, on the first Update while initialized is false.
		if(!initialized)
		{
			initialized = true;

			ShowNextButton(new EventDelegate(NextClicked));
			HidePlayButton();
			ShowBackButton(new EventDelegate(BackClicked));
			HidePointsContainer();

			if (!Profile.instance.HasTutorialShown((int)Global.TUTORIAL.FIRSTGAMESETTINGS))
			{
				Profile.instance.SetTutorialShown((int)Global.TUTORIAL.FIRSTGAMESETTINGS);
				Global.currentTutorial = Global.TUTORIAL.FIRSTGAMESETTINGS;
				gameObject.FindChild("/UI Root/Tutorial Panel").SetActive(true);
			}
		}
	}

	// Each choice is a button named by its value
	public void InningsClicked()
	{
		// int.Parse throws if a button's name is not a whole number; a button named 3 stores 3.
		Profile.instance.numberOfInnings = int.Parse(UIButton.current.name);
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
	}

	public void BatClicked()
	{
		Profile.instance.selectedBat = int.Parse(UIButton.current.name);
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
	}

	public void BallClicked()
	{
		Profile.instance.selectedBall = int.Parse(UIButton.current.name);
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
	}

	private void NextClicked()
	{
		FPHelper.MetricGameSettings();
		ShowUI("Choose Roster");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
	}

	private void BackClicked()
	{
		ShowUI("Choose Field");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Back();
	}
}
