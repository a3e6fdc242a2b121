/// <summary>
/// Reuses the values of Global.POSITION's LEFT, CENTER and RIGHT, so a cast between them keeps the
/// spot.
/// </summary>
public enum BasketballPositions
{
	PositionLeftWing = Global.POSITION.LEFT,
	PositionKey = Global.POSITION.CENTER,
	PositionRightWing = Global.POSITION.RIGHT,
}
