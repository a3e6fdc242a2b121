/*
 * Finds a named camera rig in the scene, keeps its Camera child's position and its sphere
 * collider's centre and radius, and tests points against that sphere using squared distances.
 */
using UnityEngine;

public class CamSphere 
{
	Vector3       pos;
	float         radius;
	
	Vector3				cameraPos;

	GameObject camSphere;

	public CamSphere(string cameraName)
	{
		camSphere = GameObject.Find(cameraName);
		GameObject camPos = camSphere.FindChild("Camera");
		cameraPos = camPos.transform.position;
		SphereCollider sph = camSphere.GetComponentInChildren<SphereCollider>();
		pos = sph.transform.position;
		radius = sph.radius;
	}
	public Vector3 Position { get  { return cameraPos; } }
	
	public bool InSphere(Vector3 p)
	{
		if ((pos-p).sqrMagnitude < radius*radius)
			return true;
		else
			return false;
	}
}
