/*
 * Drives the whole app through the Host harness to check its jobs: the version switch that picks
 * the hall layout, login, the hall's game buttons, language, the quit panel, ad calls per network,
 * Umeng reports and sound. Each test reaches the hall through Hall or App.Start, acts by clicks,
 * keys and waits, and then compares scene objects and recorded call logs with expected strings.
 * The logs compared are AndroidJavaObject.CallLog, admob.Admob.CallLog and
 * Umeng.Analytics.CallLog. The constructor empties the save folder so PlayerPrefs start blank, and
 * Dispose puts back the statics the tests change, so one test's switches do not reach the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FairyGUI;
using Host;
using I2.Loc;
using SeldeNex;
using Stubs.Server;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// The app's own jobs. Each test starts with an empty save folder; Dispose puts statics back.
    /// </summary>
    public class AppTests : GameTest, IDisposable
    {
        /// <summary>
        /// Path of the hall's scroll list. Content.Substring(7) drops the seven characters of
        /// "UIHall/", so Shown can add that prefix back and report only the last segment.
        /// </summary>
        private const string Content = "UIHall/Scroll View/Viewport/Content/";
        /// <summary>
        /// Name of the quit panel's root object; GameObject.Find returning null for it is how the
        /// tests tell the panel is closed.
        /// </summary>
        private const string Panel = "QuitGamePanel(Clone)";
        /// <summary>
        /// Expected call sequence for AdsReachEachNetwork, shared because the test expects the same
        /// Java activity calls for Oppo and for Vivo.
        /// </summary>
        private const string OppoVivo = "requestBannerAd requestInterAd loadInterAd showBannerAd loadInterAd showInterAd showSplaghAd showBannerAd showInterAd loadInterAd showBannerAd stopBannerAd requestBannerAd loadInterAd stopBannerAd requestBannerAd";
        /// <summary>
        /// Read once when the class is first used, before any test points the URL at a
        /// VersionServer, so Dispose can restore it.
        /// </summary>
        private static readonly string DefaultUrl = Scenes.VersionServerUrl;

        /// <summary>
        /// Directory.GetFiles lists only files directly in the folder, so subfolders stay. Deleting
        /// PlayerPrefs.json here means no kept switch value or language from an earlier test
        /// changes this test's start.
        /// </summary>
        public AppTests()
        {
            foreach (string file in Directory.GetFiles(Application.persistentDataPath))
                File.Delete(file);
        }

        /// <summary>
        /// Restores every static these tests change; the sound test also calls it mid-test so the
        /// next start behaves like a new process.
        /// </summary>
        public void Dispose()
        {
            StartScene.AdType = E_AdType.XiaoMi;
            Scenes.VersionServerUrl = DefaultUrl;
            SDKConroller.UseWifiLogin = false;
            // A new process reads the sound switch again.
            typeof(SoundMgr).GetField("_hasGetSound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        /// <summary>
        /// The ad network is set before App.Start so the start scene sees it; the default XiaoMi is
        /// also what Dispose restores.
        /// </summary>
        private static void Hall(E_AdType ad = E_AdType.XiaoMi)
        {
            StartScene.AdType = ad;
            App.Start();
            App.WaitForScene("Hall");
        }

        /// <summary>
        /// Loads a scene through SceneMgr as the app does, gives the asynchronous load 0.7 s of
        /// game time, then waits for the scene named like the enum value.
        /// </summary>
        private static void Reenter(E_SceneType scene)
        {
            SceneMgr.Instance.LoadSceneAsync(scene);
            App.Wait(0.7f);
            App.WaitForScene(scene.ToString());
        }

        /// <summary>
        /// The calls that reached the network: the Java activity's methods, or the admob plug-in's.
        /// </summary>
        private static string Calls(E_AdType ad)
        {
            // For Google and Google4399S it keeps the first word of each admob log entry. For the
            // other networks it keeps Java log entries containing '(' and cuts each to the text
            // after the last '.', removing "()"; an entry ending ".stopBannerAd()" becomes
            // "stopBannerAd".
            return ad == E_AdType.Google || ad == E_AdType.Google4399S ? string.Join(" ", admob.Admob.CallLog.Select(c => c.Split(' ')[0]))
                : string.Join(" ", AndroidJavaObject.CallLog.Where(c => c.Contains('(')).Select(c => c.Substring(c.LastIndexOf('.') + 1).Replace("()", "")));
        }

        private static string Shown()
        {
            // Candidate hall parts in a fixed order, so Shown's result can be compared as one
            // string; the two list buttons are given relative to UIHall.
            string[] parts = { "QuitBtn", "FirstPanel", "Image", "JumpHall", Content.Substring(7) + "ButtonJump", Content.Substring(7) + "ButtonBack" };
            // GameObject.Find only finds active objects, so only the shown parts stay; each is
            // reported by its last path segment, so the list buttons come out as "ButtonJump" and
            // "ButtonBack".
            return string.Join(" ", parts.Where(p => GameObject.Find("UIHall/" + p) != null).Select(p => p.Substring(p.LastIndexOf('/') + 1)));
        }

        private static string Tip()
        {
            // Reads the current text of the FairyGUI tip label, used to check short messages the
            // app shows.
            return GRoot.FindByPath("Tip/LabelTip").text;
        }

        /// <summary>
        /// Each row holds a server reply, the start-up type it should pick and the hall parts that
        /// should show. "error" and "offline" are longer than one character, so no server starts
        /// for them. "offline" also marks the network unreachable.
        /// </summary>
        [Theory]
        [InlineData("1", E_StartUpType.FirstUI, "QuitBtn ButtonJump")]
        [InlineData("2", E_StartUpType.SecondUI, "FirstPanel Image ButtonBack")]
        [InlineData("7", E_StartUpType.Addit, "QuitBtn FirstPanel JumpHall ButtonJump")]
        [InlineData("error", E_StartUpType.Addit, "QuitBtn FirstPanel JumpHall ButtonJump")]
        [InlineData("offline", E_StartUpType.Addit, "QuitBtn FirstPanel JumpHall ButtonJump")]
        public void SwitchPicksTheHallAndKeepsOneOrTwo(string reply, E_StartUpType type, string shown)
        {
            // Hooked into EngineLoop.OnReset so the unreachable setting is applied on each engine
            // reset, the same pattern the wide-screen test uses.
            Action offline = () => Application.internetReachability = NetworkReachability.NotReachable;
            // For replies other than "offline" this adds null, which leaves the event unchanged.
            EngineLoop.OnReset += reply == "offline" ? offline : null;
            // C# allows using with a null resource and disposes nothing then, so "error" and
            // "offline" start with whatever URL was already set.
            using (VersionServer server = reply.Length == 1 ? new VersionServer(reply) : null)
            {
                if (server != null)
                    Scenes.VersionServerUrl = server.BaseUrl;
                // The server answers only during this first start; it is disposed before any of
                // the checks.
                Hall();
            }
            // Removing a delegate that was never added leaves the event as it is, so this needs no
            // reply check.
            EngineLoop.OnReset -= offline;
            Assert.Equal(type, SDKManager.Instance.StartUp);
            Assert.Equal(shown, Shown());
            // The server is gone: only a kept "1" or "2" still answers on the next start.
            Hall();
            bool kept = reply == "1" || reply == "2";
            // The switch is stored under the app version as the PlayerPrefs key. Only "1" and "2"
            // are kept; for "7", "error" and "offline" the key is empty and the second start falls
            // back to Addit.
            Assert.Equal(kept ? reply : "", PlayerPrefs.GetString(Application.version));
            Assert.Equal(kept ? type : E_StartUpType.Addit, SDKManager.Instance.StartUp);
            Assert.Empty(EngineLoop.Errors);
            // Each start-up type has its own jump entry.
            App.Click(reply == "1" ? Content + "ButtonJump" : kept ? "UIHall/FirstPanel/JumpBtn" : "UIHall/JumpHall/ButtonJump");
            App.WaitForScene("JumpNew");
        }

        [Fact]
        public void LoginButtonsFollowTheSwitchesAndTheSdkAnswers()
        {
            // First start with wifi login off: neither login button exists and login counts as
            // done at once.
            App.Start();
            Assert.Null(GameObject.Find("Login/Canvas/ButtonLogin"));
            Assert.Null(GameObject.Find("Login/Canvas/ButtonFaceBookLogin"));
            Assert.True(GameMgr.IsLoginSuccess);
            Assert.Equal(new Color(54 / 255f, 54 / 255f, 54 / 255f, 1), App.Find("Camera").GetComponent<Camera>().backgroundColor);
            // With wifi login on, its button loads the hall through SceneMgr once more.
            SDKConroller.UseWifiLogin = true;
            // IsLoginSuccess is static and the first start set it, so it is cleared by hand before
            // starting again.
            GameMgr.IsLoginSuccess = false;
            App.Start();
            Assert.Null(GameObject.Find("Login/Canvas/ButtonFaceBookLogin"));
            Assert.False(GameMgr.IsLoginSuccess);
            App.Click("Login/Canvas/ButtonLogin");
            App.WaitForScene("Hall");
            // Two StartLevel Hall reports: one from the first start, one from the login button.
            Assert.Equal(2, Umeng.Analytics.CallLog.Count(c => c == "StartLevel Hall"));
            // OnResponseClient takes the SDK's answer as a string. "3" leaves login failed and
            // shows the tip checked below; "2" marks success and brings a third StartLevel Hall
            // report.
            SDKConroller.Instance.OnResponseClient("3");
            Assert.False(GameMgr.IsLoginSuccess);
            Assert.Equal("登陆失败", Tip());
            SDKConroller.Instance.OnResponseClient("2");
            Assert.True(GameMgr.IsLoginSuccess);
            Assert.Equal(3, Umeng.Analytics.CallLog.Count(c => c == "StartLevel Hall"));
        }

        [Fact]
        public void HallButtonsEnterEachGameAndComeBack()
        {
            Hall();
            // Each entry is a button suffix and the scene it opens. Star is listed twice, so
            // entering it again after coming back is covered too.
            string[] games = { "Jump JumpNew", "Knife KnifeHome", "TQWZ BallTQWZ", "TYT BallTYT", "2048 Game2048", "Tower Tower", "Snake Snake", "Mine MineMenu", "PuzzleBall PuzzleBall_SelectLevel", "Star Star", "Star Star" };
            foreach (string[] game in games.Select(g => g.Split(' ')))
            {
                App.Click(Content + "Button" + game[0]);
                App.WaitForScene(game[1]);
                Reenter(E_SceneType.Hall);
            }
            // The waiting button only shows a tip; the current scene stays Hall.
            App.Click(Content + "ButtonWaiting");
            Assert.Equal("未开放", Tip());
            Assert.Equal(E_SceneType.Hall, SceneMgr.Instance.CurrentSceneType);
        }

        [Fact]
        public void MoreHidesTheFirstPanelUntilTheListsBack()
        {
            // Switch "2" gives the SecondUI hall, where FirstPanel and its MoreBtn show.
            using (var server = new VersionServer("2"))
            {
                Scenes.VersionServerUrl = server.BaseUrl;
                Hall();
            }
            // After More, the first panel stays hidden even across a trip to 2048 and back; only
            // ButtonBack brings it back.
            App.Click("UIHall/FirstPanel/MoreBtn");
            Reenter(E_SceneType.Game2048);
            Reenter(E_SceneType.Hall);
            Assert.Null(GameObject.Find("UIHall/FirstPanel"));
            App.Click(Content + "ButtonBack");
            Assert.NotNull(GameObject.Find("UIHall/FirstPanel"));
        }

        [Fact]
        public void LanguageDropdownChangesTextsAndIsKept()
        {
            // The save folder is empty, so the first start is in Chinese.
            Hall();
            Assert.True(GameMgr.Instance.IsChinese);
            // One click switches to English, dropdown value 1, and FairyGUI's default font becomes
            // Arial.
            App.Click("UIHall/Dropdown");
            Assert.Equal("English", LocalizationManager.CurrentLanguage);
            Assert.Equal("Arial", UIConfig.defaultFont);
            Assert.False(GameMgr.Instance.IsChinese);
            Assert.Equal("Level complete", LocalizationManager.GetTranslation("Tower/关卡完成"));
            // A Star FairyGUI package added after the switch builds its start button with English
            // text.
            UIPackage.AddPackage("Star/UI/UI_Main");
            Assert.Equal("New Game", UIPackage.CreateObject("UI_Main", "ComMain").asCom.GetChild("BtnStartFirst").text);
            // A second start still has dropdown value 1 and English, so the choice is saved.
            Hall();
            Assert.Equal(1, App.Find("UIHall/Dropdown").GetComponent<Dropdown>().value);
            Assert.False(GameMgr.Instance.IsChinese);
        }

        /// <summary>
        /// Each row holds a network and the calls logged after the last action: the Quit click, or
        /// for Oppo the Escape in the hall.
        /// </summary>
        [Theory]
        [InlineData(E_AdType.XiaoMi, "stopBannerAd requestBannerAd")]
        [InlineData(E_AdType.Google, "removeAllBanner")]
        [InlineData(E_AdType.Vivo, "stopBannerAd requestBannerAd OnExit")]
        [InlineData(E_AdType.Oppo, "OnExit")]
        public void EscapeOpensTheQuitPanelAndQuitEndsTheProgram(E_AdType ad, string calls)
        {
            StartScene.AdType = ad;
            App.Start();
            // Escape during start-up opens no quit panel; the app still goes on to the hall.
            App.Key(KeyCode.Escape);
            App.WaitForScene("Hall");
            Assert.Null(GameObject.Find(Panel));
            // Escape opens and closes it again; the hall's quit button opens it where it shows.
            Action open = () => { if (ad == E_AdType.Vivo) App.Key(KeyCode.Escape); else App.Click("UIHall/QuitBtn"); };
            // Oppo never shows the panel: Escape in the hall leaves it closed and logs only
            // OnExit.
            if (ad != E_AdType.Oppo)
            {
                App.Key(KeyCode.Escape);
                // The panel shows one of the texts in TipsInfo.Tips.
                Assert.Contains(App.Find(Panel + "/BG/Text").GetComponent<Text>().text, TipsInfo.Tips);
                // Closes the panel three ways in turn (Escape, the Back button, a click on the
                // panel itself), checking each closes it before reopening.
                foreach (string close in new[] { "key", Panel + "/BG/Back", Panel })
                {
                    if (close == "key")
                        App.Key(KeyCode.Escape);
                    else
                        App.Click(close);
                    Assert.Null(GameObject.Find(Panel));
                    open();
                }
                // Both logs are cleared so Calls holds only what the Quit click causes.
                AndroidJavaObject.CallLog.Clear();
                admob.Admob.CallLog.Clear();
                App.Click(Panel + "/BG/Quit");
                Assert.True(App.QuitAsked);
            }
            else
            {
                AndroidJavaObject.CallLog.Clear();
                App.Key(KeyCode.Escape);
                Assert.Null(GameObject.Find(Panel));
            }
            Assert.Equal(calls, Calls(ad));
        }

        /// <summary>
        /// Calls in order: start (init, load), GoToHall's banner, the hall's load; interstitial,
        /// video, absolute banner, native banner shown and removed, full-screen; the quit panel
        /// open and closed; the banner loop after 30 s, RemoveBanner; the hall again; ads off.
        /// </summary>
        [Theory]
        [InlineData(E_AdType.XiaoMi, "requestBannerAd requestInterAd loadInterAd showBannerAd loadInterAd showInterAd loadInterAd showSplaghAd showBannerAd showSplaghAd showInterAd loadInterAd loadInterAd showBannerAd stopBannerAd requestBannerAd loadInterAd stopBannerAd requestBannerAd")]
        [InlineData(E_AdType.Oppo, OppoVivo)]
        [InlineData(E_AdType.Vivo, OppoVivo)]
        [InlineData(E_AdType.Google, "initSDK initAdmob loadInterstitial showBannerRelative loadInterstitial showInterstitial loadInterstitial loadRewardedVideo showRewardedVideo showBannerAbsolute showNativeBannerRelative removeNativeBanner showInterstitial loadInterstitial showInterstitial loadInterstitial loadInterstitial showBannerRelative removeBanner loadInterstitial removeBanner")]
        public void AdsReachEachNetwork(E_AdType ad, string calls)
        {
            Hall(ad);
            SDKManager sdk = SDKManager.Instance;
            // By the time the hall shows, an interstitial is already loaded.
            Assert.True(sdk.IsInterstitialReady());
            sdk.ShowInterstitial();
            sdk.ShowRewardedVideo();
            sdk.ShowBannerAbsolute(new admob.AdSize(320, 50), 0, 0);
            sdk.ShowNativeBannerRelative(new admob.AdSize(-1, 90), admob.AdPosition.TOP_CENTER, 0, "native");
            sdk.RemoveNativeBanner();
            sdk.ShowFullBaner();
            // The quit panel's LoadShowAdmob shows when it opens and loads when it closes.
            QuitGamePanel.OpenPanel();
            QuitGamePanel.OpenPanel();
            // GoToHall's banner loop shows again after 30 s until RemoveBanner.
            App.Wait(30);
            sdk.RemoveBanner();
            App.Wait(31);
            // The hall loads an interstitial on entry and takes the popup once its timer allows.
            GameMgr.Instance.HallShowPopUpTimer = -1000;
            Reenter(E_SceneType.Hall);
            Assert.True(GameMgr.Instance.HallShowPopUpTimer > 60);
            // With IsShowAdmob off, the interstitial and the relative banner add no show call to
            // the expected logs; only the banner removal follows.
            sdk.IsShowAdmob = false;
            sdk.ShowInterstitial();
            sdk.ShowBannerRelative(new admob.AdSize(-1, 90), admob.AdPosition.BOTTOM_CENTER, 0);
            sdk.RemoveBanner();
            Assert.Equal(calls, Calls(ad));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void FullScreenAdsAreThirtyPercentVideoNeverTwoInARow()
        {
            Hall();
            AndroidJavaObject.CallLog.Clear();
            // Seed 3 makes the random choice between interstitial and video the same on every run.
            UnityEngine.Random.InitState(3);
            // Passing true gives a video (showSplaghAd) first; the next show is then expected to
            // be an interstitial.
            SDKManager.Instance.ShowFullBanner(true);
            for (int i = 0; i < 40; i++)
                SDKManager.Instance.ShowFullBanner(false);
            // loadInterAd entries are removed so only the shown kinds remain.
            string calls = Calls(E_AdType.XiaoMi).Replace(" loadInterAd", "");
            Assert.StartsWith("showSplaghAd showInterAd", calls);
            Assert.DoesNotContain("showSplaghAd showSplaghAd", calls);
            // 41 shows at about 30 percent video would give about 12. The range 6 to 15 leaves
            // room for chance and for the rule against two videos in a row.
            Assert.InRange(calls.Split(' ').Count(c => c == "showSplaghAd"), 6, 15);
        }

        [Fact]
        public void AWideScreenHasNoBannersAndResumeSchedulesThePopup()
        {
            // A 1024 by 1280 screen, applied on each engine reset so the start sees it.
            Action wide = () => Screen.SetResolution(1024, 1280, true);
            EngineLoop.OnReset += wide;
            Hall();
            EngineLoop.OnReset -= wide;
            // At that screen size the hall shows no banner.
            Assert.False(GameMgr.Instance.IsShowBanner);
            // Resuming (pause false) writes PlayerPrefs to PlayerPrefs.json with the resume key,
            // and adds a TimerBehaviour to GameMgr.
            PlayerPrefs.SetInt("resume", 1);
            EngineLoop.Broadcast("OnApplicationPause", false);
            Assert.Contains("resume", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
            Assert.NotNull(GameMgr.Instance.GetComponent<TimerBehaviour>());
            // One second of run time after the resume must log no error.
            App.Wait(1);
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void ScenesReportToUmengAndTheExampleButtonsToo()
        {
            // The Google4399S start reports channel 4399.
            Hall(E_AdType.Google4399S);
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Game2048);
            Assert.Equal("StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY 4399", Umeng.Analytics.CallLog[0]);
            // Skip(3) passes the start-up calls. A scene change reports FinishLevel for the old
            // scene before StartLevel for the new one.
            Assert.Equal(new[] { "FinishLevel Hall", "StartLevel Game2048" }, Umeng.Analytics.CallLog.Skip(3));
            // The Example scene's GUI buttons are clicked through the "gui:" prefix. The log then
            // holds only the example's four calls, so this start begins with an empty log.
            App.Start("Example");
            App.Click("gui:StartLevel");
            App.Click("gui:FinishLevel");
            Assert.Equal("StartWithAppKeyAndChannelId app key App Store|SetLogEnabled True|StartLevel your level name|FinishLevel your level name", string.Join("|", Umeng.Analytics.CallLog));
        }

        [Fact]
        public void SoundPlaysByIdGoesOnToTheNextTrackAndKeepsItsSwitch()
        {
            Hall();
            AudioSource sound = App.Find("GameMgr/SoundSource").GetComponent<AudioSource>();
            AudioSource music = App.Find("GameMgr/MusicSource").GetComponent<AudioSource>();
            // A normal button click plays button_start on the sound source.
            EventMgr.Instance.SendEvent(EventDefine.Sound_UIBtnClick_Normal);
            // Short clip lengths let track changes happen within a few seconds of game time.
            Resources.Load<AudioClip>("Sound/applause").length = 0.5f;
            Resources.Load<AudioClip>("Sound/gameover").length = 1f;
            Resources.Load<AudioClip>("Sound/select").length = 0.5f;
            // Trace: applause plays 0.5 s and then gameover 1 s. So gameover is playing at 1.1 s,
            // applause again at about 1.6 s and gameover at about 2.1 s.
            SoundMgr.PlayMusicOrder(new[] { SoundDefine.Star_Bg_GuZhang, SoundDefine.Star_Bg_GameOver });
            App.Step(5);
            Assert.Equal("button_start", sound.lastPlayed.name);
            Assert.Equal("applause", music.lastPlayed.name);
            App.Wait(1.1f);
            Assert.Equal("gameover", music.lastPlayed.name);
            // The list goes round; a track outside it, played on repeat, replays itself.
            App.Wait(0.5f);
            Assert.Equal("applause", music.lastPlayed.name);
            App.Wait(0.5f);
            Assert.Equal("gameover", music.lastPlayed.name);
            // select lasts 0.5 s; after 0.6 s it is playing select again, so a single track
            // repeats.
            SoundMgr.PlayMusic(SoundDefine.Star_Select);
            App.Wait(0.6f);
            Assert.True(music.isPlaying && music.lastPlayed.name == "select");
            // Volumes snap; only Sound_SaveVolume keeps them.
            SoundMgr.Instance.HandlerEvent(EventDefine.Sound_ModifySoundVolume, 0.97f);
            SoundMgr.Instance.HandlerEvent(EventDefine.Sound_ModifyMusicVolume, 0.03f);
            Assert.Equal(new[] { 1f, 0f, 0f, 0.7f }, new[] { SoundMgr.SoundVolume, SoundMgr.MusicVolume, music.volume, PlayerPrefs.GetFloat("MusicVolume", 0.7f) });
            SoundMgr.Instance.HandlerEvent(EventDefine.Sound_SaveVolume);
            Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", 0.7f));
            // The switch mutes both sources and FairyGUI; off is still off after quitting and starting again.
            SoundMgr.Sound = false;
            // Off mutes both sources and sets FairyGUI's sound volume to 0.
            Assert.True(sound.mute && music.mute && GRoot.inst.soundVolume == 0);
            Application.Quit();
            Dispose(); // a new process: the switch is read again
            Hall();
            // After the new start the switch is still off, and everything is muted again; turning
            // it on unmutes music and sets FairyGUI's volume to 1.
            Assert.False(SoundMgr.Sound);
            Assert.Equal(0, GRoot.inst.soundVolume);
            Assert.True(App.Find("GameMgr/SoundSource").GetComponent<AudioSource>().mute && App.Find("GameMgr/MusicSource").GetComponent<AudioSource>().mute);
            SoundMgr.Sound = true;
            Assert.False(App.Find("GameMgr/MusicSource").GetComponent<AudioSource>().mute);
            Assert.Equal(1, GRoot.inst.soundVolume);
        }
    }
}
