// Stand-ins for the ad services (Chartboost, AdColony, Google Mobile Ads banner). Ad services are not
// rebuilt: each writes a line for what it caches, shows or hides, and Chartboost keeps the ad on show.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		/// <summary>The ad on show, or null.</summary>
		public static string showing;

		public static void cacheInterstitial(string location) { Debug.Log("Chartboost: interstitial cached"); }
		public static void showInterstitial(string location) { Show("interstitial"); }
		public static void cacheMoreApps() { Debug.Log("Chartboost: more apps cached"); }
		public static void showMoreApps() { Show("more apps"); }

		/// <summary>True when an ad was on show and the back press closed it.</summary>
		public static bool onBackPressed()
		{
			if (showing == null) return false;
			Debug.Log("Chartboost: " + showing + " closed");
			showing = null;
			return true;
		}

		static void Show(string ad)
		{
			showing = ad;
			Debug.Log("Chartboost: showing " + ad);
		}
	}
}

public class AdColonyManager
{
	public static AdColonyManager instance = new AdColonyManager();
	public bool started;

	public void ShowVideoAd()
	{
		if (started) Debug.Log("AdColony: showing video ad");
	}
}

public static class GoogleMobileAdsPlugin
{
	public static void ShowBannerView() { Debug.Log("Google Mobile Ads: banner shown"); }
	public static void HideBannerView() { Debug.Log("Google Mobile Ads: banner hidden"); }
}
