// Stand-in for the ad network (interstitial and rewarded ads). No ad is ever ready: PlayAd
// answers false, an interstitial request never fills, and every call is logged.
using System;
using UnityEngine;

public class LogicAds
{
    private static LogicAds mInstance;
    public static LogicAds instance { get { if (mInstance == null) mInstance = new LogicAds(); return mInstance; } }

    public bool mIsCanPlayAdOnTimeLoop;

    /// <summary>
    /// Never fills, so callback is never called.
    /// </summary>
    public void RequestInterstitial(Action<string> callback)
    {
        Debug.Log("[Ads stand-in] RequestInterstitial: no fill");
    }

    public void RefreshAdLoopPlayCDTime()
    {
        mIsCanPlayAdOnTimeLoop = false;
        Debug.Log("[Ads stand-in] RefreshAdLoopPlayCDTime");
    }

    public bool PlayAd(int adType1, int adType2, int adType3)
    {
        Debug.Log("[Ads stand-in] PlayAd(" + adType1 + ", " + adType2 + ", " + adType3 + "): no ad ready");
        return false;
    }
}
