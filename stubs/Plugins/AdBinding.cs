// Stand-in for the iAd banner plug-in: banner requests are recorded and logged, nothing is shown.
using UnityEngine;

public static class AdBinding
{
	/// <summary>Whether a banner is asked for (created and not destroyed since), and where the last one was asked for.</summary>
	public static bool BannerRequested { get; set; }
	public static bool LastBannerOnBottom { get; set; }

	public static void createAdBanner(bool bannerOnBottom)
	{
		BannerRequested = true;
		LastBannerOnBottom = bannerOnBottom;
		Debug.Log("AdBinding.createAdBanner: " + (bannerOnBottom ? "bottom" : "top"));
	}

	public static void destroyAdBanner()
	{
		BannerRequested = false;
		Debug.Log("AdBinding.destroyAdBanner");
	}
}
