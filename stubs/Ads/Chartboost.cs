// Stand-in for the Chartboost ad network: no network is reached here, so no interstitial is ever cached.
using UnityEngine;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;

		CBLocation(string name) { this.name = name; }

		public override string ToString() { return name; }
	}

	public static class Chartboost
	{
		public static void cacheInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: cache interstitial " + location + ": no ad available");
		}

		public static bool hasInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: has interstitial " + location + ": no ad available");
			return false;
		}

		public static void showInterstitial(CBLocation location)
		{
			Debug.Log("Chartboost: show interstitial " + location + ": no ad available");
		}
	}
}
