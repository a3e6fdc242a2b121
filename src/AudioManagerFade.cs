/*
 * Fades the Master Audio playlist master volume linearly to a target over a given number of
 * seconds, one step per frame.
 */
using UnityEngine;
using System.Collections;


	//Handles music fading
	public class AudioManagerFade : MonoBehaviour
	{
		void Start ()
		{
	
		}

		void Update ()
		{
	
		}

		public void CoroutineClear()
		{
			StopAllCoroutines();
		}

		public IEnumerator FadeMusicToVolume(float targetVolume, float time)
		{
			float startVolume = MasterAudio.PlaylistMasterVolume;
			float t = 0f;
			while(t < 1f)
			{
				MasterAudio.PlaylistMasterVolume = Mathf.Lerp(startVolume, targetVolume, t);
				yield return null;
				t += (Time.deltaTime / time);
			}
			// Lands exactly on the target, since t usually passes 1 between frames.
			MasterAudio.PlaylistMasterVolume = targetVolume;
		}
	}
