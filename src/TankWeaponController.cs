/*
 * Space fires one projectile from Nozzle, ignored while the attached animation is still playing.
 */
using UnityEngine;

public class TankWeaponController : MonoBehaviour 
{
	void Update()
	{
		if (animation.isPlaying == false && Input.GetKeyDown(KeyCode.Space))
		{
			animation.Play();
			Instantiate(ProjectilePrefab, Nozzle.position, Nozzle.rotation);
		}
	}

	public TankProjectile	ProjectilePrefab;
	public Transform		Nozzle;
}
