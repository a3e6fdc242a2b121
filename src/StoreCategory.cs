/*
 * The store front screen: choosing coins, powerups or pros sets Store.Category, opens the screen
 * named "Store Category" and logs a tap metric, and coins first require passing the parent gate.
 * Back returns the main-menu camera to its first view when that camera exists, then shows "Main
 * Menu".
 */
using System.Collections;

using UnityEngine;

public class StoreCategory : BaseScreen 
{

    protected override void Update()
    {
        base.Update();

        if (!initialized)
        {
            initialized = true;

            GameObject version = gameObject.FindChild("Version");
            if (version != null)
            {
                // The version label is filled once, on the first frame.
                version.GetComponent<UILabel>().text = BootHelper.Version;
            }

            ShowBackButton(new EventDelegate(OnBackClicked));
            HideNextButton();
            HidePlayButton();
        }
    }
    
    private void OnBackClicked()
    {   
        GameObject menuSceneCamera = GameObject.Find("MenuSceneCamera");
        
        if ( menuSceneCamera  != null )
        {
			MainMenuCamera mc = menuSceneCamera.GetComponent<MainMenuCamera>();
            // The flags are set before CalculateCurrentCamera so that it sees the return request.
            mc.MoveToSecondCamera = false;
            mc.ReturnToFirstCamera = true;
            mc.CalculateCurrentCamera();
        }
		GlobalSingleton<Quadarel.AudioManager>.Instance.Back();
		ShowUI("Main Menu");

		
	}
	
	public void OnCoinsClicked()
    {
		FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SF_Coins_Tap" );
		StartCoroutine( DoParentGate() );
	}

	private IEnumerator DoParentGate()
	{
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
		yield return StartCoroutine( FPHelper.DoParentGate() );
		// The category is set and the screen opened only when the gate passes; otherwise this
		// screen stays.
		if( FPHelper.ParentGateSuccessful )
		{
			Store.Category = "Coins";
			ShowUI("Store Category");
		}
	}

	
	public void OnPowerupsClicked()
	{
		// Category must be set before ShowUI, because Store reads it in its OnEnable.
		Store.Category = "Powerups";
		ShowUI ("Store Category");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
		FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SF_Powerups_Tap" );
	}

	public void OnProsClicked()
	{
		Store.Category = "Pros";
		ShowUI ("Store Category");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Click();
		FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SF_Pros_Tap" );
	}

}
