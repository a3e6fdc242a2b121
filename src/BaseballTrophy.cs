using UnityEngine;

/// <summary>
/// Baseball trophy identifiers, numbered from zero upward in declaration order.
/// </summary>
internal enum BaseballTrophy
{
	HomeRun,
	WonAGame,
	StruckOut,
	Won10Games,
	GrandSlam,
	DoublePlay,
	Arcade25000,
	Strikes1000,
	HomeRuns100,
	Arcade50000,
}
