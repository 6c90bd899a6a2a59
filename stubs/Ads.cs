// Stand-in for the ad network (CustomBanner, InterstitialADS, CustomRewardedVideo, GoogleMobileAds.Api): Request
// loads, Show prints; a shown rewarded video closes at once with its reward and the next one loads.
using System;
using UnityEngine;

public class CustomBanner
{
    public static CustomBanner Instance { get; } = new CustomBanner();

    public bool IsLoaded { get; private set; }
    public bool IsShown { get; private set; }

    public void RequestBanner()
    {
        IsLoaded = true;
        Debug.Log("[Ads] banner requested");
    }

    public void ShowBanner()
    {
        if (!IsLoaded)
            return;
        IsShown = true;
        Debug.Log("[Ads] banner shown");
    }

    public void HideBanner()
    {
        if (!IsShown)
            return;
        IsShown = false;
        Debug.Log("[Ads] banner hidden");
    }
}

public class InterstitialADS
{
    public static InterstitialADS Instance { get; } = new InterstitialADS();

    public bool IsLoaded { get; private set; }

    public void Request()
    {
        IsLoaded = true;
        Debug.Log("[Ads] interstitial requested");
    }

    public void TryShow()
    {
        if (!IsLoaded)
            return;
        IsLoaded = false;
        Debug.Log("[Ads] interstitial shown");
    }
}

public class CustomRewardedVideo
{
    public static CustomRewardedVideo Instance { get; } = new CustomRewardedVideo();

    public static bool IsLoaded { get; private set; }
    public static bool IsClosed { get; private set; }
    public static bool IsRewarded { get; private set; }

    public void Request()
    {
        IsLoaded = true;
        Debug.Log("[Ads] rewarded video requested");
    }

    public void Show()
    {
        if (!IsLoaded)
            return;
        IsLoaded = false;
        Debug.Log("[Ads] rewarded video shown");
        IsClosed = true;
        IsRewarded = true;
        Request();
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs { }
}
