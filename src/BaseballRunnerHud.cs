/*
 * Moves this marker across a diamond minimap to track the assigned player while that player is a
 * runner, then clears the player and hides itself.
 */
using UnityEngine;

public class BaseballRunnerHud : MonoBehaviour 
{
	public UISprite homeBaseUI;
	public UISprite secondBaseUI;
	
	private float uiScale;
	
	// Use this for initialization
	void Start () 
	{
		Vector3 secondBase = GameObject.Find("Second Base").transform.position;

		// World z of 0 lands on the home base sprite, and second base's z lands on the second base
		// sprite.
		uiScale = (secondBaseUI.gameObject.transform.position.y - homeBaseUI.gameObject.transform.position.y) / secondBase.z;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(player != null)
		{		
			if(player.IsRunner())
			{
				Vector3 position = player.transform.position;
				position.y = position.z * uiScale;
				position.x *= uiScale * 2;
				position.z = 0;
				position += homeBaseUI.gameObject.transform.position;
				
				gameObject.transform.position = position;
			}
			else
			{
				player = null;
				gameObject.SetActive(false);
			}
		}
	}
	
	public BaseballPlayer player
	{
		get;
		set;
	}
	
	
}
