// Stand-in for Unity's Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool bo_destroyed;

		// Unity's null rule: a destroyed object compares equal to null.
		static bool f_dead(Object o) { return ReferenceEquals(o, null) || o.bo_destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (f_dead(a) || f_dead(b)) return f_dead(a) && f_dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && bo_destroyed); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject g = f_clone(src, null, map);
			g.name = src.name + "(Clone)";
			g.transform.position = position;
			g.transform.rotation = rotation;
			foreach (Object o in map.Values)
			{
				if (!(o is Component co)) continue;
				for (Type t = co.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(co) is Object v && map.TryGetValue(v, out Object nv))
							f.SetValue(co, nv);
					}
				}
			}
			return original is Component c2 ? map[c2] : g;
		}

		static GameObject f_clone(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name);
			map[src] = g;
			map[src.transform] = g.transform;
			g.tag = src.tag;
			g.bo_active = src.bo_active;
			Transform t = g.transform;
			if (parent != null) { t.tr_parent = parent; parent.children.Add(t); }
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = c.f_copy();
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
				Engine.f_register(n);
			}
			foreach (Transform ch in src.transform.children)
				f_clone(ch.gameObject, t, map);
			return g;
		}

		public static void Destroy(Object o)
		{
			if (f_dead(o)) return;
			// Destroying a component here queues its whole GameObject, unlike Unity, which removes
			// only that component.
			GameObject g = o is Component c ? c.gameObject : o as GameObject;
			if (g != null && !Engine.destroy_pending.Contains(g)) Engine.destroy_pending.Add(g);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Engine.objects holds only GameObjects, so for a component type this returns an empty
			// array. Unity returns the active components of that type.
			return Engine.objects.Where(g => g.activeInHierarchy).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool bo_active = true;
		internal bool bo_asset;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return bo_active; } }
		public bool activeInHierarchy { get { return bo_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool b) { bo_active = b; }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			Engine.f_register(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		// The object itself always, then children whose own active flag is set, depth first.
		public T GetComponentInChildren<T>() where T : class
		{
			T t = GetComponent<T>();
			if (t != null) return t;
			foreach (Transform ch in transform.children)
			{
				if (!ch.gameObject.bo_active) continue;
				t = ch.gameObject.GetComponentInChildren<T>();
				if (t != null) return t;
			}
			return null;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		/// <summary>
		/// MemberwiseClone copies every field, unserialized ones too, and leaves lists and arrays
		/// shared with the original. Unity's Instantiate copies only serialized fields and gives
		/// the clone its own collections.
		/// </summary>
		internal virtual Component f_copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bo_started;

		public static void print(object message) { Engine.f_log("[print] " + message); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			var co = new Coroutine { owner = this, routine = (IEnumerator)m.Invoke(this, null) };
			if (co.f_step()) Engine.coroutines.Add(co);
			return co;
		}

		internal override Component f_copy()
		{
			var c = (MonoBehaviour)base.f_copy();
			c.bo_started = false;
			return c;
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float fl_seconds;
		public WaitForSeconds(float seconds) { fl_seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float fl_wait;
		internal int in_frame;

		// Runs up to the next yield; false when the routine has ended.
		internal bool f_step()
		{
			in_frame = Engine.in_frame;
			if (!routine.MoveNext()) return false;
			// Yielding a Coroutine waits only one frame here, unlike Unity, which resumes after
			// the nested coroutine ends.
			fl_wait = routine.Current is WaitForSeconds w ? w.fl_seconds : 0;
			return true;
		}
	}
}
