/*
 * Calls BallEnterStrikeZone on BaseballGame when the object named Ball_Default enters this
 * trigger; other colliders are ignored.
 */
using UnityEngine;

public class StrikeZoneTrigger : MonoBehaviour
{
	private void OnTriggerEnter (Collider col)
	{
		if(col.name == "Ball_Default")
		{
			Singleton<BaseballGame>.Instance.BallEnterStrikeZone();
		}
	}
	
	private void OnTriggerStay (Collider col)
	{
	}
	
	private void OnTriggerExit (Collider col)
	{
	}
}
