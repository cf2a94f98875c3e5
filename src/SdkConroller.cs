/*
 * Routes platform calls through SDKConroller, a lazily created singleton that keeps its GameObject
 * across scene loads and holds an SdkBase implementation created in Awake. Banner and popup ads go
 * to PolyAdsHelper or the SDK object, depending on GameMgr flags. Analytics events reach the SDK
 * as strings, with their values packed into a Java HashMap. Login results come back as integer
 * strings through OnResponseClient, which updates GameMgr's login flags and runs the stored login
 * callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SDK接口类
/// </summary>
public class SdkBase
{
    public virtual void Init(int flag = 0)
    {

    }

    public virtual void Login()
    {
        // With no platform override, Login reports success at once by feeding LoginSuccess's
        // integer (for example "2") into the same OnResponseClient path that native callbacks use.
        SDKConroller.Instance.OnResponseClient(((int)(SDKConroller.EnumCallMsg.LoginSuccess)).ToString());
    }

    /// <summary>
    /// 记录事件
    /// </summary>
    /// <param name="eventName"></param>
    public virtual void RecordEventCnt(string eventName)
    {

    }

    /// <summary>
    /// 记录带数据的事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="mapData"></param>
    public virtual void RecordEventData(string eventName, AndroidJavaObject mapData)
    {

    }

    /// <summary>
    /// 显示Banner
    /// </summary>
    public virtual void ShowBanner()
    {

    }

    /// <summary>
    /// 隐藏Banner
    /// </summary>
    public virtual void HideBanner()
    {

    }

    /// <summary>
    /// 请求弹窗视频广告
    /// </summary>
    public virtual void ShowPopupAd()
    {

    }

    public virtual void ClosePopupAd()
    {

    }

    #region 广告初始化
    /// <summary>
    /// 初始化广告
    /// </summary>
    public virtual void InitAd(int adType)
    {

    }

    public virtual void InitWifiAdParam(string appId, string secretId, string channelId, string bannerId, string interstitialId)
    {

    }
    #endregion
}

/// <summary>
/// Android SDK 调用接口类
/// </summary>
public class SdkForAndroid : SdkBase
{
    private AndroidJavaClass _jc;
    private AndroidJavaObject _activity;

}

/// <summary>
/// Front end that game code calls for SDK, ad and login work; every call goes through Instance.
/// </summary>
public class SDKConroller : MonoBehaviour
{
    public static bool UseFBLogin = false;
    public static bool UseWifiLogin = false;
    private const string JavaInvokeUnityGoName = "SDKConntroller";  //对应此sdk调用者固化的名称

    /// <summary>
    /// OnResponseClient receives these values as decimal strings and casts them back, so the
    /// numbers must stay in step with whatever sends them.
    /// </summary>
    public enum EnumCallMsg
    {
        InitSuccess = 0,
        InitFail = 1,
        LoginSuccess = 2,
        LoginFail = 3,
        LoginCancel = 4,
        LogoutSuccess = 5,
        LogoutFail = 6,
        PaySuccess = 7,
        PayFailed = 8,
        PayCancel = 9,
        PayOrderSubmitted = 10,
        PayArgsError = 11,
        LoginSwitch = 12,
        GameContinue = 13,//横幅广告继续
        GameExit = 14, //横幅广告退出
    }

    #region 变量
    /// <summary>
    /// 对应SDK接口对象
    /// </summary>
    private SdkBase _sdkAPI;

    private static SDKConroller _instance = null;

    public static SDKConroller Instance
    {
        get
        {
            // AddComponent runs Awake at once on the new active GameObject, so _sdkAPI is set
            // before Instance returns.
            if (_instance == null)
            {
                GameObject go = new GameObject(JavaInvokeUnityGoName);
                _instance = go.AddComponent<SDKConroller>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    /// <summary>
    /// One HashMap is reused for every event call, which avoids creating a Java object per event.
    /// </summary>
    private AndroidJavaObject _mapData;

    private bool _lastIsVideo;

    private Action AfterLoginSuccess;
    #endregion

    #region 内部函数
    void Awake()
    {
        _sdkAPI = new SdkForAndroid();
    }
    #endregion

    #region 外部调用函数
    public void Init()
    {
        DebugUtil.Info("开始初始化");
        _sdkAPI.Init();
    }

    /// <summary>
    /// 记录事件
    /// </summary>
    /// <param name="eventName"></param>
    public void RecordEventCnt(DefineSdkEvent eventName)
    {
        _sdkAPI.RecordEventCnt(eventName.ToString());
    }

    /// <summary>
    /// 记录事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="dicVal"></param>
    public void RecordEventValue(DefineSdkEvent eventName, Dictionary<string, string> dicVal)
    {
        _sdkAPI.RecordEventData(eventName.ToString(), DicToMap(dicVal));
    }

    /// <summary>
    /// The map is cleared and refilled on each call, so a map returned earlier holds the newest
    /// dictionary's entries once this runs again. A null dictionary yields null and leaves the
    /// cached map untouched.
    /// </summary>
    private AndroidJavaObject DicToMap(Dictionary<string, string> dictionary)
    {
        if (dictionary == null) return null;
        if (_mapData == null)
            _mapData = new AndroidJavaObject("java.util.HashMap");
        _mapData.Call("clear");
        foreach (var pair in dictionary)
        {
            // Each key and value is passed as a Java string; a duplicate key is impossible here
            // because the source is a Dictionary.
            _mapData.Call<string>("put", pair.Key, pair.Value);
        }
        return _mapData;
    }

    /// <summary>
    /// IsShowBanner gates everything. After that, the GoogleAds flag takes precedence over PolyAds,
    /// and the SDK object is used only when neither flag is set.
    /// </summary>
    public void ShowBanner()
    {
        if (!GameMgr.Instance.IsShowBanner)
            return;
        if (GameMgr.Instance.IsUseGoogleAds)
        {
        }
        else if (GameMgr.Instance.IsUsePolyAds)
        {
            PolyAdsHelper.ShowBanner();
        }
        else
        {
            _sdkAPI.ShowBanner();
        }
    }

    public void HideBanner()
    {
        if (!GameMgr.Instance.IsShowBanner)
            return;
        if (GameMgr.Instance.IsUseGoogleAds)
        {
        }
        else if (GameMgr.Instance.IsUsePolyAds)
        {
            PolyAdsHelper.HideBanner();
        }
        else
        {
            _sdkAPI.HideBanner();
        }
    }

    /// <summary>
    /// Unlike the banner calls, this has no IsShowBanner gate and no SDK fallback, so with neither
    /// ad flag set nothing is shown.
    /// </summary>
    public void ShowPopupAd()
    {
        if (GameMgr.Instance.IsUseGoogleAds)
        {
        }
        else if (GameMgr.Instance.IsUsePolyAds)
        {
            PolyAdsHelper.ShowInterstitial();
        }
    }

    public void ShowPopupAdOrVideo(bool isRewardVideo = true, Action finishHandle = null, Action notFinishHandle = null)
    {
    }

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void InitAd()
    {
    }

    #endregion

    #region 回调接口
    /// <summary>
    /// Convert.ToInt32 throws on non-numeric text. Numbers without a case below, such as
    /// InitSuccess, are ignored.
    /// </summary>
    public void OnResponseClient(string msg)
    {
        EnumCallMsg response = (EnumCallMsg)(Convert.ToInt32(msg));
        switch (response)
        {
            case EnumCallMsg.LoginSuccess:
                // Both flags are set before the callback runs, so the callback already sees a
                // finished, successful login.
                GameMgr.IsLoginSuccess = true;
                GameMgr.IsLogining = false;
                if (AfterLoginSuccess != null)
                    AfterLoginSuccess();
                break;
            case EnumCallMsg.LoginFail:
                GameMgr.IsLoginSuccess = false;
                GameMgr.IsLogining = false;
                UITip.Instance.ShowTip("登陆失败");
                break;
        }
    }
    #endregion

    #region 登陆
    /// <summary>
    /// Stores the callback and runs it immediately, without calling the SDK's Login; a later
    /// LoginSuccess response would run the same stored callback again.
    /// </summary>
    public void Login(Action afterLoginSuccess)
    {
        AfterLoginSuccess = afterLoginSuccess;
        if (afterLoginSuccess != null)
            afterLoginSuccess();
    }
    #endregion

    #region 广告接口
    /// <summary>
    /// 初始化AdMob
    /// </summary>
    public void InitializeAd()
    {
    }

    private void RequestInterstitialAd()
    {
    }

    private void ShowInterstitialAd()
    {
    }

    #endregion
}
