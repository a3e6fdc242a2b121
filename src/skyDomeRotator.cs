using UnityEngine;

public class skyDomeRotator : MonoBehaviour {

	public float rotateSpeedYaw = 1f;//re-assign value to get unique effects
	private float randomMultiplier;//use this to force rotation speed to randomise between one and another
	public float randomMin = 0.75f;//these variables are used to generate a random +/- value so the yaws aren't synchronised
	public float randomMax = 1.25f;
	// Use this for initialization
	void Start () {
		// Picked once per dome, so each keeps one fixed speed; with yaw speed 1 and multiplier 1.2
		// a dome turns 1.2 degrees per second.
		randomMultiplier = Random.Range(randomMin, randomMax);
	}
	
	// Update is called once per frame
	void Update () {//use a single value of rotateSpeedYaw as a stand in for how it "should" be every second
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y + (rotateSpeedYaw * randomMultiplier * Time.deltaTime), transform.localEulerAngles.z);
	
	}
}
