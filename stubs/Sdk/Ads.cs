// Stand-in for the ad SDKs (GoogleMobileAds.Api and UnityEngine.Advertisements), ad services that are not rebuilt:
// nothing is shown; an ad that is shown closes at once with the result a finished ad gives.
using System;

namespace GoogleMobileAds.Api
{
	public class AdSize { public static readonly AdSize Banner = new AdSize(), SmartBanner = new AdSize(); }
	public enum AdPosition { Top, Bottom, Center }
	public class AdRequest
	{
		public class Builder { public AdRequest Build() => new AdRequest(); }
	}
	public class BannerView
	{
		public bool visible { get; private set; }
		public BannerView(string adUnitId, AdSize size, AdPosition position) { }
		public void LoadAd(AdRequest r) { }
		public void Show() => visible = true;
		public void Hide() => visible = false;
	}
	public class InterstitialAd
	{
		bool loaded;
		public event EventHandler<EventArgs> OnAdClosed;
		public InterstitialAd(string adUnitId) { }
		public void LoadAd(AdRequest r) => loaded = true;
		public bool IsLoaded() => loaded;
		public void Show() { if (!loaded) return; loaded = false; OnAdClosed?.Invoke(this, EventArgs.Empty); }
		public void Destroy() => loaded = false;
	}
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }
	public class ShowOptions { public Action<ShowResult> resultCallback { get; set; } }
	public static class Advertisement
	{
		public static bool isSupported => true;
		public static bool isInitialized { get; private set; }
		public static void Initialize(string gameId) => isInitialized = true;
		public static void Initialize(string gameId, bool testMode) => isInitialized = true;
		/// <summary>
		/// IsReady is true for any placement once Initialize has been called, whereas Unity Ads
		/// reports ready only after an ad has been fetched for that placement.
		/// </summary>
		public static bool IsReady() => isInitialized;
		public static bool IsReady(string placementId) => isInitialized;
		public static void Show() => Show(null, null);
		public static void Show(string placementId) => Show(placementId, null);
		public static void Show(string placementId, ShowOptions options) => options?.resultCallback?.Invoke(ShowResult.Finished);
	}
}
