/*
 * Shared clock: DeltaTime is scaled by TimeMultiplier and is 0 while Paused; the other getters
 * drop the scaling, the pause or both.
 */
using UnityEngine;

public static class GameTime
{
	public static bool Paused;
	public static float TimeMultiplier = 1f;

	public static float DeltaTime
	{
		get { return Paused ? 0f : Time.deltaTime * TimeMultiplier; }
	}

	public static float DeltaTimeNoSlowMotion
	{
		get { return Paused ? 0f : Time.deltaTime; }
	}

	public static float DeltaTimeWhenPaused
	{
		get { return Time.deltaTime; }
	}

	public static float CurrentTime
	{
		get { return Time.time; }
	}
}
