/*
 * Pools shadow objects per stage shape, so stages borrow and return them instead of instantiating
 * during play. Init clones each of five child templates ten times, parents the clones here
 * inactive, and does nothing on repeat calls. GetShadow and ReturnShadow both fold stage types
 * into pool keys through ChangeType, so several stage kinds share the cube or cylinder pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiniGamesJump
{
    public class JumpPoolShadow : MonoBehaviour
    {
        private Transform _resShadowCube;
        private Transform _resShadowCylinder;
        private Transform _resShadowUmbrella;
        private Transform _resShadowChair;
        private Transform _resShadowCup;
        /// <summary>
        /// Clones made per shape in Init. GetShadow never creates more, so an emptied queue makes
        /// it log an error and return null.
        /// </summary>
        const int NumPreCreateShadow = 10;

        private Dictionary<E_StageType, Queue<Transform>> _dicShadowPool;

        private bool _hasInit = false;

        public void Init()
        {
            if (_hasInit)
            {
                return;
            }

            _dicShadowPool = new Dictionary<E_StageType, Queue<Transform>>(4);
            _resShadowCube = transform.Find("ShadowCube");
            _resShadowCylinder = transform.Find("ShadowCylinder");
            _resShadowUmbrella = transform.Find("ShadowUmbrella");
            _resShadowChair = transform.Find("ShadowChair");
            _resShadowCup = transform.Find("ShadowCup");

            PreCreateShadow(_resShadowCube.gameObject, E_StageType.CubeNormal);
            PreCreateShadow(_resShadowCylinder.gameObject, E_StageType.CylinderNormal);
            PreCreateShadow(_resShadowUmbrella.gameObject, E_StageType.Unbrella);
            PreCreateShadow(_resShadowChair.gameObject, E_StageType.Chair);
            PreCreateShadow(_resShadowCup.gameObject, E_StageType.Cup);

            _hasInit = true;
        }

        /// <summary>
        /// Appends clones to the key's queue if it already exists, otherwise creates the queue
        /// first.
        /// </summary>
        private void PreCreateShadow(GameObject goPrefab, E_StageType stageType)
        {
            Queue<Transform> queue = null;
            if (!_dicShadowPool.TryGetValue(stageType, out queue))
            {
                queue = new Queue<Transform>(NumPreCreateShadow);
                _dicShadowPool.Add(stageType, queue);
            }

            for (int i = 0; i < NumPreCreateShadow; i++)
            {
                GameObject go = GameObject.Instantiate(goPrefab);
                // Passing false keeps the prefab's local transform under this root.
                go.transform.SetParent(this.transform, false);
                go.SetActive(false);
                queue.Enqueue(go.transform);
            }
        }

        /// <summary>
        /// Returns an activated shadow, or null when the folded key has no queue or an empty one,
        /// so callers must handle null.
        /// </summary>
        public Transform GetShadow(E_StageType stageType)
        {
            var key = ChangeType(stageType);
            Transform transShadow = null;
            Queue<Transform> queue = null;
            _dicShadowPool.TryGetValue(key, out queue);
            if (queue != null && queue.Count > 0)
            {
                transShadow = queue.Dequeue();
                transShadow.gameObject.SetActive(true);
            }
            else
            {
                DebugUtil.Error("no shadow items,stageType = " + key, true);
            }

            return transShadow;
        }

        /// <summary>
        /// Maps stage variants to the shadow shape they share. CubeNormal, CubeSpecial, Piano,
        /// Robot and MoFang use the cube pool, and both cylinder types use the cylinder pool. Any
        /// other type keeps its own value, which has no pool unless ReturnShadow creates one.
        /// </summary>
        private E_StageType ChangeType(E_StageType stageType)
        {
            E_StageType key = E_StageType.CubeNormal;
            switch (stageType)
            {
                case E_StageType.CubeNormal:
                case E_StageType.CubeSpecial:
                case E_StageType.Piano:
                case E_StageType.Robot:
                case E_StageType.MoFang:
                    key = E_StageType.CubeNormal;
                    break;
                case E_StageType.CylinderNormal:
                case E_StageType.CylinderSpecial:
                    key = E_StageType.CylinderNormal;
                    break;
                case E_StageType.Chair:
                    key = E_StageType.Chair;
                    break;
                case E_StageType.Unbrella:
                    key = E_StageType.Unbrella;
                    break;
                case E_StageType.Cup:
                    key = E_StageType.Cup;
                    break;
                default:
                    key = stageType;
                    break;
            }

            return key;
        }

        /// <summary>
        /// Accepts shadows for any key, creating the queue if needed. The shadow's scale is reset
        /// to one and it is deactivated before being queued.
        /// </summary>
        public void ReturnShadow(E_StageType stageType, Transform transShadow)
        {
            E_StageType key = ChangeType(stageType);

            Queue<Transform> queue = null;
            if (!_dicShadowPool.TryGetValue(key, out queue))
            {
                queue = new Queue<Transform>(NumPreCreateShadow);
                _dicShadowPool.Add(key, queue);
            }

            transShadow.localScale = Vector3.one;
            transShadow.gameObject.SetActive(false);
            queue.Enqueue(transShadow);
        }

        /// <summary>
        /// Drops the pool references; the pooled objects are children of this object and are
        /// destroyed with it.
        /// </summary>
        private void OnDestroy()
        {
            if (_dicShadowPool != null)
            {
                _dicShadowPool.Clear();
            }

            _dicShadowPool = null;
        }
    }
}
