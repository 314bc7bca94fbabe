/*
 * Shows a bottom smart banner ad when SysManager.sItems[1] is 0 at Awake, records when that banner
 * finishes loading, and destroys it along with the component; IsLoad lets callers wait for the
 * banner before going on.
 */
using UnityEngine;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobBanner : MonoBehaviour
{
	public string Android_Banner;
	public string ios_Banner;

	private AdRequest request;
	private BannerView bannerView;

	private bool loadFlag;

	void Awake()
	{
		bannerView = null;
		loadFlag = false;
		if( SysManager.sItems[1] == 0 )
		{
			RequestBanner();
		}
	}

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void RequestBanner()
	{
		string adUnitId = Android_Banner;
		// The flag is reset before loading, so IsLoad stays false until the AdLoaded handler fires
		// for this new view.
		loadFlag = false;
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		AdRequest request = new AdRequest.Builder().Build();
		bannerView.LoadAd(request);
		bannerView.AdLeftApplication += this.HandleAdLeftApplication;
		bannerView.AdLoaded += this.HandleAdLoaded;
	}
	public  void HandleAdLeftApplication(object sender, EventArgs args)
	{
	}

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		loadFlag = true;
	}

	public bool IsLoad()
	{
		// When no banner was created because sItems[1] was nonzero, there is nothing to wait for,
		// so this reports loaded.
		if( bannerView == null )
		{
			return true;
		}
		return loadFlag;
	}

	void OnDestroy()
	{
		if( bannerView != null )
		{
			bannerView.Destroy();
		}
	}
}
