/*
 * Keeps one scene-persistent ad manager that signs in the social user, caches a Chartboost
 * interstitial and fetches a Heyzap incentivized video on Awake. The Heyzap display listener
 * writes two shared fields: adsStatus says whether a fetched video is ready, and videoAdReward
 * says how the last shown one ended. The ShowHeyzapVideo coroutine polls both fields. ShowAd picks
 * an interstitial network at random.
 */
using UnityEngine;
using System.Collections;
using System;
using ChartboostSDK;

public class AdsControl : MonoBehaviour
{
	public static AdsControl instance;
	public bool PaidVersion = false;

	public enum AdsStatus
	{
		INDETERMINATE,
		AVAILABLE,
		UNAVAILABLE
	}


	public AdsStatus adsStatus = AdsStatus.INDETERMINATE;
	/// <summary>
	/// AVAILABLE means the last video was watched to the end, UNAVAILABLE means it failed or was
	/// interrupted, and INDETERMINATE means no result has arrived yet.
	/// </summary>
	AdsStatus videoAdReward;
	void Awake()
	{
		// A later copy, for example from reloading the scene, destroys itself before registering a
		// listener, so only the first instance receives ad events.
		if (instance != null) {
			Destroy (gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad (gameObject);
		videoAdReward = AdsStatus.INDETERMINATE;
		CacheAds ();
		Social.localUser.Authenticate (SocialAuthcallback);
		HeyzapAds.start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZIncentivizedAd.setDisplayListener((string state, string tag) => {
			Debug.Log(state + " : " + tag);
			if(state == "show")
			{
				Debug.Log("showing ad");
			}
			if(state == "hide")
			{
				Debug.Log("hiding ad");
				// Closing a video sends the status back to pending and fetches a new one, so the
				// next ShowHeyzapVideo call waits for that fetch.
				adsStatus = AdsStatus.INDETERMINATE;
				HZIncentivizedAd.fetch("default");
			}
			if(state == "click")
			{
				Debug.Log("ad clicked");
			}
			if(state == "failed")
			{
				Debug.Log("ad failed to show");
				videoAdReward = AdsStatus.UNAVAILABLE;
			}
			if(state == "available")
			{
				Debug.Log("ad is available");
				adsStatus = AdsStatus.AVAILABLE;
			}
			if(state == "fetch_failed")
			{
				Debug.Log("ad fetch failed");
				adsStatus = AdsStatus.UNAVAILABLE;
			}
			if(state == "incentivized_result_complete")
			{
				Debug.Log("incentivised video ad completed");
				videoAdReward = AdsStatus.AVAILABLE;
			}
			if(state == "incentivized_result_incomplete")
			{
				Debug.Log("incentivised video ad interrupted");
				videoAdReward = AdsStatus.UNAVAILABLE;
			}
		});
		adsStatus = AdsStatus.INDETERMINATE;
		HZIncentivizedAd.fetch ("default");
	}


	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static AdsControl Instance {
		get {
			return instance;
		}
	}

	/// <summary>
	/// Shows the heyzap video.
	/// Calls the completion with true if the user watched the whole video,
	/// with false if no video was available or the user closed it early.
	/// </summary>
	/// <param name="completition">Called with the result.</param>
	public IEnumerator ShowHeyzapVideo (Action<bool> completition)
	{
		while(adsStatus == AdsStatus.INDETERMINATE)
		{
			yield return new WaitForSeconds (0.5f);
		}
		// If the SDK still reports no video, one 5 second grace wait follows; the decision below
		// uses adsStatus only.
		if(!HZIncentivizedAd.isAvailable("default"))
		{	
			yield return new WaitForSeconds(5.0f);
		}
		if(adsStatus == AdsStatus.UNAVAILABLE)
		{
			if(completition != null)
				completition(false);
			yield break;

		}
		// Cleared first so the loop below waits for this video's own result rather than reading
		// the previous one.
		videoAdReward = AdsStatus.INDETERMINATE;
		HZIncentivizedAd.show ("default");
		while(videoAdReward == AdsStatus.INDETERMINATE)
		{
			yield return new WaitForSeconds (0.5f);
		}
		if(videoAdReward == AdsStatus.AVAILABLE)
		{
			if(completition != null)
				completition(true);
		}
		if(videoAdReward == AdsStatus.UNAVAILABLE)
		{
			if(completition != null)
				completition(false);
		}
	}

	/// <summary>
	/// Shows the ad.
	/// It selects one of the adds and then shows it
	/// </summary>
	public void ShowAd ()
	{
		// Range with int bounds excludes 3, so Heyzap gets about one interstitial in three and
		// Chartboost the rest.
		if (UnityEngine.Random.Range (0, 3) == 0) {
			HZInterstitialAd.show (string.Empty);
		} else {			
			Chartboost.showInterstitial(CBLocation.Default);
		}
	}

	void SocialAuthcallback (bool success)
	{
		if (success) {
			Debug.Log ("authentication done successfuly");
		} else {
			Debug.Log ("authentication not done successfuly");
		}
	}

	/// <summary>
	/// Caches the ads.
	/// </summary>
	public void CacheAds ()
	{
		if(!Chartboost.hasInterstitial(CBLocation.Default))
		{
			Chartboost.cacheInterstitial(CBLocation.Default);
		}
	}
}
