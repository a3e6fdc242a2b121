/*
 * Plays 3D sounds for particles that are just born or about to die. It finds them each frame by
 * comparing every particle's remaining lifetime with the frame time.
 */
using UnityEngine;

public class ParticleSounds : MonoBehaviour
{
	public string shootSound;
	public string explosionSound;
	public string crackleSound;
	public float crackleDelay;
	public float crackleMultiplier;

	void Start()
	{
		
	}
	
	void Update()
	{
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
		int pcount = particleSystem.GetParticles(particles);
		for (int i = 0; i < pcount; i++)
		{
			if (explosionSound != null && particles[i].lifetime < Time.deltaTime)
			{
				// Particle is about to die
				GlobalSingleton<Quadarel.AudioManager>.Instance.ParticleExplode3D(explosionSound, particles[i].position);
				if (crackleSound != null)
				{
					// Spaces crackles 0.1 s apart, so a delay of 0.5 with a multiplier of 3 queues
					// crackles at 0.5, 0.6 and 0.7 s.
					for (int j = 0; j < crackleMultiplier; j++)
						Crackle(particles[i].position, crackleDelay + j * 0.1F);
				}
			}
			if (shootSound != null && particles[i].lifetime >= particles[i].startLifetime - Time.deltaTime)
			{
				// Particle is just born
				GlobalSingleton<Quadarel.AudioManager>.Instance.ParticleShoot3D(shootSound, particles[i].position);
			}
		}
	}

	void Crackle(Vector3 pos, float delay)
	{
		GlobalSingleton<Quadarel.AudioManager>.Instance.ParticleCrackle3D(crackleSound, pos, delay);
	}
}
