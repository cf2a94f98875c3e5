/*
 * On entry this state shows an ad popup, swaps the HUD for the game-over panel and saves the
 * current score if it beats the best. Leaving re-enables the input state.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public class GameOverState : BaseState
    {
        private InputState inputState;

        protected override void Awake()
        {
            inputState = GetComponent<InputState>();
        }

        public override void Enter()
        {
            SDKConroller.Instance.ShowPopupAdOrVideo(false);
            GameMgrBall.Instance.UIBallMgr.DisplayHUD(false);
            GameMgrBall.Instance.UIBallMgr.DisplayGameOver(true);
            int score = Utils.GetBestScore();
            if (score < GameMgrBall.Instance.Sources)
            {
                Utils.SetBestScore(GameMgrBall.Instance.Sources);
                // Reads the stored value back so the panel shows what was saved.
                score = Utils.GetBestScore();
            }
            GameMgrBall.Instance.UIBallMgr.SetGameOverScore(GameMgrBall.Instance.Sources, score);
        }

        public override void Exit()
        {
            base.Exit();
            inputState.enabled = true;
        }
    }
}
