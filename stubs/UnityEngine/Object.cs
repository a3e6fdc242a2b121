// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour): scene objects and their lifecycle, no engine behind them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = string.Empty;

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = ReferenceEquals(x, null) || x.destroyed;
			bool yNull = ReferenceEquals(y, null) || y.destroyed;
			if (xNull || yNull)
			{
				return xNull == yNull;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !ReferenceEquals(exists, null) && !exists.destroyed;
		}

		public override bool Equals(object other)
		{
			return other is Object && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			if (obj)
			{
				Host.pendingDestroy.Add(obj);
			}
		}

		/// <summary>
		/// Unity only honours DontDestroyOnLoad for a root object or a component on one and warns
		/// otherwise; this stub marks the root of whatever hierarchy the target belongs to.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go)
			{
				go.transform.root.gameObject.keep = true;
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (var go in Host.SceneObjects())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					return go;
				}
				foreach (var c in go.components)
				{
					if (type.IsInstanceOfType(c))
					{
						return c;
					}
				}
			}
			return null;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfState = true;
		internal bool isAsset;
		internal bool keep;
		internal bool inScene;
		Transform _transform;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool asset)
		{
			this.name = name;
			isAsset = asset;
			_transform = new Transform();
			_transform.gameObject = this;
			components.Add(_transform);
			if (!asset)
			{
				Host.Register(this);
			}
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public string tag
		{
			get { return _tag; }
			// Any string is stored here, while Unity raises an error for a tag that is not defined
			// in the project.
			set { _tag = value; }
		}

		public bool activeSelf
		{
			get { return activeSelfState; }
		}

		/// <summary>
		/// Unity's activeInHierarchy is public; here it is internal.
		/// </summary>
		internal bool activeInHierarchy
		{
			get
			{
				if (isAsset || destroyed || !activeSelfState)
				{
					return false;
				}
				var parent = _transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelfState)
			{
				return;
			}
			var before = Lifecycle.ActiveBehaviours(this);
			activeSelfState = value;
			Lifecycle.Refresh(this, before);
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = (rooted ? name.Substring(1) : name).Split(new[] { '/' }, 2);
			foreach (var go in Host.SceneObjects())
			{
				if ((rooted && go.transform.parent != null) || go.name != parts[0] || !go.activeInHierarchy)
				{
					continue;
				}
				if (parts.Length == 1)
				{
					return go;
				}
				var t = go.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(string className)
		{
			foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				var type = assembly.GetType(className);
				if (type != null && typeof(Component).IsAssignableFrom(type))
				{
					return AddComponent(type);
				}
			}
			Debug.LogError("AddComponent: no class named " + className);
			return null;
		}

		internal Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (activeInHierarchy)
			{
				Lifecycle.Awaken(c);
			}
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour)
			{
				Host.behaviours.Add((Behaviour)c);
			}
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
			{
				if (c is T && !c.destroyed)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>()
		{
			foreach (var t in Walk(_transform, false))
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (var t = _transform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy)
				{
					continue;
				}
				var c = t.gameObject.GetComponent<T>();
				if (c != null)
				{
					return c;
				}
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		/// <summary>
		/// Unity's includeInactive overload is public; this one is internal.
		/// </summary>
		internal T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var list = new List<T>();
			foreach (var t in Walk(_transform, includeInactive))
			{
				foreach (var c in t.gameObject.components)
				{
					if (c is T && !c.destroyed)
					{
						list.Add((T)(object)c);
					}
				}
			}
			return list.ToArray();
		}

		internal static IEnumerable<Transform> Walk(Transform root, bool includeInactive)
		{
			if (!includeInactive && !root.gameObject.activeInHierarchy && !root.gameObject.isAsset)
			{
				yield break;
			}
			yield return root;
			foreach (var child in root.children.ToArray())
			{
				foreach (var t in Walk(child, includeInactive))
				{
					yield return t;
				}
			}
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject
		{
			get { return go; }
			internal set { go = value; }
		}

		public Transform transform
		{
			get { return go.transform; }
		}

		public override string name
		{
			get { return go != null ? go.name : base.name; }
			set
			{
				if (go != null)
				{
					go.name = value;
				}
			}
		}

		public string tag
		{
			get { return go.tag; }
		}

		public Renderer renderer
		{
			get { return go.GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return go.GetComponent<Rigidbody>(); }
		}

		public Animation animation
		{
			get { return go.GetComponent<Animation>(); }
		}

		public ParticleSystem particleSystem
		{
			get { return go.GetComponent<ParticleSystem>(); }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return go.GetComponentsInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledState = true;
		internal bool awoken;
		internal bool started;
		internal bool enabledCalled;

		public bool enabled
		{
			get { return enabledState; }
			set
			{
				if (value == enabledState)
				{
					return;
				}
				enabledState = value;
				if (go != null && go.activeInHierarchy && awoken)
				{
					Lifecycle.SetEnabled(this, value);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public static void print(object message)
		{
			Debug.Log(message);
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scheduler.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			foreach (var c in coroutines.ToArray())
			{
				Scheduler.Finish(c);
			}
		}

		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new Host.PendingInvoke { target = this, method = methodName, at = Time.time + time });
		}
	}

	public class ScriptableObject : Object
	{
		/// <summary>
		/// Only the constructor runs here, whereas Unity also calls the new instance's Awake and
		/// OnEnable.
		/// </summary>
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)Activator.CreateInstance(typeof(T), true);
		}
	}

	static class Lifecycle
	{
		static readonly Dictionary<string, Dictionary<Type, MethodInfo>> cache = new Dictionary<string, Dictionary<Type, MethodInfo>>();

		internal static MethodInfo Find(Type type, string name, int args)
		{
			Dictionary<Type, MethodInfo> byType;
			if (!cache.TryGetValue(name, out byType))
			{
				cache[name] = byType = new Dictionary<Type, MethodInfo>();
			}
			MethodInfo found;
			if (!byType.TryGetValue(type, out found))
			{
				for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				{
					foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length == args)
						{
							found = m;
							break;
						}
					}
					if (found != null)
					{
						break;
					}
				}
				byType[type] = found;
			}
			return found;
		}

		internal static bool Call(Component c, string name, params object[] args)
		{
			var m = Find(c.GetType(), name, args.Length);
			if (m == null)
			{
				return false;
			}
			try
			{
				var result = m.Invoke(c, args);
				if (result is IEnumerator && c is MonoBehaviour)
				{
					((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				Host.Exception(e.InnerException);
			}
			return true;
		}

		internal static void Awaken(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.awoken)
			{
				return;
			}
			b.awoken = true;
			Call(c, "Awake");
			if (b.enabledState && !b.destroyed && b.gameObject.activeInHierarchy)
			{
				SetEnabled(b, true);
			}
		}

		internal static void SetEnabled(Behaviour b, bool on)
		{
			if (b.enabledCalled == on)
			{
				return;
			}
			b.enabledCalled = on;
			Call(b, on ? "OnEnable" : "OnDisable");
		}

		internal static HashSet<Behaviour> ActiveBehaviours(GameObject root)
		{
			var set = new HashSet<Behaviour>();
			foreach (var t in GameObject.Walk(root.transform, true))
			{
				foreach (var c in t.gameObject.components)
				{
					var b = c as Behaviour;
					if (b != null && b.enabledCalled)
					{
						set.Add(b);
					}
				}
			}
			return set;
		}

		internal static void Refresh(GameObject root, HashSet<Behaviour> before)
		{
			foreach (var t in GameObject.Walk(root.transform, true))
			{
				var go = t.gameObject;
				bool active = go.activeInHierarchy;
				foreach (var c in go.components.ToArray())
				{
					var b = c as Behaviour;
					if (b == null)
					{
						continue;
					}
					if (active)
					{
						if (!b.awoken)
						{
							Awaken(b);
						}
						else if (b.enabledState)
						{
							SetEnabled(b, true);
						}
					}
					else if (before.Contains(b))
					{
						SetEnabled(b, false);
						var mb = b as MonoBehaviour;
						if (mb != null)
						{
							mb.StopAllCoroutines();
						}
					}
				}
			}
		}
	}
}
