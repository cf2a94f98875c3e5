/*
 * Game-over panel that shows the final score against the saved best. It switches between a plain
 * display and a new-record display, and it sends restarts to the parent UIManager.
 */
using FairyGUI;
using UnityEngine;

namespace MiniGamesBall
{
    public class UIPlayAgain : UIPlayAgainBase
    {
        private int _highScore;

        private UIManager _uiMgr;

        private UIManager uiMgr
        {
            get
            {
                if (_uiMgr == null)
                {
                    // Looked up lazily from the parent the first time it is needed.
                    _uiMgr = transform.parent.GetComponent<UIManager>();
                }
                return _uiMgr;
            }
        }

        protected override void OnInit()
        {
            _labelTips.gameObject.SetActive(false);
        }

        public void SetGameOverScore(int score, int bestScore)
        {
            _highScore = bestScore;

            SetScore(score);
        }

        public override void SetScore(int score)
        {
            // A tie counts as a record: for example, SetGameOverScore(30, 25) shows the record
            // view, and the best label then reads 30.
            if (score >= _highScore)
            {
                _goScoreCurrent.SetActive(false);
                _goScoreHigh.SetActive(true);

                _highScore = score;
            }
            else
            {
                _goScoreCurrent.SetActive(true);
                _goScoreHigh.SetActive(false);
            }
            _labelScoreCurrent.text = score.ToString();
            _labelScoreHigh.text = string.Format(BestScoreStrFormat, _highScore);
            _labelOverHead.gameObject.SetActive(score >= 10);
            if (score > 10)
            {
                _labelOverHead.text = string.Format(BeatPercentPeople, GetOverHeadPercent(score));
            }
        }

        protected override string GetOverHeadPercent(int score)
        {
            // Negative scores are clamped to 0, and the result is capped at 99.9. A score of 100
            // gives 7.0, and the cap is reached near a score of 20,400.
            score = Mathf.Max(score, 0);
            /// 0.007 * (x)^0.5 where x is score, y is the percent which player beats
            var y = (0.007f * Mathf.Pow(score, 0.5f)) * 100;
            y = Mathf.Min(y, 99.9f);
            return y.ToString("0.0");
        }

        protected override void OnRestartBtnClick()
        {
            uiMgr.OnReplayButton();
        }
    }
}
