// Stand-ins for the ad services (AdColony, AdMob, Chartboost), which are not rebuilt: they print what
// was asked and show nothing. No video is available unless a caller says so. The events are plain
// delegates that only the ad service would raise; here only a test's own call raises them.
using System;
using UnityEngine;

public class AdColonyAdAgent
{
	private static AdColonyAdAgent instance = new AdColonyAdAgent();
	/// <summary>Raised when a rewarded (V4VC) video ends: success, currency name, amount.</summary>
	public static Action<bool, string, int> OnV4VCResult;
	public bool normalVideoAvailable;

	public static AdColonyAdAgent Instance() { return instance; }
	public void ShowVideoNormal() { Debug.Log("AdColony: ShowVideoNormal"); }
	public void ShowV4VC() { Debug.Log("AdColony: ShowV4VC"); }
}

public class AdmobAd
{
	private static AdmobAd instance = new AdmobAd();
	public static AdmobAd Instance() { return instance; }
	public void LoadInterstitialAd() { Debug.Log("AdMob: LoadInterstitialAd"); }
}

public class ChartboostAd
{
	private static ChartboostAd instance = new ChartboostAd();
	public static ChartboostAd Instance() { return instance; }
}

public static class ChartboostAdAgent
{
	public static Action<string> OnReceiveAdMoreApps, OnPresentScreenMoreApps, OnDismissScreenMoreApps;
	public static Action<string> OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial;
	public static Action<string> OnAdMoreAppsClicked, OnAdInterstitialClicked, OnAdRewardedVideoClicked;
	public static Action<string> OnReceiveAdRewardedVideo, OnPresentScreenRewardedVideo, OnDismissScreenRewardedVideo;
	public static Action<string, string> OnFailedToReceiveAdMoreApps, OnFailedToReceiveAdInterstitial, OnFailedToReceiveAdRewardedVideo;
	public static Action<string, int> OnAdRewardedVideoCompleted;

	/// <summary>Keeps the first listener's object through scene loads and destroys later ones.</summary>
	public static void RetainGameObject(ref bool pFound, GameObject pObject)
	{
		if (pFound)
		{
			UnityEngine.Object.Destroy(pObject);
			return;
		}
		pFound = true;
		UnityEngine.Object.DontDestroyOnLoad(pObject);
	}
}
