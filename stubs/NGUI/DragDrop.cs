// Stand-in for NGUI's drag and drop (UIDragDropItem, UIDragDropContainer): a drop released on a container's surface moves the item under it.
using System;
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	/// <summary>
	/// Only None exists in this stub; NGUI's UIDragDropItem also offers Horizontal, Vertical and
	/// PressAndHold.
	/// </summary>
	public enum Restriction
	{
		None,
	}

	public Restriction restriction = Restriction.None;

	internal void Drop(GameObject surface)
	{
		Transform from = transform.parent;
		try
		{
			OnDragDropRelease(surface);
		}
		catch (Exception e)
		{
			Host.Exception(e);
		}
		Reposition(from);
		Reposition(transform.parent);
	}

	protected virtual void OnDragDropRelease(GameObject surface)
	{
		UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
		if (container != null)
		{
			transform.parent = container.reparentTarget != null ? container.reparentTarget : container.transform;
			Vector3 pos = transform.localPosition;
			pos.z = 0f;
			transform.localPosition = pos;
		}
	}

	static void Reposition(Transform parent)
	{
		UIGrid grid = parent != null ? NGUITools.FindInParents<UIGrid>(parent.gameObject) : null;
		if (grid != null)
		{
			grid.Reposition();
		}
	}
}

public class UIDragDropContainer : MonoBehaviour
{
	public Transform reparentTarget;
}
