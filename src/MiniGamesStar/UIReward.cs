/*
 * Reward pop-up of the star game. On show it pauses the match, plays a particle effect and
 * displays the score and the level's reward coin amount. The player either collects the base
 * reward or takes the watch path for a doubled amount. Both paths add coins, show a tip and
 * refresh the coin display, then close with the hide animation, after which the game-over sequence
 * plays. Hiding unpauses the match.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FairyGUI;
using UnityEngine;

namespace MiniGamesStar
{
    public class UIReward : UIBase
    {
        private GGraph _graphEffect;
        private ParticleSystem _particle;
        private GTextField _labelRewardStarNum;
        private GTextField _labelScore;
        /// <summary>
        /// Kept as an ObscuredUInt, so the displayed reward is not held as a plain integer in
        /// memory.
        /// </summary>
        private ObscuredUInt _rewardStarNum;

        private GButton _btnWatchTv;
        public override string PackageResPath { get { return "Star/UI"; } }

        public UIReward(E_UIType uiType)
              : base(uiType)
        {
        }

        protected override void OnMyInitUI()
        {
            _graphEffect = contentPane.GetChild("Particle").asGraph;
            var pre = GameMgrStar.Instance.ParticleRewardBg;
            // The particle prefab is instantiated once at init and hosted inside the FairyGUI
            // graph through a GoWrapper.
            var go = GameObject.Instantiate<GameObject>(pre);
            _particle = go.GetComponent<ParticleSystem>();
            var wrapper = new GoWrapper(go);
            _graphEffect.SetNativeObject(wrapper);

            contentPane.GetChild("BtnClose").onClick.Add(OnBtnCloseClick);
            contentPane.GetChild("BtnGetReward").onClick.Add(OnBtnGetRewardClick);
            _btnWatchTv = contentPane.GetChild("BtnWatchTV").asButton;
            _btnWatchTv.onClick.Add(OnBtnWatchTVClick);
            _btnWatchTv.title = I2.Loc.LocalizationManager.GetTranslation("消灭星星/奖励翻倍");
            _labelRewardStarNum = contentPane.GetChild("LabelRewardStarNum").asTextField;
            _labelScore = contentPane.GetChild("LabelScore").asTextField;
        }


        protected override void OnShown()
        {
            // Restored on every show, because an unfinished video leaves the button grayed and
            // untouchable.
            _btnWatchTv.touchable = true;
            _btnWatchTv.grayed = false;

            ShowAnim();
            MatchMgr.IsPauseMatch = true;
            _particle.Play(false);
            _labelScore.text = ModuleStar.Instance.Score.ToString();
            _rewardStarNum = ModuleStar.GetRewardCoin(ModuleStar.Instance.Level, 1);
            _labelRewardStarNum.text = (_rewardStarNum).ToString();
        }

        protected override void OnHide()
        {
            MatchMgr.IsPauseMatch = false;
        }

        private void OnBtnCloseClick()
        {
            CloseWin();
        }

        private void OnBtnGetRewardClick()
        {
            GetCoin(1);
            CloseWin();
        }

        private void OnBtnWatchTVClick()
        {
            SDKManager.Instance.ShowInterstitial();
            OnFinishWatchTV();
            SDKConroller.Instance.ShowPopupAdOrVideo(true, OnFinishWatchTV, OnNotFinishWatchTV);
        }

        private void OnFinishWatchTV()
        {
            GetCoin(2);
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.Ad_Star_GetLooseItem);
            CloseWin();
        }

        private void OnNotFinishWatchTV()
        {
            _btnWatchTv.touchable = false;
            _btnWatchTv.grayed = true;

            UITip.Instance.ShowTip(string.Format(I2.Loc.LocalizationManager.GetTranslation("视频没有结束")));
        }

        /// <summary>
        /// mul scales the level reward: 1 for plain collection and 2 for the watch path. The new
        /// total is passed to ModuleStar.SetCoin, and the granted amount is formatted into the
        /// localized tip.
        /// </summary>
        private void GetCoin(int mul)
        {
            ObscuredUInt coin = ModuleStar.GetRewardCoin(ModuleStar.Instance.Level, mul);
            ModuleStar.Instance.SetCoin(ModuleStar.Instance.Coin  + coin);
            UITip.Instance.ShowTip(string.Format(I2.Loc.LocalizationManager.GetTranslation("消灭星星/恭喜你获得n个金币"), coin));
            UIGame.Instance.ShowCoin();
        }

        private void CloseWin()
        {
            // The game-over sequence starts only after the hide tween ends and the window has been
            // hidden.
            HideAnim(() =>
            {
                UIGame.Instance.PlayGameOver();
            });
        }
    }
}
