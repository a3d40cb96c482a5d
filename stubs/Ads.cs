// Stand-ins for the two ad SDKs (Unity Ads and the Ultimate Mobile ad manager): no ad is shown.
// They record what was asked, keep each banner's loaded and on-screen state, and count the shows.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public string gamerSid;
	}

	public static class Advertisement
	{
		public static string gameId;
		public static bool testMode;
		public static List<KeyValuePair<string, ShowOptions>> shown = new List<KeyValuePair<string, ShowOptions>>();

		public static void Initialize(string appId, bool testMode)
		{
			gameId = appId;
			Advertisement.testMode = testMode;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			shown.Add(new KeyValuePair<string, ShowOptions>(zoneId, options));
		}
	}
}

public class SA_Singleton<T> where T : new()
{
	static T _instance;
	public static T Instance { get { if (_instance == null) _instance = new T(); return _instance; } }
}

/// <summary>A banner; the ad network marks it loaded, here the host does.</summary>
public class GoogleMobileAdBanner
{
	public TextAnchor anchor;
	public bool IsLoaded, IsOnScreen;
	public int shows, refreshes;
}

public class UM_AdManager
{
	public int inits, interstitials;
	public Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();

	public void Init() { inits++; }

	public int CreateAdBanner(TextAnchor anchor)
	{
		banners[banners.Count + 1] = new GoogleMobileAdBanner { anchor = anchor };
		return banners.Count;
	}

	public bool IsBannerLoaded(int id) { return banners[id].IsLoaded; }
	public bool IsBannerOnScreen(int id) { return banners[id].IsOnScreen; }

	public void ShowBanner(int id)
	{
		banners[id].IsOnScreen = true;
		banners[id].shows++;
	}

	public void HideBanner(int id) { banners[id].IsOnScreen = false; }
	public void RefreshBanner(int id) { banners[id].refreshes++; }
	public void StartInterstitialAd() { interstitials++; }
}
