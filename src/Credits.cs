/*
 * Credits screen that shows only a back button; the button returns to the main menu with a
 * dialog-close sound.
 */
using UnityEngine;

public class Credits : BaseScreen
{

	protected override void Update ()
	{
		base.Update ();

		if(!this.initialized)
		{
			this.initialized = true;

			HideNextButton();
			ShowBackButton(new EventDelegate(this.OnBackClick));
			HidePlayButton();
			HidePointsContainer();
		}
	}

	public void OnBackClick ()
	{
		ShowUI("Main Menu");

		GlobalSingleton<Quadarel.AudioManager>.Instance.DialogClose();
	}
}
