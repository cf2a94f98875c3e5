/*
 * Adapts the common IAdmob ad interface to the Vivo singleton. Each call either forwards to a Vivo
 * method or, where Vivo has no counterpart, does nothing. InitAdmob must run first because it is
 * the only place sdk is set. Until then every forwarding method dereferences null.
 */
using UnityEngine;
using admob;

namespace AdmobSDK.VivoAd
{
    public class VivoAdmob : IAdmob
    {
        Vivo sdk;
        public VivoAdmob()
        {
            
        }
        public void InitAdmob()
        {
            sdk = Vivo.Instance;
            sdk.InitBanner();
            sdk.InitInterstitial();
        }
        public void InitSDK(params string[] param)
        {

        }

        /// <summary>
        /// This does more than remove the banner: after removing it, it also calls the SDK's own
        /// ExitGame.
        /// </summary>
        public void RemoveAllBanner()
        {
            sdk.RemoveBanner();
            sdk.ExitGame();
        }

        /// <summary>
        /// isAutoShow is ignored, so loading is always a plain forward to the SDK.
        /// </summary>
        public void LoadInterstitial(bool isAutoShow = true)
        {
            sdk.loadInterstitial();
        }

        /// <summary>
        /// Always reports ready without asking the SDK, so a caller that checks first will always
        /// go on to ShowInterstitial.
        /// </summary>
        public bool IsInterstitialReady()
        {
            return true;
        }

        public void ShowInterstitial()
        {
            sdk.showInterstitial();
        }
        public void LoadRewardedVideo(bool isAutoShow = true)
        {

        }

        public bool IsRewardedVideoReady()
        {
            return true;
        }

        /// <summary>
        /// The rewarded-video request is routed to the Vivo showSplagh call, and no reward
        /// readiness is checked.
        /// </summary>
        public void ShowRewardedVideo()
        {
            sdk.showSplagh();
        }



        public void ShowNativeBannerRelative(AdSize size, int position, int marginY, string nativeBannerID, string instanceName = "defaultNativeBanner")
        {

        }

        public void ShowNativeBannerAbsolute(AdSize size, int x, int y, string nativeBannerID, string instanceName = "defaultNativeBanner")
        {

        }

        public void RemoveNativeBanner(string instanceName = "defaultNativeBanner")
        {

        }

        /// <summary>
        /// Size, position, margin and instance name are all ignored, so both banner show methods
        /// make the same call.
        /// </summary>
        public void ShowBannerRelative(AdSize size, int position, int marginY, string instanceName = "defaultBanner")
        {
            sdk.showBanner();
        }

        public void ShowBannerAbsolute(AdSize size, int x, int y, string instanceName = "defaultBanner")
        {
            sdk.showBanner();
        }
        public void RemoveBanner(string instanceName = "defaultBanner")
        {
            sdk.RemoveBanner();
        }

        /// <summary>
        /// Never touches sdk, so unlike RemoveAllBanner this works even before InitAdmob.
        /// </summary>
        public void ExitGame()
        {
            Debug.Log("打开Vivo退出界面");
            QuitGamePanel.OpenPanel();
        }

        public void ShowFullBaner()
        {
        }

        public void RemoveFullBaner()
        {
        }


    }

}
