using UnityEngine;

public class Play : MonoBehaviour
{
	
	public SubPlay[] subPlays;
	/// <summary>
	/// The count is stored separately from the subPlays array length.
	/// </summary>
	public int subPlayCount;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
