// Stand-in for Unity's Time, Input, Screen, Application, PlayerPrefs and Resources: the device
// and its settings are set by the host.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; } = 1 / 60f;
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum RuntimePlatform { WindowsEditor, Android, LinuxPlayer }
	public enum SystemLanguage { English, Korean }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	// Set by the host for one frame; there is no touch screen.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static readonly bool[] mouse_down = new bool[2], mouse_up = new bool[2];
		public static bool escape_down;
		public static int touchCount { get { return 0; } }
		public static Touch GetTouch(int i) { return new Touch(); }
		/// <summary>
		/// Only buttons 0 and 1 exist here, so button 2 throws an index error, where Unity returns
		/// false.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return mouse_down[b]; }
		public static bool GetMouseButtonUp(int b) { return mouse_up[b]; }
		public static bool GetKeyDown(KeyCode k) { return k == KeyCode.Escape && escape_down; }

		internal static void f_clear()
		{
			mouse_down[0] = mouse_down[1] = mouse_up[0] = mouse_up[1] = false;
			escape_down = false;
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>
		/// This only logs the address; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.f_log("[url] " + url); }
		public static void Quit() { Engine.f_log("[quit]"); Engine.quit = true; }
		[Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	// Kept in memory: a new run is a new install.
	public static class PlayerPrefs
	{
		public static int GetInt(string key) { return Engine.prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static string GetString(string key) { return Engine.prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { Engine.prefs[key] = value; }
		public static void SetString(string key, string value) { Engine.prefs[key] = value; }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.assets.TryGetValue(path, out Object o) ? o : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}
}
