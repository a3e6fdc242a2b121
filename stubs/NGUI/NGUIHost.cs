// Stand-in for NGUI's UICamera input: the host's part, delivering a click, hover, press or drop to an object as a touch on it would.
using System;
using UnityEngine;

internal static class NGUIHost
{
	internal static bool Click(GameObject go)
	{
		if (!Reachable(go))
		{
			return false;
		}
		foreach (Component c in go.components.ToArray())
		{
			Deliver(c, "OnClick", null, delegate
			{
				if (c is UIButton)
				{
					((UIButton)c).Click();
				}
			});
		}
		return true;
	}

	internal static bool Hover(GameObject go, bool isOver)
	{
		if (!Reachable(go))
		{
			return false;
		}
		Touch(go, isOver);
		foreach (Component c in go.components.ToArray())
		{
			Deliver(c, "OnHover", isOver, delegate
			{
				Colour(c, isOver ? UIButtonColor.State.Hover : UIButtonColor.State.Normal);
				if (c is UIEventTrigger)
				{
					((UIEventTrigger)c).Hover(isOver);
				}
			});
		}
		return true;
	}

	internal static bool Press(GameObject go, bool isPressed)
	{
		if (!Reachable(go))
		{
			return false;
		}
		Touch(go, isPressed);
		foreach (Component c in go.components.ToArray())
		{
			Deliver(c, "OnPress", isPressed, delegate
			{
				Colour(c, isPressed ? UIButtonColor.State.Pressed : UIButtonColor.State.Normal);
				if (c is UIEventTrigger)
				{
					((UIEventTrigger)c).Press(isPressed);
				}
			});
		}
		return true;
	}

	internal static bool DragDrop(UIDragDropItem item, GameObject surface)
	{
		if (item == null || !item.enabled || !Reachable(item.gameObject))
		{
			return false;
		}
		item.Drop(surface);
		return true;
	}

	static bool Reachable(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		foreach (Component c in go.components)
		{
			UIButton button = c as UIButton;
			if (button != null && !button.destroyed && button.blocked)
			{
				return false;
			}
		}
		return true;
	}

	static void Touch(GameObject go, bool on)
	{
		if (on)
		{
			UICamera.hoveredObject = go;
		}
		else if (UICamera.hoveredObject == go)
		{
			UICamera.hoveredObject = null;
		}
	}

	static void Colour(Component c, UIButtonColor.State state)
	{
		UIButtonColor button = c as UIButtonColor;
		if (button != null && button.interactive)
		{
			button.SetState(state);
		}
	}

	static void Deliver(Component c, string message, object arg, Action widget)
	{
		if (!(c is MonoBehaviour) || c.destroyed)
		{
			return;
		}
		try
		{
			widget();
		}
		catch (Exception e)
		{
			Host.Exception(e);
		}
		if (arg == null || !Lifecycle.Call(c, message, arg))
		{
			Lifecycle.Call(c, message);
		}
	}
}
