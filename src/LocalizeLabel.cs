/*
 * On Awake, replaces the text of every child label with its translation from Loc.
 */
using UnityEngine;

public class LocalizeLabel : MonoBehaviour
{
	void Awake()
	{
		LocalizeLabels(gameObject);
	}

	void LocalizeLabels(GameObject obj)
	{
		var labels = obj.GetComponentsInChildrenRecursive<UILabel>();
		foreach(var label in labels)
		{
			label.text = Loc.Get(label.text);
		}
	}
}
