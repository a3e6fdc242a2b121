/*
 * Draws one stat as a row of dots with a localized name, coloured from a global colour set. The
 * colour index, inversion and name setters reapply colours and the label only on a change, and
 * Start applies them once. The Value and Extra setters redraw which dots are lit. With ExtraEnable
 * set, dots reached only through the extra bonus show in a separate "e" dot instead of the normal
 * one.
 */
using UnityEngine;

public class StatDisplay : MonoBehaviour
{
	private int statValue;
	private int extraValue;

	[SerializeField]
	private int colorSetIndex;

	public int ColorSetIndex
	{
		get { return colorSetIndex; }
		set
		{
			if (value != colorSetIndex)
			{
				colorSetIndex = value;
				Apply();
			}
		}
	}
	
	[SerializeField]
	private string statName;

	[SerializeField]
	private bool invertColors;

	public bool InvertColors
	{
		get { return invertColors; }
		set
		{
			if (value != invertColors)
			{
				invertColors = value;
				Apply();
			}
		}
	}

	public string StatName
	{
		get { return statName; }
		set
		{
			if (value != statName)
			{
				statName = value;
				Apply();
			}
		}
	}


	public int Value
	{
		set { statValue = value; UpdateValue(); }
	}

	private bool extraEnable = false;
	public bool ExtraEnable
	{
		// Setting this does not redraw; it takes effect on the next Value or Extra assignment.
		set
		{ extraEnable = value; }
	}
	public int Extra
	{
		set { extraValue = value; UpdateValue(); }
	}

	private void Start()
	{
		Apply();
	}

	private void Update()
	{
	
	}

	private void Apply()
	{
		ColorSet colorSet = Global.GetColorSet( colorSetIndex );
		
		//Sets bubble back color
		UISprite sprite = gameObject.GetComponent<UISprite>();
		if (sprite != null)
		{
			// Inversion swaps the two colours: the bubble takes Pressed and the dots take Normal,
			// and otherwise the reverse.
			sprite.color = invertColors ? colorSet.Pressed : colorSet.Normal;
		}
		
		for (int i = 1; i <= Global.numberOfDots; i++)
		{
			//Sets dot background colors
			GameObject dot = gameObject.FindChild("Dots/Dot" + i + " Background");
			if (dot != null)
			{
				sprite = dot.GetComponent<UISprite>();
				if (sprite != null)
				{
					sprite.color = invertColors ? colorSet.Normal : colorSet.Pressed;
				}
			}
		}
		
		//Sets "Name" string to the stat nam passed in.
		GameObject name = gameObject.FindChild("Name");
		if (name != null)
		{
			UILabel lab = name.GetComponent<UILabel>();
			lab.text = Loc.Get(statName);
		}
	}
	
	
	private void UpdateValue()
	{
			// Each dot is worth 100 divided by the dot count, using integer division. With 5 dots
			// the step is 20: a value of 45 lights dots 1 and 2, and an extra of 20 makes 65,
			// which adds dot 3 as an extra dot. The value is clamped, but the extra is not.
			int value = Mathf.Clamp(statValue, 0, 100);
			for (int i = 1; i <= Global.numberOfDots; i++)
			{
				bool lit = value >= i * (100 / Global.numberOfDots);
				bool xlit = (value + extraValue) >= i * (100 / Global.numberOfDots);

				GameObject go = gameObject.FindChild("Dots/Dot" + i + " Background");
				if (go != null)
				{
					if (extraEnable)
					{
						// When extras are enabled, the normal background hides for a dot reached
						// only through the extra, so the "e" dot takes its place.
						go.SetActive(lit || !xlit);
					}
					else
					{
						go.SetActive(true);
					}
				}

				go = gameObject.FindChild("Dots/Dot" + i + " Background/Dot" + i);
				if (go != null)
				{
					go.SetActive(lit);
				}
				
				go = gameObject.FindChild("Dots/Dot" + i + "e Background");
				if (go != null)
				{
					if (extraEnable)
					{
						go.SetActive(!lit && xlit);
					}
					else
					{
						go.SetActive(false);
					}
				}
				
				GameObject go2 = gameObject.FindChild("Dots/Dot" + i + "e Background/Dot" + i + "e");
				if (go2 != null)
				{
					if (extraEnable)
					{
						go2.SetActive(!lit && xlit);
					}
					else
					{
						go2.SetActive(false);
					}
				}
			}
	}
}
