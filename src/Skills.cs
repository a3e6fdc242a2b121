/// <summary>
/// Holds a kid's five skills in fixed slots whose meaning depends on the game type, with baseball
/// and basketball property names aliasing the same slots. Deserialize picks the key list for
/// Global.GameType and fills each slot from its matching JSON field.
/// </summary>
public class Skills
{
	private Skill[] _skill = new Skill[5];
	
	public Skills()
	{
		for(int i = 0; i < _skill.Length; i++)
		{
			_skill[i] = new Skill();
		}
	}
	
	public Skill skill0 { get { return _skill[0]; } }
	public Skill skill1 { get { return _skill[1]; } }
	public Skill skill2 { get { return _skill[2]; } }
	public Skill skill3 { get { return _skill[3]; } }
	public Skill skill4 { get { return _skill[4]; } }
	
	private static string[] _baseballSkills = { "Pitching", "Batting", "Power", "Fielding", "Speed" };
	private static string[] _basketballSkills = {"3 Point", "Steals", "Rebound", "Dunking", "Speed" };
	private static string[] _footballSkills = { "TBD0", "TBD1", "TBD2", "TBD3", "TBD4" };

	/// <summary>
	/// Both names return the same object, so reading the other sport's name gives this sport's stat
	/// in that slot.
	/// </summary>
	public Skill Pitching { get { return _skill[0]; } }
	public Skill ThreePointShooting { get { return _skill[0]; } }

	public Skill Batting { get { return _skill[1]; } }
	public Skill Steals { get { return _skill[1]; } }

	public Skill Power { get { return _skill[2]; } }
	public Skill Rebounding { get { return _skill[2]; } }

	public Skill Fielding { get { return _skill[3]; } }
	public Skill Dunking { get { return _skill[3]; } }

	public Skill Speed { get { return _skill[4]; } }
	
	public void Deserialize(JSONObject json)
	{
		// The baseball names are the default, so any game type not listed in the switch uses them.
		string[] skillNames = _baseballSkills;
		switch( Global.GameType )
		{
		case GameType.Basketball:
			skillNames = _basketballSkills;
			break;
		case GameType.Football:
			skillNames = _footballSkills;
			break;
		}
		for (int i = 0; i < skillNames.Length;i++)
		{
			JSONObject jskill = json.GetField(skillNames[i]);
			// A missing key leaves the slot at its defaults: Actual 0, Max 100, and no name or ID.
			if (jskill != null)
			{
				_skill[i].Deserialize(jskill, skillNames[i], i);
			}
		}
	}
}
