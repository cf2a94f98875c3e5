/*
 * Adapts the common IAdmob ad interface to the XiaoMi singleton, which calls the Android activity.
 * InitAdmob must run first because it alone assigns sdk. Unlike the Vivo adapter, showing an
 * interstitial immediately reloads one. Here the full-screen banner and the rewarded video both
 * use the splagh calls. RemoveAllBanner only removes the banner and does not exit.
 */
using UnityEngine;
using admob;

namespace AdmobSDK.XiaoMiAd
{
    public class XiaoMiAdmob : IAdmob
    {
        XiaoMi sdk;
        public XiaoMiAdmob()
        {
            
        }
        /// <summary>
        /// The first access to XiaoMi.Instance captures the activity, and then a banner and an
        /// interstitial are requested up front.
        /// </summary>
        public void InitAdmob()
        {
            sdk = XiaoMi.Instance;
            sdk.InitBanner();
            sdk.InitInterstitial();
        }
        public void InitSDK(params string[] param)
        {

        }

        public void RemoveAllBanner()
        {
            sdk.RemoveAllBaner();
        }

        public void LoadInterstitial(bool isAutoShow = true)
        {
            sdk.loadInterstitial();
        }

        /// <summary>
        /// Always true, because the Java side is never asked.
        /// </summary>
        public bool IsInterstitialReady()
        {
            return true;
        }

        /// <summary>
        /// Loading right after showing queues the next interstitial, so repeated shows need no
        /// separate LoadInterstitial.
        /// </summary>
        public void ShowInterstitial()
        {
            sdk.showInterstitial();
            sdk.loadInterstitial();
        }
        public void LoadRewardedVideo(bool isAutoShow = true)
        {

        }

        public bool IsRewardedVideoReady()
        {
            return true;
        }

        /// <summary>
        /// Shares showSplaghAd with ShowFullBaner, so both requests make the same Java call.
        /// </summary>
        public void ShowRewardedVideo()
        {
            sdk.ShowSplagh();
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
        /// Size, position, margin and instance name are ignored.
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
        /// Opens QuitGamePanel without using sdk, so it works before InitAdmob.
        /// </summary>
        public void ExitGame()
        {
            QuitGamePanel.OpenPanel();
        }

        public void ShowFullBaner()
        {
            sdk.ShowSplagh();
        }

        public void RemoveFullBaner()
        {
            sdk.RemoveSplagh();
        }


    }

}
