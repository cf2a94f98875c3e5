/*
 * Base for pooled game objects; each one carries the pool type that GameMgrSnake.ReturnItem uses.
 */
using UnityEngine;

namespace MiniGames.Snake
{
    /// <summary>
    /// 游戏物体基类
    /// </summary>
    public abstract class Item : MonoBehaviour
    {
        public E_GoType GoType { get; set; }

        public abstract void Init();
    }
}
