/*
 * Finds objects by path or partial name and gathers components down a hierarchy. A path starting
 * with "/" is taken from a named root object; any other path is taken from self.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectExtensions
{
	public static GameObject FindChild(this GameObject self, string path)
	{
		Transform t;
		if (path.StartsWith("/"))
		{
			// Splits into at most two parts: "/UI Root/Tutorial" gives "UI Root" and "Tutorial".
			string[] parts = path.Substring(1).Split(new char[] { '/' }, 2);
			GameObject root = GameObject.Find("/" + parts[0]);
			if (root == null)
			{
				return null;
			}
			t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
		}
		else
		{
			t = self.transform.Find(path);
		}
		return t != null ? t.gameObject : null;
	}

	public static GameObject FindChildContains(this GameObject self, string part)
	{
		// Depth-first; each child's name is checked before its children, and self's name is not
		// checked.
		foreach (Transform child in self.transform)
		{
			if (child.name.Contains(part))
			{
				return child.gameObject;
			}
			GameObject found = child.gameObject.FindChildContains(part);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	public static T[] GetComponentsInChildrenRecursive<T>(this GameObject self) where T : Component
	{
		List<T> list = new List<T>();
		// One component per object, with self first.
		T own = self.GetComponent<T>();
		if (own != null)
		{
			list.Add(own);
		}
		foreach (Transform child in self.transform)
		{
			list.AddRange(child.gameObject.GetComponentsInChildrenRecursive<T>());
		}
		return list.ToArray();
	}
}
