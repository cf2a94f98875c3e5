/*
 * Lazily created singleton that holds the current Android activity and forwards each ad request to
 * the Java method of that name on it. Every call is skipped when the activity was not found, so a
 * failure shows up only as an ad that never appears.
 */
using UnityEngine;

public class Oppo{

    private static Oppo _instance;
    AndroidJavaObject jo;

    /// <summary>
    /// The first access creates the object and looks up the activity once; later accesses reuse it.
    /// </summary>
    public static Oppo Instance {
        get {
            if (_instance == null) {
                _instance = new Oppo();
                _instance.preInitAdmob();
            }
            return _instance;
        }
    }

    void preInitAdmob() {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void InitBanner() {
        if (jo != null) {
            jo.Call("requestBannerAd");
        }
    }

    public void showBanner() {
        if (jo != null) {
            jo.Call("showBannerAd");
        }
    }

    /// <summary>
    /// Stops the banner being shown and immediately requests another, so a later showBanner has one
    /// to show.
    /// </summary>
    public void RemoveBanner() {
        if (jo != null) {
            jo.Call("stopBannerAd");
            jo.Call("requestBannerAd");
        }
    }

    public void InitInterstitial() {
        if (jo != null) {
            jo.Call("requestInterAd");
        }
    }
    public void loadInterstitial() {
        if (jo != null) {
            jo.Call("loadInterAd");
        }
    }
    public void showInterstitial() {
        if (jo != null) {
            jo.Call("showInterAd");
        }
    }

    public void InitSplagh() {
        if (jo != null) {
            jo.Call("requestSplaghAd");
        }
    }

    public void showSplagh() {
        if (jo != null) {
            jo.Call("showSplaghAd");
        }
    }

    public void ExitGame() {
        if (jo != null) {
            jo.Call("OnExit");
        }
    }
} 
