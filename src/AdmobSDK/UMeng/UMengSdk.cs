/*
 * Umeng analytics for SDKManager: UmengManager holds the store channel the ad network sets, and
 * UMengSdk starts analytics on that channel and reports each scene change as the end of the old
 * scene's level and the start of the new one.
 */
using Umeng;

namespace AdmobSDK
{
    public class UmengManager
    {
        private static UmengManager _instance;

        public static UmengManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UmengManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Channel reported to Umeng; the Google network sets "4399".
        /// </summary>
        public string appStore = "App Store";
    }
}

namespace AdmobSDK.UMeng
{
    public class UMengSdk
    {
        private const string AppKey = "YOUR_UMENG_APP_KEY";

        public UMengSdk()
        {
            Analytics.StartWithAppKeyAndChannelId(AppKey, UmengManager.Instance.appStore);
        }

        public void ChangeScene(string newScene, string oldScene)
        {
            if (!string.IsNullOrEmpty(oldScene))
            {
                GA.FinishLevel(oldScene);
            }
            GA.StartLevel(newScene);
        }
    }
}
