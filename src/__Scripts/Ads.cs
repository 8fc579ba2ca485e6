/*
 * Manages banner and interstitial ads as one object that persists across scene loads, reached
 * through the static GetInstance. Start creates a banner and preloads an interstitial. Banner load
 * events show or hide the banner, and closing an interstitial triggers loading the next one. The
 * two Show methods choose between the interstitial and a Unity Ads "video" placement in opposite
 * order of preference, then reload the interstitial if it is not ready.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
	private BannerView bannerView;
	private InterstitialAd interstitial;
	/// <summary>
	/// A value of 0 puts the banner at the bottom and any other value puts it at the top. It is
	/// kept so that ReloadAds reuses the last chosen position.
	/// </summary>
	private int positionBanner = 1;
	
	public string adUnitIdBanner = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
	public string adUnitIdInterstitial = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
	
	private static Ads _instance = null;
	
	public static Ads GetInstance()
	{
		return _instance;
	}
	
	void Awake()
	{
		// A second copy appears when a scene holding this object loads again. The surviving
		// instance refreshes its ads before the newcomer destroys itself.
		if (_instance != null) {
			_instance.ReloadAds ();
		}
		
		if (_instance != null && _instance != this) {
			Destroy (gameObject);
			return;
		} else {
			_instance = this;
		}
		
		DontDestroyOnLoad(gameObject);
	}
	
	void Start()
	{
		RequestBanner (positionBanner);
		RequestInterstitial ();
	}
	
	void ReloadAds()
	{
		RequestBanner (positionBanner);
		// Reloads the existing interstitial rather than creating a new one, so Start must already
		// have run RequestInterstitial.
		interstitial.LoadAd(this.createAdRequest());
	}
	
	public void ChangeBannerPosition(int pos)
	{
		RequestBanner (pos);
	}
	
	public void ShowInterstitialFirst()
	{
		if(interstitial.IsLoaded())
		{
			interstitial.Show();
		} else {
			if(Advertisement.IsReady())
			{
				Advertisement.Show("video");
			}
		}
		
		// Whichever ad was shown, a fresh interstitial is requested whenever none is ready.
		if (!interstitial.IsLoaded())
			interstitial.LoadAd(this.createAdRequest());
	}
	
	public void ShowVideoFirst()
	{
		if(Advertisement.IsReady())
		{
			Advertisement.Show("video");
		} else {
			if(interstitial.IsLoaded())
			{
				interstitial.Show();
			}
		}
		
		if (!interstitial.IsLoaded())
			interstitial.LoadAd(this.createAdRequest());
	}
	
	public void HideBanner()
	{
		if (bannerView != null) {
			bannerView.Hide ();
			// Unsubscribing stops a load that finishes later from calling Show on the hidden
			// banner.
			bannerView.OnAdLoaded -= HandleAdLoaded;
			bannerView.OnAdFailedToLoad -= HandleAdFailedToLoad;
		}
	}
	
	private void RequestBanner(int position)
	{
		positionBanner = position;
		
		// The previous view is destroyed first so that only one banner exists at a time.
		if (bannerView != null) {
			bannerView.Destroy ();
			bannerView.OnAdLoaded -= HandleAdLoaded;
			bannerView.OnAdFailedToLoad -= HandleAdFailedToLoad;
		}
		
		if (positionBanner == 0) {
			bannerView = new BannerView (adUnitIdBanner, AdSize.SmartBanner, AdPosition.Bottom);
		} else {
			bannerView = new BannerView (adUnitIdBanner, AdSize.SmartBanner, AdPosition.Top);
		}
		
		// Register for ad events.
		bannerView.OnAdLoaded += HandleAdLoaded;
		bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
		
		// Load a banner ad.
		bannerView.LoadAd(this.createAdRequest());
	}
	
	private void RequestInterstitial()
	{
		if (interstitial != null) {
			interstitial.OnAdClosed -= HandleInterstitialClosed;
		}
		
		interstitial = new InterstitialAd (adUnitIdInterstitial);
		//PreLoading Interstitial
		interstitial.OnAdClosed += HandleInterstitialClosed;
		interstitial.LoadAd(this.createAdRequest());
	}
	
	private AdRequest createAdRequest()
	{
		return new AdRequest.Builder()
			.Build();
	}
	
	public void HandleAdLoaded(object sender, System.EventArgs args)
	{
		bannerView.Show ();
	}
	
	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		bannerView.Hide ();
	}

	/// <summary>
	/// Loading the next interstitial as soon as one is dismissed lets the next Show call find it
	/// ready.
	/// </summary>
	public void HandleInterstitialClosed(object sender, System.EventArgs args)
	{
		interstitial.LoadAd(this.createAdRequest());
	}
}
