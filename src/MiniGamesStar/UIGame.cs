/*
 * Drives the in-game heads-up display of the star match. OnMyInitUI binds the FairyGUI children
 * and transitions once, and OnShown refreshes the labels from ModuleStar each time the screen
 * appears. The public methods are what the match flow calls to animate score, match tips, words,
 * bonus, level start and game over. The three item buttons check MatchMgr flags and ModuleStar
 * counts, then switch a mode on MatchMgr and show it with a looping transition and a tip label.
 * Score animations read their starting value back from the score label, so that label must always
 * hold a plain number.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI.Utils;
using FairyGUI;
using DG.Tweening;
using I2.Loc;
namespace MiniGamesStar
{
    /// <summary>
    /// Other screens reach this HUD through the static Instance, which each constructor call
    /// overwrites, so the most recently built UIGame is the one used.
    /// </summary>
    public class UIGame : UIBase
	{
        private GObject _goBgMask;
        private GTextField _labelLevel;
        private GTextField _labelTargetScore;
        private GTextField _labelCoin;
        private GTextField _labelScore;
        private GButton _btnChangeColor;
        private GButton _btnShuffle;
        private GButton _btnHammer;
        private Transition _animChangeColor;
        private Transition _animHammer;
        private GTextField _labelChangeColorTip;
        private GTextField _labelHammerTip;

        private GTextField _labelMatchTip;
        private Transition _animMatchTip;

        private GLoader _loaderWord;
        private GObject _passLevelTip;
        private Transition _animWord;
        private Transition _animPassLevel;
        private GTextField _labelBonusTip1;
        private GTextField _labelBonusTip2;
        private Transition _animMoveBonus;
        private Transition _animJumpBonus;

        private GTextField _labelLevelShow;
        private GTextField _labelTargetScoreShow;
        private Transition _animLevelShow;
        private Transition _animTargetScoreShine;
        /// <summary>
        /// Holds the last score count-up tween, so AddScore can pause it before a new tween starts
        /// writing the same label.
        /// </summary>
        private Tweener _tweenScore;

        private GObject _goGameOver;
        private Transition _animGameOver;

        /// <summary>
        /// Saved at init, before any transition has moved the label, so ShowBonusTip can put the
        /// first bonus label back after Anim_BonusMove has shifted it.
        /// </summary>
        private Vector3 _oriBonusTip1Pos;

        /// <summary>
        /// Maps word types 1 to 4 to package item URLs; LoadWordUrl fills it at init.
        /// </summary>
        private Dictionary<int, string> _dicWord;
        /// <summary>
        /// The bonus from the last ShowBonusTip, which MoveBonusTip counts down to zero while
        /// adding it to the score label.
        /// </summary>
        private int _bonusScore;
        public static UIGame Instance { get; private set; }
        public override string PackageResPath
        {
            get
            {
                return "Star/UI";
            }
        }
        public UIGame(E_UIType uiType) : base(uiType) { Instance = this; }

        /// <summary>
        /// Looks up each widget by its name in the package, so these strings must stay in step with
        /// the package. Tips, the word image, bonus labels, level intro labels and game over all
        /// start hidden, and only their Show or Play methods make them visible.
        /// </summary>
        protected override void OnMyInitUI()
        {
            _goBgMask = contentPane.GetChild("BgMask");
            _goBgMask.visible = false;
            _labelLevel = contentPane.GetChild("LabelLevel").asTextField;
            _labelTargetScore = contentPane.GetChild("LabelTarget").asTextField;
            var btnSetting = contentPane.GetChild("BtnSetting");
            btnSetting.onClick.Add(OnBtnSettingClick);
            var btnHammer = contentPane.GetChild("BtnHammer");
            btnHammer.onClick.Add(OnBtnHammerClick);
            var btnShuffle = contentPane.GetChild("BtnShuffle");
            btnShuffle.onClick.Add(OnBtnShuffleClick);
            var btnChangeColor = contentPane.GetChild("BtnChangeColor");
            btnChangeColor.onClick.Add(OnBtnChangeColorClick);
            _animChangeColor = contentPane.GetTransition("AnimChangeColor");
            _animHammer = contentPane.GetTransition("AnimHammer");
            GComponent coinCom = contentPane.GetChild("ComStarNum").asCom;
            _labelCoin = coinCom.GetChild("LabelStarNum").asTextField;
            _labelScore = contentPane.GetChild("LabelScore").asTextField;
            _labelChangeColorTip = contentPane.GetChild("LabelChangeColorTip").asTextField;
            _labelChangeColorTip.visible = false;
            _labelHammerTip = contentPane.GetChild("LabeHammerTip").asTextField;
            _labelHammerTip.visible = false;
            // The same three children are fetched again as buttons, because item counts are
            // written into their titles by OnShown and ShowItemCnt.
            _btnChangeColor = contentPane.GetChild("BtnChangeColor").asButton;
            _btnShuffle = contentPane.GetChild("BtnShuffle").asButton;
            _btnHammer = contentPane.GetChild("BtnHammer").asButton;

            _labelMatchTip = contentPane.GetChild("LabeMatchTip").asTextField;
            _labelMatchTip.visible = false;
            _animMatchTip = contentPane.GetTransition("AnimMatchTip");

            _loaderWord = contentPane.GetChild("Word").asLoader;
            _loaderWord.visible = false;
            _passLevelTip = contentPane.GetChild("PassLevelTip");
            _passLevelTip.visible = false;
            _animWord = contentPane.GetTransition("Anim_Word");
            _animPassLevel = contentPane.GetTransition("Anim_PassLevel");
            _labelBonusTip1 = contentPane.GetChild("LabeBonusTip1").asTextField;
            _labelBonusTip2 = contentPane.GetChild("LabeBonusTip2").asTextField;
            _animMoveBonus = contentPane.GetTransition("Anim_BonusMove");
            _animJumpBonus = contentPane.GetTransition("Anim_BonusJump");
            _labelBonusTip1.visible = false;
            _labelBonusTip2.visible = false;
            _oriBonusTip1Pos = _labelBonusTip1.position;

            _labelLevelShow = contentPane.GetChild("LabeLevelShow").asTextField;
            _labelLevelShow.visible = false;
            _labelTargetScoreShow = contentPane.GetChild("LabeTargerScoreShow").asTextField;
            _labelTargetScoreShow.visible = false;
            _animLevelShow = contentPane.GetTransition("Anim_LevelShow");
            
            
            _goGameOver = contentPane.GetChild("LabeGameOver");
            _goGameOver.visible = false;
            _animGameOver = contentPane.GetTransition("Anim_GameOver");
            _animTargetScoreShine = contentPane.GetTransition("Anim_TargetScoreShine");
            LoadWordUrl();
        }

        private void LoadWordUrl()
        {
            _dicWord = new Dictionary<int, string>(4);
            // Keys start at 1, so ShowWord expects type 1 to 4. For example, type 3 loads the item
            // word_3 from Res_Common.
            for(int i = 1; i <= 4; ++i)
            {
                _dicWord.Add(i, UIPackage.GetItemURL("Res_Common", $"word_{i}"));
            }
        }

        /// <summary>
        /// Reads every displayed value from ModuleStar again, since level, score, coins and item
        /// counts may have changed while the screen was hidden.
        /// </summary>
        protected override void OnShown()
        {
            _labelLevel.text = string.Format(LocalizationManager.GetTranslation("消灭星星/关卡: {0}"), ModuleStar.Instance.Level);
            _labelTargetScore.text = string.Format(LocalizationManager.GetTranslation("消灭星星/目标: {0}"), ModuleStar.Instance.TargetScore);
            _labelCoin.text = ModuleStar.Instance.Coin.ToString();
            _labelScore.text = ModuleStar.Instance.Score.ToString();
            _btnChangeColor.title = ModuleStar.Instance.ItemCntChangeColor.ToString();
            _btnShuffle.title = ModuleStar.Instance.ItemCntShuffle.ToString();
            _btnHammer.title = ModuleStar.Instance.ItemCntHammer.ToString();
        }

        private void OnBtnSettingClick()
        {
            // Opening settings is ignored while the match is over, is paused, or an item is being
            // applied.
            if (MatchMgr.IsGameOver || MatchMgr.IsPauseMatch || MatchMgr.Instance.IsUsingItem)
            {
                return;
            }
            UIMgr.Instance.ShowUI(E_UIType.Star_Setting);
        }

        /// <summary>
        /// Toggles hammer mode by passing the inverse of IsHammering to ShowHammer. On success it
        /// clears change-color mode and TouchMgr's two-select mode, then loops the hammer
        /// transition (-1 plays) and shows its tip. Otherwise it stops that feedback.
        /// </summary>
        private void OnBtnHammerClick()
        {
            if (!MatchMgr.Instance.CanHammer)
            {
                return;
            }
            // The count check comes after CanHammer, so a blocked button stays silent instead of
            // showing the shortage tip.
            if (ModuleStar.Instance.ItemCntHammer <= 0)
            {
                UITip.Instance.ShowTip(LocalizationManager.GetTranslation("消灭星星/小锤子数量不足"));
                return;
            }
            bool selected = MatchMgr.Instance.IsHammering;
            bool success = MatchMgr.Instance.ShowHammer(!selected);
            if (success)
            {
                ClearMatchAnimColor();
                TouchMgr.Instance.ClearSelectTwoMode();
                _animHammer.Play(-1, 0, null);
                _labelHammerTip.visible = true;
            }
            else
            {
                StopHammerAnim();
            }
        }

        /// <summary>
        /// Can be called when the transition isn't playing; in that case it only hides the tip.
        /// </summary>
        public void StopHammerAnim()
        {
            if (_animHammer.playing)
            {
                _animHammer.Stop();
            }
            _labelHammerTip.visible = false;
        }

        private void OnBtnShuffleClick()
        {
            if (!MatchMgr.Instance.CanShuffle)
            {
                return;
            }
            if (ModuleStar.Instance.ItemCntShuffle <= 0)
            {
                UITip.Instance.ShowTip(LocalizationManager.GetTranslation("消灭星星/道具数量不足"));
                return;
            }
            // Shuffle acts at once rather than as a mode, so both pending item modes and the
            // two-select mode are cleared before ShuffleStar runs.
            if(MatchMgr.Instance.IsCanShuffleStar())
            {
                ClearMatchAnimColor();
                ClearMatchAnimHammer();
                TouchMgr.Instance.ClearSelectTwoMode();
                MatchMgr.Instance.ShuffleStar();
            }
        }
        /// <summary>
        /// Same toggle pattern as the hammer. A successful switch clears hammer mode and two-select
        /// mode, then loops the brush transition with its tip; a failed switch stops them.
        /// </summary>
        private void OnBtnChangeColorClick()
        {
            if (!MatchMgr.Instance.CanChangeColor)
            {
                return;
            }
            if (ModuleStar.Instance.ItemCntChangeColor <= 0)
            {
                UITip.Instance.ShowTip(LocalizationManager.GetTranslation("消灭星星/画笔数量不足"));
                return;
            }
            bool selected = MatchMgr.Instance.IsChangingColor;
            bool success = MatchMgr.Instance.ShowChangeColor(!selected);
            if (success)
            {
                ClearMatchAnimHammer();
                TouchMgr.Instance.ClearSelectTwoMode();
                _animChangeColor.Play(-1, 0, null);
                _labelChangeColorTip.visible = true;
                return;
            }
            else
            {
                StopChangeColorAnim();
            }
        }

        public void StopChangeColorAnim()
        {
            if(_animChangeColor.playing)
            {
                _animChangeColor.Stop();
            }
            _labelChangeColorTip.visible = false;
        }

        /// <summary>
        /// Acts only when change-color mode is on: it turns the mode off in MatchMgr and removes
        /// its HUD feedback.
        /// </summary>
        private void ClearMatchAnimColor()
        {
            if(MatchMgr.Instance.IsChangingColor)
            {
                MatchMgr.Instance.ShowChangeColor(false);
                StopChangeColorAnim();
            }
        }

        /// <summary>
        /// The hammer counterpart of ClearMatchAnimColor, and public so other code can end hammer
        /// mode.
        /// </summary>
        public void ClearMatchAnimHammer()
        {
            if (MatchMgr.Instance.IsHammering)
            {
                MatchMgr.Instance.ShowHammer(false);
                StopHammerAnim();
            }
        }

        /// <summary>
        /// Counts the score label up from its current text to ModuleStar.Score over animTime
        /// seconds. A running tween is paused and the new one starts from whatever value the old
        /// one last wrote. For example, a label frozen at 120 with Score 300 starts a fresh run
        /// from 120 to 300.
        /// </summary>
        public void AddScore(float animTime)
        {
            if(_tweenScore != null && _tweenScore.IsPlaying())
            {
                _tweenScore.Pause();
            }
            // uint.Parse throws unless the label holds a non-negative integer.
            uint fromVal = uint.Parse(_labelScore.text);
            uint toVal = ModuleStar.Instance.Score;
            _tweenScore = DOTween.To(() => { return fromVal; }, (uint val) =>
            {
                _labelScore.text = val.ToString();
            }, toVal, animTime);
        }

        /// <summary>
        /// Shows the score ModuleStar.ScoreWithStarNumber gives for cnt stars. The transition is
        /// stopped and replayed so quick matches each restart it, and the label hides when one play
        /// completes.
        /// </summary>
        public void ShowMatchTip(int cnt)
        {
            _labelMatchTip.visible = true;
            int score = ModuleStar.Instance.ScoreWithStarNumber(cnt);
            _labelMatchTip.text = string.Format(LocalizationManager.GetTranslation("消灭星星/{0} 连消 {1} 分"), cnt, score);
            if(_animMatchTip.playing)
            {
                _animMatchTip.Stop();
            }
            _animMatchTip.Play(1, 0, () =>
            {
                _labelMatchTip.visible = false;
            });
        }

        /// <summary>
        /// Loads the word image for type, plays a sound through SoundMgr.PlayMusic in Single mode,
        /// and plays the word transition. Nothing is shown for a type above the four loaded
        /// entries.
        /// </summary>
        public void ShowWord(int type)
        {
            if(_animWord.playing)
            {
                _animWord.Stop();
            }
            if(_dicWord != null)
            {
                if (_dicWord.Count >= type)
                {
                    _loaderWord.url = _dicWord[type];
                    _loaderWord.visible = true;
                    SeldeNex.SoundMgr.PlayMusic(SoundDefine.Star_Bg_GuZhang, SeldeNex.SoundMgr.PlayMode.Single);
                    _animWord.Play();
                }
            }
        }

        /// <summary>
        /// The pass-level tip stays visible until ShowLevelAnim hides it.
        /// </summary>
        public void ShowPassLevel()
        {
            _passLevelTip.visible = true;
            _animPassLevel.Play();
        }

        /// <summary>
        /// Stores score for MoveBonusTip, puts the first label back at its saved spot and fills
        /// both labels. For example, leftCnt 3 and score 1000 show a reward of 1000 and 3 stars
        /// left. With jump true, the jump transition restarts from its beginning.
        /// </summary>
        public void ShowBonusTip(int leftCnt, int score, bool jump)
        {
            _bonusScore = score;
            _labelBonusTip1.position = _oriBonusTip1Pos;
            _labelBonusTip1.visible = true;
            _labelBonusTip2.visible = true;
            _labelBonusTip1.text = string.Format(LocalizationManager.GetTranslation("消灭星星/奖励 {0}"), score);
            _labelBonusTip2.text = string.Format(LocalizationManager.GetTranslation("消灭星星/剩余 {0} 个星星"), leftCnt);
            if(jump)
            {
                if(_animJumpBonus.playing)
                {
                    _animJumpBonus.Stop();
                }
                _animJumpBonus.Play();
            }
        }

        public void UnShowBonusTip()
        {
            _labelBonusTip1.visible = false;
            _labelBonusTip2.visible = false;
        }

        /// <summary>
        /// Plays the move transition, then builds a sequence: a 1 second wait, then two 1 second
        /// tweens running side by side, because Insert at time 1 starts the score count-up when the
        /// appended bonus countdown begins. For example, with the label at 2500 and a bonus of 400,
        /// the bonus text runs from 400 to 0 while the score runs from 2500 to 2900. Both bonus
        /// labels hide at the end of the sequence.
        /// </summary>
        public void MoveBonusTip()
        {
            _animMoveBonus.Play();
            // Parsed as int here, unlike the uint parse in AddScore.
            int currentScore = int.Parse(_labelScore.text);
            DOTween.Sequence().AppendInterval(1).Append(DOTween.To(() => { return _bonusScore; }, (int score) =>
            {
                _labelBonusTip1.text = string.Format(LocalizationManager.GetTranslation("消灭星星/奖励 {0}"), score);
            }, 0, 1)).Insert(1, DOTween.To(()=>{ return currentScore; }, (int newScore) =>
            {
                _labelScore.text = newScore.ToString();
            }, currentScore + _bonusScore, 1)).AppendCallback(()=> 
            {
                _labelBonusTip1.visible = false;
                _labelBonusTip2.visible = false;
            });
        }

        /// <summary>
        /// Hides the pass tip and writes the new level and target into both the intro labels and
        /// the header labels. The next board is created only when Anim_LevelShow completes, so
        /// stars appear after the intro.
        /// </summary>
        public void ShowLevelAnim()
        {
            _passLevelTip.visible = false;
            _labelLevelShow.visible = true;
            _labelTargetScoreShow.visible = true;
            _labelLevelShow.text = string.Format(LocalizationManager.GetTranslation("消灭星星/关卡: {0}"), ModuleStar.Instance.Level);
            _labelTargetScoreShow.text = string.Format(LocalizationManager.GetTranslation("消灭星星/目标分数 {0}"), ModuleStar.Instance.TargetScore);
            _labelLevel.text = string.Format(LocalizationManager.GetTranslation("消灭星星/关卡: {0}"), ModuleStar.Instance.Level);
            _labelTargetScore.text = string.Format(LocalizationManager.GetTranslation("消灭星星/目标: {0}"), ModuleStar.Instance.TargetScore);
            _animTargetScoreShine.Play();
            _animLevelShow.Play(() =>
            {
                _labelLevelShow.visible = false;
                _labelTargetScoreShow.visible = false;
                MatchMgr.Instance.CreateNewStar();
            });
        }

        /// <summary>
        /// Plays the game-over transition once. Only when it ends does this clear the saved game,
        /// call SetScore(0, false), reset the level to 1, hide this screen and open the main menu.
        /// </summary>
        public void PlayGameOver()
        {
            _goGameOver.visible = true;
            SeldeNex.SoundMgr.PlayMusic(SoundDefine.Star_Bg_GameOver, SeldeNex.SoundMgr.PlayMode.Single);
            _animGameOver.Play(1, 0, () =>
            {
                ModuleStar.Instance.HasGame = false;
                ModuleStar.Instance.SetScore(0, false);
                ModuleStar.Instance.Level = 1;
                HideSelf();
                _goGameOver.visible = false;
                UIMgr.Instance.ShowUI(E_UIType.Star_Main);
            });
        }

        /// <summary>
        /// Sets the label directly, without a tween.
        /// </summary>
        public void ResetScore()
        {
            _labelScore.text = ModuleStar.Instance.Score.ToString();
        }

        public void ShowBgMask(bool show)
        {
            _goBgMask.visible = show;
        }

        public void ShowCoin()
        {
            _labelCoin.text = ModuleStar.Instance.Coin.ToString();
        }

        /// <summary>
        /// Refreshes the item counts after they change elsewhere, for example after the reward
        /// popup adds items.
        /// </summary>
        public void ShowItemCnt()
        {
            _btnChangeColor.title = ModuleStar.Instance.ItemCntChangeColor.ToString();
            _btnShuffle.title = ModuleStar.Instance.ItemCntShuffle.ToString();
            _btnHammer.title = ModuleStar.Instance.ItemCntHammer.ToString();
        }
    }
}
