/*
 * Lazily created singleton for the Vivo ad network: it holds the current Android activity and
 * forwards each ad request to the Java method of that name on it. Every call is skipped when the
 * activity was not found.
 */
using UnityEngine;

public class Vivo
{
    private static Vivo _instance;
    private AndroidJavaObject _jo;

    public static Vivo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Vivo();
                _instance.PreInitAdmob();
            }
            return _instance;
        }
    }

    private void PreInitAdmob()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        _jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    private void Call(string method)
    {
        if (_jo != null)
        {
            _jo.Call(method);
        }
    }

    public void InitBanner()
    {
        Call("requestBannerAd");
    }

    public void showBanner()
    {
        Call("showBannerAd");
    }

    /// <summary>
    /// Stops the banner and requests the next one, as Oppo does.
    /// </summary>
    public void RemoveBanner()
    {
        Call("stopBannerAd");
        Call("requestBannerAd");
    }

    public void InitInterstitial()
    {
        Call("requestInterAd");
    }

    public void loadInterstitial()
    {
        Call("loadInterAd");
    }

    public void showInterstitial()
    {
        Call("showInterAd");
    }

    public void showSplagh()
    {
        Call("showSplaghAd");
    }

    public void ExitGame()
    {
        Call("OnExit");
    }
}
