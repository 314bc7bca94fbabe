// Stand-in for the Google Mobile Ads Unity plug-in: InterstitialAd. It loads on the next frame (AdLoaded); Show
// prints "AD SHOW interstitial" and on the next frame the ad closes (prints "AD CLOSED", raises AdClosed). Not the
// real plug-in.
using System;

namespace GoogleMobileAds.Api
{
	public class InterstitialAd
	{
		private bool mLoaded;
		private bool mDestroyed;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId)
		{
		}

		public void LoadAd(AdRequest request)
		{
			AdRunner.Later(() =>
			{
				if (mDestroyed)
				{
					return;
				}
				mLoaded = true;
				if (AdLoaded != null)
				{
					AdLoaded(this, EventArgs.Empty);
				}
			});
		}

		public bool IsLoaded()
		{
			return mLoaded && !mDestroyed;
		}

		/// <summary>An ad shows once; it must be loaded again to show again.</summary>
		public void Show()
		{
			if (!IsLoaded())
			{
				return;
			}
			mLoaded = false;
			Console.WriteLine("AD SHOW interstitial");
			AdRunner.Later(() =>
			{
				if (mDestroyed)
				{
					return;
				}
				Console.WriteLine("AD CLOSED");
				if (AdClosed != null)
				{
					AdClosed(this, EventArgs.Empty);
				}
			});
		}

		public void Destroy()
		{
			mDestroyed = true;
		}
	}
}
