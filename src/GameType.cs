using UnityEngine;

/// <summary>
/// The three sports a game can be; Tutorial switches on it to pick sprites.
/// </summary>
public enum GameType
{
	Baseball,
	Basketball,
	Football,
}
