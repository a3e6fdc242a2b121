// Stand-in for Master Audio's MasterAudio mixer: makes no sound; keeps what plays (group, bus, volume, delay, length), bus and playlist volumes, and runs fades and finishes on the host's frames.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	internal static float defaultLength = 1f;
	internal static readonly Dictionary<string, float> groupLengths = new Dictionary<string, float>();
	internal static readonly Dictionary<string, string> groupBuses = new Dictionary<string, string>();
	internal static readonly Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();
	internal static readonly List<SoundGroupVariation> playing = new List<SoundGroupVariation>();
	internal static readonly List<string> played = new List<string>();
	internal static string playlistClip;
	static float playlistMasterVolume = 1f;

	public static float PlaylistMasterVolume
	{
		get { return playlistMasterVolume; }
		set { playlistMasterVolume = value; }
	}

	public static GroupBus GrabBusByName(string busName)
	{
		GroupBus bus;
		return busName != null && buses.TryGetValue(busName, out bus) ? bus : null;
	}

	public static void FadeBusToVolume(string busName, float newVolume, float fadeTime = 0)
	{
		GroupBus bus = GrabBusByName(busName);
		if (bus == null)
		{
			Debug.Log("Could not find bus '" + busName + "' to fade it.");
			return;
		}
		bus.targetVolume = newVolume;
		if (fadeTime <= 0f)
		{
			bus.volume = newVolume;
			bus.fadeSpeed = 0f;
			return;
		}
		bus.fadeSpeed = Mathf.Abs(newVolume - bus.volume) / fadeTime;
		Hook();
	}

	public static void FadeOutAllOfSound(string sType, float fadeTime)
	{
		FadeOut(sType, null, false, fadeTime);
	}

	public static void FadeOutSoundGroupOfTransform(Transform sourceTrans, string sType, float fadeTime)
	{
		FadeOut(sType, sourceTrans, true, fadeTime);
	}

	/// <summary>
	/// pitch is ignored in this stub, while Master Audio applies it, and any non-empty group name
	/// plays, for defaultLength seconds unless groupLengths holds a length for it.
	/// </summary>
	public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0)
	{
		return Play(sType, null, false, Vector3.zero, volumePercentage, delaySoundTime);
	}

	public static PlaySoundResult PlaySound3DAtTransform(string sType, Transform sourceTrans, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0)
	{
		return Play(sType, sourceTrans, false, sourceTrans != null ? sourceTrans.position : Vector3.zero, volumePercentage, delaySoundTime);
	}

	public static PlaySoundResult PlaySound3DAtVector3(string sType, Vector3 sourcePosition, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0)
	{
		return Play(sType, null, false, sourcePosition, volumePercentage, delaySoundTime);
	}

	/// <summary>
	/// attachToSource is ignored in this stub: the sound follows sourceTrans whenever sourceTrans
	/// is not null, while Master Audio follows the Transform only when attachToSource is true.
	/// </summary>
	public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, bool attachToSource, float volumePercentage = 1, float? pitch = null, float delaySoundTime = 0)
	{
		return Play(sType, sourceTrans, sourceTrans != null, sourceTrans != null ? sourceTrans.position : Vector3.zero, volumePercentage, delaySoundTime);
	}

	public static IEnumerator PlaySoundAndWaitUntilFinished(string sType)
	{
		PlaySoundResult result = PlaySound(sType);
		if (result == null || result.ActingVariation == null)
		{
			yield break;
		}
		while (result.ActingVariation.active)
		{
			yield return null;
		}
	}

	public static void StopAllOfSound(string sType)
	{
		foreach (SoundGroupVariation v in playing.ToArray())
		{
			if (v.soundGroup == sType)
			{
				Stop(v);
			}
		}
	}

	public static void StopAllPlaylists()
	{
		playlistClip = null;
	}

	public static void StopBus(string busName)
	{
		foreach (SoundGroupVariation v in playing.ToArray())
		{
			if (v.busName != null && v.busName == busName)
			{
				Stop(v);
			}
		}
	}

	public static void StopMixer()
	{
		foreach (SoundGroupVariation v in playing.ToArray())
		{
			Stop(v);
		}
	}

	public static void StopSoundGroupOfTransform(Transform sourceTrans, string sType)
	{
		foreach (SoundGroupVariation v in playing.ToArray())
		{
			if (v.soundGroup == sType && ReferenceEquals(v.sourceTrans, sourceTrans))
			{
				Stop(v);
			}
		}
	}

	public static void TriggerPlaylistClip(string clipName)
	{
		playlistClip = clipName;
	}

	internal static void SetGroupBus(string sType, string busName)
	{
		groupBuses[sType] = busName;
		AddBus(busName);
	}

	internal static GroupBus AddBus(string busName)
	{
		GroupBus bus = GrabBusByName(busName);
		if (bus == null)
		{
			bus = new GroupBus(busName);
			buses[busName] = bus;
		}
		return bus;
	}

	internal static bool IsPlaying(string sType)
	{
		foreach (SoundGroupVariation v in playing)
		{
			if (v.soundGroup == sType && v.audible)
			{
				return true;
			}
		}
		return false;
	}

	internal static void Reset()
	{
		Host.Stepped -= Tick;
		defaultLength = 1f;
		groupLengths.Clear();
		groupBuses.Clear();
		buses.Clear();
		playing.Clear();
		played.Clear();
		playlistClip = null;
		playlistMasterVolume = 1f;
	}

	static PlaySoundResult Play(string sType, Transform sourceTrans, bool follows, Vector3 position, float volumePercentage, float delaySoundTime)
	{
		if (string.IsNullOrEmpty(sType))
		{
			return null;
		}
		string busName;
		groupBuses.TryGetValue(sType, out busName);
		float length;
		if (!groupLengths.TryGetValue(sType, out length))
		{
			length = defaultLength;
		}
		SoundGroupVariation v = new SoundGroupVariation();
		v.soundGroup = sType;
		v.busName = busName;
		v.volume = volumePercentage;
		v.delay = delaySoundTime > 0f ? delaySoundTime : 0f;
		v.length = length;
		v.startTime = Time.time;
		v.sourceTrans = sourceTrans;
		v.follows = follows;
		v.position = position;
		playing.Add(v);
		played.Add(sType);
		Hook();
		PlaySoundResult result = new PlaySoundResult();
		result.SoundPlayed = v.delay <= 0f;
		result.SoundScheduled = v.delay > 0f;
		result.ActingVariation = v;
		return result;
	}

	static void FadeOut(string sType, Transform sourceTrans, bool ofTransform, float fadeTime)
	{
		foreach (SoundGroupVariation v in playing.ToArray())
		{
			if (v.soundGroup != sType || (ofTransform && !ReferenceEquals(v.sourceTrans, sourceTrans)))
			{
				continue;
			}
			if (fadeTime <= 0f)
			{
				Stop(v);
			}
			else
			{
				v.fadeSpeed = v.volume / fadeTime;
			}
		}
	}

	static void Stop(SoundGroupVariation v)
	{
		playing.Remove(v);
		v.Finish();
	}

	static void Hook()
	{
		Host.Stepped -= Tick;
		Host.Stepped += Tick;
	}

	static void Tick(float deltaTime)
	{
		foreach (GroupBus bus in buses.Values)
		{
			if (bus.fadeSpeed > 0f)
			{
				bus.volume = Toward(bus.volume, bus.targetVolume, bus.fadeSpeed * deltaTime);
				if (bus.volume == bus.targetVolume)
				{
					bus.fadeSpeed = 0f;
				}
			}
		}
		foreach (SoundGroupVariation v in playing.ToArray())
		{
			if (v.follows && v.sourceTrans == null)
			{
				Stop(v);
				continue;
			}
			if (v.follows)
			{
				v.position = v.sourceTrans.position;
			}
			v.elapsed = Time.time - v.startTime;
			if (v.fadeSpeed > 0f)
			{
				v.volume = Toward(v.volume, 0f, v.fadeSpeed * deltaTime);
			}
			if ((v.fadeSpeed > 0f && v.volume <= 0f) || v.elapsed >= v.delay + v.length - 0.0001f)
			{
				Stop(v);
			}
		}
	}

	static float Toward(float current, float target, float step)
	{
		if (Mathf.Abs(target - current) <= step)
		{
			return target;
		}
		return current + (target > current ? step : -step);
	}
}
