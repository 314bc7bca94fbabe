using System;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdmobInterstitial : MonoBehaviour
{
	public string Android_Interstitial;
	public string ios_Interstitial;
	private InterstitialAd interstitial;
	private AdRequest request;
	private bool is_close_interstitial;
	private bool is_show_interstitial;

	void Awake()
	{
		RequestInterstitial();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public bool IsLoaded()
	{
		// interstitial is created in Awake, so this must not be called before Awake runs.
		return interstitial.IsLoaded();
	}

	public bool IsClose()
	{
		return is_close_interstitial;
	}

	public void Show()
	{
		// Shows at most once per display; HandleAdClosed clears is_show_interstitial.
		if( is_show_interstitial == false && IsLoaded() == true )
		{
			interstitial.Show();
			is_show_interstitial = true;
		}
	}

	public void RequestInterstitial()
	{
		string adUnitId = Android_Interstitial;
		
		// The previous ad is destroyed only after it has closed.
		if( is_close_interstitial == true )
		{
			interstitial.Destroy();
		}
		// Initialize an InterstitialAd.
		interstitial = new InterstitialAd(adUnitId);

		// Create an empty ad request.
		request = new AdRequest.Builder().Build();
		// Load the interstitial with the request.
		interstitial.LoadAd(request);

		interstitial.AdClosed += this.HandleAdClosed;
		this.interstitial.AdLeftApplication += this.HandleAdLeftApplication;
		
		// Reset so that IsClose refers to the ad just requested.
		is_close_interstitial = false;

	}

	void HandleAdClosed(object sender, EventArgs e)
	{
		is_close_interstitial = true;
		is_show_interstitial = false;
	}

	public void HandleAdLeftApplication(object sender, System.EventArgs args)
	{
	}

	void OnDestroy()
	{
		// Destroy the interstitial before the previous scene is destroyed.
		interstitial.Destroy();
	}

}
