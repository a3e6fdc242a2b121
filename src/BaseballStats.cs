/// <summary>
/// Player tallies; ERA is earned runs per nine innings, so 3 over 6 gives 4.5.
/// </summary>
struct BaseballStats
{
	public int runs;
	public int atBats;
	public int baseHits;
	
	public int earnedRuns;
	
	public int inningsPitched;
	
	public int errors;
	
	public float ERA
	{
		get { return inningsPitched > 0 ? 
			(float)earnedRuns / (float)inningsPitched * 9.0f : 0.0f;
		}
	}
}
