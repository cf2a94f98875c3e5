/*
 * Pools the 33 stage kinds loaded from Resources and tracks which stages are in the scene. Init
 * loads each prefab, makes one inactive instance per kind and finds the shadow pool, so it must
 * run before SpawnStage. SpawnStage picks a random kind, reuses or instantiates a stage of that
 * kind, and recycles the oldest in-scene stage. ClearData returns every in-scene stage and its
 * shadow, and ClearGame drops all references.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiniGamesJump
{
    public class JumpPoolStage
    {
        /// <summary>
        /// Prefabs load from Jump/Stage/Stage_1 through Stage_33; a stage's Index is its zero-based
        /// slot in these arrays.
        /// </summary>
        public const int STAGE_CNT = 33;
        private Queue<StageBase>[] _dicStageUnUsed;
        private Transform _transStagesRoot;
        private GameObject[] _stageRes;
        private Queue<StageBase> _queueStageInScene;
        /// <summary>
        /// The kind picked last; SpawnStage never picks the same kind twice in a row.
        /// </summary>
        private int _currentStageIndex;
        private JumpPoolShadow _poolShadow;
        private bool _hasInit = false;

        public void Init()
        {
            if (_hasInit)
            {
                return;
            }

            _poolShadow = GameObject.Find("StageShadowRoot").GetComponent<JumpPoolShadow>();
            _currentStageIndex = -1;
            _dicStageUnUsed = new Queue<StageBase>[STAGE_CNT];
            _stageRes = new GameObject[STAGE_CNT];
            _queueStageInScene = new Queue<StageBase>(10);
            _transStagesRoot = GameObject.Find("StageRoot").transform;
            for (int i = 0; i < STAGE_CNT; i++)
            {
                GameObject goRes =
                    Resources.Load<GameObject>(string.Format("Jump/Stage/Stage_{0}", i + 1));
                _stageRes[i] = goRes;

                StageBase stageBase = InstOneStage(i);
                stageBase.gameObject.SetActive(false);
                Queue<StageBase> queue = new Queue<StageBase>(10);
                queue.Enqueue(stageBase);
                _dicStageUnUsed[i] = queue;
            }

            _hasInit = true;
        }

        public void ClearData()
        {
            while (_queueStageInScene.Count > 0)
            {
                var stage = _queueStageInScene.Dequeue();
                stage.gameObject.SetActive(false);
                _dicStageUnUsed[stage.Index].Enqueue(stage);
                _poolShadow.ReturnShadow(stage.StageType, stage.TransShadow);
            }
        }

        public void ClearGame()
        {
            for (int i = 0; i < _dicStageUnUsed.Length; i++)
            {
                if (_dicStageUnUsed[i] != null)
                {
                    _dicStageUnUsed[i].Clear();
                }
            }

            _dicStageUnUsed = null;
            _stageRes = null;
            _queueStageInScene.Clear();
            _poolShadow = null;
        }

        /// <summary>
        /// endIndex is exclusive, as with integer Random.Range, so fromIndex 0 and endIndex 5 draws
        /// from 0 to 4, excluding the previous kind. The clamped range must hold at least one index
        /// besides the previous pick, or the draw loop never exits.
        /// </summary>
        public StageBase SpawnStage(int fromIndex, int endIndex)
        {
            StageBase stage = null;
            fromIndex = Mathf.Max(0, fromIndex);
            endIndex = Mathf.Min(endIndex, STAGE_CNT);
            var rand = 0;
            do
            {
                rand = Random.Range(fromIndex, endIndex);
            } while (rand == _currentStageIndex);

            _currentStageIndex = rand;
            var queue = _dicStageUnUsed[rand];
            if (queue.Count > 0)
            {
                stage = queue.Dequeue();
                stage.gameObject.SetActive(true);
            }
            else
            {
                stage = InstOneStage(rand);
            }

            _queueStageInScene.Enqueue(stage);
            // Keeps at most eight stages in the scene: enqueuing the ninth recycles the oldest one
            // and sends its shadow back to the shadow pool.
            if (_queueStageInScene.Count >= 9)
            {
                var oldStage = _queueStageInScene.Dequeue();
                oldStage.gameObject.SetActive(false);
                _dicStageUnUsed[oldStage.Index].Enqueue(oldStage);
                _poolShadow.ReturnShadow(oldStage.StageType, oldStage.TransShadow);
            }

            // Scale and per-kind state are reset for reused and new stages alike.
            stage.transform.localScale = Vector3.one;
            stage.Reset();

            return stage;
        }

        /// <summary>
        /// Instantiates under StageRoot, keeping the local transform, and records the kind index
        /// used later to return the stage to its queue.
        /// </summary>
        private StageBase InstOneStage(int stageIndex)
        {
            var go = GameObject.Instantiate(_stageRes[stageIndex]);
            StageBase stageBase = go.GetComponent<StageBase>();
            stageBase.Index = stageIndex;
            go.transform.SetParent(_transStagesRoot, false);
            return stageBase;
        }
    }
}
