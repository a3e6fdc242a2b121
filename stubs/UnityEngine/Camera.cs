// Stand-in for UnityEngine's Camera: a plain perspective that turns screen points into rays; draws nothing.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal float fieldOfView = 60f;

		public static Camera main
		{
			get
			{
				foreach (var go in Host.SceneObjects())
				{
					var camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null && camera.enabled)
					{
						return camera;
					}
				}
				return null;
			}
		}

		float HalfHeight()
		{
			return (float)Math.Tan(fieldOfView * Math.PI / 360.0);
		}

		/// <summary>
		/// Rays start at the camera's position, not on the near clip plane as in Unity.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			float ty = HalfHeight(), tx = ty * Screen.width / Screen.height;
			var local = new Vector3((position.x / Screen.width * 2f - 1f) * tx, (position.y / Screen.height * 2f - 1f) * ty, 1f);
			return new Ray(transform.position, transform.rotation * local);
		}

		internal Vector3 WorldToScreenPoint(Vector3 position)
		{
			var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float ty = HalfHeight(), tx = ty * Screen.width / Screen.height;
			return new Vector3((local.x / local.z / tx + 1f) * 0.5f * Screen.width, (local.y / local.z / ty + 1f) * 0.5f * Screen.height, local.z);
		}
	}
}
