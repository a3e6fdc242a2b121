// Stand-in for the Unity player itself: the host's part (frames, scenes, prefabs, input, animation events) that a test or the example plays.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// Every frame advances time by exactly this amount and runs FixedUpdate and the
		/// FixedStepped handlers once, where Unity's frames vary in length and run zero or more
		/// fixed steps each.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal class PendingInvoke
		{
			public MonoBehaviour target;
			public string method;
			public float at;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static Vector3 mousePosition;
		internal static bool mouseDown;
		internal static event Action<float> FixedStepped;
		internal static event Action<float> Stepped;
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, int> levelIndices = new Dictionary<string, int>();
		static string pendingLevel;
		static bool pendingAdditive;

		public static readonly List<string> Logs = new List<string>();
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static event Action<string> Logged;
		public static readonly List<string> LevelsLoaded = new List<string>();
		public static readonly List<string> Screenshots = new List<string>();
		public static int Frame { get; private set; }
		public static string LoadedLevel { get; private set; }
		public static bool QuitRequested { get; internal set; }

		public static void Reset()
		{
			// Objects that an OnDisable or OnDestroy creates while the scene goes are destroyed too.
			for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
			{
				foreach (var go in objects.ToArray())
				{
					if (go.transform.parent == null)
					{
						Object.Destroy(go);
					}
				}
				pendingLevel = null;
				ProcessDestroys();
			}
			objects.Clear();
			behaviours.Clear();
			coroutines.Clear();
			invokes.Clear();
			keysDown.Clear();
			prefabs.Clear();
			scenes.Clear();
			levelIndices.Clear();
			Logs.Clear();
			Logged = null;
			Exceptions.Clear();
			LevelsLoaded.Clear();
			Screenshots.Clear();
			GUI.textAreas.Clear();
			LoadedLevel = null;
			QuitRequested = false;
			Frame = 0;
			mouseDown = false;
			mousePosition = Vector3.zero;
			Time.time = 0f;
			// Random starts from the same seed after each reset, where Unity seeds it differently
			// for each run.
			Random.InitState(0);
			Physics.Reset();
			Fingerprint.Reset();
			Fingerprint.RegisterPrefab();
			Unibiller.Reset();
			MasterAudio.Reset();
		}

		public static void Step()
		{
			// Destroys asked for between frames (the host's input) end with the frame they came in.
			ProcessDestroys();
			Frame++;
			Time.time += FrameTime;
			Tick("FixedUpdate");
			if (FixedStepped != null)
			{
				FixedStepped(FrameTime);
			}
			Scheduler.Resume(true);
			foreach (var b in behaviours.ToArray())
			{
				if (b is MonoBehaviour && b.enabledCalled && !b.started && !b.destroyed)
				{
					b.started = true;
					Lifecycle.Call(b, "Start");
				}
			}
			Tick("Update");
			foreach (var invoke in invokes.ToArray())
			{
				if (Time.time >= invoke.at)
				{
					invokes.Remove(invoke);
					if (invoke.target && invoke.target.gameObject.activeInHierarchy)
					{
						Lifecycle.Call(invoke.target, invoke.method);
					}
				}
			}
			Scheduler.Resume(false);
			if (Stepped != null)
			{
				Stepped(FrameTime);
			}
			Tick("LateUpdate");
			GUI.textAreas.Clear();
			// OnGUI runs once a frame here, where Unity calls it for each GUI event, layout and
			// repaint included.
			Tick("OnGUI");
			ProcessDestroys();
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				Load(level, pendingAdditive);
			}
			keysDown.Clear();
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
			{
				Step();
			}
		}

		public static bool RunUntil(Func<bool> done, int maxFrames = 3000)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (done())
				{
					return true;
				}
				Step();
			}
			return done();
		}

		public static GameObject NewPrefab(string path)
		{
			var go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true);
			prefabs[path] = go;
			return go;
		}

		public static void RegisterPrefab(string path, GameObject go)
		{
			MakeAsset(go);
			prefabs[path] = go;
		}

		public static void RegisterScene(string level, Action build)
		{
			scenes[level] = build;
		}

		public static void SetMouse(bool down, Vector3 position)
		{
			mouseDown = down;
			mousePosition = position;
		}

		public static void PressKey(KeyCode key)
		{
			keysDown.Add(key);
		}

		public static void SendMessage(GameObject go, string method, object arg = null)
		{
			var found = false;
			foreach (var c in go.components.ToArray())
			{
				if (c is MonoBehaviour && !c.destroyed)
				{
					found |= arg == null ? Lifecycle.Call(c, method) : Lifecycle.Call(c, method, arg);
				}
			}
			if (!found)
			{
				Debug.LogError("SendMessage " + method + " has no receiver on " + go.name);
			}
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (var go in objects.ToArray())
			{
				if (!go.destroyed)
				{
					yield return go;
				}
			}
		}

		internal static void Register(GameObject go)
		{
			go.inScene = true;
			objects.Add(go);
		}

		internal static void MakeAsset(GameObject root)
		{
			foreach (var t in GameObject.Walk(root.transform, true))
			{
				t.gameObject.isAsset = true;
				t.gameObject.inScene = false;
				objects.Remove(t.gameObject);
				foreach (var c in t.gameObject.components)
				{
					if (c is Behaviour)
					{
						behaviours.Remove((Behaviour)c);
					}
				}
			}
		}

		internal static GameObject Prefab(string path)
		{
			GameObject go;
			return prefabs.TryGetValue(path, out go) ? go : null;
		}

		internal static void Log(string message)
		{
			lock (Logs)
			{
				Logs.Add(message);
			}
			if (Logged != null)
			{
				Logged(message);
			}
		}

		internal static void Exception(Exception e)
		{
			Exceptions.Add(e);
			Log(e.ToString());
		}

		internal static void LoadLevel(string level, bool additive)
		{
			pendingLevel = level;
			pendingAdditive = additive;
		}

		static void Load(string level, bool additive)
		{
			if (!additive)
			{
				foreach (var go in SceneObjects())
				{
					if (go.transform.parent == null && !go.keep)
					{
						Object.Destroy(go);
					}
				}
				ProcessDestroys();
				LoadedLevel = level;
			}
			LevelsLoaded.Add(level);
			if (!levelIndices.ContainsKey(level))
			{
				// Level numbers follow the order in which levels were first loaded, not Unity's
				// build settings.
				levelIndices[level] = levelIndices.Count;
			}
			Action build;
			if (scenes.TryGetValue(level, out build))
			{
				build();
			}
			if (!additive)
			{
				foreach (var b in behaviours.ToArray())
				{
					if (b is MonoBehaviour && b.enabledCalled)
					{
						Lifecycle.Call(b, "OnLevelWasLoaded", levelIndices[level]);
					}
				}
			}
		}

		static void Tick(string method)
		{
			foreach (var b in behaviours.ToArray())
			{
				if (b is MonoBehaviour && b.enabledCalled && b.started && !b.destroyed)
				{
					Lifecycle.Call(b, method);
				}
			}
		}

		static void ProcessDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var obj in list)
				{
					if (!obj.destroyed)
					{
						DestroyNow(obj);
					}
				}
			}
		}

		static void DestroyNow(Object obj)
		{
			var go = obj as GameObject;
			if (go != null)
			{
				if (go.isAsset)
				{
					// Destroying an asset is ignored silently here, where Unity refuses with an
					// error.
					return;
				}
				var all = new List<Transform>(GameObject.Walk(go.transform, true));
				foreach (var t in all)
				{
					foreach (var c in t.gameObject.components.ToArray())
					{
						DestroyComponent(c);
					}
				}
				if (go.transform.parent != null)
				{
					go.transform.parent.children.Remove(go.transform);
				}
				foreach (var t in all)
				{
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
				}
				return;
			}
			var component = obj as Component;
			if (component != null)
			{
				if (component is Transform)
				{
					DestroyNow(component.gameObject);
					return;
				}
				DestroyComponent(component);
				component.gameObject.components.Remove(component);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			var b = c as Behaviour;
			if (b != null)
			{
				if (b.enabledCalled)
				{
					Lifecycle.SetEnabled(b, false);
				}
				if (b.awoken)
				{
					Lifecycle.Call(b, "OnDestroy");
				}
				var mb = b as MonoBehaviour;
				if (mb != null)
				{
					foreach (var co in mb.coroutines.ToArray())
					{
						Scheduler.Kill(co);
					}
				}
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Every operation here counts as done at once, where Unity's finish later.
		/// </summary>
		internal bool isDone = true;
	}

	static class Scheduler
	{
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			owner.coroutines.Add(c);
			Host.coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				bool more;
				try
				{
					more = c.routine.MoveNext();
				}
				catch (Exception e)
				{
					Host.Exception(e);
					Kill(c);
					return;
				}
				if (!more)
				{
					Finish(c);
					return;
				}
				var y = c.routine.Current;
				if (y is IEnumerator)
				{
					y = Start(c.owner, (IEnumerator)y);
				}
				var child = y as Coroutine;
				if (child != null)
				{
					if (child.done)
					{
						continue;
					}
					child.waiters.Add(c);
				}
				c.wait = y;
				c.frame = Host.Frame;
				var seconds = y as WaitForSeconds;
				if (seconds != null)
				{
					c.until = Time.time + seconds.seconds;
				}
				return;
			}
		}

		internal static void Finish(Coroutine c)
		{
			Kill(c);
			foreach (var waiter in c.waiters)
			{
				if (!waiter.done && waiter.wait == c)
				{
					waiter.wait = null;
					Advance(waiter);
				}
			}
		}

		internal static void Kill(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
			Host.coroutines.Remove(c);
		}

		internal static void Resume(bool fixedStep)
		{
			foreach (var c in Host.coroutines.ToArray())
			{
				if (c.done)
				{
					continue;
				}
				if (!c.owner || !c.owner.gameObject.activeInHierarchy)
				{
					Kill(c);
					continue;
				}
				if (fixedStep ? c.wait is WaitForFixedUpdate : Ready(c))
				{
					Advance(c);
				}
			}
		}

		static bool Ready(Coroutine c)
		{
			var w = c.wait;
			if (w is Coroutine || w is WaitForFixedUpdate)
			{
				return false;
			}
			if (w is WaitForSeconds)
			{
				return Time.time >= c.until - 0.0001f;
			}
			// Blocks the frame until the download ends, where Unity keeps running frames and
			// resumes the coroutine once the request is done.
			if (w is WWW)
			{
				((WWW)w).Wait();
				return true;
			}
			if (w is AsyncOperation)
			{
				return ((AsyncOperation)w).isDone;
			}
			return c.frame < Host.Frame;
		}
	}
}
