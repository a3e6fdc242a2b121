using UnityEngine;

/// <summary>
/// Always loads the "steele" basketball scene.
/// </summary>
public class PlaceholderLoader : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		Global.selectedField = "steele";
		Application.LoadLevel(Global.selectedField + "_basketball");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
