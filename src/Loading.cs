/*
 * Shows the selected field's loading image and logo. After a quarter second it loads either the
 * gameplay scene for the current game type or, when MainMenu is set, the scene named after the
 * game type alone.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
	bool loading;
	float time;

	public static bool MainMenu;
	
	void Start()
	{
		loading = false;
		time = 0.0f;
		
		UITexture uiTexture = gameObject.FindChild("Background").GetComponent<UITexture>();
		uiTexture.mainTexture = Resources.Load(Global.GameType.ToString() + "/Fields/" + Global.selectedField + ".loading") as Texture;
		
		uiTexture = gameObject.FindChild("Field Logo").GetComponent<UITexture>();
		uiTexture.mainTexture = Resources.Load(Global.GameType.ToString() + "/Fields/" + Global.selectedField + ".logo") as Texture;
	}
	
	void Update()
	{
		// Unpauses and resets the time multiplier every frame so that GameTime.DeltaTime advances
		// the timer below.
		GameTime.Paused = false;
		GameTime.TimeMultiplier = 1f;
		
		if(!loading)
		{
			time += GameTime.DeltaTime;
			
			if(time > 0.25f)
			{
				loading = true;
				Application.LoadLevel((MainMenu ? "" : "gameplay") + Global.GameType.ToString());
				// The flag is cleared once used, so the next load goes to gameplay unless it is
				// set again.
				MainMenu = false;
			}
		}
	}
}
