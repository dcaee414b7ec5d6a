// Stand-in for the Heyzap ads service: no ad is shown here, each call prints one line saying what it would do.
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(string publisherId, int options) => Debug.Log($"Heyzap: start {publisherId}");
}

public static class HZInterstitialAd {
	public static void fetch(string tag) => Debug.Log($"Heyzap: fetch an interstitial ad ({tag})");
	public static void show(string tag) => Debug.Log($"Heyzap: would show an interstitial ad ({tag})");
}
