using UnityEngine;

/// <summary>
/// Basketball trophy identifiers, numbered from zero upward in declaration order.
/// </summary>
internal enum BasketballTrophy
{
	WonAGame,
	SlamDunk,
	SamePlayer40Points,
	SingleGame100Points,
	Won20Games,
	Arcade25000,
	SlamDunk200,
	ThreePointer2000,
	Arcade50000,
	PassBall50NoHandOver,
}
