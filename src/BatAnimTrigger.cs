/*
 * Watches a trigger for the object named Ball_Default, but every handler is empty, so nothing
 * happens.
 */
using UnityEngine;

public class BatAnimTrigger : MonoBehaviour
{
	private void OnTriggerEnter (Collider col)
	{
		if(col.name == "Ball_Default")
		{
		}
	}
	
	private void OnTriggerStay (Collider col)
	{
	}
	
	private void OnTriggerExit (Collider col)
	{
	}
}
