// Stand-in for UnityEngine's rendering components (renderers, materials, shaders, particles, lights, text meshes): state kept, nothing drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		internal Shader(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Always gives a new shader under the asked name, never null; Unity's Shader.Find returns
		/// null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader(name);
		}
	}

	public class Material : Object
	{
		internal readonly Shader shader;
		internal readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		internal readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "Default-Material";
		}

		internal Material(Material source) : this(source.shader)
		{
			name = source.name + " (Instance)";
			mainTextureOffset = source.mainTextureOffset;
			foreach (var pair in source.colors)
			{
				colors[pair.Key] = pair.Value;
			}
			foreach (var pair in source.floats)
			{
				floats[pair.Key] = pair.Value;
			}
			foreach (var pair in source.textures)
			{
				textures[pair.Key] = pair.Value;
			}
		}

		public Color color
		{
			get
			{
				Color c;
				return colors.TryGetValue("_Color", out c) ? c : Color.white;
			}
			set { colors["_Color"] = value; }
		}

		public Vector2 mainTextureOffset { get; set; }

		public void SetColor(string propertyName, Color color)
		{
			colors[propertyName] = color;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}

		public void SetTexture(string propertyName, Texture texture)
		{
			textures[propertyName] = texture;
		}
	}

	public class Renderer : Component
	{
		internal Material sharedMaterial;
		[NonSerialized]
		internal Material instanceMaterial;

		public bool enabled { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Material material
		{
			get
			{
				if (instanceMaterial == null)
				{
					instanceMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null);
					sharedMaterial = instanceMaterial;
				}
				return instanceMaterial;
			}
			set { sharedMaterial = instanceMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[0];
		internal Color startColor = Color.white;
		internal Color endColor = Color.white;
		internal float startWidth = 1f;
		internal float endWidth = 1f;

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			positions[index] = position;
		}

		public void SetVertexCount(int count)
		{
			Array.Resize(ref positions, Math.Max(count, 0));
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}
	}

	public class ParticleSystem : Component
	{
		internal const float ParticleLifetime = 1f;
		static readonly List<ParticleSystem> running = new List<ParticleSystem>();
		[NonSerialized]
		readonly List<Particle> particles = new List<Particle>();
		[NonSerialized]
		internal bool isPlaying;
		bool emission = true;

		public struct Particle
		{
			public float lifetime { get; internal set; }
			public Vector3 position { get; internal set; }
			public float startLifetime { get; internal set; }
		}

		static ParticleSystem()
		{
			Host.Stepped += Advance;
		}

		public bool enableEmission
		{
			get { return emission; }
			set { emission = value; }
		}

		public int particleCount
		{
			get { return particles.Count; }
		}

		public void Clear()
		{
			particles.Clear();
		}

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, this.particles.Count);
			this.particles.CopyTo(0, particles, 0, count);
			return count;
		}

		/// <summary>
		/// Only this system starts, whereas Unity's Play() also plays child particle systems by
		/// default.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			if (!running.Contains(this))
			{
				running.Add(this);
			}
		}

		public void Stop()
		{
			isPlaying = false;
		}

		static void Advance(float dt)
		{
			running.RemoveAll(ps => !ps);
			foreach (var ps in running.ToArray())
			{
				if (ps.gameObject.activeInHierarchy)
				{
					ps.Simulate(dt);
				}
				if (!ps.isPlaying && ps.particles.Count == 0)
				{
					running.Remove(ps);
				}
			}
		}

		void Simulate(float dt)
		{
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				var p = particles[i];
				if (p.lifetime < dt)
				{
					particles.RemoveAt(i);
					continue;
				}
				p.lifetime -= dt;
				particles[i] = p;
			}
			// At most one particle is alive at a time and each lasts one second; Unity emits by
			// the system's rate and lifetime settings instead.
			if (isPlaying && emission && particles.Count == 0)
			{
				particles.Add(new Particle { position = transform.position, startLifetime = ParticleLifetime, lifetime = ParticleLifetime - dt * 0.5f });
			}
		}
	}

	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	public class TextMesh : Component
	{
		public string text { get; set; }
	}
}
