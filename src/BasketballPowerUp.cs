/*
 * Holds one power-up's settings: an id, three sound names and up to five linked objects. The
 * linked objects follow this component's own enabled state. Enabling it activates every assigned
 * object, and disabling it deactivates them again.
 */
using System;
using UnityEngine;

public class BasketballPowerUp : MonoBehaviour
{
	public BASK_POWERUPS id;
    public String activateSound;
    public String deactivateSound;
	public String inFlightLoopSound;

	public GameObject prefab0;
	public GameObject prefab1;
	public GameObject prefab2;
	public GameObject ballPrefab;
	public GameObject hoopPrefab;
	
	void OnEnable()
	{
		if (prefab0 != null)
			prefab0.SetActive(true);
		
		if (prefab1 != null)
			prefab1.SetActive(true);
		
		if (prefab2 != null)
			prefab2.SetActive(true);

		if (ballPrefab != null)
		{
			ballPrefab.SetActive(true);
			
			// While the power-up's own ball object is active, the shared ball's renderer is hidden
			// so only one ball is seen. OnDisable turns the renderer back on.
			Basketball.ball.renderer.enabled = false;
		}

		if (hoopPrefab != null)
			hoopPrefab.SetActive(true);
	}
	
	void OnDisable()
	{
		if (prefab0 != null)
			prefab0.SetActive(false);
		
		if (prefab1 != null)
			prefab1.SetActive(false);
		
		if (prefab2 != null)
			prefab2.SetActive(false);
		
		if (ballPrefab != null)
		{
			ballPrefab.SetActive(false);
			
			Basketball.ball.renderer.enabled = true;
		}

		if (hoopPrefab != null)
			hoopPrefab.SetActive(false);
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
