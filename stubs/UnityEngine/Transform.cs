// Stand-in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform _parent;
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform parent
		{
			get { return _parent; }
			set
			{
				if (value == _parent)
				{
					return;
				}
				var worldPosition = position;
				var worldRotation = rotation;
				var worldScale = lossyScale;
				var before = Lifecycle.ActiveBehaviours(gameObject);
				if (_parent != null)
				{
					_parent.children.Remove(this);
				}
				_parent = value;
				if (value != null)
				{
					value.children.Add(this);
					if (value.gameObject.isAsset && !gameObject.isAsset)
					{
						Host.MakeAsset(gameObject);
					}
				}
				position = worldPosition;
				rotation = worldRotation;
				var parentScale = value != null ? value.lossyScale : Vector3.one;
				_localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				Lifecycle.Refresh(gameObject, before);
			}
		}

		internal void AttachRaw(Transform p)
		{
			_parent = p;
			if (p != null)
			{
				p.children.Add(this);
			}
		}

		static float Divide(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Transform root
		{
			get { return _parent == null ? this : _parent.root; }
		}

		public Vector3 localPosition
		{
			get { return _localPosition; }
			set { _localPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return _localRotation; }
			set { _localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return _localScale; }
			set { _localScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			// Scales multiply axis by axis with parent rotations ignored; Unity's lossyScale also
			// allows for rotated parents, so the two differ under rotation.
			get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		internal Vector3 TransformPoint(Vector3 point)
		{
			var p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
			return _parent == null ? p : _parent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			var p = (_parent == null ? point : _parent.InverseTransformPoint(point)) - _localPosition;
			p = Quaternion.Inverse(_localRotation) * p;
			return new Vector3(Divide(p.x, _localScale.x), Divide(p.y, _localScale.y), Divide(p.z, _localScale.z));
		}

		public void Translate(Vector3 translation)
		{
			position += rotation * translation;
		}

		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform next = null;
				foreach (var child in t.children)
				{
					if (child.gameObject.name == part && !child.destroyed)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				t = next;
			}
			return t;
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public bool IsChildOf(Transform parent)
		{
			for (var t = this; t != null; t = t._parent)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
