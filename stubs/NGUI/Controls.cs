// Stand-in for NGUI's controls (UIProgressBar, UISlider, UIButtonColor, UIButton, UIEventTrigger, UICamera): they keep their values and colours and run their delegates when NGUIHost delivers a click, hover or press.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UISlider : UIProgressBar
{
}

public class UIButtonColor : MonoBehaviour
{
	internal enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	internal State state = State.Normal;
	Color mDefaultColor;
	bool mInitDone;

	public Color defaultColor
	{
		get
		{
			Init();
			return mDefaultColor;
		}
		set
		{
			Init();
			mDefaultColor = value;
			SetState(state);
		}
	}

	internal virtual bool interactive
	{
		get { return enabled; }
	}

	internal void SetState(State newState)
	{
		Init();
		state = newState;
		UIWidget widget = GetComponent<UIWidget>();
		if (widget == null)
		{
			return;
		}
		// The widget takes the state's colour at once in this stub, while NGUI's UIButtonColor
		// tweens it there over its duration.
		switch (state)
		{
			case State.Hover:
				widget.color = hover;
				break;
			case State.Pressed:
				widget.color = pressed;
				break;
			case State.Disabled:
				widget.color = Color.grey;
				break;
			default:
				widget.color = mDefaultColor;
				break;
		}
	}

	void Init()
	{
		if (!mInitDone)
		{
			mInitDone = true;
			UIWidget widget = GetComponent<UIWidget>();
			mDefaultColor = widget != null ? widget.color : Color.white;
		}
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	bool mClickable = true;

	public bool isEnabled
	{
		get { return enabled && mClickable; }
		set
		{
			if (mClickable != value)
			{
				mClickable = value;
				SetState(value ? State.Normal : State.Disabled);
			}
		}
	}

	internal bool blocked
	{
		get { return !mClickable; }
	}

	internal override bool interactive
	{
		get { return isEnabled; }
	}

	internal void Click()
	{
		if (current == null && isEnabled)
		{
			current = this;
			try
			{
				EventDelegate.Execute(onClick);
			}
			finally
			{
				current = null;
			}
		}
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public static UIEventTrigger current;

	public List<EventDelegate> onHoverOver = new List<EventDelegate>();
	public List<EventDelegate> onHoverOut = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	internal void Hover(bool isOver)
	{
		Run(isOver ? onHoverOver : onHoverOut);
	}

	internal void Press(bool isPressed)
	{
		Run(isPressed ? onPress : onRelease);
	}

	void Run(List<EventDelegate> list)
	{
		if (current != null)
		{
			return;
		}
		current = this;
		try
		{
			EventDelegate.Execute(list);
		}
		finally
		{
			current = null;
		}
	}
}

public class UICamera : MonoBehaviour
{
	internal static GameObject hoveredObject;

	public static bool isOverUI
	{
		get { return hoveredObject != null && hoveredObject.activeInHierarchy; }
	}
}
