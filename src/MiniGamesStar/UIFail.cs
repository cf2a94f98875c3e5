/*
 * Failure popup offering a revive either for coins or by watching an ad, or closing to the reward
 * screen. OnMyInitUI wires the FairyGUI children once and embeds a fresh copy of the rain particle
 * prefab through GoWrapper. OnShown pauses matching, refreshes the coin and cost labels and
 * re-enables the ad button; OnHide resumes matching. Each revive path restores the score to the
 * level's starting value and regenerates the board.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FairyGUI;
using UnityEngine;

namespace MiniGamesStar
{
    public class UIFail : UIBase
    {
        GGraph _graphEffect;
        ParticleSystem _particle;
        GTextField _labelCoin;
        public UIFail(E_UIType uiType) : base(uiType)
        {
        }

        private GTextField _labelCostCoin;
        private GButton _btnWatchTv;

        public override string PackageResPath => "Star/UI";
        protected override void OnMyInitUI()
        {
            _graphEffect = contentPane.GetChild("ParticleRain").asGraph;
            var effect = GameMgrStar.Instance.ParticleRain;
            var go = Object.Instantiate(effect);
            _particle = go.GetComponent<ParticleSystem>();
            var wrap = new GoWrapper(go);
            _graphEffect.SetNativeObject(wrap);

            GObject tBtnClose = contentPane.GetChild("BtnClose");
            tBtnClose.onClick.Add(OnBtnCloseClick);

            GButton tBtnUseStar = contentPane.GetChild("BtnStarRecovery").asButton;
            tBtnUseStar.onClick.Add(OnBtnUseStarClick);
            tBtnUseStar.title = I2.Loc.LocalizationManager.GetTranslation("消灭星星/立即复活星星");

            _btnWatchTv = contentPane.GetChild("BtnTVRecovery").asButton;
            _btnWatchTv.onClick.Add(OnBtnWatchTVClick);
            _btnWatchTv.title = I2.Loc.LocalizationManager.GetTranslation("消灭星星/立即复活视频");


            GComponent coinCom = contentPane.GetChild("ComStarNum").asCom;
            _labelCoin = coinCom.GetChild("LabelStarNum").asTextField;

            // The same recovery button as tBtnUseStar; it is fetched again to reach its cost
            // label.
            GButton btnRecovery = contentPane.GetChild("BtnStarRecovery").asButton;
            _labelCostCoin = btnRecovery.GetChild("LabelNeedStar").asTextField;

            GTextField tfContinue= contentPane.GetChild("LabelContinue").asTextField;
            tfContinue.text= I2.Loc.LocalizationManager.GetTranslation("消灭星星/继续通关");

            contentPane.GetChild("LabelTip").asTextField.text = I2.Loc.LocalizationManager.GetTranslation("消灭星星/复活tips");
        }

        protected override void OnShown()
        {
            _btnWatchTv.touchable = true;
            _btnWatchTv.grayed = false;

            ShowAnim();

            MatchMgr.IsPauseMatch = true;

            _labelCoin.text = ModuleStar.Instance.Coin.ToString();
            // The revive cost depends on the current level.
            _labelCostCoin.text = ModuleStar.RecoveryNeedCoin(ModuleStar.Instance.Level).ToString();
            _particle.Play(false);
        }

        protected override void OnHide()
        {
            MatchMgr.IsPauseMatch = false;
        }

        private void OnBtnCloseClick()
        {
            HideSelf();
            UIGame.Instance.ShowBgMask(false);

            UIMgr.Instance.ShowUI(E_UIType.Star_Reward);
        }

        private void OnBtnUseStarClick()
        {
            ObscuredUInt tNeedCoin = ModuleStar.RecoveryNeedCoin(ModuleStar.Instance.Level);
            // With too few coins, only a tip is shown and the popup stays open.
            if (ModuleStar.Instance.Coin < tNeedCoin)
            {
                UITip.Instance.ShowTip(I2.Loc.LocalizationManager.GetTranslation("消灭星星/您的金币数量不足"));
                return;
            }
            HideSelf();
            // The check above guarantees Coin is at least the cost, so the uint subtraction does
            // not wrap.
            ModuleStar.Instance.SetCoin((ObscuredUInt)((uint)ModuleStar.Instance.Coin - (uint)tNeedCoin));
            _labelCoin.text = ModuleStar.Instance.Coin.ToString();
            UIGame.Instance.ShowCoin();
            UIGame.Instance.ShowBgMask(false);
            ModuleStar.Instance.Score = ModuleStar.Instance.LevelBeginScore;
            MatchMgr.Instance.CreateStarts();
            UIGame.Instance.ResetScore();
        }

        private void OnBtnWatchTVClick()
        {
            SDKManager.Instance.ShowInterstitial();
            OnFinishWatchTV();
            SDKConroller.Instance.ShowPopupAdOrVideo(true, OnFinishWatchTV, OnNotFinishWatchTV);
        }

        void OnNotFinishWatchTV()
        {
            // The ad button stays disabled and grayed until the next OnShown re-enables it.
            _btnWatchTv.touchable = false;
            _btnWatchTv.grayed = true;
            UITip.Instance.ShowTip(string.Format(I2.Loc.LocalizationManager.GetTranslation("视频没有结束"), new object[0]));
        }

        void OnFinishWatchTV()
        {
            HideSelf();
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.Ad_Star_Recovery);
            UIGame.Instance.ShowBgMask(false);
            ModuleStar.Instance.Score = ModuleStar.Instance.LevelBeginScore;
            MatchMgr.Instance.CreateStarts();
            UIGame.Instance.ResetScore();
        }
    }
}
