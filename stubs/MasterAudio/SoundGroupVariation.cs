// Stand-in for Master Audio's SoundGroupVariation: one playing sound of a group, silent, that finishes when its delay and length have passed or when it is stopped.
using System;
using UnityEngine;

public class SoundGroupVariation : MonoBehaviour
{
	public delegate void SoundFinishedEventHandler();

	public event SoundFinishedEventHandler SoundFinished;

	internal string soundGroup;
	internal string busName;
	internal float volume;
	internal float delay;
	internal float length;
	internal float elapsed;
	internal float startTime;
	internal Transform sourceTrans;
	internal bool follows;
	internal Vector3 position;
	internal bool active = true;
	internal float fadeSpeed;

	internal bool audible
	{
		get { return active && elapsed >= delay; }
	}

	internal void Finish()
	{
		if (!active)
		{
			return;
		}
		active = false;
		SoundFinishedEventHandler handler = SoundFinished;
		SoundFinished = null;
		if (handler != null)
		{
			try
			{
				handler();
			}
			catch (Exception e)
			{
				Host.Exception(e);
			}
		}
	}
}
