// Stand-in for Unity's components (Unity itself is not rebuilt): renderers, text meshes, animators,
// particles, materials, bodies, colliders, cameras, audio sources and clips hold their state and
// nothing more. Nothing is drawn and no sound is heard.
using System.Linq;

namespace UnityEngine {
	public class Renderer : Component {
		public bool enabled = true;
		public Material material;
	}

	public class SpriteRenderer : Renderer { }

	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public Color startColor, endColor;
		public float startWidth, endWidth;

		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }

		internal override Component CloneTo(GameObject go) {
			LineRenderer clone = (LineRenderer)base.CloneTo(go);
			clone.positions = (Vector3[])positions.Clone();
			return clone;
		}
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Shader : Object {
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object {
		public Material(Shader shader) { name = shader.name; }
	}

	public class Animator : Behaviour {
		public string state;
		public void Play(string stateName) { state = stateName; }
	}

	public class ParticleSystem : Component {
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;
	}

	public class Camera : Behaviour {
		public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		/// <summary>Set by Play until Stop: the placeholder clips have no length.</summary>
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class Resources {
		/// <summary>There are no asset files: each sound is a blank placeholder clip named after its path.</summary>
		public static Object Load(string path) { return new AudioClip { name = path.Substring(path.LastIndexOf('/') + 1) }; }
	}
}
