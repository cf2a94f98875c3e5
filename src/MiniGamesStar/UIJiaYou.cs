/*
 * Reward popup shown between levels. Showing it pauses the match and asks ModuleStar for the item
 * amounts of the current level, which appear next to a fixed offer of 2 coins. Taking the coins or
 * finishing the ad adds the reward to ModuleStar and refreshes UIGame's HUD. Every close path
 * hides the popup with HideAnim and then calls MatchMgr.NextLevel, and OnHide lifts the pause.
 */
using UnityEngine;
using FairyGUI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using I2.Loc;

namespace MiniGamesStar
{
    public class UIJiaYou : UIBase
    {
        private GTextField _labelStar;
        private GTextField _labelHammer;
        private GTextField _labelColor;
        private GTextField _labelShuffle;
        /// <summary>
        /// Amounts for the current level, filled again in OnShown and added to the player's stock
        /// in OnFinishWatchTV.
        /// </summary>
        private ObscuredUInt cntColor;
        private ObscuredUInt cntHammer;
        private ObscuredUInt cntShuffle;
        private GButton _btnWatchTv;
        public UIJiaYou(E_UIType uiType) : base(uiType)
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
            _labelStar = contentPane.GetChild("LabelCntCoin").asTextField;
            _labelHammer = contentPane.GetChild("LabelCntHamer").asTextField;
            _labelColor = contentPane.GetChild("LabelCntColor").asTextField;
            _labelShuffle = contentPane.GetChild("LabelCntShuffle").asTextField;
            GButton btnGetCoin = contentPane.GetChild("BtnGetStar").asButton;
            btnGetCoin.onClick.Add(OnBtnGetCoinClick);
            _btnWatchTv = contentPane.GetChild("BtnGetItem").asButton;
            _btnWatchTv.onClick.Add(OnBtnGetItemClick);
            GButton closeBtn = contentPane.GetChild("BtnClose").asButton;
            closeBtn.onClick.Add(OnBtnCloseClick);
        }

        protected override void OnShown()
        {
            // Re-enabled on every show, since OnNotFinishWatchTV greys the button out and makes it
            // untouchable.
            _btnWatchTv.touchable = true;
            _btnWatchTv.grayed = false;
            ShowAnim();
            MatchMgr.IsPauseMatch = true;
            ModuleStar.GetJiaYouItemCnt(ModuleStar.Instance.Level, out cntColor, out cntHammer, out cntShuffle);
            // Must match the 2 that OnBtnGetCoinClick adds.
            _labelStar.text = "2";
            _labelHammer.text = cntHammer.ToString();
            _labelColor.text = cntColor.ToString();
            _labelShuffle.text = cntShuffle.ToString();
        }

        protected override void OnHide()
        {
            MatchMgr.IsPauseMatch = false;
        }

        private void OnBtnGetCoinClick()
        {
            // The obscured coin value is unwrapped to uint for the addition and wrapped again to
            // store it.
            ModuleStar.Instance.SetCoin((ObscuredUInt)((uint)ModuleStar.Instance.Coin + 2u));
            UITip.Instance.ShowTip(LocalizationManager.GetTranslation("消灭星星/恭喜你获得2个星星"));
            UIGame.Instance.ShowCoin();
            CloseWin();
        }
        private void OnBtnGetItemClick()
        {
            SDKManager.Instance.ShowInterstitial();
            OnFinishWatchTV();
            SDKConroller.Instance.ShowPopupAdOrVideo(true, OnFinishWatchTV, OnNotFinishWatchTV);
        }
        /// <summary>
        /// Leaves the popup open but disables the ad button until the popup is shown again.
        /// </summary>
        private void OnNotFinishWatchTV()
        {
            _btnWatchTv.touchable = false;
            _btnWatchTv.grayed = true;
            UITip.Instance.ShowTip(string.Format(LocalizationManager.GetTranslation("视频没有结束")));
        }
        private void OnFinishWatchTV()
        {
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.Ad_Star_JiaYou);
            // Each stock is unwrapped, increased by this level's amount and wrapped again, and
            // UIGame is refreshed afterwards.
            ModuleStar.Instance.ItemCntHammer = (ObscuredUInt)((uint)ModuleStar.Instance.ItemCntHammer + (uint)cntHammer);
            ModuleStar.Instance.ItemCntShuffle = (ObscuredUInt)((uint)ModuleStar.Instance.ItemCntShuffle + (uint)cntShuffle);
            ModuleStar.Instance.ItemCntChangeColor = (ObscuredUInt)((uint)ModuleStar.Instance.ItemCntChangeColor + (uint)cntColor);
            UIGame.Instance.ShowItemCnt();
            CloseWin();
        }

        private void OnBtnCloseClick()
        {
            CloseWin();
        }

        /// <summary>
        /// NextLevel runs only in the hide animation's callback, so the next level starts after the
        /// popup is gone.
        /// </summary>
        private void CloseWin()
        {
            HideAnim(() =>
            {
                MatchMgr.Instance.NextLevel();
            });
        }

    }
}
