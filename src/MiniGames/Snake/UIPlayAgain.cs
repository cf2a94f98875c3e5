/*
 * Shows the game-over panel. Init wires the home button and finds the labels once. SetScore
 * compares the round's score with the best score stored through Utils. It saves a new record and
 * switches between the plain and the record display. It also shows an estimated share of players
 * beaten, computed from a log curve, for scores of 10 or more.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.Snake
{
    public class UIPlayAgain : MonoBehaviour
    {
        private GameObject _goScoreCurrent;     // 显示本次得分
        private GameObject _goScoreHigh;        // 显示历史高得
        private int _highScore;                 // 历史最高得分
        private Text _labelScoreCurrent;        // 本次得分
        private Text _labelScoreHigh;           // 历史最高得分
        private Text _labelOverHead;            // 超越人数

        private bool _hasInit = false;

        /// <summary>
        /// Guarded by _hasInit, so repeated calls from each Start do not add the button listener
        /// twice.
        /// </summary>
        public void Init()
        {
            if (_hasInit)
            {
                return;
            }

            var btnBackHome = transform.Find("ButtonHome").GetComponent<Button>();
            btnBackHome.onClick.AddListener(OnBackHomeBtnClick);

            _goScoreCurrent = transform.Find("GoScoreCurrent").gameObject;
            _goScoreHigh = transform.Find("GoHighScore").gameObject;

            _labelScoreCurrent = transform.Find("TextScore").GetComponent<Text>();
            _labelScoreHigh = transform.Find("TextHighScore").GetComponent<Text>();
            _labelScoreHigh.text = string.Format("历史最高得分:{0}", _highScore);

            _labelOverHead = transform.Find("TextOverHead").GetComponent<Text>();

            _hasInit = true;
        }

        /// <summary>
        /// 返回
        /// </summary>
        private void OnBackHomeBtnClick()
        {
            // Does nothing when no SceneMgr instance exists; otherwise it asks for
            // E_SceneType.Hall to be loaded asynchronously.
            if (SceneMgr.Instance != null)
            {
                SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
            }
        }

        public void SetScore(int score)
        {
            // The stored best is read fresh each time, so the display reflects saved progress.
            _highScore = Utils.GetBestScore();

            // Only a strictly higher score counts as a record; ties show the normal panel.
            if (score > _highScore)
            {
                _goScoreCurrent.SetActive(false);
                _goScoreHigh.SetActive(true);

                _highScore = score;
                Utils.SetBestScore(score);
                _highScore = score;
            }
            else
            {
                _goScoreCurrent.SetActive(true);
                _goScoreHigh.SetActive(false);
            }

            _labelScoreCurrent.text = score.ToString();
            _labelScoreHigh.text = string.Format("历史最高得分:{0}", _highScore);

            // Example: a score of 20 gives (0.274 * ln 20 - 0.559) * 100, which is about 26.2.
            _labelOverHead.text = string.Format("超越了{0}%的小伙伴", GetOverHeadPercent(score)); // y = 0.274 ln(n) - 0.559
            // Scores below 10 hide the line; for example, a score of 7 would give a negative
            // share.
            _labelOverHead.gameObject.SetActive(score >= 10);
        }

        /// <summary>
        /// 计算超越人数百分比,y = 0.274 ln(n) - 0.559
        /// </summary>
        /// <returns></returns>
        private string GetOverHeadPercent(int score)
        {
            score = Mathf.Max(score, 0);

            float percent = (0.274f * Mathf.Log(score) - 0.559f) * 100;
            // The share reaches the 99.9 cap from a score of about 295 upward.
            percent = Mathf.Min(percent, 99.9f);

            return percent.ToString("0.0");
        }
    }
}
