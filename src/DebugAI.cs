/*
 * When Global.debug is set, draws the current game's debug text in a text area at the left edge of
 * the screen. The area starts 20% down, 1% in, and is 25% wide and 60% tall.
 */
using UnityEngine;

public class DebugAI : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void OnGUI()
	{
		if(Global.debug)
		{
			switch(Global.GameType)
			{
				case GameType.Baseball:
					string hq = Singleton<BaseballGame>.Instance.GetDebug();
					GUI.TextArea(new Rect(Screen.width * 0.01f, Screen.height * 0.2f, Screen.width * 0.25f, Screen.height * 0.6f), hq);
					break;
					
				case GameType.Basketball:
					string bb = Singleton<BasketballGame>.Instance.GetDebug();
					GUI.TextArea(new Rect(Screen.width * 0.01f, Screen.height * 0.2f, Screen.width * 0.25f, Screen.height * 0.6f), bb);
					break;

				// Football reads its text from the basketball game singleton.
				case GameType.Football:
					string cfb = Singleton<BasketballGame>.Instance.GetDebug();
					GUI.TextArea(new Rect(Screen.width * 0.01f, Screen.height * 0.2f, Screen.width * 0.25f, Screen.height * 0.6f), cfb);
					break;
			}
		}
	}
}
