/*
 * Raises a container of spawn rows by one step per turn and fills rows with random shapes.
 * MoveNext is the per-turn entry point: it shifts each spawn point and spawns into index 0. Then
 * it either finishes at once or tweens the container with DOTween and finishes on completion,
 * calling the stored callback. Min and max cell counts grow with the turn count and live on this
 * manager, which each spawn point receives. ReStart resets position, counters and points before
 * spawning again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace MiniGamesBall
{
    public class SpwanManager : MonoBehaviour
    {
        /// <summary>
        /// One row step, used both to space the spawn points and for each turn's container rise.
        /// </summary>
        public float moveDistanceY = 1;
        public float moveTime = 0.5f;
        public float moveTimer;
        public List<SpawnPoint> Spwans = new List<SpawnPoint>();
        public bool isMoving;
        /// <summary>
        /// Holds one callback at a time: a new MoveNext replaces it, and FinishMoving clears it
        /// after running so it fires once.
        /// </summary>
        private Action onMoveNextFinished;
        public GameObject containerObject;
        public Vector3 startPosition;
        public Vector3 targetPos;
        public int moveCount;
        public int Rows = 10;
        [NonSerialized]
        public int currentMinCellCount;
        [NonSerialized]
        public int currentMaxCellCount;
        /// <summary>
        /// With these defaults max grows by 2 every turn and min by 1 every fourth turn; a zero
        /// interval would throw DivideByZeroException in UpgradeDifficulty's modulo.
        /// </summary>
        [SerializeField]
        int nTurnToUpgradeMaxCellCount = 1;
        [SerializeField]
        int upgradeMaxCellCount = 2;
        [SerializeField]
        int nTurnToUpgradeMinCellCount = 4;
        [SerializeField]
        int upgradeMinCellCount = 1;
        int startMinCellCount = 1;
        int startMaxCellCount = 4;

        #region Unity method
        private void Awake()
        {
            // Captured in Awake so InitParam can always move the container back to this start.
            containerObject = transform.Find("container").gameObject;
            startPosition = containerObject.transform.position;
        }

        void Start()
        {
            InitParam();
            InitContainer();
        }
        #endregion

        #region Public method
        public void ReStart()
        {
            InitParam();
            InitContainer();
            InitSpwan();
            MoveNext(null, true);
        }
        #endregion

        #region Private method
        private void InitParam()
        {
            moveCount = 0;
            containerObject.transform.position = startPosition;
            currentMinCellCount = startMinCellCount;
            currentMaxCellCount = startMaxCellCount;
        }

        void InitContainer()
        {
            // Child spawn points are collected only on the first call; ReStart reuses the same
            // list.
            if (Spwans.Count <= 0)
            {
                SpawnPoint[] spwanPoints = GetComponentsInChildren<SpawnPoint>();
                Spwans.AddRange(spwanPoints);
            }
            for (int i = 0; i < Spwans.Count; i++)
            {
                SpawnPoint point = Spwans[i];
                // Point i sits i steps above the start; for example, with step 1, point 3 is 3
                // units up. Index follows list order, and SpwanShapes looks points up by it.
                point.SetPosition(startPosition + new Vector3(0, i * moveDistanceY, 0));
                point.Index = i;
            }
        }

        public void InitSpwan()
        {
            moveCount = 0;
            // Fills indexes 0, 1 and 2. With fewer than three points, Find returns null and the
            // Spwan call throws.
            for (int i = 0; i < 3; i++)
                SpwanShapes(i);
        }

        public void MoveNext(Action callback, bool isImmediately = false)
        {
            onMoveNextFinished = callback;
            moveTimer = 0;
            isMoving = true;
            moveCount++;
            // For example, with start y 0, step 1 and the third MoveNext since reset, the target y
            // is 3. FinishMoving snaps the container there, which is its only movement in the
            // immediate path.
            targetPos = new Vector3(startPosition.x, startPosition.y + moveDistanceY * moveCount, startPosition.z);
            foreach (SpawnPoint point in Spwans)
            {
                point.MoveNext(Rows, startPosition - new Vector3(0, moveDistanceY, 0));
            }
            SpwanShapes();
            if (isImmediately)
            {
                FinishMoving();
            }
            else
            {
                containerObject.transform.DOMoveY(startPosition.y + moveDistanceY * moveCount, moveTime)
                .OnComplete(FinishMoving);
            }
            // Called after this turn's spawn, with moveCount already incremented.
            UpgradeDifficulty();
        }
        public void SpwanShapes(int index = 0)
        {
            SpawnPoint spawnPoint = Spwans.Find((s)=> {
                if (s.Index == index)
                    return true;
                return false;
            });
            bool isHaveCross = false;
            spawnPoint.Spwan(SpwanTypes(ref isHaveCross), this);
        }

        ShapeType[] SpwanTypes(ref bool isHaveCross)
        {
            //spwan shape count
            int spwanCount = UnityEngine.Random.Range(2, 7);
            ShapeType[] shapes = new ShapeType[spwanCount];
            int rnd;
            int startRnd = 1;
            for (int i = 0; i < spwanCount; i++)
            {
                // Rolls fall in startRnd..100: 1–30 Cross, 31–60 Circular, 61–80 Square, 81–100
                // Triangle. After one Cross, startRnd becomes 31, so a row holds at most one
                // Cross. The remaining odds become 30/70 Circular, 20/70 Square and 20/70
                // Triangle.
                rnd = UnityEngine.Random.Range(startRnd, 101);
                if (rnd <= 30)
                {
                    shapes[i] = ShapeType.Cross;
                    isHaveCross = true;
                    startRnd = 31;
                    continue;
                }
                else if (rnd <= 60)
                {
                    shapes[i] = ShapeType.Circular;
                    continue;
                }
                else if (rnd <= 80)
                {
                    shapes[i] = ShapeType.Square;
                    continue;
                }
                else
                {
                    shapes[i] = ShapeType.Triangle;
                    continue;
                }
            }
            return shapes;
        }
        private void FinishMoving()
        {
            containerObject.transform.position = targetPos;
            isMoving = false;
            moveTimer = 0f;

            // Invoked before the points' EndMove, then cleared so a later finish does not repeat
            // it.
            onMoveNextFinished?.Invoke();
            onMoveNextFinished = null;
            foreach (SpawnPoint point in Spwans)
            {
                point.EndMove();
            }
        }

        public void ReleaseSpawnPoint()
        {
            for (int i = 0; i < Spwans.Count; i++)
            {
                // A destroyed point compares equal to null in Unity and is skipped.
                if (Spwans[i] != null)
                {
                    Spwans[i].Release();
                }
            }
        }

        private void UpgradeDifficulty()
        {
            // Example with the defaults from reset: after four MoveNext calls, min is 1+1=2 and
            // max is 4+2×4=12.
            if (moveCount % nTurnToUpgradeMinCellCount == 0)
            {
                currentMinCellCount += upgradeMinCellCount;
            }
            if (moveCount % nTurnToUpgradeMaxCellCount == 0)
            {
                currentMaxCellCount += upgradeMaxCellCount;
            }
        }
        #endregion
    }
}
