using UnityEngine;

public class PlaySoundAtPosAtStart : MonoBehaviour {
	
	public string soundEventName;
	
	// Use this for initialization
	void Start () {
		// Plays once at the position held at Start; later movement of the object is not followed.
		GlobalSingleton<Quadarel.AudioManager>.Instance.LevelPositionalAudio3D(soundEventName, gameObject.transform.position);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
