/*
 * Calls OutOfBoundsTrigger on BaseballGame when the object named Ball_Default enters this trigger;
 * other colliders are ignored.
 */
using UnityEngine;

public class OutOfBoundsTrigger : MonoBehaviour
{
	private void OnTriggerEnter (Collider col)
	{
		if(col.name == "Ball_Default")
		{
			Singleton<BaseballGame>.Instance.OutOfBoundsTrigger();
		}
	}
	
	private void OnTriggerStay (Collider col)
	{
	}
	
	private void OnTriggerExit (Collider col)
	{
	}
}
