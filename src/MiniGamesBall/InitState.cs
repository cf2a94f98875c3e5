/*
 * Sets up the ball game. Start runs as a coroutine that creates one pool per shape type and one
 * for balls from Resources prefabs. It yields a frame between pools to spread the loading. Then it
 * spawns the first rows, places them, enables the guide state and disables itself.
 */
namespace MiniGamesBall
{
    using System.Collections;
    using UnityEngine;

    public class InitState : BaseState
    {
        private PoolMgr objectPoolManager;
        private GuideState guideState;
        private SpwanManager spwanManager;

        protected override void Awake()
        {
            guideState = GetComponent<GuideState>();
        }

        private IEnumerator Start()
        {
            objectPoolManager = GameMgrBall.Instance.ObjectPoolManager;
            spwanManager = GameMgrBall.Instance.SpwanManager;
            objectPoolManager.CreatePool(ShapeType.Circular.ToString(), 10, 20, Resources.Load<GameObject>("Ball/Circular"), objectPoolManager.transform);
            yield return null;
            objectPoolManager.CreatePool(ShapeType.Cross.ToString(), 10, 15, Resources.Load<GameObject>("Ball/Cross"), objectPoolManager.transform);
            yield return null;
            objectPoolManager.CreatePool(ShapeType.Square.ToString(), 10, 20, Resources.Load<GameObject>("Ball/Square"), objectPoolManager.transform);
            yield return null;
            objectPoolManager.CreatePool(ShapeType.Triangle.ToString(), 10, 20, Resources.Load<GameObject>("Ball/Triangle"), objectPoolManager.transform);
            yield return null;
            // InputState takes balls with the key Ball, so this pool name must match that call.
            objectPoolManager.CreatePool("Ball", 30, 100, Resources.Load<GameObject>("Ball/Ball"), objectPoolManager.transform);
            yield return null;
            spwanManager.InitSpwan();
            // true skips the tween and finishes at once, and there is no callback to run.
            spwanManager.MoveNext(null, true);
            guideState.enabled = true;
            this.enabled = false;
        }
    }
}
