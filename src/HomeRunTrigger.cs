/*
 * Plays a long cheer when something enters this trigger, and calls HomeRunTrigger on BaseballGame
 * for the object named Ball_Default.
 */
using UnityEngine;

public class HomeRunTrigger : MonoBehaviour
{
	private void OnTriggerEnter (Collider col)
	{
		// Runs before the name check, so any collider sets off the cheer.
		GlobalSingleton<Quadarel.AudioManager>.Instance.CheerLong();
		
		if(col.name == "Ball_Default")
		{
			Singleton<BaseballGame>.Instance.HomeRunTrigger();
		}
	}
	
	private void OnTriggerStay (Collider col)
	{
	}
	
	private void OnTriggerExit (Collider col)
	{
	}
}
