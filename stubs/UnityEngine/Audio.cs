// Stand-in for UnityEngine's AudioSource and AudioClip: records what plays and until when; no sound.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip()
		{
		}
	}

	public class AudioSource : Behaviour
	{
		internal const float ClipLength = 1f;
		internal float startTime;
		internal float endTime = float.NegativeInfinity;

		public AudioClip clip { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;

		/// <summary>
		/// Internal here, unlike Unity's public isPlaying; every clip counts as one second long.
		/// </summary>
		internal bool isPlaying
		{
			get { return Time.time < endTime - 0.0001f; }
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			if (clip == null)
			{
				return;
			}
			startTime = Time.time + delay;
			endTime = startTime + ClipLength;
		}

		void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		void OnDisable()
		{
			endTime = float.NegativeInfinity;
		}
	}
}
