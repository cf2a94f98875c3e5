/*
 * The calls SDKManager makes on an ad network, split by ad kind; each network class (GoogleAdmob,
 * OppoAdmob, XiaoMiAdmob, VivoAdmob) implements all of them through IAdmob.
 */
using admob;

namespace AdmobSDK
{
    /// <summary>
    /// Set-up and teardown of a network as a whole, apart from any single kind of ad.
    /// </summary>
    public interface IAdmobInit
    {
        void InitAdmob();
        void InitSDK(params string[] param);
        void RemoveAllBanner();
        void ExitGame();
    }

    public interface IBanner
    {
        /// <summary>
        /// Banners are keyed by instanceName, so a RemoveBanner call with the same name matches an
        /// earlier show, and calls that leave it out all use "defaultBanner".
        /// </summary>
        void ShowBannerAbsolute(AdSize size, int x, int y, string instanceName = "defaultBanner");
        void ShowBannerRelative(AdSize size, int position, int marginY, string instanceName = "defaultBanner");
        void RemoveBanner(string instanceName = "defaultBanner");
    }

    public interface INativeBanner
    {
        void ShowNativeBannerAbsolute(AdSize size, int x, int y, string nativeBannerID, string instanceName = "defaultNativeBanner");
        void ShowNativeBannerRelative(AdSize size, int position, int marginY, string nativeBannerID, string instanceName = "defaultNativeBanner");
        void RemoveNativeBanner(string instanceName = "defaultNativeBanner");
    }

    public interface IRewardedVideo
    {
        /// <summary>
        /// The Is…Ready check lets a caller test whether a loaded video can be shown before it
        /// calls ShowRewardedVideo.
        /// </summary>
        void LoadRewardedVideo(bool isAutoShow = true);
        bool IsRewardedVideoReady();
        void ShowRewardedVideo();
    }

    public interface IInterstitial
    {
        void LoadInterstitial(bool isAutoShow = true);
        bool IsInterstitialReady();
        void ShowInterstitial();
    }

    public interface IFullBaner
    {
        void ShowFullBaner();
        void RemoveFullBaner();
    }

    /// <summary>
    /// Joins all six interfaces, so one reference to a network reaches every kind of ad.
    /// </summary>
    public interface IAdmob : IAdmobInit, IBanner, INativeBanner, IRewardedVideo, IInterstitial, IFullBaner
    {
    }
}
