// Stand-ins for the Unity Ads and StartApp ad services: nothing is fetched or drawn; a shown ad is
// printed and reported as watched to the end.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement {
		static bool initialized;
		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }

		public static void Initialize(string appId, bool testMode) {
			initialized = true;
			Debug.Log("Unity Ads: initialised for " + appId);
		}

		// Show after Initialize shows the ad and reports Finished; before it, Failed.
		public static void Show(string zoneId, ShowOptions options) {
			Debug.Log(initialized ? "Unity Ads: ad shown" + (options.pause ? ", the game paused while it ran" : "") : "Unity Ads: not initialised");
			if (options.resultCallback != null) options.resultCallback(initialized ? ShowResult.Finished : ShowResult.Failed);
		}
	}
}

namespace StartApp {
	public static class StartAppWrapper {
		public static void loadAd() { UnityEngine.Debug.Log("StartApp: ad loaded"); }
	}
}
