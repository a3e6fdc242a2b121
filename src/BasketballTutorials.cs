using UnityEngine;

/// <summary>
/// Fixed integer indices 0 to 3 naming the basketball tutorial topics.
/// </summary>
internal static class BasketballTutorials
{
	internal const int Roster = 0;
	internal const int Powerup = 1;
	internal const int Offense = 2;
	internal const int Defense = 3;
}
