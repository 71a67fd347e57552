/*
 * AdsPresent has empty virtual banner and interstitial methods, so a caller can hold any
 * platform's ad object. AndroidAd overrides them by calling methods on the current Unity Android
 * activity, and IOSAd keeps the empty ones.
 */
using UnityEngine;

public class AdsPresent
{
    public virtual void showBannerAD()
    {
    }

    public virtual void hideBannerAd()
    {
    }

    public virtual void showInterstitialAd()
    {
    }

}

/// <summary>
/// android 端 初始化广告模块
/// </summary>
public class AndroidAd : AdsPresent
{
    public AndroidJavaClass jc;
    public AndroidJavaObject jo;
    
    /// <summary>
    /// Adds a banner at the given location, prepares an interstitial, then hides the banner, so it
    /// stays out of view until showBannerAD is called.
    /// </summary>
    public AndroidAd(string MOGO_id, string LOCATION_top)
    {
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        
        jo.Call("addBannerAd", new object[] { MOGO_id , LOCATION_top });
        jo.Call("initInterstitialAd", new object[] { MOGO_id });
        jo.Call("setMogoVisibilityGone");
    }

    /// <summary>
    /// 展示横幅广告
    /// </summary>
    public override void showBannerAD()
    {
        jo.Call("setMogoVisibility"); 
    }

    public override void hideBannerAd()
    {
        jo.Call("setMogoVisibilityGone"); 
    }

    public override void showInterstitialAd()
    {
        jo.Call("showInterstitialAd");
    }
}


/// <summary>
/// ios 端 初始化广告模块
/// </summary>
public class IOSAd : AdsPresent
{
}
