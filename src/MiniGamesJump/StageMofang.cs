/*
 * A stage whose middle piece starts turned -90 degrees about y. The first ChangeMode after Reset
 * rotates it back to zero over 0.4 s and awards 20 points; later calls do nothing.
 */
using DG.Tweening;
using UnityEngine;

namespace MiniGamesJump
{
    public class StageMofang : StageBase
    {
        private Transform _transMiddle;

        public StageMofang()
        {
            StageType = E_StageType.MoFang;
        }

        void Awake()
        {
            _transMiddle = transform.Find("Box_028_up");
        }

        public override void Reset()
        {
            _hasPlayChangeMode = false;
            _transMiddle.localEulerAngles = Vector3.down * 90;
        }

        public override void ChangeMode()
        {
            if (_hasPlayChangeMode)
            {
                return;
            }

            _hasPlayChangeMode = true;
            _transMiddle.DOLocalRotate(Vector3.zero, 0.4f);

            GameMgr.Instance.AddScore(20);
        }
    }
}
