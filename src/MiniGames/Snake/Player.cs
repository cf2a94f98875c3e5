/*
 * Drives the snake head. Each frame it moves up at a fixed speed, turns mouse drags and the A and
 * D keys into sideways motion, and grows or shrinks a chain of pooled PlayerItem segments. Food
 * touched as a trigger adds segments. While the head touches a block, each interval takes one
 * point off the block and one segment off the snake, and each segment lost scores one. A hit that
 * finds no segment left ends the game. Init runs once before StartGame, and ClearData returns
 * every segment at game over.
 */
using FairyGUI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.Snake
{
    public class Player : MonoBehaviour
    {
        private Transform _bodyRoot;                // 身体节点
        private TextMesh _labelNum;                 // 数字显示

        /// <summary>
        /// World units per second of the upward velocity, reapplied every frame.
        /// </summary>
        [SerializeField]
        private float MoveYSpeed = 60;                      // Y速度
        [SerializeField]
        private float MoveXSpeed = 30;                      // X速度
        public float Velocity;

        private int _num;

        /// <summary>
        /// Mirrors the number of segments; the setter clamps at zero and refreshes the label.
        /// </summary>
        public int Num
        {
            get { return _num; }

            private set
            {
                _num = Mathf.Max(0, value);
                _labelNum.text = _num.ToString();
            }
        }

        private List<GameObject> _listBodyGo;       // 身体链表
        private float _stepX;
        private Rigidbody2D _rb;
        private Transform _firstBody;
        /// <summary>
        /// Spacing between segments: 30 times the grid scale.
        /// </summary>
        private float _size;
        private float _blockDecreaseInterval;

        private void Awake()
        {
            // Searches the whole scene for an object named Body, not a child of this object.
            _bodyRoot = GameObject.Find("Body").transform;
            _labelNum = transform.Find("Num").GetComponent<TextMesh>();
            _labelNum.GetComponent<MeshRenderer>().sortingOrder = 2;
            _listBodyGo = new List<GameObject>(100);
            _rb = GetComponent<Rigidbody2D>();
            _firstBody = transform.Find("Circle");

            _camera = Camera.main;
        }

        /// <summary>
        /// Scales _canMoveDistance in place, so a second call would multiply it again. Example with
        /// a scale of 1.38: segment spacing becomes 41.4 and the drag threshold 20 * 1.38 = 27.6.
        /// </summary>
        public void Init(float scale, float interval)
        {
            _stepX = scale;
            _blockDecreaseInterval = interval;
            _size = _stepX * 30;
            transform.localScale = Vector3.one * _stepX;
            _canMoveDistance *= _stepX;
        }

        /// <summary>
        /// Expects ClearData to have emptied the segment list, since the count is reset directly
        /// before four segments are added.
        /// </summary>
        public void StartGame()
        {
            _num = 0;
            _labelNum.text = "0";
            transform.localPosition = Vector3.zero;

            AddBody(4);
        }

        /// <summary>
        /// 增加身体
        /// </summary>
        /// <param name="num"></param>
        public void AddBody(int num)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject go = PoolMgr.Instance.Get(E_GoType.Snake);
                go.transform.SetParent(_bodyRoot, false);
                go.transform.localScale = _stepX * Vector3.one;

                var playerItem = go.GetOrAddComponent<PlayerItem>(string.Empty);
                playerItem.InitSize(_size);

                // Each new segment follows the current tail; the first one follows the Circle
                // child. Each starts _size below what it follows.
                if (_listBodyGo.Count > 0)
                {
                    playerItem.SetTarget(_listBodyGo[_listBodyGo.Count - 1].transform, _listBodyGo[_listBodyGo.Count - 1].transform.localPosition + Vector3.down * _size);
                }
                else
                {
                    playerItem.SetTarget(_firstBody, _firstBody.transform.position + Vector3.down * _size);
                }

                _listBodyGo.Add(go);
                Num++;
            }
        }

        /// <summary>
        /// 减少身体
        /// </summary>
        public void SubBody()
        {
            // Removes the tail segment, which no other segment follows.
            if (_listBodyGo.Count > 0)
            {
                GameObject playerGo = _listBodyGo[_listBodyGo.Count - 1];
                PoolMgr.Instance.Return(E_GoType.Snake, playerGo);
                PlayerItem item = playerGo.GetComponent<PlayerItem>();
                // A null target stops the segment's Update from moving it while it sits in the
                // pool.
                item.SetTarget(null, Vector3.zero);
                Num--;
                _listBodyGo.RemoveAt(_listBodyGo.Count - 1);

                GameMgrSnake.Instance.AddScore();
            }
            else
            {
                // With no segments left, clears contact and drag state so that nothing carries
                // into the next round.
                _isInCollider = false;
                GameMgrSnake.Instance.GameOver();
                _blockCollidering = null;
                _lastInputPos = Vector3.zero;
                _xMove = 0;
            }
        }

        /// <summary>
        /// Sideways drag distance, in world units, that must build up before a push is applied.
        /// </summary>
        [SerializeField]
        private float _canMoveDistance = 20;

        /// <summary>
        /// A zero vector marks that no previous drag sample exists, so the first sample only
        /// records a position.
        /// </summary>
        private Vector3 _lastInputPos = Vector3.zero;
        private float _xMove;

        private void Update()
        {
            if (GameMgrSnake.Instance.IsGameOver)
            {
                return;
            }

            // Vertical velocity is set fresh each frame, so any sideways velocity added below
            // lasts one frame only.
            _rb.velocity = Vector2.up * MoveYSpeed;
            if (Input.GetMouseButton(0))
            {
                Vector3 curPos = _camera.ScreenToWorldPoint(Input.mousePosition);

                if (_lastInputPos == Vector3.zero)
                {
                    _xMove = 0;
                }
                else
                {
                    // Example with a threshold of 27.6: drags of 10, 10 and 10 add up to 30. That
                    // exceeds 27.6, so the x velocity gains 30 * 30 = 900 for that frame and the
                    // total restarts at 0.
                    _xMove += (curPos.x - _lastInputPos.x);
                    if (_xMove > _canMoveDistance || _xMove < -_canMoveDistance)
                    {
                        _rb.velocity += Vector2.right * _xMove * MoveXSpeed;
                        _xMove = 0;
                    }
                }

                _lastInputPos = curPos;
            }
            if (Input.GetMouseButtonUp(0))
            {
                _lastInputPos = Vector3.zero;
                _xMove = 0;
            }

            // Keyboard steering moves the transform directly instead of changing velocity.
            if (Input.GetKey(KeyCode.D))
            {
                transform.Translate(Vector3.right * Time.deltaTime * MoveXSpeed);
            }
            else if (Input.GetKey(KeyCode.A))
            {
                transform.Translate(Vector3.left * Time.deltaTime * MoveXSpeed);
            }

            // Example with a 0.3 interval: a block worth 3 meeting a 5-segment snake drops to 2 at
            // once, to 1 at 0.3 s and to 0 at 0.6 s, when it is returned. The snake ends with 2
            // segments and 3 points scored.
            if (_isInCollider)
            {
                _collideTimer += Time.deltaTime;

                if (_collideTimer >= _blockDecreaseInterval)
                {
                    _collideTimer -= _blockDecreaseInterval;

                    _blockCollidering.Num--;

                    if (_blockCollidering.Num <= 0)     // 销毁方块
                    {
                        GameMgrSnake.Instance.ReturnItem(_blockCollidering);

                        _isInCollider = false;
                        _collideTimer = 0;
                    }

                    // Runs even on the hit that destroyed the block, so the last point still costs
                    // a segment.
                    SubBody();                          // 更新玩家状态
                }
            }
        }

        /// <summary>
        /// 清理所有身体缓存
        /// </summary>
        public void ClearData()
        {
            for (int i = 0; i < _listBodyGo.Count; i++)
            {
                PoolMgr.Instance.Return(E_GoType.Snake, _listBodyGo[i]);
            }

            _listBodyGo.Clear();
        }

        private Block _blockCollidering;
        private bool _isInCollider;
        private float _collideTimer;

        #region 触发器和碰撞器事件
        /// <summary>
        /// Only Food is handled here. It adds as many segments as the food's number, then the food
        /// goes back to the pool.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            if (GameMgrSnake.Instance.IsGameOver)
            {
                return;
            }

            var item = col.GetComponent<Food>();
            if (item != null &&
                item.GoType == E_GoType.Food)
            {
                AddBody(item.Num);
                GameMgrSnake.Instance.ReturnItem(item);
            }
        }

        private Camera _camera;

        private void OnCollisionEnter2D(Collision2D col)
        {
            if (GameMgrSnake.Instance.IsGameOver)
            {
                return;
            }

            GameObject colliderGo = col.gameObject;
            if (_blockCollidering == null ||
                _blockCollidering.gameObject != colliderGo)
            {
                // Only objects whose name starts with Block start a contact; walls and others are
                // ignored here.
                if (col.gameObject.name.StartsWith("Block"))
                {
                    _blockCollidering = colliderGo.GetComponent<Block>();
                    _isInCollider = true;
                    _collideTimer = _blockDecreaseInterval; // 保证一接触就能减方块
                }
            }
        }

        /// <summary>
        /// Clears contact only when leaving the block being worn down, not any other collider.
        /// </summary>
        private void OnCollisionExit2D(Collision2D col)
        {
            if (GameMgrSnake.Instance.IsGameOver)
            {
                return;
            }

            GameObject colliderGo = col.gameObject;
            if (_blockCollidering != null &&
                _blockCollidering.gameObject == colliderGo)
            {
                _blockCollidering = null;
                _isInCollider = false;
                _collideTimer = 0;
            }
        }
        #endregion
    }
}
