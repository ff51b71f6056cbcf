/// <summary>
/// Eight ad size values, numbered consecutively from one (banner) to eight.
/// </summary>
public enum GADAdSize
{
	kGADAdSizeBanner = 1,
	kGADAdSizeLargeBanner,
	kGADAdSizeMediumRectangle,
	kGADAdSizeFullBanner,
	kGADAdSizeLeaderboard,
	kGADAdSizeSkyscraper,
	kGADAdSizeSmartBannerPortrait,
	kGADAdSizeSmartBannerLandscape
}
