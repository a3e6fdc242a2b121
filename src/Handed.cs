using UnityEngine;

/// <summary>
/// Which hand a player uses, with Right as the zero default.
/// </summary>
public enum Handed
{
	Right,
	Left,
}
