/*
 * Gives the object a spring wobble on hits and adds one point to the score on every collision.
 */
using UnityEngine;

namespace MiniGamesBall
{
    public class AddScore : MonoBehaviour
    {
        private void Awake()
        {
            gameObject.AddComponent<Spring>();
        }

        protected virtual void OnCollisionEnter2D(Collision2D collision)
        {
            GameMgrBall.Instance.AddSources();
        }
    }
}
