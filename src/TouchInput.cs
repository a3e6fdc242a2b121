/*
 * Tracks mouse button 0 as a series of touches, with positions kept as fractions of the screen
 * size. Update creates a TouchItem on press, updates its end point and time while the button is
 * held, and marks it released when the button is let go. currentTouch holds the active touch's id,
 * or -1 when there is none. Delta and speed queries read that touch. Released touches stay in the
 * list until TouchFlush or TouchFlushAll removes them.
 */
using UnityEngine;
using System.Collections.Generic;

public class TouchItem
{
	// single id for a touch
	public int id;
	public bool isTouching;

	public Vector3 startPos;
	public float startTime;
	public Vector3 endPos;
	public float endTime;
	
	public TouchItem(float x, float y)
	{
		// Pre-increments the shared counter, so each new item takes its next value.
		id = ++Global.staticTouchID;
		startPos = new Vector3(x, y, 1.0f);
		// The delta is zero until the first move; endTime stays 0 until TouchMove sets it.
		endPos = startPos;
		isTouching = true;
	}

	public float TouchTime()
	{
		return endTime - startTime;
	}

	public void TouchCancel ()
	{
		isTouching = false;
	}
}

public class TouchInput : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		touches = new List<TouchItem>();
		touches.Clear();
		currentTouch = -1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButton(0) == true) // If touch is down
		{
			// The press frame only creates the touch; movement is recorded from the next frame.
			if (currentTouch == -1) // There is no current touch
			{
				currentTouch = TouchAdd(); // Add touch
			}
			else
			{
				TouchMove(currentTouch); // Update touch			
			}
		}
		else if (currentTouch != -1) // Touch has ended
		{
			TouchRelease(currentTouch); // Update current touch		
		}

		foreach(TouchItem item in touches)
		{
			if(item.isTouching == true)
			{
				Vector3 start = item.startPos;
				Vector3 end = item.endPos;
				start.z = 1.0f;
				end.z = 1.0f;
				
				Debug.DrawLine(start, end, Color.red);
			}
		}
	}

	public TouchItem TouchGet ()
	{
		foreach (TouchItem item in touches)
		{
			if (item.isTouching == true)
			{
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns false with a zero delta when no touch is active; otherwise end minus start, so start
	/// (0.2,0.5) and end (0.5,0.5) give (0.3,0,0).
	/// </summary>
	public bool TouchGetDelta (ref Vector3 delta)
	{
		if (currentTouch == -1) // There is no current touch
		{
			delta.Set(0, 0, 0);
			return false;
		}

		TouchItem Item = TouchFind(currentTouch);
		if(Item != null)
		{
			Vector3 start = Item.startPos;
			Vector3 end = Item.endPos;

			delta = end - start;
		}
		return true;
	}

	/// <summary>
	/// Distance in screen fractions per GameTime unit, so 0.3 over 0.5 gives 0.6; zero elapsed time
	/// returns 0.
	/// </summary>
	public float TouchGetSpeed ()
	{
		if(currentTouch == -1) // There is no current touch
		{
			return 0.0f;
		}

		TouchItem Item = TouchFind(currentTouch);
		if(Item != null)
		{
			float Length = (Item.endPos - Item.startPos).magnitude;
			float Time = Item.endTime - Item.startTime;
			if(Time == 0)
			{
				return Time;
			}

			return (Length / Time);
		}
		return 0.0f;
	}

	void TouchMove (int id)
	{
		TouchItem Item = TouchFind(id);
		if(Item != null)
		{
			Vector2 UpdatePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			UpdatePosition.x /= Screen.width; 
			UpdatePosition.y /= Screen.height; 
			Item.endTime = GameTime.CurrentTime;
			Item.endPos.x = UpdatePosition.x;
			Item.endPos.y = UpdatePosition.y;
		}
	}

	int TouchAdd ()
	{
		Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		position.x /= Screen.width; 
		position.y /= Screen.height; 
		TouchItem Item = new TouchItem(position.x, position.y);
		touches.Add(Item);
		Item.startTime = GameTime.CurrentTime;
		currentTouch = Item.id;
		return currentTouch;
	}

	/// <summary>
	/// currentTouch is cleared only if the id is found; the item stays in the list as released.
	/// </summary>
	void TouchRelease (int id)
	{
		TouchItem Item = TouchFind(id);
		if(Item != null)
		{
			Item.isTouching = false;
			currentTouch = -1;
			return;
		}
	}


	/// <summary>
	/// Reverses the normalisation: (0.5,0.25) on an 800x600 screen gives (400,150,1).
	/// </summary>
	public Vector3 TouchToScreen(Vector3 v)
	{
		Vector3 result = new Vector3(v.x * Screen.width, v.y * Screen.height, 1);
		return result;
	}
	
	TouchItem TouchFind (int id)
	{
		foreach(TouchItem item in touches)
		{
			if(item.id == id)
			{
				return item;
			}
		}
		return null;
	}

	public void TouchFlush ()
	{
		if(touches.Count == 0)
		{
			return;
		}

		// Walks backward so that RemoveAt does not shift unvisited items; the active touch is
		// kept.
		for(int i = touches.Count-1;i>-1;--i)
		{
			if(!touches[i].isTouching)
			{
				touches.RemoveAt(i);
			}
		}
	}
	public void TouchFlushAll ()
	{
		touches.Clear();
		// Also resets currentTouch, so the next press starts a new touch.
		currentTouch = -1;
	}

	private List<TouchItem> touches;
	private int currentTouch;
}
