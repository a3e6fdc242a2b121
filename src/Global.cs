/*
 * Static state shared across screens and both sports: chosen teams, field and tutorial, bundle
 * lists, player position maps and tuning values. It also holds helpers for timers, flat distances,
 * signed angles and debug output. CountDown and NormalCountDown differ only in whether the step
 * follows GameTime's pause and multiplier.
 */
using UnityEngine;
using System.Collections.Generic;

public static class Global
{
	/// <summary>
	/// BasketballGame finds court markers by these names, and BasketballPositions reuses the values
	/// of LEFT, CENTER and RIGHT, so renaming or reordering breaks them.
	/// </summary>
	public enum POSITION
	{
		NONE,
		PITCHER,
		CATCHER,
		BASE_1,
		BASE_2,
		BASE_3,
		SHORT_STOP,
		LEFT_FIELD,
		CENTER_FIELD,
		RIGHT_FIELD,
		BATTER,
		BATTER_LH,
		BATTER_RH,
		RUNNER,
		DUGOUT,
		PLATE,
		BALL,
		BALL_START,
		BASE_1_RUNNER,
		BASE_2_RUNNER,
		BASE_3_RUNNER,
		BASE_2_PLATE,
		PITCHER_LOOK_LEFT,
		PITCHER_LOOK_RIGHT,
		LEFT,
		CENTER,
		RIGHT,
		TEAM1_1,
		TEAM1_2,
		TEAM1_3,
		TEAM2_1,
		TEAM2_2,
		TEAM2_3,
		COURT_CENTER,
		COURT_CENTER_START,
		BALL_FLAT,
		BASELINE_LEFT,
		BASELINE_RIGHT,
		SIDELINE,
		HOOP_LEFT,
		HOOP_RIGHT,
	}

	/// <summary>
	/// Cast to int as profile tutorial flags, so the order matters.
	/// </summary>
	public enum TUTORIAL
	{
		FIRSTROSTER_BASEBALL,
		PITCHING,
		FIELDING,
		PICKOFF,
		BATTING,
		BASERUNNING,
		FIRSTPOWERUP,
		FIRSTGAMESETTINGS,
		FIRSTROSTER_BASKET,
		BASK_OFFENSE,
		BASK_DEFENSE,
		NONE,
	}

	public static GameType GameType;
	public static bool arcade;
	public static bool debug;
	public static bool debugLogic;
	public static int DEBUG_GAMEPLAY;
	public static int DEBUG_STATE;
	public static TUTORIAL currentTutorial = TUTORIAL.NONE;
	public static Team homeTeam;
	public static Team awayTeam;
	public static string selectedField;
	public static int staticTouchID;

	internal static List<BundleItem> kids = new List<BundleItem>();
	internal static List<BundleItem> teams = new List<BundleItem>();
	internal static List<BundleItem> environments = new List<BundleItem>();
	public static Dictionary<Kid, int> playerPositions = new Dictionary<Kid, int>();
	public static Dictionary<Kid, int> aiPositions = new Dictionary<Kid, int>();
	public static Dictionary<int, Kid> playerByPosition = new Dictionary<int, Kid>();

	public static int costPerItem = 10;
	public static int numberOfDots = 5;
	/// <summary>
	/// Copied from Baseball once, when Global is first initialised.
	/// </summary>
	public static int maxBallPositions = Baseball.maxBallPositions;
	public static int groundLayer = 0;
	public static float veryLargeValue = 1000000f;
	public static float announcementTime = 2f;
	public static float shortAnnouncementTime = 1f;
	public static float announcementGap = 0.5f;
	public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
	public static Vector3 airTimeGravity = new Vector3(0f, -6f, 0f);

	public static ColorSet GetColorSet(int index)
	{
		return GameType == GameType.Basketball ? Basketball.Colors[index] : Baseball.Colors[index];
	}

	public static bool CountDown(ref float timer)
	{
		return Expire(ref timer, GameTime.DeltaTime);
	}

	public static bool NormalCountDown(ref float timer)
	{
		return Expire(ref timer, Time.deltaTime);
	}

	/// <summary>
	/// Returns true once, on the step that reaches zero, and leaves the timer at 0; a timer at or
	/// below 0 is idle and stays as it is. With 0.05 and steps of 0.0167, it fires on the third
	/// step.
	/// </summary>
	static bool Expire(ref float timer, float delta)
	{
		if (timer <= 0f)
		{
			return false;
		}
		timer -= delta;
		if (timer > 0f)
		{
			return false;
		}
		timer = 0f;
		return true;
	}

	public static void CountUp(ref float timer)
	{
		timer += GameTime.DeltaTime;
	}

	public static bool CloseEnoughXZ(Vector3 a, Vector3 b, float tolerance)
	{
		float x = a.x - b.x;
		float z = a.z - b.z;
		// Compares squares to skip the root; a distance equal to tolerance counts.
		return x * x + z * z <= tolerance * tolerance;
	}

	public static float GetSqrDistance(Vector3 a, Vector3 b)
	{
		return (a - b).sqrMagnitude;
	}

	public static float WorkingAngle(Vector3 from, Vector3 to)
	{
		float angle = Vector3.Angle(from, to);
		// Vector3.Angle is unsigned, so the cross product's y gives the sign: forward to right is
		// positive.
		return Vector3.Cross(from, to).y < 0f ? -angle : angle;
	}

	public static void DrawMarker(Vector3 position, Color color, float size)
	{
		Debug.DrawLine(position - Vector3.left * size, position + Vector3.left * size, color);
		Debug.DrawLine(position - Vector3.forward * size, position + Vector3.forward * size, color);
	}

	public static void Log(string message)
	{
		Debug.Log(message);
	}

	public static void Log(int flag, string message)
	{
		// Logs only for a nonzero flag.
		if (flag != 0)
		{
			Debug.Log(message);
		}
	}

	public static void DB(string message)
	{
		if (debug)
		{
			Debug.Log(message);
		}
	}
}
