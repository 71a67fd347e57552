using UnityEngine;

/// <summary>
/// Holds the ad presenter and a static instance so the ad callbacks can reach it.
/// </summary>
public class InitializeAd : MonoBehaviour
{

    public AdsPresent adsPresent;
    public static InitializeAd instance;

    /// Android 平台专用
    public string AndroidAppID = "ANDROID_APP_ID_PLACEHOLDER";

    /// ios 平台专用
    public string IOSAppID= "IOS_APP_ID_PLACEHOLDER";
    /// ipad 平台专用 
    public string IPadAppId = "IPAD_APP_ID_PLACEHOLDER";


    // Use this for initialization
	void Start () 
    {
        // The instance is set in Start, so callbacks need Start to have run first.
        instance = this;

        /// 使用 Android 平台 显示AD的时候判断顶部还是底部展示  (PS:IOS 平台展示顶部还是底部由聚效平台定义 )       
        adsPresent = new AndroidAd(AndroidAppID, "isTop");

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    #region MOGOInterface
    
    
    #region MogoBannerBiewDelegate

    private void onAdsMogoRequestAd()
    {
        // 创造 广告对象时监听这个方法可以记录下 请求了多少次，游戏开始几秒就请求，点击关闭会关闭吗？ 用于分析

    }

    /// <summary>
    /// A newly received ad hides the banner again. It shows only on an explicit showBannerAD.
    /// </summary>
    private void onAdsMogoReceiveAd()
    {
        // 告知应用程序接收到了兵器成功了
        instance.adsPresent.hideBannerAd();
    }

    private void onAdsMogoRealClickAd()
    {
        // 告知应用程序真正的点击了有效的广告，用于处理其他事情LocationBottom
    }

    private void onAdsMogoFailedReceiveAd()
    {
        //接受广告失败        
    }

    private void onAdsMogoCloseMogoDialog()
    {
        //用户点击关闭按钮       
    }

    private void onAdsMogoCloseAd()
    {
        //广告被关闭     
    }

    private void onAdsMogoClickAd()
    {
        // 点击了广告      
    }
    private void onAdsMogogetCustomEvemtPlatformAdapterClass()
    {
        //成功接收广告后可调用此方法获取当前广告平台联盟的名称 
    }
    #endregion
    #region MogoInterstitialAdDelegate
    private void onInterstitialSucceed()
    {
        //调用播放当前加载的插屏广告 请求成功
    }
    private void onInterstitialStartReady()
    {
        //开始读取插屏广告
    }
    private void onInterstitialRealClickAd()
    {
        //用户点击了应用程序的下载列表
    }
    private void onInterstitialReadyed()
    {
        //插屏广告已经调用成功
    }
    private void onInterstitialGetView()
    {
        //插屏广告网络返回
    }
    private void onInterstitialFailed()
    {
        //请求广告或其他错误信息
    }

    private void onInterstitialCloseAd()
    {
        //关闭全屏广告

    }

    private void onInterstitialClickCloseButtonAd()
    {
        //用户点击广告上的关闭按钮 自己用去匹配按钮的回调事件
    }

    private void onInterstitialClickAd()
    {
        //用户点击了插屏广告
    }

    private void onAdsMogogetInterstitialCustomEvemtPlatformAdapterClass()
    {
        //用于获取插屏广告平台联盟的名称 

    }
    #endregion
    #endregion
}
