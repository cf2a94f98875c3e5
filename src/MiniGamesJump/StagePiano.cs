/*
 * A stage whose middle piece spins about y at 17 degrees per second each frame once ChangeMode has
 * run. The first call after Reset also shows the piano particle and adds 30 points.
 */
using UnityEngine;

namespace MiniGamesJump
{
    public class StagePiano : StageBase
    {
        private Transform _transMiddle;

        public StagePiano()
        {
            StageType = E_StageType.Piano;
        }

        void Awake()
        {
            _transMiddle = transform.Find("Box_030_up");
        }

        public override void Reset()
        {
            _hasPlayChangeMode = false;
            _transMiddle.eulerAngles = Vector3.zero;
        }

        void Update()
        {
            if (_hasPlayChangeMode)
            {
                _transMiddle.Rotate(Vector3.up * Time.deltaTime * 17);
            }
        }

        public override void ChangeMode()
        {
            if (_hasPlayChangeMode)
            {
                return;
            }

            _hasPlayChangeMode = true;
            GameMgr.Instance.ShowPianoParticle();

            GameMgr.Instance.AddScore(30);
        }

        /// <summary>
        /// Disabling, as the pool does when recycling, clears the flag and the rotation, so the
        /// stage comes back idle.
        /// </summary>
        public void OnDisable()
        {
            this.Reset();
        }
    }
}
