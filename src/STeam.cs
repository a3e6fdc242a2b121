/// <summary>
/// Tracks a team's ball possession; IsAI is the negation of IsHuman.
/// </summary>
public class STeam
{
  protected bool hasBall;
	
	public STeam()
	{
		hasBall = false;
	}

	public bool IsHuman
	{
		get;
		set;
	}

	public bool IsAI
	{
		get
		{
			return !IsHuman;
		}
	}
}
