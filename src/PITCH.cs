using UnityEngine;

/// <summary>
/// Pitch types a pitcher can throw, with CURVE as zero.
/// </summary>
public enum PITCH
{ 
	CURVE,
	SLIDER,
	FAST
}
