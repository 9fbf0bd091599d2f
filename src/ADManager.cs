using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class ADManager : MonoBehaviour {

	public static ADManager instance;

	String BannerAdID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	string FullAdID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	BannerView _banner;

    bool _bannerVisible = true;

	InterstitialAd _interstitialAd;

	void Awake(){
		
		if (instance != null) {
			enabled = false;
			Destroy(gameObject);
			return;
		}
		
		if (Application.platform == RuntimePlatform.Android) {
			BannerAdID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
			FullAdID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
		} else {
			BannerAdID = "YOUR_IOS_BANNER_AD_UNIT_ID";
			FullAdID = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";
		}

		instance = this;
		DontDestroyOnLoad (gameObject);
		
		initBanner ();
		initInterstitial ();
	}

	// Use this for initialization
	void Start () {
	
	}

    void initBanner()
    {
		#if UNITY_ANDROID || UNITY_IOS
		_banner = new BannerView(BannerAdID, AdSize.Banner, AdPosition.Bottom);
		
		AdRequest request = new AdRequest.Builder().Build();
		_banner.LoadAd (request);
		#endif

		if (Application.isEditor) {
			TestBanner.create();
		}
		bannerVisible = false;
	}

	public bool bannerVisible{
		get{
			return _bannerVisible;
		}
		set{
			if(Cookie.isAuthorizedVersion)
			{
				value = false;
			}
			
			#if UNITY_ANDROID || UNITY_IOS
			if(_banner!=null){
				if(value)
				{
					_banner.Show ();
				}else{
					_banner.Hide ();
				}
				_bannerVisible = value;
			}
			#endif
			if (Application.isEditor) {
				TestBanner.instance.visible = value;
			}
		}
	}

	void initInterstitial ()
	{
		_interstitialAd = new InterstitialAd(FullAdID);
		AdRequest request = new AdRequest.Builder().Build();
		_interstitialAd.LoadAd (request);
		
		_interstitialAd.OnAdClosed += fullAdClosed;
	}

	void fullAdClosed (object sender, EventArgs e)
	{
		if(_interstitialAd!=null)
		{
			_interstitialAd.OnAdClosed -= fullAdClosed;
			
			_interstitialAd.Destroy();
			_interstitialAd = null;
		}
		
		initInterstitial ();
	}

	public void showFullAD ()
	{
		if(Cookie.isAuthorizedVersion)
		{
			return;
		}
		if(isFullADLoaded){
			_interstitialAd.Show ();
		}
	}

	public bool isFullADLoaded {get{return _interstitialAd!=null && _interstitialAd.IsLoaded ();}}
}
