// Stand-in for the admob Unity plug-in's Admob class: no network. Every call is written to
// CallLog (stand-in only); a load makes the ad ready and raises onAdLoaded, showing a ready ad
// raises its events up to onAdClosed (a rewarded video also onRewarded) and uses it up.
// The plug-in's AdSize and AdmobEvent live with the scripts in src/admob, out of this project's
// reach: the banner calls take the size as object (they only log) and the event names are copied.
using System.Collections.Generic;
using UnityEngine;

namespace admob
{
    public interface IAdmobListener
    {
        void onAdmobEvent(string adtype, string eventName, string paramString);
    }

    public class Admob : IAdmobListener
    {
        public delegate void AdmobEventHandler(string eventName, string msg);

        // Stand-in only: the calls made, e.g. "showBannerRelative defaultBanner".
        public static readonly List<string> CallLog = new List<string>();

        // The names of src/admob/AdmobEvent.cs.
        private const string OnAdClosed = "onAdClosed";
        private const string OnAdLoaded = "onAdLoaded";
        private const string OnAdOpened = "onAdOpened";
        private const string OnRewarded = "onRewarded";
        private const string OnRewardedVideoCompleted = "onRewardedVideoCompleted";
        private const string OnRewardedVideoStarted = "onRewardedVideoStarted";

        private static Admob _instance;
        private bool _interstitialReady;
        private bool _videoReady;

        public event AdmobEventHandler bannerEventHandler;
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;
        public event AdmobEventHandler nativeBannerEventHandler;

        static Admob()
        {
            EngineLoop.OnReset += () =>
            {
                _instance = null;
                CallLog.Clear();
            };
        }

        public static Admob Instance()
        {
            if (_instance == null)
            {
                _instance = new Admob();
            }
            return _instance;
        }

        /// <summary>
        /// Only logged: no SDK is started and no ID is kept, so the stub's other calls act the same
        /// whether or not this ran, while the plug-in needs its SDK set up before ads can load.
        /// </summary>
        public void initSDK(string appID)
        {
            Log("initSDK " + appID);
        }

        public void initAdmob(string bannerID, string interstitialID)
        {
            Log("initAdmob " + bannerID + " " + interstitialID);
        }

        public void showBannerAbsolute(object size, int x, int y, string instanceName)
        {
            Log("showBannerAbsolute " + instanceName);
            // The loaded event is raised at once, inside this call and before it returns; with the
            // plug-in it comes later, once the ad network has answered, and may be a failure event
            // instead.
            onAdmobEvent("banner", OnAdLoaded, instanceName);
        }

        public void showBannerRelative(object size, int position, int marginY, string instanceName)
        {
            Log("showBannerRelative " + instanceName);
            onAdmobEvent("banner", OnAdLoaded, instanceName);
        }

        public void removeBanner(string instanceName)
        {
            Log("removeBanner " + instanceName);
        }

        public void showNativeBannerAbsolute(object size, int x, int y, string nativeBannerID, string instanceName)
        {
            Log("showNativeBannerAbsolute " + instanceName);
            onAdmobEvent("nativeBanner", OnAdLoaded, instanceName);
        }

        public void showNativeBannerRelative(object size, int position, int marginY, string nativeBannerID, string instanceName)
        {
            Log("showNativeBannerRelative " + instanceName);
            onAdmobEvent("nativeBanner", OnAdLoaded, instanceName);
        }

        public void removeNativeBanner(string instanceName)
        {
            Log("removeNativeBanner " + instanceName);
        }

        public void removeAllBanner()
        {
            Log("removeAllBanner");
        }

        public void loadInterstitial()
        {
            Log("loadInterstitial");
            _interstitialReady = true;
            onAdmobEvent("interstitial", OnAdLoaded, string.Empty);
        }

        public bool isInterstitialReady()
        {
            return _interstitialReady;
        }

        public void showInterstitial()
        {
            Log("showInterstitial");
            if (!_interstitialReady)
            {
                return;
            }
            _interstitialReady = false;
            onAdmobEvent("interstitial", OnAdOpened, string.Empty);
            onAdmobEvent("interstitial", OnAdClosed, string.Empty);
        }

        public void loadRewardedVideo(string rewardedVideoID)
        {
            Log("loadRewardedVideo " + rewardedVideoID);
            _videoReady = true;
            onAdmobEvent("rewardedVideo", OnAdLoaded, string.Empty);
        }

        public bool isRewardedVideoReady()
        {
            return _videoReady;
        }

        public void showRewardedVideo()
        {
            Log("showRewardedVideo");
            if (!_videoReady)
            {
                return;
            }
            _videoReady = false;
            onAdmobEvent("rewardedVideo", OnAdOpened, string.Empty);
            onAdmobEvent("rewardedVideo", OnRewardedVideoStarted, string.Empty);
            onAdmobEvent("rewardedVideo", OnRewardedVideoCompleted, string.Empty);
            // The reward is always "coin,1" here, whatever the ad unit; with AdMob the reward's
            // type and amount come from the ad unit's own settings.
            onAdmobEvent("rewardedVideo", OnRewarded, "coin,1");
            onAdmobEvent("rewardedVideo", OnAdClosed, string.Empty);
        }

        // Routes a plug-in event to the handler of its ad type, as the Java side's listener does.
        public void onAdmobEvent(string adtype, string eventName, string paramString)
        {
            AdmobEventHandler handler = adtype == "banner" ? bannerEventHandler
                : adtype == "interstitial" ? interstitialEventHandler
                : adtype == "rewardedVideo" ? rewardedVideoEventHandler
                : nativeBannerEventHandler;
            if (handler != null)
            {
                handler(eventName, paramString);
            }
        }

        private static void Log(string call)
        {
            CallLog.Add(call);
            Debug.Log("admob: " + call);
        }
    }
}
