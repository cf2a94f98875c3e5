/*
 * Play-again panel that caches the best score at Init and switches between current-score and
 * new-best displays. It shows a percentage label only for scores of 10 or more.
 */
using UnityEngine;

namespace MiniGames.Tower
{
    public class UIPlayAgain : UIPlayAgainBase
    {
        private int _highScore;

        protected override void OnInit()
        {
            _highScore = GameManager.Instance.bestScore;
            _labelTips.gameObject.SetActive(false);
        }

        protected override void OnRestartBtnClick()
        {
            GameManager.Instance.onClickPlayButton();
        }

        public override void SetScore(int score)
        {
            if (score > _highScore)
            {
                _goScoreCurrent.SetActive(false);
                _goScoreHigh.SetActive(true);
                // Raises the cached best so later games compare against this new value.
                _highScore = score;
            }
            else
            {
                _goScoreCurrent.SetActive(true);
                _goScoreHigh.SetActive(false);
            }

            _labelScoreCurrent.text = score.ToString();
            _labelScoreHigh.text = string.Format(BestScoreStrFormat, _highScore);
            _labelOverHead.text = string.Format(BeatPercentPeople, GetOverHeadPercent(score));
            _labelOverHead.gameObject.SetActive(score >= 10);
        }

        protected override string GetOverHeadPercent(int score)
        {
            score = Mathf.Max(score, 0);
            // Score 10 gives (0.274*2.303-0.559)*100 ≈ 7.2, and score 100 gives about 70.3. Below
            // about 8 the result is negative, and SetScore hides the label under 10.
            float percent = (0.274f * Mathf.Log(score) - 0.559f) * 100;//log为自然循环
            // The result is capped at 99.9, which is reached around score 295.
            percent = Mathf.Min(percent, 99.9f);
            return percent.ToString("0.0");
        }
    }
}
