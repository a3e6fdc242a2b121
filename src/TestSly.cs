/*
 * Spawns the body prefab named by Avatar under this object, at its position and rotation. It then
 * plays the animator with root motion off and Velocity set to 1.
 */
using UnityEngine;

public class TestSly : MonoBehaviour {
	
	public string Avatar;
	
	// Use this for initialization
	void Start () {
		Object prefab = Resources.Load("Avatars/" + Avatar + ".body");
		BaseballPlayer player = (Instantiate(prefab) as GameObject).GetComponent<BaseballPlayer>();
		player.CreateAvatar(null);
		player.transform.parent = this.transform;
		player.transform.position = this.transform.position;
		player.transform.rotation = this.transform.rotation;
		
		Animator child = player.GetComponentInChildren<Animator>();
		// With root motion off, the animation cannot move the body away from the parent's pose.
		child.applyRootMotion = false;
		child.SetFloat("Velocity", 1.0f);
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
