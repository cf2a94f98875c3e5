/*
 * A stage whose middle piece pulses its y and z scale in an endless yoyo. The pulse starts the
 * first time ChangeMode runs after Reset, which also adds 10 points.
 */
using DG.Tweening;
using UnityEngine;

namespace MiniGamesJump
{
    public class StageRobot : StageBase
    {
        private Transform _transMiddle;
        private Sequence _sequenceTween;

        public StageRobot()
        {
            StageType = E_StageType.Robot;
        }

        void Awake()
        {
            _transMiddle = transform.Find("Box_029_up");
        }

        public override void Reset()
        {
            _hasPlayChangeMode = false;
            if (_sequenceTween != null)
            {
                _sequenceTween.Pause();
            }

            _transMiddle.localScale = Vector3.one;
        }

        public override void ChangeMode()
        {
            if (_hasPlayChangeMode)
            {
                return;
            }

            _hasPlayChangeMode = true;

            // The sequence is built once with auto-kill off, so it survives pausing and later
            // calls replay it. It is rebuilt only when it is missing or no longer active.
            if (_sequenceTween == null || !_sequenceTween.IsActive())
            {
                _sequenceTween = DOTween.Sequence().SetAutoKill(false)
                    .Append(_transMiddle.DOScaleY(1.3f, 0.4f).SetEase(Ease.Linear))
                    .Insert(0, _transMiddle.DOScaleZ(1.6f, 0.4f).SetEase(Ease.Linear))
                    .SetLoops(-1, LoopType.Yoyo);
            }

            _transMiddle.localScale = Vector3.one;
            _sequenceTween.Play();

            GameMgr.Instance.AddScore(10);
        }

        /// <summary>
        /// Disabling clears the flag, pauses the pulse and restores scale.
        /// </summary>
        public void OnDisable()
        {
            this.Reset();
        }
    }
}
