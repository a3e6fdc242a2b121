/// <summary>
/// Holds one stat of a kid: a base value and cap read from JSON, a separately set Extra bonus, and
/// InGame as their sum. Deserialize also records the JSON key and slot index, and DisplayName
/// localizes the key prefixed by the game type, such as "Baseball Pitching".
/// </summary>
public class Skill
{
	private const int MaxStat = 100;
	private const int StepStat = 10;
	
	private string _jsonName;
	private int _id;

	private int _actual = 0;
	public int Actual
	{
		get { return _actual; }
		set { _actual = value; }
	}
	private int _extra = 0;
	public int Extra
	{
		get { return _extra; }
		set { _extra = value; }
	}

	private int _max = MaxStat;
	public int Max
	{
		get { return _max; }
		set { _max = value; }
	}
	
	public int InGame
	{
		get { return Actual + Extra; }
	}

	public int ID
	{
		get { return _id; }
	}
	
	public void Deserialize(JSONObject json, string jsonName, int i)
	{
		json.GetField(ref _max, "Max");
		json.GetField(ref _actual, "Actual");
		_jsonName = jsonName;
		_id = i;
	}
	
	public string JsonName
	{
		get { return _jsonName; }
	}
	
	public string DisplayName
	{
		get { return Loc.Get(Global.GameType.ToString() + " " + _jsonName); }
	}
	
}
