// Stand-in for the game engine (UnityEngine): camera, colliders, and plain stand-ins for what
// renders, plays sound and draws. Nothing is rendered: materials keep their values, GL keeps the
// frame's line vertices, audio keeps what it played.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The scene's first camera.</summary>
		public static Camera main => Object.FindObjectOfType<Camera>();

		/// <summary>The orthographic 2D camera: it looks along +z with the screen centre at its position.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			// Unlike Unity, this ignores the camera's rotation and projection mode, and the ray
			// starts at the camera's own depth, not on its near clip plane.
			float unitsPerPixel = 2 * orthographicSize / Screen.height;
			var offset = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, 0);
			return new Ray(transform.position + offset, Vector3.forward);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
	}

	public class Collider : Component
	{
		public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			return false;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>Slab test in the box's own space, placed and scaled by its transform.</summary>
		public override bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			var origin = transform.InverseTransformPoint(ray.origin) - center;
			var direction = transform.InverseTransformPoint(ray.origin + ray.direction) - transform.InverseTransformPoint(ray.origin);
			float near = 0, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float half = size[i] / 2;
				if (Mathf.Abs(direction[i]) < 1e-9f)
				{
					if (Mathf.Abs(origin[i]) > half) return false;
					continue;
				}
				float t1 = (-half - origin[i]) / direction[i], t2 = (half - origin[i]) / direction[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			if (near > far) return false;
			hitInfo.distance = near;
			hitInfo.point = ray.GetPoint(near);
			return true;
		}
	}

	/// <summary>
	/// This stub has no Raycast override, so rays always miss a SphereCollider, unlike Unity.
	/// </summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here; Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
		private readonly Dictionary<string, Vector2> _scales = new Dictionary<string, Vector2>();

		public Shader shader;

		public Material(Shader shader) { this.shader = shader; }

		public void SetColor(string name, Color color) => _colors[name] = color;
		public void SetTextureOffset(string name, Vector2 offset) => _offsets[name] = offset;
		public Vector2 GetTextureOffset(string name) => _offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
		public void SetTextureScale(string name, Vector2 scale) => _scales[name] = scale;
		public Vector2 GetTextureScale(string name) => _scales.TryGetValue(name, out var v) ? v : Vector2.one;
		public bool HasProperty(string name) => _colors.ContainsKey(name) || _offsets.ContainsKey(name) || _scales.ContainsKey(name);
		public bool SetPass(int pass) => true;
	}

	public class Renderer : Component
	{
		/// <summary>
		/// This is a plain shared field here, unlike Unity, whose material getter gives the
		/// renderer its own copy.
		/// </summary>
		public Material material;
		public bool enabled = true;
	}

	public static class GL
	{
		public const int LINES = 1;
		/// <summary>The vertices drawn this frame, with their colours.</summary>
		public static readonly List<Vector3> Vertices = new List<Vector3>();
		public static readonly List<Color> Colors = new List<Color>();
		private static Color _color;

		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Color(Color c) => _color = c;

		public static void Vertex(Vector3 v)
		{
			Vertices.Add(v);
			Colors.Add(_color);
		}
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
		}

		public struct MinMaxCurve
		{
			public float constant;
		}

		public struct ShapeModule
		{
			internal ParticleSystem _system;
			public Vector3 box { get => _system._box; set => _system._box = value; }
		}

		public struct EmissionModule
		{
			internal ParticleSystem _system;
			public MinMaxCurve rate { get => _system._rate; set => _system._rate = value; }
		}

		private Vector3 _box = Vector3.one;
		private MinMaxCurve _rate = new MinMaxCurve { constant = 10 };
		private List<Particle> _particles = new List<Particle>();

		public ShapeModule shape => new ShapeModule { _system = this };
		public EmissionModule emission => new EmissionModule { _system = this };

		public int GetParticles(Particle[] particles)
		{
			int count = Math.Min(particles.Length, _particles.Count);
			_particles.CopyTo(0, particles, 0, count);
			return count;
		}

		public void SetParticles(Particle[] particles, int size) => _particles = particles.Take(size).ToList();
		public void Clear() => _particles.Clear();
	}

	public class Animation : Behaviour { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public readonly List<AudioClip> Played = new List<AudioClip>();

		public void PlayOneShot(AudioClip clip) => Played.Add(clip);
	}
}
