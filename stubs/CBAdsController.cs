// Stand-in for CBAdsController, the rewarded-video ad service. No ad network is here: ShowAds
// records the reward type asked for and pays nothing out.
using System.Collections.Generic;

public static class CBAdsController
{
	public static readonly List<int> Requested = new List<int>();

	public static void ShowAds(int type)
	{
		Requested.Add(type);
	}
}
