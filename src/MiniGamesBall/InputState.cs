/*
 * Handles aiming and shooting. While the mouse button is held, the launcher points toward the
 * cursor within a clamped angle. On release, a coroutine fires pooled balls a quarter second apart
 * until CreateBalls reaches zero. It then hands over to the ball movement state. isOnShoot blocks
 * a second shot in the same turn.
 */
namespace MiniGamesBall
{
    using System.Collections;
    using UnityEngine;
    public class InputState : BaseState
    {
        [SerializeField]
        Vector3 dir;
        [SerializeField]
        GameObject launch;
        private BaseState runingState;
        private GameObject _goLine;
        private Transform _transLaunchPos;
        private PoolMgr objectPoolManager;
        private BallMoveState ballMoveState;
        private bool isOnShoot;

        public float ClampAngleA = 100f;
        public float ClampAngleB = 260f;

        private void Start()
        {
            objectPoolManager = GameMgrBall.Instance.ObjectPoolManager;
            ballMoveState = GetComponent<BallMoveState>();
            _goLine = launch.transform.Find("line").gameObject;
            _transLaunchPos = launch.transform.Find("LaunchPos");
        }
        protected override void Update()
        {
            if (!isOnShoot && Input.GetMouseButton(0))
            {
                _goLine.SetActive(true);
                dir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - launch.transform.position;
                dir.z = 0;
                // Vector3.Angle is unsigned (0 to 180). Flipping it when the cursor is to the
                // right gives a counterclockwise z angle: down-left at 45° gives 135, down-right
                // gives 225.
                float angle = Vector3.Angle(Vector3.up, dir);
                if (dir.x > 0)
                {
                    angle = 360f - angle;
                }
                if (dir.y > 0)
                {
                    dir.y = 0;
                }
                // With 100 and 260 the launcher stays pointed into the lower half; a cursor
                // straight up and to the right (315) is held at 260.
                angle = Mathf.Clamp(angle, ClampAngleA, ClampAngleB);
                launch.transform.rotation = Quaternion.Euler(0, 0, angle);
            }
            if (Input.GetMouseButtonUp(0) && !isOnShoot)
            {
                _goLine.SetActive(false);
                StartCoroutine(OnBallShoot());
                isOnShoot = true;
            }
        }

        public override void Enter()
        {
            isOnShoot = false;
            GameMgrBall.Instance.InitCreateBalls();
        }

        IEnumerator OnBallShoot()
        {
            int itemCount = 0;
            // CreateBalls is set in Enter through InitCreateBalls and goes down by one per ball
            // fired.
            while (GameMgrBall.Instance.CreateBalls != 0)
            {
                GameMgrBall.Instance.CreateBalls--;
                GameObject ball = objectPoolManager.Get("Ball");
                Ball ballA = ball.GetComponent<Ball>();
                ballA.SetDir(_transLaunchPos.position, dir);
                GameMgrBall.Instance.AddUsingBall(ballA.gameObject);
                yield return new WaitForSeconds(0.25f);
                itemCount++;
            }
            // Disabling runs Exit here, and enabling BallMoveState runs its Enter, which raises
            // the time scale.
            enabled = false;
            ballMoveState.enabled = true;
        }
    }

}
