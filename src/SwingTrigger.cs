/*
 * Trigger component whose enter and exit callbacks do nothing.
 */
using UnityEngine;

public class SwingTrigger : MonoBehaviour
{
	void OnTriggerEnter (Collider other)
	{
	}
	
	void OnTriggerExit (Collider other)
	{
	}
}
