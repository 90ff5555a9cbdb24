/*
 * Keeps one ad object across scene loads and sets up a Reign banner and interstitial through AdMob
 * on Android, unless RemoveAds is 1. Other code uses its static methods to show or hide the banner
 * and to cache and show the interstitial. The banner is hidden as soon as it is created and shown
 * later by CreateBanner. The interstitial must be cached first: its LOADED event sets adIsCahced,
 * and CreateFullScreen shows it only then and clears the flag, so each showing needs a new cache.
 */
using UnityEngine;
using Reign;

public class AdsController : MonoBehaviour
{
	private const string iOS_Banner_ID = "";
	private const string iOS_Interstitial_ID = "";
	private const string Android_Banner_ID = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
	private const string Android_Interstitial_ID = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
	private const string WP8_Banner_ID = "";
	private const string WP8_Interstitial_ID = "YOUR_WP8_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// The first instance to wake is kept and outlives scene loads.
	/// </summary>
	private static AdsController singleton;
	private static bool bannerCreated = false;
	private static bool interCreated = false;
	private static bool adIsCahced = false;

	private static Ad adBanner = null;
	private static InterstitialAd adInterstitial = null;

	void Awake()
	{
		if (singleton == null)
		{
			singleton = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// Later copies, such as one arriving with a reloaded scene, are removed at once so
			// only one controller keeps the static ad state.
			DestroyImmediate(gameObject);
		}
	}

	// Use this for initialization
	void Start()
	{
		// RemoveAds of 1 skips all setup. The static methods act only on 0, so any other value
		// disables them as well.
		if (GameManager.instance().RemoveAds == 1)
		{
			return;
		}
		InitBanner();
		InitInterstitial();
	}

#region Init qc
	private static void InitBanner()
	{
		AdDesc bannerDesc = new AdDesc();
		bannerDesc.Testing = false;
		bannerDesc.Visible = true;
		bannerDesc.EventCallback = bannerEventCallback;

		bannerDesc.Android_AdAPI = AdAPIs.ADMOB;
		bannerDesc.Android_AdMob_AdGravity = AdGravity.CENTER;
		bannerDesc.Android_AdMob_AdSize = Android_AdMob_AdSize.Banner;
		bannerDesc.Android_AdMob_UnitID = Android_Banner_ID;

		adBanner = AdManager.CreateAd(bannerDesc, adCreatedCallback);
	}

	private static void InitInterstitial()
	{
		InterstitialAdDesc fullScreenAdDesc = new InterstitialAdDesc();
		fullScreenAdDesc.Testing = false;
		fullScreenAdDesc.EventCallback = InterstitialCallback;

		fullScreenAdDesc.Android_AdAPI = InterstitialAdAPIs.ADMOB;
		fullScreenAdDesc.Android_AdMob_UnitID = Android_Interstitial_ID;

		adInterstitial = InterstitialAdManager.CreateAd(fullScreenAdDesc, fullAdCreatedCallback);
	}

	/// <summary>
	/// On success the banner is hidden at once. On failure bannerCreated stays false, so the next
	/// CreateBanner builds it again.
	/// </summary>
	private static void adCreatedCallback(bool succeeded)
	{
		if (succeeded)
		{
			bannerCreated = true;
			DestroyBanner();
		}
	}

	private static void fullAdCreatedCallback(bool succeeded)
	{
		if (succeeded)
		{
			interCreated = true;
		}
	}
	#endregion

#region create qc
	/// <summary>
	/// Creates the banner ad.
	/// </summary>
	public static void CreateBanner()
	{
		if (GameManager.instance().RemoveAds == 0)
		{
			if (bannerCreated)
			{
				if (adBanner != null)
				{
					adBanner.Visible = true;
				}
			}
			else
			{
				InitBanner();
			}
		}
	}

	/// <summary>
	/// Creates the full screen ad.
	/// </summary>
	public static void CreateFullScreen()
	{
		if (GameManager.instance().RemoveAds == 0)
		{
			if (interCreated)
			{
				// The flag is cleared before Show, so a second call cannot show the same loaded ad
				// twice.
				if (!adIsCahced)
				{
					return;
				}
				adIsCahced = false;
				adInterstitial.Show();
			}
			else
			{
				InitInterstitial();
			}
		}
	}
	#endregion

#region cache full screen
	/// <summary>
	/// Caches the full screen ad.
	/// </summary>
	public static void CacheFullScreen()
	{
		if (GameManager.instance().RemoveAds == 0)
		{
			if (adIsCahced)
			{
				return;
			}
			adInterstitial.Cache();
		}
	}
#endregion

#region destroy ad
	/// <summary>
	/// Destroys the banner.
	/// </summary>
	public static void DestroyBanner()
	{
		// Only hides the banner, so CreateBanner can show the same one again.
		if (adBanner != null)
			{
			adBanner.Visible = false;
		}
	}
#endregion

#region callback
	private static void bannerEventCallback(AdEvents adEvent, string eventMessage)
	{
		switch (adEvent)
		{
			case AdEvents.LOADED:
				Debug.Log("Refreshed");
				break;
			case AdEvents.CLICKED:
				Debug.Log("Clicked");
				break;
			case AdEvents.ERROR:
				Debug.Log("Error: " + eventMessage);
				break;
		}
	}
	private static void InterstitialCallback(InterstitialAdEvents adEvent, string eventMessage)
	{
		switch (adEvent)
		{
			case InterstitialAdEvents.CLICKED:
				break;
			case InterstitialAdEvents.DISMISSED:
				break;
			case InterstitialAdEvents.ERROR:
				break;
			case InterstitialAdEvents.LOADED:
				// Only LOADED changes any state; the other events are ignored.
				adIsCahced = true;
				break;
			case InterstitialAdEvents.LOADING:
				break;
		}
	}
#endregion
}
