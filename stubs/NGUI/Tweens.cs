// Stand-in for NGUI's tweens (UITweener, TweenColor, TweenWidth): each frame moves a widget's colour or width toward its end over the tween's duration.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	internal float duration = 1f;
	internal float factor;
	internal float direction = 1f;

	public void PlayForward()
	{
		direction = 1f;
		enabled = true;
	}

	public void PlayReverse()
	{
		direction = -1f;
		enabled = true;
	}

	internal static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.duration = duration;
		comp.factor = 0f;
		comp.direction = 1f;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		// Progress is linear and runs once in this stub; NGUI's UITweener also shapes it with an
		// animation curve and can loop or ping-pong.
		factor += (duration > 0f ? 1f / duration : 1000f) * Time.deltaTime * direction;
		if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			Sample(factor);
			enabled = false;
		}
		else
		{
			Sample(factor);
		}
	}

	internal abstract void Sample(float f);
}

public class TweenColor : UITweener
{
	internal Color from = Color.white;
	internal Color to = Color.white;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		UIWidget widget = go.GetComponent<UIWidget>();
		comp.from = widget != null ? widget.color : comp.to;
		comp.to = color;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}

	internal override void Sample(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.color = new Color(from.r + (to.r - from.r) * f, from.g + (to.g - from.g) * f, from.b + (to.b - from.b) * f, from.a + (to.a - from.a) * f);
		}
	}
}

public class TweenWidth : UITweener
{
	internal int from = 100;
	internal int to = 100;

	internal override void Sample(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
		{
			widget.width = (int)System.Math.Round(from + (to - from) * f);
		}
	}
}
