/*
 * Bootstraps the Star mini-game scene. Awake publishes this component as Instance, creates and
 * initialises ModuleStar, TouchMgr and ParticleMgr, and gives the button clip to FairyGUI. Start
 * runs after every Awake, so those helpers exist by then; it creates ScoreMgr, attaches MatchMgr
 * to the MatchLayer object, restores the saved board and opens the main UI. OnDestroy resets
 * ModuleStar and ScoreMgr values and clears the static instances.
 */
using UnityEngine;
using FairyGUI;
using SeldeNex;
using CodeStage.AntiCheat.ObscuredTypes;
namespace MiniGamesStar
{
    public class GameMgrStar : MonoBehaviour
    {
  
        public static GameMgrStar Instance
        {
            get;
            private set;
        }
        public AudioClip AudioBtnClick;
        public AudioClip AudioFall;
        public AudioSource  AudioSourceFall;
        public GameObject ParticleBlueBlockItem;
        public GameObject ParticleRedBlockItem;
        public GameObject ParticleYellowBlockItem;
        public GameObject ParticleGreenBlockItem;
        public GameObject ParticlePurpleBlockItem;
        public GameObject ParticleStar;
        public GameObject ParticlePoint;
        public GameObject ParticleRewardBg;
        public GameObject ParticleRain;
        public GameObject ScorePreb;
        void Awake()
        {
            Instance = this;

            var moduleStar = new ModuleStar();
            moduleStar.Init();
            var touchMgr = new TouchMgr();
            touchMgr.Init();
            var particleMgr = new ParticleMgr();
            particleMgr.Init();
            SetFGUI();
        }

        private void SetFGUI()
        {
            // FairyGUI plays UIConfig.buttonSound for button clicks globally, so every FairyGUI
            // button uses this clip.
            UIConfig.buttonSound = AudioBtnClick;
        }

        void Start()
        {
            var scoreMgr = new ScoreMgr();
            scoreMgr.Init();

            ModuleStar.Instance.ItemResFolder = "Star";

            // LoadFromFile reads ModuleStar.Instance and asks it for star items, so it runs only
            // after ItemResFolder is set above.
            var matchLayer = GameObject.Find("MatchLayer");
            matchLayer.AddComponent<MatchMgr>();
            SingletonMono<MatchMgr>.Instance.LoadFromFile();

            UIMgr.Instance.ShowUI(E_UIType.Star_Main);
        }

        public void PlayFallAudio()
        {
            // Skips while a fall clip is still playing, so many stars landing together give one
            // sound at a time instead of stacked clips. It is also silent with no source or with
            // SoundMgr.Sound off.
            if (AudioSourceFall == null || AudioSourceFall.isPlaying || !SoundMgr.Sound)
                return;
            AudioSourceFall.PlayOneShot(AudioFall);
        }

        void OnDestroy()
        {
            Instance = null;
            TouchMgr.Instance = null;
            ParticleMgr.Instance = null;
            // The null checks cover destruction before Awake or Start created these objects.
            if (ModuleStar.Instance != null)
            {
                ModuleStar.Instance.ResetVal();
                ModuleStar.Instance = null;
            }
            if (ScoreMgr.Instance != null)
            {
                ScoreMgr.Instance.ResetVal();
                ScoreMgr.Instance = null;
            }
        }

    }
}
