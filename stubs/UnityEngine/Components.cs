// Stand-in for Unity's camera, sphere colliders and raycasts, rigidbodies, animation, renderers,
// materials, blank art assets, audio and TextMesh.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main
		{
			get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float f_tan() { return (float)Math.Tan(fieldOfView * Math.PI / 360.0); }
		float f_aspect() { return (float)Screen.width / Screen.height; }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			Vector3 d = new Vector3(nx * f_tan() * f_aspect(), ny * f_tan(), 1);
			return new Ray(transform.position, transform.rotation * d);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float sx = (l.x / l.z / (f_tan() * f_aspect()) + 1) / 2 * Screen.width;
			float sy = (l.y / l.z / f_tan() + 1) / 2 * Screen.height;
			return new Vector3(sx, sy, l.z);
		}
	}

	// A sphere of radius (world units) around its object's world position.
	public class Collider : Component
	{
		public float radius = 0.5f;
		public bool enabled = true;
	}

	public static class Physics
	{
		// The nearest active collider that the ray passes through.
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Component c in Engine.components)
			{
				if (!(c is Collider col) || !col.enabled || !c.gameObject.activeInHierarchy) continue;
				Vector3 oc = c.transform.position - ray.origin;
				float t = Vector3.Dot(oc, ray.direction);
				float d2 = Vector3.Dot(oc, oc) - t * t;
				if (d2 > col.radius * col.radius) continue;
				t -= (float)Math.Sqrt(col.radius * col.radius - d2);
				if (t < 0 || t > maxDistance || t >= hit.distance) continue;
				hit.distance = t;
				hit.collider = col;
			}
			return hit.collider != null;
		}
	}

	public enum ForceMode { Force, Impulse }

	// Rests until woken; an awake, non-kinematic body falls and moves by its velocity.
	// Collisions are not simulated.
	public class Rigidbody : Component
	{
		public float mass = 1;
		public Vector3 velocity;
		bool bo_kinematic;
		bool bo_awake;

		public bool isKinematic
		{
			get { return bo_kinematic; }
			set { if (bo_kinematic && !value) bo_awake = true; bo_kinematic = value; }
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (bo_kinematic) return;
			// The mode is ignored here: both modes add force times 0.02 over mass. Unity instead
			// adds an Impulse as force over mass, with no time factor.
			velocity = velocity + force * (0.02f / mass);
			bo_awake = true;
		}

		// The host's part: the support under the body gave way.
		public void WakeUp() { bo_awake = true; }

		internal void f_advance()
		{
			if (!bo_awake || bo_kinematic) return;
			velocity = velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
			transform.position = transform.position + velocity * Time.deltaTime;
		}
	}

	public class AnimationState
	{
		public float speed = 1;
		public float length;
		public bool loop;
		internal float fl_time;
		internal AnimationState f_copy() { return (AnimationState)MemberwiseClone(); }
	}

	// Clips that the scene declares with a length in seconds and whether they loop.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState current;
		public string clip { get; private set; }

		public void f_add_clip(string name, float length, bool loop) { states[name] = new AnimationState { length = length, loop = loop }; }
		public AnimationState this[string name] { get { return states[name]; } }
		public bool isPlaying { get { return current != null; } }

		public bool Play(string name)
		{
			if (!states.TryGetValue(name, out current)) return false;
			current.fl_time = 0;
			clip = name;
			return true;
		}

		internal void f_advance()
		{
			if (current == null) return;
			current.fl_time += Time.deltaTime * current.speed;
			if (!current.loop && current.fl_time >= current.length) current = null;
		}

		internal override Component f_copy()
		{
			var a = (Animation)base.f_copy();
			a.states = states.ToDictionary(k => k.Key, k => k.Value.f_copy());
			a.current = current == null ? null : a.states[clip];
			return a;
		}
	}

	public class Animator : Behaviour { }

	public class Texture : Object { }
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		internal Material f_copy() { return (Material)MemberwiseClone(); }
	}

	public class Renderer : Component
	{
		/// <summary>
		/// A plain array, so assigning an element changes the renderer's own materials. Unity's
		/// materials getter returns a copy of the array, which must be set back.
		/// </summary>
		public Material[] materials = { new Material() };
		public bool enabled = true;
		internal override Component f_copy()
		{
			var r = (Renderer)base.f_copy();
			r.materials = materials.Select(m => m.f_copy()).ToArray();
			return r;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// This only logs the clip's name; Unity would play the sound.
		/// </summary>
		public void Play() { Engine.f_log("[sound] " + (clip == null ? "none" : clip.name)); }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}
}
