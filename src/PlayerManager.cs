using UnityEngine;

/// <summary>
/// Singleton with no behaviour of its own.
/// </summary>
public class PlayerManager : Singleton<PlayerManager> {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
