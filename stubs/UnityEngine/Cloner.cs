// Stand-in for UnityEngine's Instantiate: a deep copy of a hierarchy whose references inside the copy point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Cloner
	{
		static readonly object skip = new object();

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			var source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				var copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			var clone = CopyObject(source, null, map);
			foreach (var pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			clone.name = source.name + "(Clone)";
			if (position.HasValue)
			{
				clone.transform.position = position.Value;
				clone.transform.rotation = rotation.Value;
			}
			foreach (var t in GameObject.Walk(clone.transform, true))
			{
				t.gameObject.isAsset = false;
				Host.Register(t.gameObject);
				foreach (var c in t.gameObject.components)
				{
					if (c is Behaviour)
					{
						Host.behaviours.Add((Behaviour)c);
					}
				}
			}
			foreach (var t in GameObject.Walk(clone.transform, false))
			{
				foreach (var c in t.gameObject.components.ToArray())
				{
					Lifecycle.Awaken(c);
				}
			}
			return original is Component ? map[original] : clone;
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, true);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.activeSelfState = source.activeSelfState;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.AttachRaw(parent);
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components)
			{
				if (c is Transform || c.destroyed)
				{
					continue;
				}
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.gameObject = copy;
				copy.components.Add(nc);
				if (c is Behaviour)
				{
					((Behaviour)nc).enabledState = ((Behaviour)c).enabledState;
				}
				map[c] = nc;
			}
			foreach (var child in source.transform.children.ToArray())
			{
				CopyObject(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Readonly fields pass this test and are copied, though Unity's serializer
					// leaves them out.
					if (f.IsNotSerialized || !(engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
					{
						continue;
					}
					var value = CloneValue(f.GetValue(source), map, engine);
					if (value != skip)
					{
						f.SetValue(target, value);
					}
				}
			}
		}

		static object CloneValue(object value, Dictionary<Object, Object> map, bool engine)
		{
			if (value == null)
			{
				return null;
			}
			var obj = value as Object;
			if (!ReferenceEquals(obj, null))
			{
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			var type = value.GetType();
			// Delegates keep the original's value in the copy, where Unity, which does not
			// serialize delegates, does not carry them over.
			if (type.IsValueType || value is string || value is Delegate)
			{
				return value;
			}
			var array = value as Array;
			if (array != null)
			{
				var copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					copy.SetValue(CloneValue(array.GetValue(i), map, engine), i);
				}
				return copy;
			}
			if (value is IList && type.IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(type);
				foreach (var item in (IList)value)
				{
					copy.Add(CloneValue(item, map, engine));
				}
				return copy;
			}
			if (value is IDictionary && type.IsGenericType)
			{
				if (!engine)
				{
					return skip;
				}
				var copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry entry in (IDictionary)value)
				{
					copy[entry.Key] = CloneValue(entry.Value, map, engine);
				}
				return copy;
			}
			if (type.IsSerializable)
			{
				var copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true)
					: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				CopyFields(value, copy, map);
				return copy;
			}
			return engine ? value : skip;
		}
	}
}
