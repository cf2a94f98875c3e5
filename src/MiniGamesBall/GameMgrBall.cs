/*
 * Central controller for one round, reached through the static Instance set in Awake. It keeps the
 * score and the ball count and pushes both to the HUD and the launch label. Balls in flight are
 * tracked by a pending-release counter: InitCreateBalls fills it, AddBall raises it for each
 * split, and ReleaseBall lowers it as balls come back. CheckGameOver scans every spawn row for
 * shapes that cross the game-over line. Speed-up changes the global Time.timeScale, so physics and
 * all timed logic run faster.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace MiniGamesBall
{
    public class GameMgrBall : MonoBehaviour
    {
        public PoolMgr ObjectPoolManager;

        public SpwanManager SpwanManager;
        public float BallFireSpeed = 5;
        public float BallCrossSpeed = 5;
        private int needCreateBalls;
        private int needReleaseBalls;

        private int _sources = 0;

        public UIManager UIBallMgr;

        [SerializeField]
        private Transform GameOverPos;
        private GameOverState _gameOverState;

        public Color[] cellColors;
        public int colorStep = 10;

        public static GameMgrBall Instance { get; private set; }

        private int _balls = 1;
        List<GameObject> _listBallUsing = new List<GameObject>(200);

        private TextMesh ballText;

        public int Sources
        {
            get { return _sources; }
            // Every score change, including the reset to 0 in StartGame, is forwarded to the HUD.
            set
            {
                _sources = value;
                UIBallMgr.SetHUDCurrentScore(_sources);
            }
        }

        public int Balls
        {
            get { return _balls; }
            set { _balls = value; }
        }

        private void Awake()
        {
            Instance = this;
            
            // Needs an object named launch with a TextMesh child and a States child holding
            // GameOverState; CreateBalls writes to that label.
            ballText = GameObject.Find("launch").GetComponentInChildren<TextMesh>();
            _gameOverState = transform.Find("States").GetComponent<GameOverState>();
            UIBallMgr.MainMenuButtonClicked = OnMainMenuBtnClick;
            UIBallMgr.ReplayButtonClicked = OnReplayBtnClick;
            UIBallMgr.OnButtonSpeedClicked = OnBtnSpeedUpClick;
        }

        void Start()
        {
           this.StartGame();
        }

        private void OnDestroy()
        {
            // Clearing the static reference stops a destroyed manager from being reached through
            // Instance.
            Instance = null;
            _listBallUsing.Clear();
            _listBallUsing = null;
        }

        public void ReleaseBall(GameObject ball)
        {
            needReleaseBalls--;
            _listBallUsing.Remove(ball);
        }

        public void AddSources()
        {
            Sources++;
        }

        public void AddBall()
        {
            Balls++;
            needReleaseBalls++;
        }

        private void StartGame()
        {
            Sources = 0;
            Balls = 1;

            UIBallMgr.ShowSpeedBtn(false);
            UIBallMgr.ShowSpeedingText(false);
            UIBallMgr.DisplayGameOver(false);
            UIBallMgr.DisplayHUD(true);
            UIBallMgr.SetHUDBestScore(Utils.GetBestScore());
            SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.Begin_BallTYT);
        }

        /// <summary>
        /// Called before a volley, and both counters start at the current ball total. For example,
        /// with 3 balls the counter is 3; a cross split makes it 4, and after four balls return it
        /// is 0 and IsReleaseAllBall turns true.
        /// </summary>
        public void InitCreateBalls()
        {
            CreateBalls = Balls;
            needReleaseBalls = CreateBalls;
        }

        public int CreateBalls
        {
            get { return needCreateBalls; }
            set
            {
                needCreateBalls = value;
                ballText.text = needCreateBalls.ToString();
            }
        }

        public bool IsReleaseAllBall
        {
            get { return needReleaseBalls <= 0; }
        }

        public bool CheckGameOver()
        {
            for (int row = 0; row < this.SpwanManager.Spwans.Count; row++)
            {
                var shapes = this.SpwanManager.Spwans[row].Shapes;
                for (int i = 0; shapes != null && i < shapes.Count; i++)
                {
                    if (shapes[i] == null || !shapes[i].gameObject.activeSelf)
                        continue;

                    // A shape at or above the game-over line ends the round, except a cross. A
                    // cross is returned to its pool and its slot is set to null rather than
                    // removed, so the list indices in this loop stay valid.
                    if (shapes[i].transform.position.y >= GameOverPos.position.y)
                    {
                        if (shapes[i].Type == ShapeType.Cross)
                        {
                            ObjectPoolManager.ReturnItem(ShapeType.Cross.ToString(), shapes[i].gameObject);
                            shapes[i] = null;
                        }
                        else
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public void RestartGame()
        {
            // Rows are rebuilt first, then scores and UI are reset, and only then is the game-over
            // state turned off.
            this.SpwanManager.ReStart();
            StartGame();
            _gameOverState.enabled = false;
        }

        private void OnMainMenuBtnClick()
        {
            global::SceneMgr.Instance.LoadSceneAsync(global::E_SceneType.Hall, true);
        }

        private void OnReplayBtnClick()
        {
            // Returns the current shapes and balls to their pools before the restart builds new
            // rows.
            ClearData();
            RestartGame();
        }

        private void ClearData()
        {
            this.SpwanManager.ReleaseSpawnPoint();
            for (int i = 0; i < _listBallUsing.Count; i++)
            {
                ObjectPoolManager.ReturnItem("Ball", _listBallUsing[i]);
            }
        }

        public void AddUsingBall(GameObject go)
        {
            _listBallUsing.Add(go);
        }

        public void ShowSpeedUp(bool isShow)
        {
            if (isShow)
            {
                UIBallMgr.ShowSpeedBtn(true);
                UIBallMgr.ShowSpeedingText(false);
            }
            else
            {
                UIBallMgr.ShowSpeedBtn(false);
                UIBallMgr.ShowSpeedingText(false);
                // Hiding the button also drops back to normal speed, so a sped-up volley ends at
                // time scale 1.
                Time.timeScale = 1f;
            }
        }

        public void OnBtnSpeedUpClick()
        {
            // Scales all game time, physics included, by 2.5 until ShowSpeedUp(false) resets it.
            Time.timeScale = 2.5f;
            UIBallMgr.ShowSpeedBtn(false);
            UIBallMgr.ShowSpeedingText(true);
        }
    }
}
