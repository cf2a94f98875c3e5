/*
 * The "_Start" scene: GameMgr with its event prefab, the login canvas, the camera, the SDK manager
 * with its quit panel, and the version switch that enters the hall.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class StartScene
    {
        public const string SceneName = "_Start";

        /// <summary>
        /// The SDKManager's adType: XiaoMi, or the network named by env GAMES_ADTYPE; tests set it.
        /// </summary>
        public static E_AdType AdType = (E_AdType)Enum.Parse(typeof(E_AdType), Environment.GetEnvironmentVariable("GAMES_ADTYPE") ?? "XiaoMi");

        public static void Load()
        {
            GameObject eventPrefab = Build.Prefab(null, () => new GameObject("GoEventMgr"));
            GameObject quitPanel = Build.Prefab(null, QuitPanel);

            GameObject camera = Build.Root("Camera");
            camera.AddComponent<Camera>();
            GameObject login = Build.Root("Login");
            Build.Button(login, "Canvas/ButtonLogin", "Login");
            Build.Button(login, "Canvas/ButtonFaceBookLogin", "Facebook");
            GameObject sdk = Build.Root("SDKManager");
            Build.Add<SDKManager>(sdk, "adType", AdType, "QuitPanelPrefab", quitPanel);
            GameObject gameMgr = Build.Root("GameMgr");
            Build.Add<GameMgr>(gameMgr, "GoEventMgr", eventPrefab, "HallShowPopUpTimer", 0f);
            GameObject http = Build.Root("HttpPost");
            Build.Add<HttpPost>(http, "ip", Scenes.VersionServerUrl);
            http.AddComponent<SplashBanner>();
            Build.Wake(camera, login, sdk, gameMgr, http);
        }

        /// <summary>
        /// The quit dialog: a background button, BG/Back, BG/Quit and the tip text BG/Text; its
        /// LoadShowAdmob shows an interstitial when it opens and loads the next when it closes.
        /// </summary>
        static GameObject QuitPanel()
        {
            var root = new GameObject("QuitGamePanel");
            root.AddComponent<Button>();
            Build.Button(root, "BG/Back", "Back");
            Build.Button(root, "BG/Quit", "Quit");
            Build.Text(root, "BG/Text");
            root.AddComponent<QuitGamePanel>();
            root.AddComponent<LoadShowAdmob>();
            return root;
        }
    }
}
