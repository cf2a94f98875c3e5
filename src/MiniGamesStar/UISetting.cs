/*
 * In-game settings pop-up for the star game. Showing it pauses the match and syncs the sound
 * toggle and the one-touch and two-touch mode buttons from saved state; hiding it resumes the
 * match. The main-menu button waits for the hide animation, then hides the star play field and the
 * game UI, marks the game as resumable and shows the main menu.
 */
using FairyGUI;
using SeldeNex;

namespace MiniGamesStar
{
    public class UISetting : UIBase
    {
        public override string PackageResPath { get { return "Star/UI"; } }

        private Controller _controllerSound;

        private GButton _btnModeClickOne, _btnModeClickTwo;

        public UISetting(E_UIType uiType)
            : base(uiType)
        {
        }

        protected override void OnShown()
        {
            ShowAnim();
            MatchMgr.IsPauseMatch = true;
            ShowSoundSetting();
            ShowClickMode();
        }

        protected override void OnHide()
        {
            MatchMgr.IsPauseMatch = false;
        }

        protected override void OnMyInitUI()
        {
            contentPane.GetChild("BtnClose").onClick.Add(OnBtnCloseClick);

            var btnMainMenu = contentPane.GetChild("BtnMainMenu").asButton;
            btnMainMenu.title = I2.Loc.LocalizationManager.GetTranslation("飞刀手/主界面");
            btnMainMenu.onClick.Add(OnBtnBackMainMenuClick);

            var btnSound = contentPane.GetChild("BtnSound").asButton;
            // Controller c1 is driven by the page names "open" and "close" to mirror the sound
            // state.
            _controllerSound = btnSound.GetController("c1");
            btnSound.onClick.Add(OnBtnOpenSoundClick);

            _btnModeClickOne = contentPane.GetChild("BtnClickModeOne").asButton;
            _btnModeClickOne.onClick.Add(OnModeOneClick);
            _btnModeClickTwo = contentPane.GetChild("BtnClickModeTwo").asButton;
            _btnModeClickTwo.onClick.Add(OnModeTwoClick);
        }

        private void ShowSoundSetting()
        {
            if (SoundMgr.Sound)
                _controllerSound.SetSelectedPage("open");
            else
                _controllerSound.SetSelectedPage("close");
        }

        private void ShowClickMode()
        {
            // Both buttons are derived from the single IsTouchTwiceMode flag, so exactly one of
            // them appears selected.
            _btnModeClickOne.selected = !ModuleStar.Instance.IsTouchTwiceMode;
            _btnModeClickTwo.selected = ModuleStar.Instance.IsTouchTwiceMode;
        }

        private void OnBtnCloseClick()
        {
            HideAnim();
        }

        private void OnBtnBackMainMenuClick()
        {
            HideAnim(BackMainMenu);
        }

        private void BackMainMenu()
        {
            MatchMgr.Instance.ShowOrHideStar(false);

            //只有在退出到Main界面时候，设置保存状态
            ModuleStar.Instance.HasGame = true;
            UIMgr.Instance.HideUI(E_UIType.Star_Game);
            UIMgr.Instance.ShowUI(E_UIType.Star_Main);
        }

        private void OnBtnOpenSoundClick()
        {
            // ShowSoundSetting re-reads SoundMgr.Sound right afterwards, so the toggle shows
            // whatever state SetOpenAudio left there.
            var isOpen = !SoundMgr.Sound;
            ModuleStar.Instance.SetOpenAudio(isOpen);
            ShowSoundSetting();
        }

        private void OnModeOneClick()
        {
            ModuleStar.Instance.SetTouchMode(false);
            ShowClickMode();
            // The pending selection in TouchMgr is cleared on every mode click, even when the
            // chosen mode is already active.
            TouchMgr.Instance.ClearSelectTwoMode();
        }

        private void OnModeTwoClick()
        {
            ModuleStar.Instance.SetTouchMode(true);
            ShowClickMode();
            TouchMgr.Instance.ClearSelectTwoMode();
        }
    }
}
