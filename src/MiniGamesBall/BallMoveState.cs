/*
 * While balls are in flight this state runs the game at 1.3 time scale. After five seconds it
 * calls the speed-up button handler once. When IsReleaseAllBall becomes true it hands over to the
 * shape-creation state. Leaving restores time scale 1 and hides the speed-up control.
 */
namespace MiniGamesBall
{
    using UnityEngine;
    
    public class BallMoveState : BaseState
    {
        private CreateShapeState createShapeState;
        float TimerElapse;
        bool HasShowSpeedBtn;

        protected override void Awake()
        {
            createShapeState = GetComponent<CreateShapeState>();
        }

        public override void Enter()
        {
            base.Enter();
            Time.timeScale = 1.3f;
            TimerElapse = 0f;
            HasShowSpeedBtn = false;
        }

        protected override void Update()
        {
            if (GameMgrBall.Instance.IsReleaseAllBall)
            {
                // Disabling fires BaseState.OnDisable, so Exit resets the time scale before
                // CreateShapeState.Enter runs.
                enabled = false;
                createShapeState.enabled = true;
            }

            if (!HasShowSpeedBtn)
            {
                TimerElapse += Time.deltaTime;
                if (TimerElapse>5f)
                {
                    GameMgrBall.Instance.OnBtnSpeedUpClick();
                    HasShowSpeedBtn = true;
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            Time.timeScale = 1f;
            GameMgrBall.Instance.ShowSpeedUp(false);
        }
    }
}
