using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, a fresh persistentDataPath and the game's statics as they
/// were before any test ran.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<KeyValuePair<FieldInfo, object[]>> statics = Snapshot();
	protected readonly string dataPath;

	protected GameTest()
	{
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
		Restart();
	}

	/// <summary>
	/// As a new start of the app: the saved files stay.
	/// </summary>
	protected static void Restart()
	{
		Host.Reset();
		RestoreStatics();
	}

	public virtual void Dispose()
	{
		Host.Reset();
		try
		{
			Directory.Delete(dataPath, true);
		}
		catch (IOException)
		{
		}
	}

	static List<KeyValuePair<FieldInfo, object[]>> Snapshot()
	{
		var list = new List<KeyValuePair<FieldInfo, object[]>>();
		foreach (var type in typeof(Bootstrap).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters)
			{
				continue;
			}
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsLiteral)
				{
					continue;
				}
				var value = f.GetValue(null);
				object contents = null;
				if (value is IDictionary)
				{
					contents = new Hashtable((IDictionary)value);
				}
				else if (value is IList && !(value is Array))
				{
					contents = new ArrayList((IList)value);
				}
				list.Add(new KeyValuePair<FieldInfo, object[]>(f, new[] { value, contents }));
			}
		}
		return list;
	}

	static void RestoreStatics()
	{
		foreach (var entry in statics)
		{
			var f = entry.Key;
			var value = entry.Value[0];
			if (!f.IsInitOnly)
			{
				f.SetValue(null, value);
			}
			var dictionary = value as IDictionary;
			if (dictionary != null)
			{
				dictionary.Clear();
				foreach (DictionaryEntry e in (Hashtable)entry.Value[1])
				{
					dictionary[e.Key] = e.Value;
				}
			}
			else if (entry.Value[1] != null)
			{
				var list = (IList)value;
				list.Clear();
				foreach (var item in (ArrayList)entry.Value[1])
				{
					list.Add(item);
				}
			}
		}
	}

	/// <summary>
	/// The host's boot scene: a Bootstrap with its game type and progress bar, the panels it
	/// looks up; steps until the game loads its level.
	/// </summary>
	protected Bootstrap Boot(GameType gameType)
	{
		var bootstrap = BootScene(gameType);
		Assert.True(Host.RunUntil(() => Host.LoadedLevel != null, 600), "boot did not load a level");
		return bootstrap;
	}

	protected static Bootstrap BootScene(GameType gameType)
	{
		Make("/UI Root/Panel/Initial");
		Make("/UI Root/Panel/Legal").SetActive(false);
		Make("/UI Root/Warning").SetActive(false);
		var bootstrap = new GameObject("Bootstrap").AddComponent<Bootstrap>();
		bootstrap.gameType = gameType;
		bootstrap.progressBar = Make("/UI Root/Panel/Progress Bar").AddComponent<UIProgressBar>();
		return bootstrap;
	}

	/// <summary>
	/// Finds or creates every object along a "/Root/Child/..." path, as a scene would hold them.
	/// </summary>
	protected static GameObject Make(string path)
	{
		Transform parent = null;
		foreach (var part in path.TrimStart('/').Split('/'))
		{
			Transform next = null;
			if (parent == null)
			{
				var root = GameObject.Find("/" + part);
				next = root != null ? root.transform : null;
			}
			else
			{
				next = parent.Find(part);
			}
			if (next == null)
			{
				next = new GameObject(part).transform;
				next.parent = parent;
			}
			parent = next;
		}
		return parent.gameObject;
	}
}
