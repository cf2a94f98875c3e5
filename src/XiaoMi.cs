/*
 * Wraps the current Android activity in a lazily created singleton and forwards each ad request to
 * a Java method on it by name. The first read of Instance builds the object and captures the
 * activity. Every method checks jo and silently does nothing when it is null.
 */
using AdmobSDK.XiaoMiAd;
using UnityEngine;

public class XiaoMi
    {
        private static XiaoMi _instance;
        private AndroidJavaObject jo;
        public XiaoMi() { }
        public static XiaoMi Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new XiaoMi();
                    _instance.preInitAdmob();
                }
                return _instance;
            }
        }

	private void preInitAdmob()
    {
		// Reading UnityPlayer.currentActivity is the standard way Unity code reaches the running
		// Android activity, so every call goes to the activity itself.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

	}

    public void InitBanner()
    {
        if(jo != null)
        {
            jo.Call("requestBannerAd");
        }
    }

    public void showBanner()
    {
        if (jo != null)
        {
            jo.Call("showBannerAd");
        }
    }

    /// <summary>
    /// Stopping is immediately followed by a fresh request, so a removal always queues the next
    /// banner.
    /// </summary>
    public void RemoveBanner () {
        if (jo != null) {
            jo.Call ("stopBannerAd");
			jo.Call("requestBannerAd");
        }
    }

    public void InitInterstitial () {
        if (jo != null) {
            jo.Call ("requestInterAd");
        }
    }

    public void loadInterstitial () {
        if (jo != null) {
            jo.Call ("loadInterAd");
        }
    }

    public void showInterstitial () {
        if (jo != null) {
            jo.Call ("showInterAd");
        }
    }

    public void InitSplagh()
    {
        if (jo != null) {
            jo.Call ("requestSplaghAd");
        }
    }

	public void ShowSplagh(){
		if (jo != null) {
			jo.Call ("showSplaghAd");
		}
    }

	public void RemoveSplagh(){
		if (jo != null) {
			jo.Call ("stopSplaghAd");
		}
	}


    /// <summary>
    /// Only one banner exists here, so removing all of them is the same as RemoveBanner.
    /// </summary>
    public void RemoveAllBaner()
    {
        RemoveBanner();
    }

}
