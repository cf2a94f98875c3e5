/*
 * On entry this state advances the spawn rows one step and waits for the manager's finish
 * callback. It then checks for game over and enables either the game-over state or the input
 * state.
 */
namespace MiniGamesBall
{
    public class CreateShapeState : BaseState
    {
        private InputState inputState;
        private GameOverState gameOverState;

        protected override void Awake()
        {
            inputState = GetComponent<InputState>();
            gameOverState = GetComponent<GameOverState>();
        }

        public override void Enter()
        {
            GameMgrBall.Instance.SpwanManager.MoveNext(CheckGameOver);
        }

        /// <summary>
        /// Runs as the MoveNext callback, only after the container tween or the immediate finish
        /// has completed.
        /// </summary>
        void CheckGameOver()
        {
            if (GameMgrBall.Instance.CheckGameOver())
            {
                SwitchToGameOverState();
            }
            else
            {
                SwitchToInputState();
            }
        }

        void SwitchToGameOverState()
        {
            enabled = false;
            gameOverState.enabled = true;
        }

        void SwitchToInputState()
        {
            enabled = false;
            inputState.enabled = true;
        }
    }
}
