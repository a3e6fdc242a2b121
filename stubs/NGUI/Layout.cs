// Stand-in for NGUI's layout (UIGrid, UIScrollView, UICenterOnChild): places children in cells and moves the scroll view; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	internal bool sorted;
	internal float cellWidth = 200f;
	internal float cellHeight = 200f;
	internal int maxPerLine;

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	/// <summary>
	/// Children are always laid out in rows from the parent's origin in this stub; NGUI's UIGrid
	/// can also arrange them vertically and offset them by its pivot.
	/// </summary>
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform t = list[i];
			t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, t.localPosition.z);
		}
	}

	List<Transform> GetChildList()
	{
		List<Transform> children = transform.children;
		List<Transform> list = new List<Transform>(children);
		if (sorted)
		{
			list.Sort(delegate(Transform a, Transform b)
			{
				int order = string.CompareOrdinal(a.name, b.name);
				return order != 0 ? order : children.IndexOf(a) - children.IndexOf(b);
			});
		}
		return list;
	}
}

public class UIScrollView : MonoBehaviour
{
	Vector3 mHome;
	bool mHomeSet;

	public void ResetPosition()
	{
		transform.localPosition = home;
	}

	internal Vector3 home
	{
		get
		{
			if (!mHomeSet)
			{
				mHomeSet = true;
				mHome = transform.localPosition;
			}
			return mHome;
		}
	}
}

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject
	{
		get { return mCenteredObject; }
	}

	public void CenterOn(Transform target)
	{
		if (target == null)
		{
			return;
		}
		UIScrollView view = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (view != null)
		{
			Transform t = view.transform;
			Vector3 center = t.parent != null ? t.parent.TransformPoint(view.home) : view.home;
			Vector3 offset = target.position - center;
			offset.z = 0f;
			// The view jumps straight there in this stub, while NGUI's UICenterOnChild springs the
			// panel there over time.
			t.position = t.position - offset;
		}
		mCenteredObject = target.gameObject;
	}
}
