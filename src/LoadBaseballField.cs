/*
 * Instantiates the prefab for the selected field, or "steele" when none is set, under this object,
 * then loads the BaseballUI scene additively.
 */
using UnityEngine;

public class LoadBaseballField : MonoBehaviour 
{
	// Use this for initialization
	private void Start () 
	{
		string fieldName = Global.selectedField;
		if(string.IsNullOrEmpty(fieldName)) {
			fieldName = "steele";
		}

		GameObject obj = Resources.Load<GameObject>("Baseball/Fields/" + fieldName);
		GameObject field = Instantiate(obj) as GameObject;
		field.transform.parent = transform;

		Application.LoadLevelAdditive("BaseballUI");
	}
}
