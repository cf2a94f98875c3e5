/*
 * Keeps one persistent component that builds the ad network chosen by adType and passes every
 * banner, interstitial, rewarded video and full-screen call on to it. The Instance getter finds or
 * creates the object and keeps it across scene loads. Awake then builds the network and loads an
 * interstitial straight away. Every forwarding method checks the network for null, so an unmatched
 * adType turns the calls into no-ops, and show calls are also gated by IsShowAdmob. One coroutine
 * handle keeps at most one banner refresh loop running.
 */
using admob;
using AdmobSDK;
using AdmobSDK.UMeng;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 管理SDK类
/// </summary>
public class SDKManager : MonoBehaviour
{
    private static SDKManager instance;

    public static SDKManager Instance
    {
        get
        {
            if (instance == null)
            {
                Init();
            }
            return instance;
        }
    }

    /// <summary>
    /// Calling this again once instance is set does nothing. AddComponent runs Awake at once, so
    /// the ad network is created before the object is marked DontDestroyOnLoad.
    /// </summary>
    public static void Init()
    {
        if (instance == null)
        {
            instance = FindObjectOfType<SDKManager>();

            if (instance == null)
            {
                instance = new GameObject("SDKManager").AddComponent<SDKManager>();
            }
            // Keeps the manager, and the quit panel parented under it, alive through scene
            // switches such as GoToHall's load of the hall.
            DontDestroyOnLoad(instance.gameObject);
        }
    }

    private AdmobSDK.IAdmob admob;
    private UMengSdk analytics;//友盟

    /// <summary>
    /// Every show method and the banner loop read this switch, but remove methods ignore it, so ads
    /// can still be cleared when it is false.
    /// </summary>
    public bool IsShowAdmob = true;

    /// <summary>
    /// CreateSDK reads this only during Awake, so changing it later alters what IsSDK answers but
    /// not which network is in use.
    /// </summary>
    public E_AdType adType = E_AdType.XiaoMi;
    public bool IsAuditTime = true;

    public E_StartUpType StartUp = E_StartUpType.FirstUI;
    /// <summary>
    /// Handle of the running AutoShowBanner loop, kept so that ShowBanner and RemoveBanner can stop
    /// it.
    /// </summary>
    private Coroutine autoBanner;
    public GameObject QuitPanelPrefab;

    private void Awake()
    {
        if (QuitPanelPrefab != null)
        {
            // Parenting the panel to the manager ties its lifetime to this persistent object.
            var quitPanel = Instantiate(QuitPanelPrefab);
            quitPanel.transform.SetParent(transform);
        }
        CreateSDK();
    }

    void CreateSDK()
    {
        Debug.Log("当前SDK：" + adType.ToString());
        // Google4399S shares Google's implementation and Tencent shares XiaoMi's; any value not
        // listed leaves admob null.
        switch (adType)
        {
            case E_AdType.Google4399S:
            case E_AdType.Google:
                admob = new AdmobSDK.Google.GoogleAdmob();
                break;
            case E_AdType.Oppo:
                admob = new AdmobSDK.XiaoMiAd.OppoAdmob();
                break;
            case E_AdType.Tencent:
            case E_AdType.XiaoMi:
                admob = new AdmobSDK.XiaoMiAd.XiaoMiAdmob();
                break;

            case E_AdType.Vivo:
                admob = new AdmobSDK.VivoAd.VivoAdmob();
                break;
        }

        InitAdmob();
        analytics = new UMengSdk();
    }

    public bool IsSDK(E_AdType ad)
    {
        return adType == ad;
    }

    public void InitAdmob()
    {
        if (admob != null)
            admob.InitAdmob();

        // Loads an interstitial right after initialisation so one can be ready by the first
        // ShowInterstitial; when admob is null this does nothing.
        LoadInterstitial();
    }

    public void InitSDK(params string[] param)
    {
        if (admob != null)
            admob.InitSDK(param);
    }

    /// <summary>
    /// 关闭所有横幅
    /// </summary>
    public void RemoveAllBanner()
    {
        if (admob != null)
            admob.RemoveAllBanner();
    }

    #region 插屏广告

    /// <summary>
    /// 播放插屏广告
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log("播放插屏广告");
        // Shows only when an interstitial is already ready and ads are on; otherwise the call does
        // nothing.
        if (IsInterstitialReady() && IsShowAdmob)
        {
            if (admob != null)
                admob.ShowInterstitial();
            else
                LoadInterstitial(true);
        }
    }

    /// <summary>
    /// 加载插屏广告
    /// </summary>
    public void LoadInterstitial(bool isAutoshow = false)
    {
        // Exceptions from the network are logged and swallowed, so a failed load never reaches the
        // caller.
        try
        {
            Debug.Log("加载插屏广告");
            if (admob != null)
                admob.LoadInterstitial(isAutoshow);
        }
        catch (Exception e)
        {
            Debug.Log("加载插屏广告异常 ：" + e.ToString());
        }
    }

    /// <summary>
    /// 是否有插屏广告
    /// </summary>
    /// <returns></returns>
    public bool IsInterstitialReady()
    {
        if (admob != null)
            return admob.IsInterstitialReady();

        return false;
    }

    /// <summary>
    /// 是否有激励视频
    /// </summary>
    /// <returns></returns>
    public bool IsRewardedVideoReady()
    {
        if (admob != null)
            return admob.IsRewardedVideoReady();

        return false;
    }

    /// <summary>
    /// 加载激励视频广告
    /// </summary>
    public void LoadRewardedVideo(bool isAutoShow = true)
    {
        if (admob != null)
            admob.LoadRewardedVideo(isAutoShow);
    }

    /// <summary>
    /// 播放激励视频
    /// </summary>
    public void ShowRewardedVideo()
    {
        // When no video is ready, this requests one with isAutoShow left at true instead of
        // showing. With admob null, both paths do nothing.
        if (IsRewardedVideoReady())
            admob.ShowRewardedVideo();
        else
            LoadRewardedVideo();
    }

    #endregion

    #region 横幅广告

    /// <summary>
    /// 播放横幅广告，绝对位置
    /// </summary>
    /// <param name="size">广告大小</param>
    /// <param name="x">坐标X</param>
    /// <param name="y">坐标Y</param>
    /// <param name="instanceName">横幅名字</param>
    public void ShowBannerAbsolute(admob.AdSize size, int x, int y, string instanceName = "defaultBanner")
    {
        if (admob != null && IsShowAdmob)
            admob.ShowBannerAbsolute(size, x, y, instanceName);
    }

    /// <summary>
    /// 播放横幅广告，相对位置
    /// </summary>
    /// <param name="size">广告大小</param>
    /// <param name="position">位置，参考 admob.AdPosition 类</param>
    /// <param name="marginY">相对位置 Y 向的边距。如果设置了 position 为 TOP_*，则 Y 轴方向正值是往下边距。
    /// 如果设置了 position 为 BOTTOM_*，则 Y 轴方向正值是往上边距。</param>
    /// <param name="instanceName">横幅名字</param>
    public void ShowBannerRelative(admob.AdSize size, int position, int marginY, string instanceName = "defaultBanner")
    {
        if (admob != null && IsShowAdmob)
            admob.ShowBannerRelative(size, position, marginY, instanceName);
    }

    /// <summary>
    /// 移除横幅广告
    /// </summary>
    /// <param name="instanceName">横幅名字</param>
    public void RemoveBanner(string instanceName = "defaultBanner")
    {
        if (admob != null)
            admob.RemoveBanner(instanceName);

        // Without stopping the loop here, AutoShowBanner would show the banner again on its next
        // tick.
        if (autoBanner != null)
            StopCoroutine(autoBanner);
    }

    public void ShowBanner(float changeTime, int adPosition = 8)
    {
        try
        {
            // Stopping any earlier loop first keeps a single refresh loop, so repeated calls
            // restart the timer instead of running loops side by side.
            if (autoBanner != null)
                StopCoroutine(autoBanner);

            autoBanner = StartCoroutine(AutoShowBanner(changeTime, adPosition));
        }
        catch (Exception e)
        {
            Debug.Log("横幅广告奔溃了 ：" + e.ToString());
        }
    }

    public void ShowBanner()
    {
        try
        {
            ShowBannerRelative(new admob.AdSize(-1, 90), global::admob.AdPosition.BOTTOM_CENTER, 0);
        }
        catch (Exception e)
        {
            Debug.Log("横幅广告奔溃了 ：" + e.ToString());
        }
    }

    IEnumerator AutoShowBanner(float changeTime, int adPosition)
    {
        // A non-positive interval falls back to 25 seconds, so ShowBanner(0) refreshes every 25 s,
        // while GoToHall's ShowBanner(30, BOTTOM_CENTER) uses 30 s.
        if (changeTime <= 0)
            changeTime = 25;
        // IsShowAdmob is re-read on each pass, so setting it false ends the loop after the current
        // wait. Realtime waits keep refreshing even when Time.timeScale is zero.
        while (IsShowAdmob)
        {
            ShowBannerRelative(new admob.AdSize(-1, 60), adPosition, 0);

            yield return new WaitForSecondsRealtime(changeTime);
        }
    }

    #endregion 横幅广告

    #region 原生横幅广告

    /// <summary>
    /// 播放NativeExpress横幅广告，绝对位置
    /// </summary>
    /// <param name="size">广告大小</param>
    /// <param name="x">坐标X</param>
    /// <param name="y">坐标Y</param>
    /// <param name="nativeBannerID">原生横幅广告ID</param>
    /// <param name="instanceName">横幅名字</param>
    public void ShowNativeBannerAbsolute(admob.AdSize size, int x, int y, string nativeBannerID, string instanceName = "defaultNativeBanner")
    {
        if (admob != null && IsShowAdmob)
            admob.ShowNativeBannerAbsolute(size, x, y, nativeBannerID, instanceName);
    }

    /// <summary>
    /// 播放NativeExpress横幅广告，相对位置
    /// </summary>
    /// <param name="size">广告大小</param>
    /// <param name="position">位置，参考 admob.AdPosition 类</param>
    /// <param name="marginY">相对位置 Y 向的边距。如果设置了 position 为 TOP_*，则 Y 轴方向正值是往下边距。
    /// 如果设置了 position 为 BOTTOM_*，则 Y 轴方向正值是往上边距。</param>
    /// <param name="nativeBannerID">原生横幅广告ID</param>
    /// <param name="instanceName">横幅名字</param>
    public void ShowNativeBannerRelative(admob.AdSize size, int position, int marginY, string nativeBannerID, string instanceName = "defaultNativeBanner")
    {
        if (admob != null && IsShowAdmob)
            admob.ShowNativeBannerRelative(size, position, marginY, nativeBannerID, instanceName);
    }

    /// <summary>
    /// 移除横NativeExpress幅广告
    /// </summary>
    /// <param name="instanceName">横幅名字</param>
    public void RemoveNativeBanner(string instanceName = "defaultNativeBanner")
    {
        if (admob != null)
            admob.RemoveNativeBanner(instanceName);
    }

    #endregion

    #region 全屏广告

    /// <summary>
    /// 自有全屏
    /// 30%激励视频，70%插屏
    /// </summary>
    /// <param name="callBack"></param>
    public void ShowFullBanner(bool isVideo, Action<string, string> callBack = null)
    {
        // An explicit video request always shows a rewarded video and records that in
        // preFullIsVideo.
        if (isVideo)//播放激励视频
        {
            preFullIsVideo = true;
            ShowRewardedVideo();
        }
        else//播放插屏广告
        {
            // Range(0, 100) returns 0..99, so the values 0..29 give a 30% chance of a video. If
            // the previous full-screen ad was a video, this path always falls to the interstitial,
            // so two random videos never come back to back.
            var pickVideo = UnityEngine.Random.Range(0, 100) < 30;
            if (pickVideo && !preFullIsVideo)
            {
                preFullIsVideo = true;
                ShowRewardedVideo();
            }
            else
            {
                preFullIsVideo = false;
                ShowInterstitial();
            }
        }
    }

    private bool preFullIsVideo;

    /// <summary>
    /// 显示第三方全屏
    /// </summary>
    public void ShowFullBaner()
    {
        if (admob != null && IsShowAdmob)
        {
            admob.ShowFullBaner();
        }
    }

    /// <summary>
    /// 关闭第三方全屏
    /// </summary>
    public void RemoveFullBanner()
    {
        if (admob != null)
            admob.RemoveFullBaner();
    }

    #endregion 全屏广告

    #region 友盟

    public void ChangeScene(string newScene, string oldScene)
    {
        if (analytics != null)
            analytics.ChangeScene(newScene, oldScene);
    }

    #endregion

    #region 场景操作

    /// <summary>
    /// 主页进入游戏大厅
    /// </summary>
    public void GoToHall(E_StartUpType startUpType = E_StartUpType.FirstUI)
    {
        // Set before the asynchronous load starts, so the value is already in place when the hall
        // scene begins.
        StartUp = startUpType;
        Debug.Log("显示主页类型： " + startUpType);
        SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
        // Starts the 30-second banner refresh loop and replaces any loop already running.
        ShowBanner(30, global::admob.AdPosition.BOTTOM_CENTER);
    }

    #endregion 场景操作

    #region 应用操作

    private void OnApplicationPause(bool isPause)
    {
    }

    private void OnApplicationQuit()
    {
        Debug.Log("SDKManager:OnApplicationQuit");
        // Clears every banner on quit, whatever IsShowAdmob is set to.
        RemoveAllBanner();
    }

    /// <summary>
    /// 退出游戏入口
    /// </summary>
    public void ExitGame()
    {
        Debug.Log("退出入口 开始");
        string curScene = SceneManager.GetActiveScene().name;
        // Exit requests are ignored on the _Start scene; elsewhere the network's own exit flow
        // runs, while QuitApplication quits directly.
        if (curScene == "_Start")
            return;

        if (admob != null)
        {
            admob.ExitGame();
        }
    }

    /// <summary>
    /// 直接退出
    /// </summary>
    public void QuitApplication()
    {
        Debug.Log("Unity实际退出");
        Application.Quit();
    }

    #endregion 应用操作
}
