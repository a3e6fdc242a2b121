using UnityEngine;

/// <summary>
/// Fixed integer indices 0 to 7 naming the baseball tutorial topics, from roster through game
/// settings.
/// </summary>
internal static class BaseballTutorials
{
	internal const int Roster = 0;
	internal const int Pitching = 1;
	internal const int Fielding = 2;
	internal const int PickOff = 3;
	internal const int Batting = 4;
	internal const int BaseRunning = 5;
	internal const int Powerup = 6;
	internal const int GameSettings = 7;
}
