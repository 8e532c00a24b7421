// Stand-in for UnityEngine.SceneManagement and for the ad network (UnityEngine.Advertisements),
// which is not rebuilt: an ad is "shown" when the internet is reachable.
using System;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The load happens at the end of the frame.
		public static void LoadScene(string name) { Engine.st_load_pending = name; }
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static bool isInitialized { get; private set; }
		static ShowOptions pending;
		static ShowResult pending_result;
		static int in_frame;

		static bool f_online() { return Application.internetReachability != NetworkReachability.NotReachable; }

		public static void Initialize(string gameId, bool testMode)
		{
			if (f_online()) isInitialized = true;
		}

		// Without the internet the ad fails; its result comes on the next frame.
		public static void Show(string placementId, ShowOptions options)
		{
			pending_result = f_online() ? ShowResult.Finished : ShowResult.Failed;
			if (pending_result == ShowResult.Finished) Engine.f_log("[ad] shown");
			pending = options;
			in_frame = Engine.in_frame;
		}

		internal static void f_advance()
		{
			if (pending == null || in_frame == Engine.in_frame) return;
			ShowOptions o = pending;
			pending = null;
			o.resultCallback?.Invoke(pending_result);
		}

		internal static void f_reset() { isInitialized = false; pending = null; }
	}
}
