// Stand-in for the Unity Ads service: no ad is shown here, each call prints one line saying what it would do.
namespace UnityEngine.Advertisements {
	public static class Advertisement {
		public static void Initialize(string appId, bool testMode) => Debug.Log($"Unity Ads: initialize {appId}");
		public static void Show(string zoneId, object options) => Debug.Log($"Unity Ads: would show a video ad ({zoneId})");
	}
}
