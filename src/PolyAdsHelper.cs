/*
 * Static ad wrapper covering banner, interstitial and rewarded-video placements. Init, ShowBanner,
 * HideBanner, ShowInterstitial and ShowReward have empty bodies, and both readiness checks return
 * false, so callers that test readiness first see no ad available and show calls have no effect.
 * The static callback methods only write a Debug.Log line naming the event and, where there is
 * one, the placement id. Four of the reward callbacks have empty bodies.
 */
using System;
using UnityEngine;

public class PolyAdsHelper : MonoBehaviour
{
    static bool inited = false;
    /// <summary>
    /// Placement id constants for the banner, interstitial and rewarded formats.
    /// </summary>
    private const string BannerId = "banner_1";
    private const string IntersitialId = "Intersitial_1";
    private const string RewardId = "RewardVideo_1";


    private static Action _handleFinished;
    private static Action _handleNotFinishClosed;
    private static bool _hasFinish = false;
    public static void Init()
    {
    }

    /// <summary>
    /// Exit-ad callbacks receive only a message string, and each one logs just its event name.
    /// </summary>
    static void actionForSdkExitAdDidShow(string msg)
    {
        Debug.Log("===> actionForSdkExitAdDidShow Callback");
    }
    static void actionForSdkExitAdDidClick(string msg)
    {
        Debug.Log("===> actionForSdkExitAdDidClick Callback");
    }
    static void actionForSdkExitAdDidClickMore(string msg)
    {
        Debug.Log("===> actionForSdkExitAdDidClickMore Callback");
    }
    static void actionForSdkExitAdOnExit(string msg)
    {
        Debug.Log("===> actionForSdkExitAdOnExit Callback");
    }
    static void actionForSdkExitAdDidOnCancel(string msg)
    {
        Debug.Log("===> actionForSdkExitAdDidOnCancel Callback");
    }

    /// <summary>
    /// Placement callbacks receive a placement id and a message, but only the id is logged.
    /// </summary>
    static void actionForIntsLoadFail(string placeId, string msg)
    {
        Debug.Log("===> actionForIntsLoadFail Callback at: " + placeId);
    }

    static void actionForIntsLoadSuccess(string placeId, string msg)
    {
        Debug.Log("===> actionForIntsLoadSuccess Callback at: " + placeId);
    }

    static void actionForRewardLoadFail(string placeId, string msg)
    {
    }

    static void actionForRewardLoadSuccess(string placeId, string msg)
    {
        Debug.Log("===> actionForRewardLoadSuccess Callback at: " + placeId);
    }

    static void actionForSdkRewardDidOpen(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkRewardDidOpen Callback at: " + placeId);
    }

    static void actionForSdkRewardDidClick(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkRewardDidClick Callback at: " + placeId);
    }

    static void actionForSdkRewardDidClose(string placeId, string msg)
    {
    }

    static void actionForSdkRewardDidGiven(string placeId, string msg)
    {
    }

    static void actionForSdkRewardDidAbandon(string placeId, string msg)
    {
    }

    static void actionForSdkBannerRemove(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkBannerRemove Callback at: " + placeId);
    }

    static void actionForSdkBannerDidClick(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkBannerDidClick Callback at: " + placeId);
    }

    static void actionForSdkBannerDidShow(string placeId, string msg)
    {
        Debug.Log("===> actionForSdkBannerDidShow Callback at: " + placeId);
    }

    /// <summary>
    /// The init log includes both the result flag and the SDK message.
    /// </summary>
    static void actionForSdkInitFinish(bool result, string msg)
    {
        Debug.Log("===> actionForSdkInitFinish Callback r: " + result + ", msg: " + msg);
    }

    static void actionForInterstitialDidShow(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidShow Callback at: " + placeId);
    }

    static void actionForInterstitialDidClick(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidClick Callback at: " + placeId);
    }

    static void actionForInterstitialDidClose(string placeId, string msg)
    {
        Debug.Log("===> actionForInterstitialDidClose Callback at: " + placeId);
    }

    #region View
    public static void ShowBanner()
    {
    }

    public static void HideBanner()
    {
    }

    #endregion

    #region Interstitial
    /// <summary>
    /// 加载是否成功
    /// </summary>
    /// <returns></returns>
    public static bool IsInterstitialReady()
    {
        // Reports not ready regardless of any placement state.
        return false;
    }
    public static void ShowInterstitial()
    {
    }
    #endregion
 
    public static bool IsRewardReady()
    {
        // Rewarded video likewise always reports not ready.
        return false;
    }

    /// <summary>
    /// Neither handleFinish nor handleNotFinish is invoked here.
    /// </summary>
    public static void ShowReward(Action handleFinish ,Action handleNotFinish)
    {
    }

}
