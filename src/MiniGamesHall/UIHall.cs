/*
 * Builds the hall screen: Awake shows or hides the quit button, first panel, image and jump area
 * according to the SDK's ad type and startup mode, and Start syncs the language dropdown with the
 * current localization, wires each game button to OnItemClick and may show an interstitial.
 * OnItemClick turns a button's key into an asynchronous scene load through SceneMgr. The static
 * IsFirstPanel flag carries the first panel's visibility from one visit of the hall to the next.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using System.Collections.Generic;
using MiniGames;
namespace MiniGamesHall
{
    public class UIHall : MonoBehaviour
    {
        /// <summary>
        /// 语言对应列表
        /// </summary>
        Dictionary<int, string> _dicIndexLang;
        /// <summary>
        /// 分享FB按钮
        /// </summary>
        Button _btnShareFb;

        /// <summary>
        /// 选择语言
        /// </summary>
        Dropdown _dpList;

        Transform FirstPanel;
        /// <summary>
        /// Static, so it outlives the hall object: after More hides the panel, coming back from a
        /// game keeps it hidden until the list's back button sets it again.
        /// </summary>
        static bool IsFirstPanel = true;

        private void Awake()
        {
            Debug.Log("进入主页--->>>> " + SDKManager.Instance.adType);
            // LoadInterstitial is called on every hall entry, before Start's timed ShowPopupAd.
            SDKManager.Instance.LoadInterstitial();
            Button btnQuit = transform.Find("QuitBtn").GetComponent<Button>();
            btnQuit.onClick.AddListener(QuitGame);
            // Quit stays visible only when the ad type is neither Oppo nor Vivo and the startup
            // mode is not SecondUI.
            if (SDKManager.Instance.IsSDK(E_AdType.Oppo) || SDKManager.Instance.IsSDK(E_AdType.Vivo)) btnQuit.gameObject.SetActive(false);
            if (SDKManager.Instance.StartUp == E_StartUpType.SecondUI) btnQuit.gameObject.SetActive(false);
            FirstPanel = transform.Find("FirstPanel");
            FirstPanel.transform.Find("JumpBtn").GetComponent<Button>().onClick.AddListener(() => OnItemClick("jump"));
            FirstPanel.transform.Find("MoreBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                FirstPanel.gameObject.SetActive(false);
                IsFirstPanel = false;
            });
            // The saved flag is applied first, then FirstUI startup hides the panel whatever the
            // flag says.
            FirstPanel.gameObject.SetActive(IsFirstPanel);
            if (SDKManager.Instance.StartUp == E_StartUpType.FirstUI) FirstPanel.gameObject.SetActive(false);
            var img = transform.Find("Image").gameObject;
            // The Image appears only in SecondUI startup and the JumpHall area only in Addit
            // startup.
            img.SetActive(SDKManager.Instance.StartUp == E_StartUpType.SecondUI);
            var jump = transform.Find("JumpHall/ButtonJump");
            jump.GetComponent<Button>().onClick.AddListener(() => OnItemClick("jump"));
            jump.parent.gameObject.SetActive(SDKManager.Instance.StartUp == E_StartUpType.Addit);
            _dpList = transform.Find("Dropdown").GetComponent<Dropdown>();
            // Keys are the dropdown's option positions, so the options must be ordered Chinese,
            // English, Vietnamese; index 1 sends "English" to ChangeLanguage.
            _dicIndexLang = new Dictionary<int, string>(3);
            _dicIndexLang.Add(0, "Chinese");
            _dicIndexLang.Add(1, "English");
            _dicIndexLang.Add(2, "Vietnamese");
            // FB分享按钮
            _btnShareFb = transform.Find("ButtonShare").GetComponent<Button>();
            _btnShareFb.onClick.AddListener(OnBtnFacebookShareClick);
        }

        private void QuitGame()
        {
            SDKManager.Instance.ExitGame();
        }

        void OnBtnFacebookShareClick()
        {
        }

        private void Start()
        {
            _btnShareFb.gameObject.SetActive(SDKConroller.UseFBLogin);
            //初始化游戏速度
            Time.timeScale = 1;
            //初始化语言对应下拉列表
            string tmpLang = LocalizationManager.CurrentLanguage.ToLower();
            // Matches the lowercased current language by prefix, so a name such as "Chinese
            // (Simplified)" picks option 0, and any other language also falls back to 0, which the
            // next call then applies as Chinese.
            if (tmpLang.StartsWith("chinese"))
            {
                _dpList.value = 0;
            }
            else if (tmpLang.StartsWith("english"))
            {
                _dpList.value = 1;
            }
            else if (tmpLang.StartsWith("vietnamese"))
            {
                _dpList.value = 2;
            }
            else
            {
                _dpList.value = 0;
            }
            GameMgr.Instance.ChangeLanguage(_dicIndexLang[_dpList.value]);

            // The listener is added after the value is set, so setting the starting value does not
            // fire OnDropDownListValChanged; the language is applied once by the call above
            // instead.
            _dpList.onValueChanged.AddListener(OnDropDownListValChanged);

            Button btnItemJump = transform.Find("Scroll View/Viewport/Content/ButtonJump").GetComponent<Button>();
            btnItemJump.onClick.AddListener(() => OnItemClick("jump"));
            // SecondUI startup hides this jump entry; the back button below is shown in that mode
            // instead, reopening the first panel.
            if (SDKManager.Instance.StartUp == E_StartUpType.SecondUI) btnItemJump.gameObject.SetActive(false);

            //飞刀
            Button btnItemKnife = transform.Find("Scroll View/Viewport/Content/ButtonKnife").GetComponent<Button>();
            btnItemKnife.onClick.AddListener(() => OnItemClick("knife"));

            //天气套圈
            Button btnItemCircleWeather = transform.Find("Scroll View/Viewport/Content/ButtonTQWZ").GetComponent<Button>();
            btnItemCircleWeather.onClick.AddListener(() => OnItemClick("tqwz"));

            //弹一弹
            Button btnItemTYT = transform.Find("Scroll View/Viewport/Content/ButtonTYT").GetComponent<Button>();
            btnItemTYT.onClick.AddListener(() => OnItemClick("tyt"));

            //2048
            Button btnItem2048 = transform.Find("Scroll View/Viewport/Content/Button2048").GetComponent<Button>();
            btnItem2048.onClick.AddListener(() => OnItemClick("2048"));

            Button btnItemStar = transform.Find("Scroll View/Viewport/Content/ButtonStar").GetComponent<Button>();
            btnItemStar.onClick.AddListener(() => OnItemClick("star"));

            //tower
            Button btnItemtower = transform.Find("Scroll View/Viewport/Content/ButtonTower").GetComponent<Button>();
            btnItemtower.onClick.AddListener(() => OnItemClick("tower"));

            Button btnItemsnake = transform.Find("Scroll View/Viewport/Content/ButtonSnake").GetComponent<Button>();
            btnItemsnake.onClick.AddListener(() => OnItemClick("snake"));

            //扫雷
            Button btnItemMine = transform.Find("Scroll View/Viewport/Content/ButtonMine").GetComponent<Button>();
            btnItemMine.onClick.AddListener(() => OnItemClick("mine"));

            //拼图
            Button btnItemPuzzleBall = transform.Find("Scroll View/Viewport/Content/ButtonPuzzleBall").GetComponent<Button>();
            btnItemPuzzleBall.onClick.AddListener(() => OnItemClick("puzzleBall"));


            Button btnItemWaiting = transform.Find("Scroll View/Viewport/Content/ButtonWaiting").GetComponent<Button>();
            btnItemWaiting.onClick.AddListener(() => OnItemClick("waiting"));

            Button btnItemBack = transform.Find("Scroll View/Viewport/Content/ButtonBack").GetComponent<Button>();
            btnItemBack.onClick.AddListener(() =>
            {
                FirstPanel.gameObject.SetActive(true);
                IsFirstPanel = true;
            });
            if (SDKManager.Instance.StartUp == E_StartUpType.SecondUI) btnItemBack.gameObject.SetActive(true);

            //距上次插屏超过100秒时调用插屏
            if ((Time.time - GameMgr.Instance.HallShowPopUpTimer) > 100)
            {
                GameMgr.Instance.HallShowPopUpTimer = Time.time;
                SDKConroller.Instance.ShowPopupAd();
            }
        }

        /// <summary>
        /// 语言切换
        /// </summary>
        void OnDropDownListValChanged(int index)
        {
            // index comes from the dropdown and must be 0, 1 or 2, or the dictionary lookup throws
            // KeyNotFoundException.
            GameMgr.Instance.ChangeLanguage(_dicIndexLang[index]);
        }

        //打开场景面板
        private void OnItemClick(string itemName)
        {
            switch (itemName)
            {
                case "star":
                    // The star game's UI is preloaded before its scene load starts.
                    UIMgr.Instance.PreLoadUI_Star();
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Star);
                    break;

                case "jump":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.JumpNew);
                    break;
                case "2048":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Game2048);
                    break;
                case "mine":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.MineMenu);
                    break;
                case "tqwz":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.BallTQWZ);
                    break;
                case "tyt":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.BallTYT);
                    break;
                case "knife":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.KnifeHome);
                    break;
                case "tower":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.Tower);
                    break;

                case "snake":
                    // The snake game's static HasStartOneGame is reset before its scene loads,
                    // since static fields survive the scene change.
                    MiniGames.Snake.GameMgrSnake.HasStartOneGame = false;
                   SceneMgr.Instance.LoadSceneAsync(E_SceneType.Snake);
                    break;

                case "puzzleBall":
                    SceneMgr.Instance.LoadSceneAsync(E_SceneType.PuzzleBall_SelectLevel);
                    break;
                // Any key without a case, such as "waiting", logs the key and shows a tip instead
                // of loading a scene.
                default:
                    DebugUtil.Info(itemName);
                    UITip.Instance.ShowTip("未开放");
                    break;
            }
        }
    }
}
