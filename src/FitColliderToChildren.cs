/*
 * On Start, sizes this object's BoxCollider to enclose the colliders of all its descendants,
 * converting the combined world bounds to local units by dividing by lossyScale.
 */
using UnityEngine;

public class FitColliderToChildren : MonoBehaviour
{
	private GameObject rootGameObject;

	public float xPadding = 0f;
	public float yPadding = 0f;

	public float zScale = 1.0f;

	void Start () 
	{
		rootGameObject = gameObject;
		if(rootGameObject.transform.childCount == 0) 
		{
			return;
		}

		// The first child collider seeds the bounds so the box does not also enclose the world
		// origin.
		bool hasBounds = false;
		Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
		Transform[] renderers = GetComponentsInChildren<Transform>();
		foreach(Transform child in renderers) 
		{
			Collider collider = child.GetComponent<Collider>();
			if( collider != null && child != transform)
			{
				if( hasBounds )
				{
					bounds.Encapsulate( collider.bounds );
				}
				else
				{
					bounds = collider.bounds;
					hasBounds=true;
				}
			}
		}

		//Find center
		BoxCollider boxCollider = (BoxCollider)rootGameObject.collider;
		Vector3 itemPivot = rootGameObject.transform.position - bounds.center;
		boxCollider.center = new Vector3((-itemPivot.x) / rootGameObject.transform.lossyScale.x, (-itemPivot.y) / rootGameObject.transform.lossyScale.y, (-itemPivot.z) / rootGameObject.transform.lossyScale.z);

		//Resize collider
		Vector3 scale = new Vector3(bounds.size.x / rootGameObject.transform.lossyScale.x, bounds.size.y / rootGameObject.transform.lossyScale.y, bounds.size.z / rootGameObject.transform.lossyScale.z);
		// Padding is in local units and added on both sides, e.g. xPadding 0.5 widens the box by
		// 1; zScale then multiplies the depth.
		scale.x += xPadding * 2f;
		scale.y += yPadding * 2f;
		boxCollider.size = scale;
		boxCollider.size = new Vector3(boxCollider.size.x, boxCollider.size.y, boxCollider.size.z * zScale);
	}
	
}
