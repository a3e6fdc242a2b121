using UnityEngine;

/// <summary>
/// Baseball fielding positions plus non-fielding roles such as batter, bench and running, with None
/// as zero.
/// </summary>
public enum FieldPosition
{
	None,
	Pitcher,
	Catcher,
	FirstBase,
	SecondBase,
	ThirdBase,
	Shortstop,
	LeftField,
	CenterField,
	RightField,
	Batter,
	OnDeck,
	Bench,
	Running,
}
