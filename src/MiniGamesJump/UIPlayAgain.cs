/*
 * Fills the game-over panel. The score is compared with the stored Jump_HighScore; a new record is
 * saved and shown in the high-score view. The panel also shows an estimated percentage of players
 * beaten.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MiniGamesJump
{
    public class UIPlayAgain : UIPlayAgainBase
    {
        private int _highScore;

        protected override void OnRestartBtnClick()
        {
            GameMgr.Instance.ReStartGame();
        }

        public override void SetScore(int score)
        {
            _highScore = UnityEngine.PlayerPrefs.GetInt("Jump_HighScore", 0);
            // A score equal to the record is not new, so the current-score view is shown.
            if (score > _highScore)
            {
                _goScoreCurrent.SetActive(false);
                _goScoreHigh.SetActive(true);
                UnityEngine.PlayerPrefs.SetInt("Jump_HighScore",score); 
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
            // The beaten-percentage line appears only for scores of 10 or more.
            _labelOverHead.gameObject.SetActive(score >= 10);

            _labelTips.gameObject.SetActive(true);
            _labelTips.text = LocalizationManager.GetTranslation(@"跳一跳//提示");
        }

        /// <summary>
        /// Estimates 21 * score^0.25 percent, capped at 99.9. Score 16 gives 21 * 2 = 42.0, and 81
        /// gives 63.0.
        /// </summary>
        protected override string GetOverHeadPercent(int score)
        {
            score = Mathf.Max(score, 0);
            var ret = 0.21f * Mathf.Pow(score, 0.25f) * 100;
            ret = Mathf.Min(ret, 99.9f);
            return ret.ToString("0.0");
        }
    }
}
