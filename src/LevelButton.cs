using UnityEngine;

public class LevelButton : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		UIPanel panel = transform.parent.gameObject.GetComponent<UIPanel>();
		if(panel != null)
		{
			float middle = panel.transform.position.x;
			float delta = transform.position.x - middle;

			// Yaws one degree per world unit of horizontal offset from the panel's centre; for
			// example, 0.5 units gives 0.5°.
			Quaternion rot = Quaternion.Euler(0, delta, 0);
			transform.rotation = rot;
		}
	}
}
