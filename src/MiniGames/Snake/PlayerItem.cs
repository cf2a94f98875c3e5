/*
 * Makes one body segment trail the transform ahead of it. SetTarget snapshots a point _size below
 * that transform, and Update slides the segment from its start to that snapshot, taking a new
 * snapshot on arrival. InitSize must come before SetTarget, because the offset is read there. A
 * null target freezes the segment.
 */
using FairyGUI;
using UnityEngine;

namespace MiniGames.Snake
{
    /// <summary>
    /// 身体方块
    /// </summary>
    public class PlayerItem : Item
    {
        private Transform Target;               // 目标

        private Vector3 _lastTargetPos;         // 目标上一次的坐标
        private Vector3 _beginPos;              // 起始坐标
        private float _timer;                   // 计时器
        private float _size;                    // 方块大小

        private void Update()
        {
            if (Target == null)
            {
                return;
            }

            _timer += Time.deltaTime;

            // Within one unit of the snapshot, it snaps there and resamples the target.
            if (Vector3.Distance(transform.position, _lastTargetPos) < 1)
            {
                transform.position = _lastTargetPos;

                SetTarget(Target, _lastTargetPos);
            }
            else
            {
                // The Lerp factor is clamped at 1, so a slide finishes after 0.05 s.
                transform.position = Vector3.Lerp(_beginPos, _lastTargetPos, _timer * 20);
            }
        }

        public override void Init()
        {
        }

        public void InitSize(float size)
        {
            _size = size;
        }

        public void SetTarget(Transform target, Vector3 pos)
        {
            Target = target;
            _beginPos = pos;
            transform.position = pos;

            if (Target != null)
            {
                _lastTargetPos = Target.transform.position + Vector3.down * _size;
            }

            _timer = 0;
        }
    }
}
