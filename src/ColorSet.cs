/*
 * Pair of UI colours whose Hover is their per-channel average at full alpha; FromRgb turns 0–255
 * channels into clamped 0–1 floats.
 */
using UnityEngine;

public class ColorSet
{
	public Color Normal;
	public Color Pressed;
	
	public Color Hover
	{
		get
		{
			return new Color((Normal.r + Pressed.r) * 0.5f, (Normal.g + Pressed.g) * 0.5f, (Normal.b + Pressed.b) * 0.5f);
		}
	}
	
	public static Color FromRgb(int r, int g, int b)
	{
		return new Color(Mathf.Clamp01(r / 255.0f), Mathf.Clamp01(g / 255.0f), Mathf.Clamp01(b / 255.0f));
	}
}
