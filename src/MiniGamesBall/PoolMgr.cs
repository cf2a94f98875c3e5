/*
 * Keeps named pools of reusable GameObjects. Each pool is a queue of inactive instances plus a
 * PoolInfo that remembers the prefab and parent so the pool can grow. CreatePool must run before
 * Get or ReturnItem for that name. Get hands out an active object, and ReturnItem puts it back
 * under the pool parent and deactivates it. The game uses Ball and the ShapeType names as pool
 * keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGamesBall
{
    public class PoolInfo
    {
        public GameObject GoPrefab;
        public Transform ParentRoot;
    }

    public class PoolMgr : MonoBehaviour
    {
        Dictionary<string, Queue<GameObject>> _dicPools = new Dictionary<string, Queue<GameObject>>();
        Dictionary<string, PoolInfo> _dicPoolsInfo = new Dictionary<string, PoolInfo>();

        /// <summary>
        /// A name already in use logs an error and leaves the existing pool untouched; maxCnt only
        /// sets the queue's starting capacity, and the pool can still grow past it.
        /// </summary>
        public void CreatePool(string poolName, int initCnt, int maxCnt, GameObject goPrefab, Transform parentRoot)
        {
            if (_dicPools.ContainsKey(poolName))
            {
                DebugUtil.Error("Has Exist pool: " + poolName, true);
                return;
            }

            Queue<GameObject> poolQueue = new Queue<GameObject>(maxCnt);
            for (int i = 0; i < initCnt; i++)
            {
                // initCnt objects are made up front, parented without keeping their world position
                // and left inactive until Get.
                GameObject goItem = GameObject.Instantiate<GameObject>(goPrefab);
                goItem.transform.SetParent(parentRoot, false);
                goItem.SetActive(false);
                poolQueue.Enqueue(goItem);
            }
            this._dicPools.Add(poolName, poolQueue);

            PoolInfo info = new PoolInfo();
            info.GoPrefab = goPrefab;
            info.ParentRoot = parentRoot;
            this._dicPoolsInfo.Add(poolName, info);

        }

        public void ClearPool(string poolName)
        {
            Queue<GameObject> poolQueue = null;
            if (_dicPools.TryGetValue(poolName, out poolQueue))
            {
                // Only objects waiting in the queue are destroyed; objects already handed out are
                // not tracked and stay alive.
                while (poolQueue.Count > 0)
                {
                    GameObject goItem = poolQueue.Dequeue();
                    if (goItem != null)
                    {
                        GameObject.Destroy(goItem);
                    }
                }
                _dicPools.Remove(poolName);
            }

            PoolInfo info = null;
            if (_dicPoolsInfo.TryGetValue(poolName, out info))
            {
                info = null;
                _dicPoolsInfo.Remove(poolName);
            }

        }
        public GameObject Get(string poolName)
        {
            const bool isDebug = true;

            Queue<GameObject> poolQueue = null;
            if (!_dicPools.TryGetValue(poolName, out poolQueue))
            {
                DebugUtil.Error("pool is not existed: " + poolName, isDebug);
                return null;
            }

            GameObject goResult = null;
            // When the queue is empty, a fresh instance is built from the stored prefab, so Get
            // does not run dry for a created pool.
            if (poolQueue.Count > 0)
            {
                goResult = poolQueue.Dequeue();
            }
            else
            {
                PoolInfo info = null;
                if (_dicPoolsInfo.TryGetValue(poolName, out info))
                {
                    goResult = GameObject.Instantiate<GameObject>(info.GoPrefab);
                    goResult.transform.SetParent(info.ParentRoot, false);
                }
                else
                {
                    DebugUtil.Error("pool info is not existed: " + poolName, isDebug);
                    return null;
                }
            }

            // Reused and new objects are both activated here, so OnEnable handlers such as the
            // ball's colour reset run on every Get.
            goResult.SetActive(true);

            return goResult;
        }

        public void ReturnItem(string poolName, GameObject goItem)
        {
            const bool isDebug = true;
            Queue<GameObject> poolQueue = null;
            if (!this._dicPools.TryGetValue(poolName, out poolQueue))
            {
                DebugUtil.Error("pool is not existed: " + poolName, isDebug);
            }
            PoolInfo info = null;
            if (_dicPoolsInfo.TryGetValue(poolName, out info))
            {
                // Reparenting pulls the object out of the row it was placed under, so moving that
                // row later does not drag it along.
                goItem.transform.SetParent(info.ParentRoot);
            }
            poolQueue.Enqueue(goItem);
            goItem.SetActive(false);
        }

        private void OnDestroy()
        {
            _dicPools.Clear();
            _dicPoolsInfo.Clear();
        }

    }
}
