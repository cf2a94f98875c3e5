/*
 * Fills the game-over panel: SetGameOverScore stores the best score, then SetScore picks the
 * current or new-best display, writes both labels and, above 10 points, shows an estimated share
 * of players beaten.
 */
using System;
using UnityEngine;

namespace TalroDor.BallX
{
    public class UIPlayAgain : UIPlayAgainBase
    {
        private int _highScore;
        /// <summary>
        /// Found lazily on the parent's UIManager and cached after the first lookup.
        /// </summary>
        private UIManager _uiMgr;

        private UIManager uiMgr
        {
            get
            {
                if(_uiMgr == null)
                {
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
            // Must be stored before SetScore runs, since SetScore compares against it.
            _highScore = bestScore;
            SetScore(score);
        }

        public override void SetScore(int score)
        {
            // A tie counts as a new best, and _highScore is raised so the best label shows this
            // score.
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
            
            _labelScoreCurrent.text = score + "";
            _labelScoreHigh.text = String.Format(BestScoreStrFormat, _highScore);

            _labelOverHead.gameObject.SetActive(score > 10);
            if (score > 10)
            {
                _labelOverHead.text = String.Format(BeatPercentPeople, GetOverHeadPercent(score));
            }
        }

        protected override string GetOverHeadPercent(int score)
        {
            score = Mathf.Max(score, 0);
            // Log curve: score 11 gives about 2.1, score 20 about 18.9, and from roughly 361 the
            // result is capped at 99.9.
            float overPercent = (0.28f * Mathf.Log(score) - 0.65f) * 100f;
            overPercent = Mathf.Min(overPercent, 99.9f);
            return overPercent.ToString("0.0");
        }

        protected override void OnRestartBtnClick()
        {
            uiMgr.OnReplayButton();
        }
    }
}
