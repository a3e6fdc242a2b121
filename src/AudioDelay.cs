/*
 * Adds an AudioSource at start and plays the assigned clip once after delay seconds.
 */
using UnityEngine;

public class AudioDelay : MonoBehaviour
{
    public AudioClip audioClip;
    public float     delay;

	void Start() 
	{
		var source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = audioClip;
		source.PlayDelayed(delay);
	}

	void Update() 
	{
	}
}
