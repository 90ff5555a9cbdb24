// Stand-in for the Reign ad plugin. No ad service is here: an ad is created at once and reports
// success through its callback on the next frame; an interstitial's Cache raises LOADED, and Show
// records one showing. Only the types and members that AdsController names.
using System.Collections.Generic;
using UnityEngine;

namespace Reign
{
	public enum AdAPIs { ADMOB }
	public enum AdGravity { CENTER }
	public enum Android_AdMob_AdSize { Banner }
	public enum AdEvents { LOADED, CLICKED, ERROR }
	public enum InterstitialAdAPIs { ADMOB }
	public enum InterstitialAdEvents { LOADED, LOADING, CLICKED, DISMISSED, ERROR }

	public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);
	public delegate void AdCreatedCallbackMethod(bool succeeded);
	public delegate void InterstitialAdEventCallbackMethod(InterstitialAdEvents adEvent, string eventMessage);
	public delegate void InterstitialAdCreatedCallbackMethod(bool succeeded);

	public class AdDesc
	{
		public bool Testing;
		public bool Visible;
		public AdEventCallbackMethod EventCallback;
		public AdAPIs Android_AdAPI;
		public AdGravity Android_AdMob_AdGravity;
		public Android_AdMob_AdSize Android_AdMob_AdSize;
		public string Android_AdMob_UnitID;
	}

	public class InterstitialAdDesc
	{
		public bool Testing;
		public InterstitialAdEventCallbackMethod EventCallback;
		public InterstitialAdAPIs Android_AdAPI;
		public string Android_AdMob_UnitID;
	}

	public class Ad
	{
		public bool Visible;
	}

	public class InterstitialAd
	{
		internal InterstitialAdDesc desc;
		public int Shown;

		public void Cache()
		{
			desc.EventCallback(InterstitialAdEvents.LOADED, "");
		}

		public void Show()
		{
			Shown++;
		}
	}

	public static class AdManager
	{
		public static readonly List<Ad> Ads = new List<Ad>();

		public static Ad CreateAd(AdDesc desc, AdCreatedCallbackMethod createdCallback)
		{
			Ad ad = new Ad { Visible = desc.Visible };
			Ads.Add(ad);
			EngineHost.NextFrame(() => createdCallback(true));
			return ad;
		}
	}

	public static class InterstitialAdManager
	{
		public static readonly List<InterstitialAd> Ads = new List<InterstitialAd>();

		public static InterstitialAd CreateAd(InterstitialAdDesc desc, InterstitialAdCreatedCallbackMethod createdCallback)
		{
			InterstitialAd ad = new InterstitialAd { desc = desc };
			Ads.Add(ad);
			EngineHost.NextFrame(() => createdCallback(true));
			return ad;
		}
	}
}
