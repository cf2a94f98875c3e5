/*
 * Runs the endless snake board. It sizes a column grid from the screen and spawns rows of blocks,
 * food and walls above the climbing player. It also recycles items that fall far below, keeps the
 * score and switches between waiting, playing and game over. Start sets up the screen and grid,
 * waits for PoolMgr to preload, initialises Player and builds ten opening rows; play then begins
 * on the first key or mouse press. Each frame LateUpdate adds at most one row and returns
 * off-screen items, while Player calls back into AddScore, ReturnItem and GameOver. ReStartGame
 * returns every tracked item, rebuilds the board and starts play at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.Snake
{
    public class GameMgrSnake : MonoBehaviour
    {
        /// <summary>
        /// Handed by PoolMgr to every Block it creates, through Block.SetColors, together with
        /// colorStep.
        /// </summary>
        public Color[] cellColors;
        public int colorStep = 10;

        /// <summary>
        /// Screen width in design units, scaled so that the visible height is always DesignHeight.
        /// </summary>
        private float _screenWidth;             // 屏幕宽度
        /// <summary> 设计高度 </summary>
        private const float DesignHeight = 1280;

        /// <summary> 方块列数 </summary>
        [SerializeField]
        private int _numberOfColumn = 5;
        /// <summary> 方块(水平)间隔 </summary>
        private const float _spanBetweenBorder = 5;
        /// <summary> 方块(垂直)间隔 </summary>
        private const float _spanBetweenBlock = 2;
        /// <summary> 方块宽度 </summary>
        private float _widthBlock;
        private Rect _screenRect;               // 屏幕区域
        /// <summary>
        /// Scale applied to every spawned item and to the player; it equals the cell width divided
        /// by 100.
        /// </summary>
        private float _stepX;                   

        [SerializeField]
        private Transform BlockContainer;       // 方块节点
        [SerializeField]
        private Player _player;                 // 玩家
        [SerializeField]
        private Transform _transCamera;         // 摄像机节点

        /// <summary>
        /// These four weights are summed in Awake into _gaiLvMax. CreateLine draws a value up to
        /// that sum and picks Food, Block or Wall by cumulative bands; _gaiLvEmpty only widens the
        /// range that is left empty.
        /// </summary>
        [SerializeField]
        private float _gaiLvEmpty = 30;
        [SerializeField]
        private float _gaiLvBlock = 30;
        [SerializeField]
        private float _gaiLvFood = 20;
        [SerializeField]
        private float _gaiLvWall = 20;
        /// <summary>
        /// Overwritten in Awake with the sum of the four weights above.
        /// </summary>
        private float _gaiLvMax = 100;

        /// <summary>
        /// Relative weights for a food item worth 1 to 5 segments, read by GetFoodNum.
        /// </summary>
        [SerializeField]
        private float _gaiLvFood1 = 30;
        [SerializeField]
        private float _gaiLvFood2 = 25;
        [SerializeField]
        private float _gaiLvFood3 = 20;
        [SerializeField]
        private float _gaiLvFood4 = 15;
        [SerializeField]
        private float _gaiLvFood5 = 10;
        private float _gaiLvFoodMax;

        /// <summary>
        /// Relative weights for block values in the ranges 1-10, 11-20, 21-30, 31-40 and 41-50,
        /// read by GetScore.
        /// </summary>
        [SerializeField]
        private float _gaiLvScore10 = 45;
        [SerializeField]
        private float _gaiLvScore20 = 27;
        [SerializeField]
        private float _gaiLvScore30 = 15;
        [SerializeField]
        private float _gaiLvScore40 = 10;
        [SerializeField]
        private float _gaiLvScore50 = 3;
        private float _gaiLvScoreMax;

        /// <summary>
        /// Starts true, so row creation, camera follow and player movement stay idle until setup
        /// finishes and input arrives.
        /// </summary>
        public bool IsGameOver { get; private set; } = true;

        [SerializeField]
        private UIPlayAgain _uiPlayAgain;       // 游戏结束界面
        [SerializeField]
        private Text _labelScore;               // 结算分数
        [SerializeField]
        private GameObject _goTipLabel;         // 游戏提示文字
        private int _score;                     // 当前分数
        /// <summary>
        /// The setter also refreshes _labelScore, so that label must be assigned before any score
        /// change.
        /// </summary>
        private int score            
        {
            get { return _score; }

            set
            {
                _score = value;
                _labelScore.text = _score.ToString();
            }
        }
        [SerializeField]
        private float _blockDestroyInterval = 0.3f; // 减块时间间隔

        /// <summary>
        /// Awake allocates both row arrays with five entries, so _numberOfColumn must not exceed 5.
        /// </summary>
        private E_GoType[] _lastRow;            // 上一行
        /// <summary>
        /// CreateLine copies this into _lastRow before filling it. A cell can then check the same
        /// column in the row below and the left neighbour in the row being built.
        /// </summary>
        private E_GoType[] _currentRow;         // 当前行
        private int _blockIndex;                // 当前行数
        /// <summary>
        /// Index of the next row that is filled entirely with blocks; it is compared against
        /// _blockIndex.
        /// </summary>
        private int _nextAllBlockRowIndex;      // 下一行全是方块的行数
        private const int FirstAllBlockRowIndex = 4; // 第一行全满方块的行数
        /// <summary>
        /// World Y the player must come within one cell width of before the next row is built.
        /// </summary>
        private float _lastCreateLineY;         // 上一次创建行的Y坐标
        private bool _isFirstTouch = true;      // 是否是第一次触摸

        /// <summary>
        /// Items are kept in creation order, so the lowest rows come first; ClearUnVisibleGo
        /// depends on this.
        /// </summary>
        private List<Item> _listGoUseing;       // 正在使用的方块/食物/墙

        public static GameMgrSnake Instance { get; private set; }
        /// <summary> 是否已开始过一局（大厅进入时重置） </summary>
        public static bool HasStartOneGame;

        /// <summary>
        /// Instance must be set here, because PoolMgr.LoadGo reads cellColors through it during
        /// preload.
        /// </summary>
        private void Awake()
        {
            Instance = this;

            // With the defaults, the sums are 30+30+20+20 = 100, 30+25+20+15+10 = 100 and
            // 45+27+15+10+3 = 100.
            _gaiLvMax = _gaiLvEmpty + _gaiLvBlock + _gaiLvFood + _gaiLvWall;
            _gaiLvFoodMax = _gaiLvFood1 + _gaiLvFood2 + _gaiLvFood3 + _gaiLvFood4 + _gaiLvFood5;
            _gaiLvScoreMax = _gaiLvScore10 + _gaiLvScore20 + _gaiLvScore30 + _gaiLvScore40 + _gaiLvScore50;
            _lastRow = new E_GoType[5];
            _currentRow = new E_GoType[5];
            _listGoUseing = new List<Item>(300);
        }

        private bool _isReady = false;
        private IEnumerator Start()
        {
            _isReady = false;
            _goTipLabel.gameObject.SetActive(true);

            // Screen setup must come first, because SetUpGrid reads _screenRect.
            SetUpScreen();                      // 初始化屏幕
            SetUpGrid();                        // 初始化方块间距
            _uiPlayAgain.Init();                // 初始化游戏结束界面

            // Waits until the pool has created its objects, so the opening rows are taken from
            // ready instances.
            yield return PoolMgr.Instance.PreLoadAsset();   // 预加载资源

            _player.Init(_stepX, _blockDestroyInterval);      // 初始化玩家
            yield return StartGame(false);                          // 开始游戏
        }

        /// <summary>
        /// Runs after Update has moved the player, so row creation and recycling use this frame's
        /// position.
        /// </summary>
        private void LateUpdate()
        {
            CreateLineIfNeed();                 // 检查是否需要新建行
            ClearUnVisibleGo();                 // 检查是否有可回收方块/食物
        }

        private void Update()
        {
            if (!IsGameOver && _isReady)
            {
                MoveCamera();                   // 移动摄像回机
            }

            // Input.anyKey is also true while a mouse button is held. _isFirstTouch is never reset
            // in this class, so only the first round waits here; restarts start through
            // StartGame(true).
            if (_isFirstTouch && _isReady && Input.anyKey)
            {
                _isFirstTouch = false;
                HasStartOneGame = true;
                _goTipLabel.gameObject.SetActive(false);

                IsGameOver = false;
            }
        }

        /// <summary>
        /// 检查是否需要创建新行
        /// </summary>
        private void CreateLineIfNeed()
        {
            if (IsGameOver)
                return;

            // Example with a 138-unit cell: at the start of play the line is at 0 and the player
            // at 0, so 0 + 138 > 0. One row is built and the line moves to 138. The next row waits
            // until the player rises above 0.
            if ((_player.transform.position.y + _widthBlock) > _lastCreateLineY)
            {
                CreateLine();
                _lastCreateLineY += _widthBlock;
            }
        }

        /// <summary>
        /// Copies only the player's Y; the camera keeps its own X and Z.
        /// </summary>
        private void MoveCamera()
        {
            Vector3 playerPos = _player.transform.position;
            playerPos.z = _transCamera.transform.position.z;
            playerPos.x = _transCamera.transform.position.x;

            _transCamera.transform.position = playerPos;
        }

        private IEnumerator StartGame(bool startGameImme)
        {
            // Keeps CreateLineIfNeed and Player idle while the board is rebuilt over the next
            // frames.
            IsGameOver = true;

            score = 0;
            _uiPlayAgain.gameObject.SetActive(false);
            _labelScore.gameObject.SetActive(true);

            // Places the container's origin at the left screen edge. Example: with a 1280 design
            // height and a 138 cell, it sits at y = (1280 + 138) / 2 = 709.
            BlockContainer.transform.position = new Vector3(_screenRect.x, (_screenRect.height + _widthBlock) * 0.5f, 0);
            _blockIndex = 0;
            _nextAllBlockRowIndex = FirstAllBlockRowIndex;
            for (int i = 0; i < _numberOfColumn; i++)
            {
                _lastRow[i] = E_GoType.Empty;
                _currentRow[i] = E_GoType.Empty;
            }
            _player.transform.position = Vector3.zero;
            // Puts the camera back at the origin, 10 units toward the viewer.
            _transCamera.transform.position = Vector3.back * 10;
            // Builds ten opening rows, one per frame, so the work is spread over frames.
            for (int i = 0; i < 10; i++)
            {
                CreateLine();
                yield return null;
            }

            _player.StartGame();

            // Taken after Player.StartGame has reset the player to its local origin.
            _lastCreateLineY = _player.transform.position.y;

            // A restart plays at once; the first round waits for input in Update.
            if (startGameImme)
            {
                IsGameOver = false;
            }

            _isReady = true;
        }

        /// <summary>
        /// 初始化屏幕
        /// </summary>
        private void SetUpScreen()
        {
            // Example: a 1080x1920 screen gives 1080 * 1280 / 1920 = 720 units, so the rectangle
            // spans x from -360 to 360 and y from -640 to 640.
            _screenWidth = Screen.width * DesignHeight / Screen.height;
            _screenRect = new Rect(-_screenWidth * 0.5f, -0.5f * DesignHeight, _screenWidth, DesignHeight);
        }

        /// <summary>
        /// 初始化方块间距
        /// </summary>
        private void SetUpGrid()
        {
            // Subtracts both border margins and two block gaps per column, then divides by the
            // column count. Example with width 720 and 5 columns: (720 - 10 - 20) / 5 = 138, times
            // 0.01 gives 1.38.
            _stepX = ((_screenRect.width) - _spanBetweenBorder * 2 - _numberOfColumn * 2 * _spanBetweenBlock) / _numberOfColumn * 0.01f;
            _widthBlock = _stepX * 100;
        }

        private int GetFoodNum()
        {
            // The float overload returns a value from 1 to the sum inclusive. Example with the
            // defaults: a rate of 60 passes 30 and 55 but not 75, so the food is worth 3.
            float rate = Random.Range(1, _gaiLvFoodMax);

            if (rate <= _gaiLvFood1)
            {
                return 1;
            }
            else if (rate <= (_gaiLvFood1 + _gaiLvFood2))
            {
                return 2;
            }
            else if (rate <= (_gaiLvFood1 + _gaiLvFood2 + _gaiLvFood3))
            {
                return 3;
            }
            else if (rate <= (_gaiLvFood1 + _gaiLvFood2 + _gaiLvFood3 + _gaiLvFood4))
            {
                return 4;
            }
            else
            {
                return 5;
            }
        }

        private int GetScore()
        {
            // The int ranges below exclude their upper bound. Example: a rate of 80 passes 45 and
            // 72 but not 87, so the value lies from 21 to 30.
            float rate = Random.Range(1, _gaiLvScoreMax);

            if (rate <= _gaiLvScore10)
            {
                return Random.Range(1, 11);
            }
            else if (rate <= (_gaiLvScore10 + _gaiLvScore20))
            {
                return Random.Range(11, 21);
            }
            else if (rate <= (_gaiLvScore10 + _gaiLvScore20 + _gaiLvScore30))
            {
                return Random.Range(21, 31);
            }
            else if (rate <= (_gaiLvScore10 + _gaiLvScore20 + _gaiLvScore30 + _gaiLvScore40))
            {
                return Random.Range(31, 41);
            }
            else
            {
                return Random.Range(41, 51);
            }
        }

        /// <summary>
        /// 创建新的一行
        /// </summary>
        private void CreateLine()
        {
            GameObject go = null;
            bool canCreateWall;

            for (int i = 0; i < _numberOfColumn; i++)           // 暂存前一行的状态
            {
                _lastRow[i] = _currentRow[i];
            }

            // A full row ignores the weights, and all its blocks are placed regardless of the
            // column below.
            bool isAllBlock = (_blockIndex == _nextAllBlockRowIndex);

            for (int i = 0; i < _numberOfColumn; i++)
            {
                go = null;
                canCreateWall = true;       // 墙体生成的必要条件

                // The flag is read only by the Block branch below. A random block is skipped when
                // the same column in the row below is a block, or when this row directly precedes
                // a full row.
                if (_lastRow[i] == E_GoType.Block || _blockIndex == _nextAllBlockRowIndex - 1)  // 上一行/等待生成全满方块的前一行，无法生成墙体，否则会封死玩家路径
                {
                    canCreateWall = false;
                }

                if (isAllBlock)                                                     // 生成一行全满方块
                {
                    go = PoolMgr.Instance.Get(E_GoType.Block);
                    var block = go.GetComponent<Block>();

                    // Blocks in the first full row are worth only 1 or 2.
                    if (_blockIndex == FirstAllBlockRowIndex)   // 游戏开始拿到分数较低
                    {
                        block.Num = Random.Range(1, 3);
                    }
                    else
                    {
                        block.Num = GetScore();
                    }

                    _currentRow[i] = E_GoType.Block;
                }
                else
                {
                    // With the default weights: up to 20 gives Food, above 20 and up to 50 gives
                    // Block, and above 50 up to 70 gives Wall; the rest stays empty. Blocks and
                    // walls never appear in rows at or below the first full row.
                    float rand = Random.Range(0, _gaiLvMax);

                    if (rand <= _gaiLvFood)                                     // 生成食物
                    {
                        go = PoolMgr.Instance.Get(E_GoType.Food);
                        go.GetComponent<Food>().SetNum(GetFoodNum());

                        _currentRow[i] = E_GoType.Food;
                    }
                    else if (canCreateWall && (_blockIndex > FirstAllBlockRowIndex) && (rand > _gaiLvFood) && (rand <= (_gaiLvBlock + _gaiLvFood)))  //生成方块
                    {
                        go = PoolMgr.Instance.Get(E_GoType.Block);
                        go.GetComponent<Block>().Num = GetScore();

                        _currentRow[i] = E_GoType.Block;
                    }
                    else if ((i != 0) && (_blockIndex > FirstAllBlockRowIndex) && (_currentRow[i - 1] != E_GoType.Block) && rand > (_gaiLvBlock + _gaiLvFood) && (rand <= (_gaiLvBlock + _gaiLvFood + _gaiLvWall)))     // 生成墙壁
                    {
                        // A wall is placed only outside column 0, above the first full row, and
                        // when its left neighbour in this row is not a block.
                        go = PoolMgr.Instance.Get(E_GoType.Wall);

                        _currentRow[i] = E_GoType.Wall;
                    }
                    else                            // 留空
                    {
                        // Also reached when the Block or Wall band is drawn but its conditions
                        // fail, so empty cells exceed their own weight.
                        _currentRow[i] = E_GoType.Empty;
                    }
                }

                if (go != null)
                {
                    // Scaled to the grid and parented without keeping world position, so the local
                    // coordinates below are relative to BlockContainer.
                    go.transform.localScale = _stepX * Vector3.one;
                    go.transform.SetParent(BlockContainer, false);

                    if (_currentRow[i] == E_GoType.Wall)
                    {
                        // Walls drop the half-width term, so their local origin sits at the left
                        // of the cell instead of its centre.
                        go.transform.localPosition = new Vector3(_spanBetweenBorder + i * (2 * _spanBetweenBlock + _widthBlock) + _spanBetweenBlock, _spanBetweenBlock, 0) + Vector3.up * _blockIndex * (_widthBlock + 2 * _spanBetweenBlock);
                    }
                    else
                    {
                        // Example with a 138 cell, column 2 and row 3: x = 5 + 2 * 142 + 2 + 69 =
                        // 360 and y = 2 + 3 * 142 = 428.
                        go.transform.localPosition = new Vector3(_spanBetweenBorder + i * (2 * _spanBetweenBlock + _widthBlock) + _spanBetweenBlock + 0.5f * _widthBlock, _spanBetweenBlock, 0) + Vector3.up * _blockIndex * (_widthBlock + 2 * _spanBetweenBlock);
                    }

                    // Appended in creation order, which keeps lower rows ahead in the list.
                    _listGoUseing.Add(go.GetComponent<Item>());
                }
            }

            if (_blockIndex == _nextAllBlockRowIndex)            // 计算下一行全满方块行数
            {
                // The next full row comes 10 to 16 rows later, since the int range excludes 17.
                _nextAllBlockRowIndex += Random.Range(10, 17);
            }

            _blockIndex++;
        }

        /// <summary>
        /// 回收食物\方块
        /// </summary>
        /// <param name="item"></param>
        public void ReturnItem(Item item)
        {
            // Returns the object to the pool first, then drops it from tracking if it is still
            // listed. Eaten food and destroyed blocks leave the list this way, not through
            // ClearUnVisibleGo.
            PoolMgr.Instance.Return(item.GoType, item.gameObject);

            if (_listGoUseing.Contains(item))
            {
                _listGoUseing.Remove(item);
            }
        }

        /// <summary>
        /// 检查回收食物\方块
        /// </summary>
        private void ClearUnVisibleGo()
        {
            // Example: with the player at y 2000, items below 2000 - 0.7 * 1280 = 1104 are
            // recycled.
            float minY = _player.transform.position.y - _screenRect.height * 0.7f;
            int i = 0;

            // Walks from the oldest item, returns at most 100 per frame, and stops at the first
            // item still above the limit.
            for (i = 0; (i < _listGoUseing.Count) && (i < 100); i++)
            {
                if (_listGoUseing[i].transform.position.y < minY)
                {
                    PoolMgr.Instance.Return(_listGoUseing[i].GoType, _listGoUseing[i].gameObject);
                }
                else
                {
                    break;
                }
            }

            // Removes exactly the prefix returned above; when i is 0, nothing is removed.
            if (i >= 0)
            {
                _listGoUseing.RemoveRange(0, i);
            }
        }

        /// <summary>
        /// 回收全部食物\方块
        /// </summary>
        private void ClearAllGo()
        {
            // Returns every tracked item regardless of position, before a restart.
            for (int i = 0; i < _listGoUseing.Count; i++)
            {
                PoolMgr.Instance.Return(_listGoUseing[i].GoType, _listGoUseing[i].gameObject);
            }

            _listGoUseing.Clear();
        }

        /// <summary>
        /// 游戏结束
        /// </summary>
        public void GameOver()
        {
            // Stops movement and row creation first, then clears the snake's segments and shows
            // the result screen with the final score.
            IsGameOver = true;

            _player.ClearData();
            _player.gameObject.SetActive(false);

            _uiPlayAgain.gameObject.SetActive(true);
            _labelScore.gameObject.SetActive(false);

            _uiPlayAgain.SetScore(score);
        }

        /// <summary>
        /// 增加分数
        /// </summary>
        public void AddScore()
        {
            // Called by Player once for each segment lost against a block.
            score++;
        }

        /// <summary>
        /// 重新开始游戏
        /// </summary>
        public void ReStartGame()
        {
            // Items must be returned before StartGame rebuilds the rows, or old and new rows would
            // overlap in the list.
            ClearAllGo();       // 回收所有方块和食物

            _player.gameObject.SetActive(true);
            StartCoroutine(StartGame(true));
        }
    }
}
