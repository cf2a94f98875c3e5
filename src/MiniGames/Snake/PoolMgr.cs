/*
 * Keeps one queue of inactive, ready instances for each kind of pooled object: snake segment,
 * block, food and wall. PreLoadAsset fills the queues over four frames. Get activates an instance
 * and creates a single new one when its queue is empty. Return deactivates an object and queues it
 * again. Every new instance gets its Item component added and initialised once, and blocks also
 * receive GameMgrSnake's colours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGames.Snake
{
    /// <summary>
    /// 对象池
    /// </summary>
    public class PoolMgr : MonoBehaviour
    {
        [SerializeField]
        private GameObject PrefabSnake;       // 蛇身体对象池
        [SerializeField]
        private GameObject PrefabBlock;      // 方块对象池
        [SerializeField]
        private GameObject PrefabFood;       // 食物对象池
        [SerializeField]
        private GameObject PrefabWall;       // 墙壁对象池

        /// <summary>
        /// Each queue holds only deactivated objects ready for reuse.
        /// </summary>
        private Queue<GameObject> _queueUnusedSnake;    // 未使用蛇身体
        private Queue<GameObject> _queueUnusedBlock;    // 未使用方块
        private Queue<GameObject> _queueUnusedFood;     // 未使用食物
        private Queue<GameObject> _queueUnusedWall;     // 未使用墙壁

        public static PoolMgr Instance { get; private set; }

        private void Awake()
        {
            // The capacities below are only starting sizes; the queues grow as objects are
            // returned.
            Instance = this;
            _queueUnusedSnake = new Queue<GameObject>(100);
            _queueUnusedBlock = new Queue<GameObject>(50);
            _queueUnusedFood = new Queue<GameObject>(40);
            _queueUnusedWall = new Queue<GameObject>(40);
        }

        /// <summary>
        /// 异步加载部分常用资源
        /// </summary>
        public IEnumerator PreLoadAsset()
        {
            // Creates 100 segments, 100 blocks, 50 food and 50 walls, yielding between types to
            // spread the cost over frames.
            LoadGo<PlayerItem>(PrefabSnake, _queueUnusedSnake, 100);
            yield return null;

            LoadGo<Block>(PrefabBlock, _queueUnusedBlock, 100);
            yield return null;

            LoadGo<Food>(PrefabFood, _queueUnusedFood, 50);
            yield return null;

            LoadGo<Wall>(PrefabWall, _queueUnusedWall, 50);
            yield return null;
        }

        /// <summary>
        /// Adds the T component at creation and calls Init once, so an instance keeps the same
        /// component across reuse.
        /// </summary>
        private void LoadGo<T>(GameObject goPrefab, Queue<GameObject> queue, int num) where T : Item
        {
            for (int i = 0; i < num; i++)
            {
                GameObject go = Instantiate<GameObject>(goPrefab);
                var item = go.AddComponent<T>();
                item.Init();

                // Reads colours through GameMgrSnake.Instance, which must exist before preload
                // runs.
                if (item is Block)
                {
                    (item as Block).SetColors(GameMgrSnake.Instance.cellColors, GameMgrSnake.Instance.colorStep);
                }

                go.SetActive(false);
                queue.Enqueue(go);
            }
        }

        private GameObject GetGo<T>(GameObject goPrefab, Queue<GameObject> queue) where T : Item
        {
            GameObject go = null;

            // An empty queue grows by a single instance, so Dequeue below always has an object to
            // take.
            if (queue.Count <= 0)
            {
                LoadGo<T>(goPrefab, queue, 1);
            }

            go = queue.Dequeue();
            go.SetActive(true);

            return go;
        }

        /// <summary>
        /// For any type other than the four handled here, the result is null.
        /// </summary>
        public GameObject Get(E_GoType type)
        {
            GameObject go = null;

            switch (type)
            {
                case E_GoType.Snake:
                    go = GetGo<PlayerItem>(PrefabSnake, _queueUnusedSnake);
                    break;
                case E_GoType.Block:
                    go = GetGo<Block>(PrefabBlock, _queueUnusedBlock);
                    break;
                case E_GoType.Food:
                    go = GetGo<Food>(PrefabFood, _queueUnusedFood);
                    break;
                case E_GoType.Wall:
                    go = GetGo<Wall>(PrefabWall, _queueUnusedWall);
                    break;
            }

            return go;
        }

        /// <summary>
        /// The caller's type picks the queue; any type not listed is ignored, and the object stays
        /// active.
        /// </summary>
        public void Return(E_GoType type, GameObject go)
        {
            switch (type)
            {
                case E_GoType.Snake:
                    ReturnItem(_queueUnusedSnake, go);
                    break;
                case E_GoType.Block:
                    ReturnItem(_queueUnusedBlock, go);
                    break;
                case E_GoType.Food:
                    ReturnItem(_queueUnusedFood, go);
                    break;
                case E_GoType.Wall:
                    ReturnItem(_queueUnusedWall, go);
                    break;
            }
        }

        private void ReturnItem(Queue<GameObject> queue, GameObject go)
        {
            go.SetActive(false);
            queue.Enqueue(go);
        }

        /// <summary>
        /// Resets Instance so that nothing reaches this pool after the scene unloads.
        /// </summary>
        private void OnDestroy()
        {
            _queueUnusedSnake.Clear();
            _queueUnusedSnake = null;
            _queueUnusedBlock.Clear();
            _queueUnusedBlock = null;
            _queueUnusedFood.Clear();
            _queueUnusedFood = null;
            _queueUnusedWall.Clear();
            _queueUnusedWall = null;

            PrefabSnake = null;
            PrefabBlock = null;

            Instance = null;
        }
    }
}
