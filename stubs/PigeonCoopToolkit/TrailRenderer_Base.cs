// Stand-in for Better Trails' TrailRenderer_Base: records its transform's positions each frame for a second; Translate shifts them; draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace PigeonCoopToolkit.Effects.Trails
{
	public class TrailRenderer_Base : MonoBehaviour
	{
		const float Lifetime = 1f;

		internal readonly List<Vector3> points = new List<Vector3>();
		readonly List<float> ages = new List<float>();

		void LateUpdate()
		{
			for(int i = ages.Count - 1; i >= 0; i--)
			{
				ages[i] += Time.deltaTime;
				if(ages[i] > Lifetime)
				{
					ages.RemoveAt(i);
					points.RemoveAt(i);
				}
			}

			points.Add(transform.position);
			ages.Add(0f);
		}

		public void Translate(Vector3 t)
		{
			for(int i = 0; i < points.Count; i++)
			{
				points[i] += t;
			}
		}
	}
}
