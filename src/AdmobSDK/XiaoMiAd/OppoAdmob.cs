/*
 * Implements the game's ad interfaces on top of the native-bridge singleton. InitAdmob must come
 * first because it fetches that singleton and requests a banner and an interstitial; every other
 * call goes through it. Sizes, positions and instance names are ignored, and native-banner,
 * full-banner and video-loading calls do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AdmobSDK.XiaoMiAd {
    //Oppo小米相同
    public class OppoAdmob : IAdmob, IAdmobInit, IBanner,INativeBanner,IRewardedVideo,IInterstitial,IFullBaner{

        private Oppo sdk;
        public void ShowFullBaner() {
            
        }

        public void RemoveFullBaner() {
            
        }
        public void InitAdmob() {


            sdk = Oppo.Instance;
            sdk.InitBanner();
            sdk.InitInterstitial();
            
        }

        public void InitSDK(params string[] param) {
            
        }

        public void RemoveAllBanner() {
            sdk.RemoveBanner();
        }

        public void LoadInterstitial(bool isAutoShow = true) {
            sdk.loadInterstitial();
        }

        /// <summary>
        /// Always reports ready, so callers never wait for a load before calling ShowInterstitial.
        /// </summary>
        public bool IsInterstitialReady() {
            return true;
        }

        public void ShowInterstitial() {
            sdk.showInterstitial();
        }

        public void LoadRewardedVideo(bool isAutoShow = true) {
            
        }

        /// <summary>
        /// Also always true, and LoadRewardedVideo has no effect here.
        /// </summary>
        public bool IsRewardedVideoReady() {
            return true;
        }

        public void ShowRewardedVideo() {
            sdk.showSplagh();
        }

        public void ShowNativeBannerRelative(admob.AdSize size, int position, int marginY, string nativeBannerID, string instanceName = "defaultNativeBanner") {
            
        }

        public void ShowNativeBannerAbsolute(admob.AdSize size, int x, int y, string nativeBannerID, string instanceName = "defaultNativeBanner") {
            
        }

        public void RemoveNativeBanner(string instanceName = "defaultNativeBanner") {
            
        }

        /// <summary>
        /// Both banner calls ignore size, position and name and only show the one requested banner.
        /// </summary>
        public void ShowBannerRelative(admob.AdSize size, int position, int marginY, string instanceName = "defaultBanner") {
            sdk.showBanner();
        }

        public void ShowBannerAbsolute(admob.AdSize size, int x, int y, string instanceName = "defaultBanner") {
            sdk.showBanner();
        }

        /// <summary>
        /// Same as RemoveAllBanner: stops the banner and requests a new one.
        /// </summary>
        public void RemoveBanner(string instanceName = "defaultBanner") {
            sdk.RemoveBanner();
        }


        public void ExitGame() {
            Debug.Log("打开Oppo退出界面");
            sdk.ExitGame();
        }
    }
}
