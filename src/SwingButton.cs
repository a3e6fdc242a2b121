/*
 * Component whose SwingClicked handler does nothing.
 */
using UnityEngine;

public class SwingButton : MonoBehaviour
{
	public void SwingClicked ()
	{
	}
}
