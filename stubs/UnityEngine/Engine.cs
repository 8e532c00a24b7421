// Stand-in for the Unity player loop: what a host needs to drive the scripts (scenes, assets,
// frames, log). Not a Unity API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<GameObject> destroy_pending = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<string> log = new List<string>();
		internal static string st_load_pending;
		internal static int in_frame;
		public static string scene { get; private set; } = "";
		public static bool quit { get; internal set; }

		public static IReadOnlyDictionary<string, object> playerPrefs { get { return prefs; } }

		internal static void f_log(string s) { log.Add(s); }

		// Returns and clears the log lines written since the last call.
		public static List<string> f_take_log()
		{
			var l = new List<string>(log);
			log.Clear();
			return l;
		}

		internal static void f_register(Component c)
		{
			if (c.gameObject.bo_asset) return;
			components.Add(c);
			if (c is MonoBehaviour m) behaviours.Add(m);
		}

		static void f_unregister(Component c)
		{
			components.Remove(c);
			if (c is MonoBehaviour m) behaviours.Remove(m);
		}

		public static void f_add_scene(string name, Action builder) { scenes[name] = builder; }

		// Registers an asset; a GameObject becomes a prefab: out of the scene, never updated.
		public static void f_add_asset(string path, Object asset)
		{
			if (asset is GameObject g) f_make_asset(g);
			if (string.IsNullOrEmpty(asset.name)) asset.name = path.Substring(path.LastIndexOf('/') + 1);
			assets[path] = asset;
		}

		static void f_make_asset(GameObject g)
		{
			g.bo_asset = true;
			objects.Remove(g);
			foreach (Component c in g.components) f_unregister(c);
			foreach (Transform ch in g.transform.children) f_make_asset(ch.gameObject);
		}

		// A new install: empty PlayerPrefs, default device settings, normal time.
		public static void f_reset()
		{
			prefs.Clear();
			log.Clear();
			Time.timeScale = 1;
			Application.systemLanguage = SystemLanguage.English;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Advertisement.f_reset();
			Input.f_clear();
			quit = false;
		}

		// Loads a scene at once; false when no builder has that name.
		public static bool f_load(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder))
			{
				f_log("[error] scene '" + name + "' is not in the build");
				return false;
			}
			foreach (GameObject g in objects) g.bo_destroyed = true;
			objects.Clear();
			behaviours.Clear();
			components.Clear();
			coroutines.Clear();
			destroy_pending.Clear();
			scene = name;
			builder();
			f_start_pass();
			return true;
		}

		public static IEnumerable<GameObject> f_scene_objects() { return objects.Where(g => g.activeInHierarchy); }
		public static IEnumerable<GameObject> f_all_objects() { return objects; }

		// One frame of 1/60 s: Start, Update, then coroutines, animations, bodies and ads advance,
		// then destroyed objects go, then a requested scene load happens.
		public static void f_frame()
		{
			in_frame++;
			// Unity takes deltaTime from the real frame time. This stub fixes each frame at 1/60 s
			// times timeScale, so 0.5 gives 1/120 s and 0 freezes every wait.
			Time.deltaTime = Time.timeScale / 60f;
			f_start_pass();
			int n = behaviours.Count;
			for (int i = 0; i < n && i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.bo_started && b.enabled && !b.bo_destroyed && b.gameObject.activeInHierarchy) f_call(b, "Update");
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.owner.gameObject.bo_destroyed || co.in_frame == in_frame) continue;
				co.fl_wait -= Time.deltaTime;
				if (co.fl_wait > 0) continue;
				bool bo_more;
				try { bo_more = co.f_step(); }
				catch (Exception e) { f_log("[exception] " + e); bo_more = false; }
				if (!bo_more) coroutines.Remove(co);
			}
			foreach (Component c in components.ToList())
			{
				if (!c.gameObject.activeInHierarchy) continue;
				if (c is Animation a) a.f_advance();
				if (c is Rigidbody r) r.f_advance();
			}
			try { Advertisement.f_advance(); }
			catch (Exception e) { f_log("[exception] " + e); }
			foreach (GameObject g in destroy_pending.ToList()) f_destroy(g);
			destroy_pending.Clear();
			Input.f_clear();
			if (st_load_pending != null)
			{
				string s = st_load_pending;
				st_load_pending = null;
				f_load(s);
			}
		}

		// Start of every script that has not started, the loaded scene's at once.
		static void f_start_pass()
		{
			// Only Start and Update are ever called here. Awake, OnEnable, OnDisable, LateUpdate,
			// FixedUpdate and OnDestroy never run, unlike Unity.
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.bo_started || !b.enabled || !b.gameObject.activeInHierarchy) continue;
				b.bo_started = true;
				f_call(b, "Start");
			}
		}

		static void f_call(MonoBehaviour b, string method)
		{
			// Lookup is by exact name with no parameters. A Start written as an IEnumerator is
			// invoked, but its returned routine is dropped, so its body never runs. Unity would
			// run such a Start as a coroutine.
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e) { f_log("[exception] " + e.InnerException); }
		}

		static void f_destroy(GameObject g)
		{
			if (g.bo_destroyed) return;
			foreach (Transform ch in g.transform.children.ToList()) f_destroy(ch.gameObject);
			g.bo_destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
			{
				c.bo_destroyed = true;
				f_unregister(c);
			}
			Transform p = g.transform.parent;
			if (p != null) p.children.Remove(g.transform);
		}
	}
}
