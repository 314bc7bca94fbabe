// Stand-in for the Google Mobile Ads Unity plug-in: BannerView. A banner loads on the next frame (AdLoaded); nothing
// is drawn. Not the real plug-in.
using System;

namespace GoogleMobileAds.Api
{
	public class BannerView
	{
		private bool mDestroyed;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdLeftApplication;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
		}

		public void LoadAd(AdRequest request)
		{
			AdRunner.Later(() =>
			{
				if (!mDestroyed && AdLoaded != null)
				{
					AdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public void Destroy()
		{
			mDestroyed = true;
		}
	}
}
