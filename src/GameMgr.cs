/*
 * Boots the app from one object that persists across scenes. Awake sets frame rate and sleep
 * options, configures FairyGUI fonts and scaling, attaches the app, scene, resource, UI and sound
 * managers plus an event manager, initialises DOTween, seeds Random, sets up ads and adds the
 * Login component. Start then preloads the global UI, which relies on UIMgr having been attached
 * during Awake. Update drives the shared TimerManager every frame, and ChangeLanguage caches a
 * FairyGUI string table per language and switches the default font.
 */
using FairyGUI;
using FairyGUI.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using SeldeNex;


public class GameMgr : MonoBehaviour
{
    public static GameMgr Instance { get; private set; }

    public static bool IsLoginSuccess = false;

    public GameObject GoEventMgr;

    public AudioClip AudioBtnClick;

    public bool IsUseUnityAds;

    public bool IsUseGoogleAds;

    public bool IsUsePolyAds;
    /// <summary>
    /// Hall显示弹窗广告的时间
    /// </summary>
    public float HallShowPopUpTimer;

    public bool IsShowBanner = true;


    public static bool IsLogining;
    #region language
    private Dictionary<string, XML> _dicLanguageRes = new Dictionary<string, XML>(3);

    public bool IsChinese = true;
    #endregion
    #region Test
    void LateUpdate()
    {
        // Unity reports the Android back button as Escape, so pressing back asks the SDK to exit
        // the game.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("单击退出");
            SDKManager.Instance.ExitGame();
        }
    }
    #endregion


    void Awake()
    {
        Instance = this;
        Application.runInBackground = true;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Kept across scene loads so the managers attached in StartGame live for the whole
        // session.
        GameObject.DontDestroyOnLoad(gameObject);


        SetFGUI();

        StartGame();

        DG.Tweening.DOTween.Init();
        DG.Tweening.DOTween.SetTweensCapacity(1000, 300);

        // Seeds Unity's random generator from the clock; the unchecked cast keeps only the low 32
        // bits of the tick count, which still differ between launches.
        UnityEngine.Random.InitState((int)DateTime.Now.Ticks);

        InitAds();

        GameObject.Find("Login").AddComponent<Login>();
        // The first hall pop-up ad moment is set 100 seconds after startup, measured in Time.time.
        HallShowPopUpTimer = Time.time + 100;
    }

    private void InitAds()
    {
        IsShowBanner = true;
        // Banners show only on tall screens: 1920 high by 1080 wide gives 1.78 and keeps the
        // banner, while 1024 by 768 gives 1.33 and disables it.
        if(Screen.height * 1f / Screen.width < 1.45f)
        {
            IsShowBanner = false;
        }

        SDKConroller.Instance.InitAd();
    }


    void SetFGUI()
    {
        AddPreLoadPackages();
        UIConfig.defaultFont = "minijz";
        FontManager.RegisterFont(FontManager.GetFont("agencyb"), "Agency FB Bold");
        GRoot.inst.SetContentScaleFactor(DefineGame.DESIGN_WIDTH, DefineGame.DESIGN_HEIGHT, UIContentScaler.ScreenMatchMode.MatchHeight);
        // FairyGUI's global UI sound volume follows the saved sound toggle, so it is either full
        // or muted.
        GRoot.inst.soundVolume = SoundMgr.Sound == true ? 1 : 0;
    }

    void AddPreLoadPackages()
    {
        //星星消除
        UIPackage.AddPackage("Star/UI/Res_Common");
        UIPackage.AddPackage("Star/UI/Res_Component");
    }

    void StartGame()
    {
        gameObject.AddComponent<AppMgr>();
        gameObject.AddComponent<SceneMgr>();
        gameObject.AddComponent<ResMgr>();
        gameObject.AddComponent<UIMgr>();
        gameObject.AddComponent<SoundMgr>();

        var goEvent = GameObject.Instantiate<GameObject>(GoEventMgr);
        goEvent.AddComponent<EventMgr>();
        // The sound manager is a node under the root, so events sent through EventMgr reach it.
        EventMgr.Instance.AddEventNode(SoundMgr.Instance);
    }


    // Use this for initialization
    void Start()
    {
        UIMgr.Instance.PreLoadUI();


    }

    // Update is called once per frame
    void Update()
    {
        Singleton<TimerManager>.Instance.Update();

    }

    /// <summary>
    /// Does nothing unless I2 knows the language. The string XML is loaded from
    /// Resources/Languages/&lt;name&gt; only once and then cached; if that asset is missing,
    /// nothing is cached and the previous strings source stays, but the language and font still
    /// switch.
    /// </summary>
    public void ChangeLanguage(string languageName)
    {
        if (LocalizationManager.HasLanguage(languageName))
        {
            XML xml = null;
            if (!_dicLanguageRes.TryGetValue(languageName, out xml))
            {
                var textAsset = Resources.Load<TextAsset>(string.Format("Languages/{0}", languageName));
                if (textAsset != null)
                {
                    xml = new XML(textAsset.text);
                    _dicLanguageRes.Add(languageName, xml);
                }
            }

            if (xml != null)
                UIPackage.SetStringsSource(xml);

            LocalizationManager.CurrentLanguage = languageName;
            // Only the exact name "Chinese" selects the minijz font; every other language falls
            // back to Arial.
            if (languageName == "Chinese")
            {
                UIConfig.defaultFont = "minijz";
                IsChinese = true;
            }
            else
            {
                UIConfig.defaultFont = "Arial";
                IsChinese = false;
            }
        }

    }

    void OnLoadScene()
    {
        UIConfig.buttonSound = AudioBtnClick;
    }



    void OnDestroy()
    {
        if (Singleton<TimerManager>.Instance != null)
            Singleton<TimerManager>.Instance.OnApplicationQuit();
    }


    #region AdShow

    private IEnumerator ShowAdBanner()
    {
        while(true)
        {
            SDKConroller.Instance.ShowBanner();
            yield return new WaitForSeconds(30);
        }
    }
    #endregion

    public virtual void OnApplicationPause(bool pause)
    {
        // Prefs are saved on both pause and resume, so settings survive the app being killed while
        // in the background.
        PlayerPrefs.Save();
        if(!pause)
        {
            // On resume (pause is false), a pop-up ad is requested after a half-second delay.
            Timer.Schedule(this, 0.5f, delegate
            {
                SDKConroller.Instance.ShowPopupAd();
            });
        }
    }
}
