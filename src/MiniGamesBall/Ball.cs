/*
 * Drives one launched ball. SetDir places and fires it, and a bottom hit turns it aside to roll
 * toward the nearer side. Side triggers lift it back up, and any other trigger stops it and hands
 * it back to the pool and to the manager's release count. A check every 1.5 seconds nudges a ball
 * that has stopped moving.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public class Ball : MonoBehaviour
    {
        Color _changeColor = new Color32(0xFD, 0xE2, 0x4A, 0xFF);

        private Rigidbody2D rg;
        private SpriteRenderer spriteRenderer;
        private float _ballFireSpeed;
        private float _ballCrossSpeed;
        private bool _isBack;

        private void Awake()
        {
            rg = GetComponent<Rigidbody2D>();
            spriteRenderer = GetComponent<SpriteRenderer>();
            _ballFireSpeed = GameMgrBall.Instance.BallFireSpeed;
            _ballCrossSpeed = GameMgrBall.Instance.BallCrossSpeed;
        }

        /// <summary>
        /// Also used to relaunch a pooled ball, so it clears the returning flag, re-enables physics
        /// and resets the stuck-check baseline; split balls from crosses pass isCross to use the
        /// cross speed.
        /// </summary>
        public void SetDir(Vector3 position, Vector2 dir, bool isCross = false)
        {
            _isBack = false;
            rg.simulated = true;
            transform.position = position;
            rg.gravityScale = 1f;
            rg.velocity = dir.normalized * (isCross ? _ballCrossSpeed : _ballFireSpeed);
            mLastCheckTime = Time.time;
            mLastCheckPos = transform.position;
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Once the ball is heading back, further collisions no longer change its course.
            if (_isBack)
                return;

            if (collision.gameObject.name.StartsWith("buttom"))
            {
                OnButtom();
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.name.EndsWith("L") || collision.name.EndsWith("R"))
            {
                OnButtomToUp();
            }
            else
            {
                // Stops and deactivates the ball, then lowers the manager's pending-release count
                // so it can tell when every ball is back.
                rg.velocity = Vector2.zero;
                rg.gravityScale = 0f;
                GameMgrBall.Instance.ObjectPoolManager.ReturnItem("Ball", gameObject);
                GameMgrBall.Instance.ReleaseBall(gameObject);
            }
        }

        void OnEnable()
        {
            spriteRenderer.color = Color.white;
        }

        private void OnButtom()
        {
            spriteRenderer.color = _changeColor;
            // Rolls at 4 units per second toward the side it landed on: x below 0 goes left,
            // otherwise right.
            if (transform.position.x < 0f)
            {
                rg.velocity = new Vector2(-4f, 0f);
            }
            else
            {
                rg.velocity = new Vector2(4f, 0f);
            }
            _isBack = true;
        }

        private void OnButtomToUp()
        {
            rg.gravityScale = 0f;
            rg.velocity = new Vector2(0f, 20f);
            _isBack = true;
        }

        private float mLastCheckTime;
        private Vector3 mLastCheckPos;
        private void FixedUpdate()
        {
            if (_isBack || !rg.simulated)
                return;

            // Every 1.5 s of game time, a ball that has moved less than 0.05 units since the last
            // check gets an upward impulse to free it from a resting spot.
            if (Time.time - mLastCheckTime > 1.5f)
            {
                var dis = Vector3.Distance(mLastCheckPos, transform.position);
                if (dis < 0.05f)
                {
                    rg.AddForce(new Vector2(Random.Range(-1, 2), 2f), ForceMode2D.Impulse);
                }
                mLastCheckTime = Time.time;
                mLastCheckPos = transform.position;
            }
        }
    }
}
