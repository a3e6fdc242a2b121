// Stand-in for the Unify spline controller: moves its object through the child transforms of SplineRoot along a Catmull-Rom curve over Duration seconds (once, or looping back to the first node).
using UnityEngine;

public class SplineController : MonoBehaviour
{
	internal GameObject SplineRoot;
	internal float Duration = 10f;
	internal bool Loop;
	internal bool FaceAlongPath;

	Transform[] nodes;
	float time;
	bool following;

	public void FollowSpline()
	{
		following = false;
		if(SplineRoot == null || SplineRoot.transform.childCount == 0)
		{
			Debug.LogError("SplineController on " + name + " has no spline nodes");
			return;
		}

		Transform root = SplineRoot.transform;
		nodes = new Transform[root.childCount];
		for(int i = 0; i < nodes.Length; i++)
		{
			nodes[i] = root.GetChild(i);
		}

		time = 0f;
		following = true;
		Move();
	}

	void Update()
	{
		if(!following)
		{
			return;
		}

		time += Time.deltaTime;
		if(time >= Duration)
		{
			if(Loop && Duration > 0f)
			{
				time %= Duration;
			}
			else
			{
				time = Duration;
				following = false;
			}
		}
		Move();
	}

	void Move()
	{
		int segments = Loop ? nodes.Length : nodes.Length - 1;
		if(segments <= 0)
		{
			transform.position = nodes[0].position;
			if(!FaceAlongPath)
			{
				transform.rotation = nodes[0].rotation;
			}
			return;
		}

		float t = Duration > 0f ? Mathf.Clamp01(time / Duration) * segments : segments;
		int i = Mathf.Min((int)t, segments - 1);
		float u = t - i;
		Vector3 p0 = Node(i - 1).position;
		Vector3 p1 = Node(i).position;
		Vector3 p2 = Node(i + 1).position;
		Vector3 p3 = Node(i + 2).position;

		transform.position = 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));

		if(FaceAlongPath)
		{
			Vector3 tangent = 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * u) + (3f * p1 - p0 - 3f * p2 + p3) * (3f * u * u));
			if(tangent.sqrMagnitude > 0f)
			{
				transform.rotation = Quaternion.LookRotation(tangent);
			}
		}
		else
		{
			transform.rotation = Quaternion.Lerp(Node(i).rotation, Node(i + 1).rotation, u);
		}
	}

	Transform Node(int i)
	{
		if(Loop)
		{
			return nodes[(i % nodes.Length + nodes.Length) % nodes.Length];
		}
		return nodes[Mathf.Clamp(i, 0, nodes.Length - 1)];
	}
}
