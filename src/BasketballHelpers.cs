/// <summary>
/// Returns the team of the player the ball is locked to, or null when it isn't locked.
/// </summary>
public static class BasketballHelpers
{
    public static BasketballTeam WhichTeamHasTheBall()
    {
        BasketballPlayer player = Basketball.ball.IsLocked();

        if (!player)
        {
            return null;
        }

        return player.GetTeam();
    }
}
