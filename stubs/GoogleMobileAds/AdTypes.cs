// Stand-in for the Google Mobile Ads Unity plug-in (GoogleMobileAds.Api): AdPosition, AdSize, AdRequest. Not the
// real plug-in.
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top = 0,
		Bottom = 1,
	}

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}
}
