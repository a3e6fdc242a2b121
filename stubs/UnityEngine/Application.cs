// Stand-in for UnityEngine's player services (Application, Debug, Time, Input, Screen, settings, attributes): state kept for the code's own checks.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		English,
	}

	public enum KeyCode
	{
		None = 0,
		Space = 32,
		A = 97,
		D = 100,
		Escape = 27,
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
	}

	public enum FogMode
	{
		Linear = 1,
		Exponential,
		ExponentialSquared,
	}

	public static class Application
	{
		public static string dataPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Assets"); }
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}

		public static string persistentDataPath
		{
			get
			{
				var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
				{
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "Game");
				}
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static void LoadLevel(string name)
		{
			Host.LoadLevel(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Host.LoadLevel(name, true);
		}

		public static void Quit()
		{
			Host.QuitRequested = true;
		}

		public static void CaptureScreenshot(string filename)
		{
			Host.Screenshots.Add(filename);
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return true; }
		}

		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		/// <summary>
		/// Logs just as Log does; the message carries no error type, unlike Unity.
		/// </summary>
		public static void LogError(object message)
		{
			Log(message);
		}

		public static void LogException(Exception exception)
		{
			Host.Exception(exception);
		}

		/// <summary>
		/// Does nothing here, where the Unity editor pauses play.
		/// </summary>
		public static void Break()
		{
		}

		public static void DrawLine(Vector3 start, Vector3 end, Color color)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }

		public static float deltaTime
		{
			get { return Host.FrameTime; }
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition
		{
			get { return Host.mousePosition; }
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Host.keysDown.Contains(key);
		}

		/// <summary>
		/// Only button 0 can be down here; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && Host.mouseDown;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720 screen, whatever the window.
		/// </summary>
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static ScreenOrientation orientation
		{
			get { return ScreenOrientation.LandscapeLeft; }
		}
	}

	public static class QualitySettings
	{
		public static float shadowDistance { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static FogMode fogMode { get; set; }
	}

	public class LightmapData
	{
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; }
	}

	public static class GUI
	{
		internal static readonly List<string> textAreas = new List<string>();

		/// <summary>
		/// Records the text and gives it back unchanged, so no typing can edit it, unlike Unity's
		/// text area.
		/// </summary>
		public static string TextArea(Rect position, string text)
		{
			textAreas.Add(text);
			return text;
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawSphere(Vector3 center, float radius)
		{
		}
	}

	public sealed class SerializeField : Attribute
	{
	}

	public sealed class ExecuteInEditMode : Attribute
	{
	}

	public abstract class PropertyAttribute : Attribute
	{
	}

	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max)
		{
		}
	}
}
