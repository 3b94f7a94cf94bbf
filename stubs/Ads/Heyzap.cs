// Stand-in for the Heyzap ad network: no network is reached here, so no ad is ever available.
using System;
using UnityEngine;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 1;

	public static void start(string publisherId, int options)
	{
		Debug.Log("Heyzap: start " + publisherId + ": no ad available");
	}
}

public static class HZIncentivizedAd
{
	static Action<string, string> listener;

	public static void setDisplayListener(Action<string, string> displayListener)
	{
		listener = displayListener;
	}

	public static void fetch(string tag)
	{
		Debug.Log("Heyzap: fetch rewarded video " + tag + ": no ad available");
		listener("fetch_failed", tag);
	}

	public static bool isAvailable(string tag)
	{
		Debug.Log("Heyzap: is a rewarded video available " + tag + ": no ad available");
		return false;
	}

	public static void show(string tag)
	{
		Debug.Log("Heyzap: show rewarded video " + tag + ": no ad available");
		listener("failed", tag);
	}
}

public static class HZInterstitialAd
{
	public static void show(string tag)
	{
		Debug.Log("Heyzap: show interstitial: no ad available");
	}
}
