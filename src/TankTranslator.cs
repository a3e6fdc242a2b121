/*
 * Jumps the object sideways by TranslateDistance on a key press and, when enabled, shifts its
 * child trail renderers by the same offset.
 */
using UnityEngine;

public class TankTranslator : MonoBehaviour 
{
	void Update()
	{
		Vector3 translateDistance = Vector3.zero;
		
		// A wins if both keys go down in one frame; D moves along the negative right axis.
		if (Input.GetKeyDown(KeyCode.A))
		{
			translateDistance = transform.right * TranslateDistance;
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			translateDistance = -transform.right * TranslateDistance;
		}

		if (translateDistance != Vector3.zero)
		{
			transform.Translate(translateDistance);
			if (TrailTranslationEnabled)
			{
				PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base[] trails = GetComponentsInChildren<PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base>();
				// Each child trail gets the same offset as the tank.
				foreach (PigeonCoopToolkit.Effects.Trails.TrailRenderer_Base trail in trails)
				{
					trail.Translate(translateDistance);
				}
			}
		}
	}
		
	public float	TranslateDistance;
	public bool		TrailTranslationEnabled;
}
