/*
 * Adapts the ad network's singleton plugin to the game's ad interfaces. InitAdmob must run first:
 * it sets the unit IDs, fetches the plugin instance and subscribes the four event handlers, and
 * every other method calls through that instance. Load calls record whether the ad should appear
 * as soon as it loads; the handlers read those flags, show ads when ready and reload after
 * failures or closes. RemoveAllBanner unsubscribes every handler, which also stops the automatic
 * show and reload for interstitials and videos.
 */
using UnityEngine;
using System;
using admob;
using AdmobSDK;


namespace AdmobSDK.Google {
    public class GoogleAdmob : IAdmob, IAdmobInit, IBanner, INativeBanner, IRewardedVideo, IInterstitial, IFullBaner {
        /// <summary>
        /// Null until InitAdmob runs, so any call that reaches it earlier throws
        /// NullReferenceException.
        /// </summary>
        private admob.Admob sdk;
        private string appID = string.Empty;
        private string bannerID = string.Empty;
        private string interstitialID = string.Empty;
        private string videoID = string.Empty;
        private string nativeBannerID = string.Empty;

        /// <summary>
        /// Read by onInterstitialEvent on each load; set by LoadInterstitial and cleared after an
        /// interstitial closes.
        /// </summary>
        private bool isAutoShowInterstitial = true;
        /// <summary>
        /// Read by onRewardedVideoEvent on each load; only LoadRewardedVideo changes it.
        /// </summary>
        private bool isAutoShowVideo = true;

        public GoogleAdmob() {
        }

        /// <summary>
        /// Handlers are attached before the plugin is initialised. Calling this again without
        /// RemoveAllBanner in between adds each handler a second time, so every event would be
        /// handled twice.
        /// </summary>
        public void InitAdmob() {
            Debug.Log("Call Google Func: InitAdmob");

            UmengManager.Instance.appStore = "4399";
            appID = "YOUR_ADMOB_APP_ID";
            bannerID = "YOUR_ADMOB_BANNER_ID";
            interstitialID = "YOUR_ADMOB_INTERSTITIAL_ID";
            videoID = "YOUR_ADMOB_REWARDED_VIDEO_ID";
            nativeBannerID = "YOUR_ADMOB_NATIVE_BANNER_ID";
            

            sdk = admob.Admob.Instance();
            sdk.bannerEventHandler += onBannerEvent;
            sdk.interstitialEventHandler += onInterstitialEvent;
            sdk.rewardedVideoEventHandler += onRewardedVideoEvent;
            sdk.nativeBannerEventHandler += onNativeBannerEvent;
            // The app ID goes to initSDK first; banner and interstitial IDs follow, while the
            // video ID is passed on each load instead.
            sdk.initSDK(appID);
            sdk.initAdmob(bannerID, interstitialID);
        }

        /// <summary>
        /// Does nothing beyond logging; the parameters are ignored and setup happens in InitAdmob.
        /// </summary>
        public void InitSDK(params string[] param) {
            Debug.Log("Call Google Func: InitSDK");
        }

        public bool IsInterstitialReady() {
            return sdk.isInterstitialReady();
        }

        public bool IsRewardedVideoReady() {
            return sdk.isRewardedVideoReady();
        }

        /// <summary>
        /// Example: LoadInterstitial(false) sets the flag to false, so when onAdLoaded arrives the
        /// ad is kept for a later ShowInterstitial rather than shown.
        /// </summary>
        public void LoadInterstitial(bool isAutoshow = true) {
            Debug.Log("Call Google Func: LoadInterstitial");
            isAutoShowInterstitial = isAutoshow;
            sdk.loadInterstitial();
        }

        public void LoadRewardedVideo(bool isAutoshow = true) {
            Debug.Log("Call Google Func: LoadRewardedVideo");
            isAutoShowVideo = isAutoshow;
            sdk.loadRewardedVideo(videoID);
        }

        public void RemoveBanner(string instanceName = "defaultBanner") {
            Debug.Log("Call Google Func: RemoveBanner");
            sdk.removeBanner(instanceName);
        }

        public void RemoveNativeBanner(string instanceName = "defaultNativeBanner") {
            Debug.Log("Call Google Func: RemoveNativeBanner");
            sdk.removeNativeBanner(instanceName);
        }

        public void ShowBannerAbsolute(admob.AdSize size, int x, int y, string instanceName = "defaultBanner") {
            Debug.Log("Call Google Func: ShowBannerAbsolute");
            sdk.showBannerAbsolute(size, x, y, instanceName);
        }

        private admob.AdSize loadAdSize;
        private int loadPosition;
        private int loadMarginY;
        private string loadName;

        public void ShowBannerRelative(admob.AdSize size, int position, int marginY, string instanceName = "defaultBanner") {
            loadAdSize = size;
            loadPosition = position;
            loadMarginY = marginY;
            loadName = instanceName;
            Debug.Log("Call Google Func: ShowBannerRelative");
            sdk.showBannerRelative(size, position, marginY, instanceName);
        }

        public void ShowInterstitial() {
            Debug.Log("Call Google Func: ShowInterstitial");
            sdk.showInterstitial();
        }

        public void ShowNativeBannerAbsolute(admob.AdSize size, int x, int y, string nativeBannerID, string instanceName = "defaultNativeBanner") {
            Debug.Log("Call Google Func: ShowNativeBannerAbsolute");
            sdk.showNativeBannerAbsolute(size, x, y, nativeBannerID, instanceName);
        }

        public void ShowNativeBannerRelative(admob.AdSize size, int position, int marginY, string nativeBannerID, string instanceName = "defaultNativeBanner") {
            Debug.Log("Call Google Func: ShowNativeBannerRelative");
            sdk.showNativeBannerRelative(size, position, marginY, nativeBannerID, instanceName);
        }

        public void ShowRewardedVideo() {
            Debug.Log("Call Google Func: ShowRewardedVideo");
            sdk.showRewardedVideo();
        }

        /// <summary>
        /// Trace for LoadInterstitial(true): onAdLoaded shows the ad; onAdClosed clears the flag
        /// and loads the next one, whose onAdLoaded then does not show it, leaving it ready for
        /// ShowInterstitial.
        /// </summary>
        private void onInterstitialEvent(string eventName, string msg) {
            Debug.Log("Call Google Func: handler onAdmobEvent---" + eventName + "   " + msg + " isAutoShow " + isAutoShowInterstitial);
            if (eventName == AdmobEvent.onAdLoaded) {
                if (isAutoShowInterstitial)
                    sdk.showInterstitial();
            } else if (eventName == AdmobEvent.onAdFailedToLoad) {
                Debug.Log("Call Google Func: loadInterstitial");
                // Each failure starts another load at once, with no delay or retry count.
                sdk.loadInterstitial();
            } else if (eventName == AdmobEvent.onAdClosed) {
                Debug.Log("Call Google Func: loadInterstitial");
                isAutoShowInterstitial = false;
                sdk.loadInterstitial();
            }
        }

        private void onBannerEvent(string eventName, string msg) {
            Debug.Log("Call Google Func: handler onAdmobBannerEvent---" + eventName + "   " + msg);
            if (eventName == AdmobEvent.onAdFailedToLoad) {
            }
        }

        private void onRewardedVideoEvent(string eventName, string msg) {
            Debug.Log("Call Google Func: handler onRewardedVideoEvent---" + eventName + "  rewarded: " + msg + " isAutoShow " + isAutoShowVideo);
            // Unlike for interstitials, the flag is never cleared here, so after
            // LoadRewardedVideo(true) every later successful load, including retries, shows the
            // video.
            if (eventName == AdmobEvent.onAdLoaded) {
                if (isAutoShowVideo)
                    sdk.showRewardedVideo();
            } else if (eventName == AdmobEvent.onAdFailedToLoad) {
                // Retries with the same video ID immediately after every failure.
                sdk.loadRewardedVideo(videoID);
            } else if (eventName == AdmobEvent.onRewardedVideoCompleted) {
            }
        }

        private void onNativeBannerEvent(string eventName, string msg) {
            Debug.Log("Call Google Func: handler onAdmobNativeBannerEvent---" + eventName + "   " + msg);
        }

        /// <summary>
        /// Handlers are detached before the banners are removed; after this, interstitial and video
        /// events no longer trigger showing or reloading until InitAdmob subscribes again.
        /// </summary>
        public void RemoveAllBanner() {
            Debug.Log("Call Google Func: RemoveAllBanner");
            sdk.bannerEventHandler -= onBannerEvent;
            sdk.interstitialEventHandler -= onInterstitialEvent;
            sdk.rewardedVideoEventHandler -= onRewardedVideoEvent;
            sdk.nativeBannerEventHandler -= onNativeBannerEvent;
            sdk.removeAllBanner();
        }

        /// <summary>
        /// Opens the in-game quit panel, or closes it if it is already open; it does not quit by
        /// itself.
        /// </summary>
        public void ExitGame() {
            QuitGamePanel.OpenPanel();
        }

        /// <summary>
        /// Full-screen requests map to the interstitial, and removing them removes every banner and
        /// detaches the handlers.
        /// </summary>
        public void ShowFullBaner() {
            ShowInterstitial();
        }

        public void RemoveFullBaner() {
            RemoveAllBanner();
        }


    }
}
