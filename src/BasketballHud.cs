/*
 * Opens the pause menu from the Escape key or the pause button, with a dialog sound.
 */
using UnityEngine;
using Quadarel;

public class BasketballHud : BaseScreen
{
    protected override void Update()
    {
        base.Update();

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnPauseButtonClicked();
        }
    }

    public void OnPauseButtonClicked()
    {
        // While the game is already paused, both inputs do nothing.
        if (!GameTime.Paused)
        {
            ShowUI("Pause Menu");
            GlobalSingleton<AudioManager>.Instance.DialogOpen();
        }
    }
}
