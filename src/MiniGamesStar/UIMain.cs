/*
 * Main menu of the star game. At init it instantiates two particle prefabs from GameMgrStar and
 * hosts them in graph placeholders through GoWrapper. Each time the menu is shown it plays them,
 * refreshes the high score and coins, picks the new-game or continue page from ModuleStar.HasGame,
 * and pauses and hides the board. Both start buttons go through SDKConroller.Login, and only its
 * success callback leaves the menu, opens the game screen and builds the board.
 */
using UnityEngine;
using FairyGUI.Utils;
using FairyGUI;
using DG.Tweening;
using I2.Loc;
namespace MiniGamesStar
{
    public class UIMain : UIBase
	{
        private GGraph _graphEffectPoints;
        private GGraph _graphEffectStar;
        private Controller _controller;
        private ParticleSystem _particlePoints;
        private ParticleSystem _particleStar;
        private GTextField _labelHighScore;
        private GTextField _labelCoin;
        private Transition _animNewGameBtn;
        private Controller _controllerSound;
        public UIMain(E_UIType uiType) : base(uiType)
        {
        }
        public override string PackageResPath
        {
            get
            {
                return "Star/UI";
            }
        }

        protected override void OnMyInitUI() 
        {
            _graphEffectPoints = contentPane.GetChild("PointsParticles").asGraph;
            _graphEffectStar = contentPane.GetChild("StarsParticles").asGraph;
            var pointPrb = GameMgrStar.Instance.ParticlePoint;
            // GoWrapper lets a FairyGUI graph display a plain GameObject; each prefab instance is
            // created once here and reused on every show.
            GameObject goPoints = GameObject.Instantiate(pointPrb);
            _particlePoints = goPoints.GetComponent<ParticleSystem>();
            GoWrapper wrapperPoints = new GoWrapper(goPoints);
            _graphEffectPoints.SetNativeObject(wrapperPoints);
            var starPrb = GameMgrStar.Instance.ParticleStar;
            var goStar = GameObject.Instantiate(starPrb);
            _particleStar = goStar.GetComponent<ParticleSystem>();
            GoWrapper wrapperStar = new GoWrapper(goStar);
            _graphEffectStar.SetNativeObject(wrapperStar);
            _controller = contentPane.GetController("c1");
            contentPane.GetChild("BtnStartFirst").onClick.Add(OnBtnStartNewGameClick);
            contentPane.GetChild("BtnContinue").onClick.Add(OnBtnContinueGameClick);
            _labelHighScore = contentPane.GetChild("LabelHighScore").asTextField;
            GComponent coinCom = contentPane.GetChild("ComStarNum").asCom;
            _labelCoin = coinCom.GetChild("LabelStarNum").asTextField;
            _animNewGameBtn = contentPane.GetTransition("AnimBtnStartGame");
            contentPane.GetChild("BtnHome").onClick.Add(OnBtnBackHomeClick);
            GButton btnSound = contentPane.GetChild("BtnSound").asButton;
            btnSound.onClick.Add(OnSoundBtnClick);
            _controllerSound = btnSound.GetController("c1");
        }

        protected override void OnShown()
        {
            ShowSoundBtnStatus();
            // Play(false) starts only these root particle systems, not their children.
            _particlePoints.Play(false);
            _particleStar.Play(false);
            _labelHighScore.text = string.Format(LocalizationManager.GetTranslation("消灭星星/最高分:{0}"),ModuleStar.Instance.HighScore);
            _labelCoin.text = ModuleStar.Instance.Coin.ToString();
            if(ModuleStar.Instance.HasGame)
            {
                // Stop(true, false) jumps the start-button pulse to its end state without running
                // its callback.
                _animNewGameBtn.Stop(true, false);
                _controller.SetSelectedPage("HasGame");
            }
            else
            {
                // Loops the start-button pulse for as long as a new game is being offered.
                _animNewGameBtn.Play(-1, 0, null);
                _controller.SetSelectedPage("NewGame");
            }
            // Keeps the board paused and its stars hidden behind the menu.
            MatchMgr.IsPauseMatch = true;
            MatchMgr.Instance.ShowOrHideStar(false);
            
        }
        /// <summary>
        /// A new game clears the saved-game flag and resets level, score and LevelBeginScore before
        /// entering, while continue enters with the saved state.
        /// </summary>
        private void OnBtnStartNewGameClick()
        {
            ModuleStar.Instance.HasGame = false;
            ModuleStar.Instance.Level = 1;
            ModuleStar.Instance.SetScore(0, true);
            ModuleStar.Instance.LevelBeginScore = 0;
            EnterMatch();
        }
        private void OnBtnContinueGameClick()
        {
            EnterMatch();
        }

        private void EnterMatch()
        {
            SDKConroller.Instance.Login(LoginSuccess);
        }

        /// <summary>
        /// Stops the pulse, swaps this menu for the game screen, then builds the stars.
        /// </summary>
        private void LoginSuccess()
        {
            _animNewGameBtn.Stop(true, false);
            HideSelf();
            UIMgr.Instance.ShowUI(E_UIType.Star_Game);
            MatchMgr.Instance.CreateStarts();
        }

        /// <summary>
        /// Leaves the mini game for the hall scene and hides this menu.
        /// </summary>
        private void OnBtnBackHomeClick()
        {
            SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
            UIMgr.Instance.HideUI(UIType);
        }

        private void ShowSoundBtnStatus()
        {
            _controllerSound.SetSelectedPage(SeldeNex.SoundMgr.Sound ? "open" : "close");
        }

        /// <summary>
        /// Flips the global sound flag and then redraws the button from that flag, so the button
        /// always matches the setting.
        /// </summary>
        private void OnSoundBtnClick()
        {
            SeldeNex.SoundMgr.Sound = !SeldeNex.SoundMgr.Sound;
            ShowSoundBtnStatus();
        }
    }
}
