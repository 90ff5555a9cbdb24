/*
 * Checks the camera and the ad controller in a built battle: the camera tracks the hero's x and
 * stops at a bound set by the stage's background band, rating sets the game manager's Rate, and
 * AdsController creates, shows and withholds its banner and full-screen ad. Because the ad
 * controller keeps static state from one scene to the next, the ad tests first clear it by
 * reflection.
 */
using System.Linq;
using System.Reflection;
using Reign;
using UnityEngine;
using Xunit;

public class CameraAdsTests
{
	[Fact]
	public void CameraFollowsTheHeroAndRatingSetsRate()
	{
		BattleScene s = Battle.Start(0, 1);
		Battle.Only(s, s.Hero);
		Battle.Place(s.Hero, 1.5f);
		EngineHost.Step();
		Assert.Equal(new Vector3(1.5f, 0f, -10f).ToString(), Camera.main.transform.position.ToString());

		GameManager.instance().Rate = 0;
		UniRate.Instance.UserChoseToRate();
		Assert.Equal(1, GameManager.instance().Rate);
	}

	[Theory]
	[InlineData(10, "Barrack", 4.35f, 1f)]
	[InlineData(11, "Port", 3.93f, 1.97f)]
	[InlineData(21, "Desert", 3.93f, 1f)]
	public void StageBandsPickTheBackgroundAndTheBounds(int stage, string collection, float bound, float bg2y)
	{
		// Stages 11 and 21 share the 3.93 bound but differ in bg-2's height; putting the hero at
		// ±9, past any bound, makes the camera stop at ±bound.
		BattleScene s = Battle.Start(0, stage);
		Assert.Equal(collection, s.CameraFollow.bg_1.Collection.name);
		Assert.Equal("bg-1", s.CameraFollow.bg_1.CurrentSpriteName);
		Assert.Equal("bg-2", s.CameraFollow.bg_2.CurrentSpriteName);
		Assert.Equal(bg2y, s.CameraFollow.bg_2.transform.localPosition.y, 3);
		Battle.Only(s, s.Hero);
		Battle.Place(s.Hero, -9f);
		EngineHost.Step();
		Assert.Equal(-bound, Camera.main.transform.position.x, 3);
		Battle.Place(s.Hero, 9f);
		EngineHost.Step();
		Assert.Equal(bound, Camera.main.transform.position.x, 3);
	}

	// A new run of the game: the one ad controller that outlives scenes starts afresh.
	static void FreshAds()
	{
		// Every non-const static non-public field goes back to its default, zero for value types
		// and null otherwise; const fields are skipped because they cannot be set.
		foreach (FieldInfo f in typeof(AdsController).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => !f.IsLiteral))
		{
			f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
		}
	}

	[Fact]
	public void BannerIsCreatedHiddenAndFullScreenShowsOnceALoad()
	{
		FreshAds();
		Battle.Start(0, 1);
		EngineHost.Step();
		Ad banner = AdManager.Ads.Last();
		InterstitialAd full = InterstitialAdManager.Ads.Last();
		Assert.False(banner.Visible);
		AdsController.CreateBanner();
		Assert.True(banner.Visible);

		// A full-screen ad shows only after a cache: the first call shows nothing, and of the two
		// calls after one cache only one shows.
		AdsController.CreateFullScreen();
		Assert.Equal(0, full.Shown);
		AdsController.CacheFullScreen();
		AdsController.CreateFullScreen();
		AdsController.CreateFullScreen();
		Assert.Equal(1, full.Shown);
		AdsController.CacheFullScreen();
		AdsController.CreateFullScreen();
		Assert.Equal(2, full.Shown);

		GameManager.instance().RemoveAds = 1;
		AdsController.DestroyBanner();
		AdsController.CreateBanner();
		AdsController.CacheFullScreen();
		AdsController.CreateFullScreen();
		Assert.False(banner.Visible);
		Assert.Equal(2, full.Shown);
	}

	[Fact]
	public void RemovedAdsCreateNothingAndASecondControllerDestroysItself()
	{
		FreshAds();
		GameManager.instance().RemoveAds = 1;
		BattleScene.Build(0, 1);
		EngineHost.Run(0.1f);
		int banners = AdManager.Ads.Count, full = InterstitialAdManager.Ads.Count;
		Assert.Null(typeof(AdsController).GetField("adBanner", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));

		GameManager.instance().RemoveAds = 0;
		// Counts taken after the first build must not grow after the second, even with RemoveAds
		// back at 0.
		BattleScene.Build(0, 1);
		EngineHost.Run(0.1f);
		Assert.Equal(banners, AdManager.Ads.Count);
		Assert.Equal(full, InterstitialAdManager.Ads.Count);
	}
}
