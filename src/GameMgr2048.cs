using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameMgr2048 : MonoBehaviour, IDragHandler
{
    public float currentGameTime;
    public GameObject tilePrefab;
    public float tileWidth;
    public float tileHeight;
    public int boardSize;
    public int dragGap;
    public int totalCells;
    private float totalScore;
    private bool removedTutorial;
    private MoveDir currentDir;
    private int currentTileID;
    private int[,] tilePositions;
    private float biggestScore;
    private Dictionary<int, GameObject> spawnedTiles;
    private ValriTec.StateMachine stateMachine;
    private float timer;
    private int totalMoved;

    private Text _labelCurrentScore;
    private Text _labelBestScore;
    private Text _labelTime;

    public GameObject GameOverPanel;
    private void Awake()
    {
        _labelCurrentScore = GameObject.Find("CurrentScoreLabel").GetComponent<Text>();
        _labelBestScore = GameObject.Find("BestScoreLabel").GetComponent<Text>();
        _labelTime = GameObject.Find("TimeLabel").GetComponent<Text>();
    }
    void Start()
    {
        currentTileID = 1;
        tilePositions = new int[boardSize, boardSize];
        spawnedTiles = new Dictionary<int, GameObject>();
        for (int i = 0; i < tilePositions.GetLength(0); i++)
        {
            for (int j = 0; j < tilePositions.GetLength(1); j++)
            {
                tilePositions[i, j] = -1;
                totalCells += 1;
            }
        }
        stateMachine = new ValriTec.StateMachine();
        // Create states
        stateMachine.CreateState(GameManagerState.STARTING, OnStarting);
        stateMachine.CreateState(GameManagerState.WAITING, OnWaiting);
        stateMachine.CreateState(GameManagerState.MOVING, OnMoving);
        stateMachine.CreateState(GameManagerState.MERGING, OnMerging);
        stateMachine.CreateState(GameManagerState.SPAWNING, OnSpawning);
        stateMachine.CreateState(GameManagerState.CHECKING, OnChecking);
        stateMachine.CreateState(GameManagerState.WIN, OnWin);
        stateMachine.CreateState(GameManagerState.GAMEOVER, OnGameOver);

        // Create transitions
        stateMachine.CreateTransition(GameManagerState.STARTING, GameManagerState.WAITING, GameManagerStateTran.DONE);
        stateMachine.CreateTransition(GameManagerState.WAITING, GameManagerState.MOVING, GameManagerStateTran.MOVE);
        stateMachine.CreateTransition(GameManagerState.MOVING, GameManagerState.MERGING, GameManagerStateTran.DONE);
        stateMachine.CreateTransition(GameManagerState.MERGING, GameManagerState.CHECKING, GameManagerStateTran.DONE);
        stateMachine.CreateTransition(GameManagerState.CHECKING, GameManagerState.SPAWNING, GameManagerStateTran.SPAWN);
        stateMachine.CreateTransition(GameManagerState.CHECKING, GameManagerState.WIN, GameManagerStateTran.WIN, OnWinIn);
        stateMachine.CreateTransition(GameManagerState.CHECKING, GameManagerState.GAMEOVER, GameManagerStateTran.LOSE, OnGameOverIn);
        stateMachine.CreateTransition(GameManagerState.SPAWNING, GameManagerState.WAITING, GameManagerStateTran.DONE);

        stateMachine.SetCurrentState(GameManagerState.STARTING);
        PlayerState.Instance.AddScore(0, 0);
        if (PlayerState.Instance.data.scores.Count > 0)
        {
            _labelBestScore.text = PlayerState.Instance.data.scores[0].amount.ToString();
        }
    }

    public int GetNewID()
    {
        return currentTileID++;
    }


    public GameObject CreateNewTile()
    {
        // calculate tile amount base on the poss
        int amount = 2;
        float poss = UnityEngine.Random.value;

        if (poss < 0.01f)
        {
            amount = 8;
        }
        else if (poss < 0.15f)
        {
            amount = 4;
        }


        int row = -1;
        int col = -1;
        if (totalCells - spawnedTiles.Count <= 0)
        {
            return null;
        }
        // 1.create New tile
        int randomIdx = UnityEngine.Random.Range(0, totalCells - spawnedTiles.Count);
        // 2.find an empty cell
        for (int i = 0; i < tilePositions.GetLength(0); i++)
        {
            for (int j = 0; j < tilePositions.GetLength(1); j++)
            {
                if (tilePositions[i, j] == -1)
                {
                    randomIdx--;
                    if (randomIdx < 0)
                    {
                        row = j;
                        col = i;
                        break;
                    }
                }
            }
            if (row >= 0 && col >= 0)
            {
                break;
            }
        }


        // 3.acculy instantiate prefab
        GameObject newTile = GameObject.Instantiate(tilePrefab, new Vector3(col * tileWidth, 0, row * tileWidth), Quaternion.identity);
        TileBehavior tileScript = newTile.GetComponent<TileBehavior>();
        int newID = GetNewID();
        tilePositions[col, row] = newID;
        spawnedTiles.Add(newID, newTile);

        tileScript.currentCol = col;
        tileScript.tileID = newID;
        tileScript.currentRow = row;
        tileScript.tileAmount = amount;


        return newTile;
    }



    void Update()
    {

        stateMachine.Update();
        UpdateGUI();


        if (Input.GetKeyDown(KeyCode.W))
        {
            OnWinIn();
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            OnGameOverIn();
        }
    }

    private void UpdateGUI()
    {
        _labelCurrentScore.text = totalScore.ToString();
        if (currentGameTime >= 8f && !removedTutorial)
        {
            GameObject.Find("Tutorial").GetComponent<ValriTec.UIScreenDisplay>().Hide();
            removedTutorial = true;
        }
        _labelTime.text = string.Format("{0:00}:{1:00}", Mathf.Floor(currentGameTime / 60), Mathf.Floor(currentGameTime % 60));
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(stateMachine.CurrentState.name == GameManagerState.WAITING.ToString())
        {
            if(eventData.delta.x < -dragGap)
            {
                OnLeft();
            }
            if(eventData.delta.y < -dragGap)
            {
                OnDown();
            }
            if(eventData.delta.x > dragGap)
            {
                OnRight();
            }
            if(eventData.delta.y > dragGap)
            {
                OnUp();
            }
        }
    }


    void OnLeft()
    {
        currentDir = MoveDir.LEFT;
        stateMachine.ProcessTriggerEvent(GameManagerStateTran.MOVE);
    }
    void OnRight()
    {
        currentDir = MoveDir.RIGHT;
        stateMachine.ProcessTriggerEvent(GameManagerStateTran.MOVE);
    }
    void OnUp()
    {
        currentDir = MoveDir.UP;
        stateMachine.ProcessTriggerEvent(GameManagerStateTran.MOVE);
    }
    void OnDown()
    {
        currentDir = MoveDir.DOWN;
        stateMachine.ProcessTriggerEvent(GameManagerStateTran.MOVE);
    }

    /// <summary>
    /// use for calculations
    /// </summary>
    TileBehavior GetTile(int col, int row)
    {
        return (spawnedTiles[tilePositions[col, row]].GetComponent<TileBehavior>());
    }
    void OnStarting()
    {
        // record event
        SDKConroller.Instance.RecordEventCnt(DefineSdkEvent.PassLevel_PuzzleNum);
        CreateNewTile();
        CreateNewTile();
        stateMachine.ProcessTriggerEvent(GameManagerStateTran.DONE);
    }
    void OnWaiting()
    {
        timer = 0.15f;
        currentGameTime += Time.deltaTime;
    }
    void OnSpawning()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            //if no eligible to spawn, don't spawn
            if (totalMoved > 0)
            {
                GameObject spawned = CreateNewTile();
                if (spawned != null)
                {
                    timer = 0.15f;
                    stateMachine.ProcessTriggerEvent(GameManagerStateTran.DONE);
                }
            }
            else
            {
                //nothing need to spawn, end state
                stateMachine.ProcessTriggerEvent(GameManagerStateTran.DONE);
            }
        }
    }

    /// <summary>
    /// 存储最大分数
    /// </summary>
    void UpdateAchievements(float value)
    {
        if (value > biggestScore)
        {
            biggestScore = value;
        }
    }

    /// <summary>
    /// 胜利条件
    /// </summary>
    void OnChecking()
    {
        timer -= Time.deltaTime;
        if (timer < 0)
        {
            // total score and win condition
            totalScore = 0;
            foreach (GameObject go in spawnedTiles.Values)
            {
                totalScore += go.GetComponent<TileBehavior>().tileAmount;
                UpdateAchievements(go.GetComponent<TileBehavior>().tileAmount);
            }
            if (biggestScore >= 2048)
            {
                stateMachine.ProcessTriggerEvent(GameManagerStateTran.WIN);
                return;
            }

            if (spawnedTiles.Count < totalCells || CanMerge())
            {
                stateMachine.ProcessTriggerEvent(GameManagerStateTran.SPAWN);
            }
            else
            {
                stateMachine.ProcessTriggerEvent(GameManagerStateTran.LOSE);
            }
        }
        currentDir = MoveDir.NONE;
    }


    /// <summary>
    /// 满格时是否还有相邻的相同数字
    /// </summary>
    bool CanMerge()
    {
        for (int col = 0; col < tilePositions.GetLength(0); col++)
        {
            for (int row = 0; row < tilePositions.GetLength(1); row++)
            {
                int amount = GetTile(col, row).tileAmount;
                if ((col + 1 < tilePositions.GetLength(0) && GetTile(col + 1, row).tileAmount == amount)
                    || (row + 1 < tilePositions.GetLength(1) && GetTile(col, row + 1).tileAmount == amount))
                {
                    return true;
                }
            }
        }
        return false;
    }

    void OnWinIn()
    {
        // add score
        PlayerState.Instance.AddScore(0, totalScore);
        // win
        GameObject.Find("WinPanel").GetComponent<ValriTec.UIScreenDisplay>().Show();
    }
    void OnWin()
    {
        
    }
    void OnGameOverIn()
    {
        // add score
        PlayerState.Instance.AddScore(0, totalScore);
        GameOverPanel.GetComponent<ValriTec.UIScreenDisplay>().Show();

        SDKConroller.Instance.ShowPopupAdOrVideo(false);
    }
    void OnGameOver()
    {
        
    }

    void MergeTile(int aid, int bid)
    {
        GameObject a = spawnedTiles[aid];
        GameObject b = spawnedTiles[bid];

        if (!a.GetComponent<TileBehavior>().hasMerged)
        {
            b.GetComponent<TileBehavior>().hasMerged = true;
            b.GetComponent<TileBehavior>().UpgradeTile();
            //destory merged tile
            spawnedTiles.Remove(aid);
            Destroy(a.gameObject, 0.1f);
        }
    }

    /// <summary>
    /// 合并数字
    /// </summary>
    void OnMerging()
    {
        for (int i = 0; i < tilePositions.GetLength(1); i++)
        {
            for (int j = 0; j < tilePositions.GetLength(0); j++)
            {
                if (tilePositions[j, i] > 0)
                {
                    GetTile(j, i).hasMerged = false;
                }
            }

        }


        stateMachine.ProcessTriggerEvent(GameManagerStateTran.DONE);
    }

    void OnMoving()
    {
        totalMoved = 0;
        // for every tiles, adjust their position based on current direction
        if (currentDir == MoveDir.LEFT)
        {
            for (int i = 0; i < tilePositions.GetLength(1); i++)
            {
                for (int j = 0; j < tilePositions.GetLength(0); j++)
                {
                    if (tilePositions[j, i] > 0)
                    {
                        //tiles postions
                        int tilesPoss = j;
                        //find if more tiles are there
                        for (int k = j - 1; k >= 0; k--)
                        {
                            tilesPoss = k;
                            // if found : see if that block can be merge else if tile is the first one set that position
                            if (tilePositions[k, i] > 0)
                            {
                                //found see if they are the same value for merge
                                if (GetTile(k, i).tileAmount != GetTile(j, i).tileAmount
                                    || GetTile(k, i).hasMerged == true)
                                {
                                    // if they are not eligible to merge , set the position to the first 
                                    tilesPoss = k + 1;

                                }
                                else // should be able to merge 
                                {
                                    //Merge tile and adjust value and then move it to the next pos
                                    MergeTile(GetTile(k, i).tileID, GetTile(j, i).tileID);
                                }
                                break;
                            }
                        }

                        int picked = tilePositions[j, i];
                        // remove the old one
                        tilePositions[j, i] = -1;
                        // create a new one
                        tilePositions[tilesPoss, i] = picked;

                        //see tiles are eligible to move or not
                        if (spawnedTiles[tilePositions[tilesPoss, i]].GetComponent<TileBehavior>().currentCol != tilesPoss)
                        {
                            totalMoved++;
                        }

                        spawnedTiles[tilePositions[tilesPoss, i]].GetComponent<TileBehavior>().currentCol = tilesPoss;
                        spawnedTiles[tilePositions[tilesPoss, i]].GetComponent<TileBehavior>().MoveTo(tilesPoss * tileWidth, i * tileWidth);
                    }
                }

            }
        }
        if (currentDir == MoveDir.RIGHT)
        {
            for (int i = 0; i < tilePositions.GetLength(1); i++)
            {
                for (int j = tilePositions.GetLength(0) - 1; j >= 0; j--)
                {
                    if (tilePositions[j, i] > 0)
                    {
                        //tiles postions
                        int tilesPoss = j;
                        //find if more tiles are there
                        for (int k = j + 1; k < tilePositions.GetLength(0); k++)
                        {
                            tilesPoss = k;
                            // if found : see if that block can be merge else if tile is the first one set that position
                            if (tilePositions[k, i] > 0)
                            {
                                //found see if they are the same value for merge
                                if (GetTile(k, i).tileAmount != GetTile(j, i).tileAmount
                                    || GetTile(k, i).hasMerged == true)
                                {

                                    // if they are not eligible to merge , set the position to the first 
                                    tilesPoss = k - 1;
                                }
                                else // should be able to merge 
                                {
                                    //Merge tile and adjust value and then move it to the next pos

                                    MergeTile(GetTile(k, i).tileID, GetTile(j, i).tileID);

                                }
                                break;
                            }
                        }

                        int picked = tilePositions[j, i];
                        // remove the old one
                        tilePositions[j, i] = -1;
                        // create a new one
                        tilePositions[tilesPoss, i] = picked;

                        //see tiles are eligible to move or not
                        if (spawnedTiles[tilePositions[tilesPoss, i]].GetComponent<TileBehavior>().currentCol != tilesPoss)
                        {
                            totalMoved++;
                        }

                        spawnedTiles[tilePositions[tilesPoss, i]].GetComponent<TileBehavior>().currentCol = tilesPoss;
                        spawnedTiles[tilePositions[tilesPoss, i]].GetComponent<TileBehavior>().MoveTo(tilesPoss * tileWidth, i * tileWidth);

                    }
                }

            }
        }
        if (currentDir == MoveDir.DOWN)
        {
            for (int i = 0; i < tilePositions.GetLength(0); i++)
            {
                for (int j = 0; j < tilePositions.GetLength(1); j++)
                {
                    if (tilePositions[i, j] > 0)
                    {
                        //tiles postions
                        int tilesPoss = j;
                        //find if more tiles are there
                        for (int k = j - 1; k >= 0; k--)
                        {
                            tilesPoss = k;
                            // if found : see if that block can be merge else if tile is the first one set that position
                            if (tilePositions[i, k] > 0)
                            {
                                //found see if they are the same value for merge
                                if (GetTile(i, k).tileAmount != GetTile(i, j).tileAmount
                                    || GetTile(i, k).hasMerged == true)
                                {

                                    // if they are not eligible to merge , set the position to the first 
                                    tilesPoss = k + 1;
                                }
                                else // should be able to merge 
                                {
                                    //Merge tile and adjust value and then move it to the next pos

                                    MergeTile(GetTile(i, k).tileID, GetTile(i, j).tileID);
                                }
                                break;
                            }
                        }

                        int picked = tilePositions[i, j];
                        // remove the old one
                        tilePositions[i, j] = -1;
                        // create a new one
                        tilePositions[i, tilesPoss] = picked;

                        //see tiles are eligible to move or not
                        if (spawnedTiles[tilePositions[i, tilesPoss]].GetComponent<TileBehavior>().currentRow != tilesPoss)
                        {
                            totalMoved++;
                        }
                        spawnedTiles[tilePositions[i, tilesPoss]].GetComponent<TileBehavior>().currentRow = tilesPoss;
                        spawnedTiles[tilePositions[i, tilesPoss]].GetComponent<TileBehavior>().MoveTo(i * tileWidth, tilesPoss * tileWidth);

                    }
                }

            }
        }
        if (currentDir == MoveDir.UP)
        {
            for (int i = 0; i < tilePositions.GetLength(0); i++)
            {
                for (int j = tilePositions.GetLength(1) - 1; j >= 0; j--)
                {
                    if (tilePositions[i, j] > 0)
                    {
                        //tiles postions
                        int tilesPoss = j;
                        //find if more tiles are there
                        for (int k = j + 1; k < tilePositions.GetLength(1); k++)
                        {
                            tilesPoss = k;
                            // if found : see if that block can be merge else if tile is the first one set that position
                            if (tilePositions[i, k] > 0)
                            {
                                //found see if they are the same value for merge
                                if (GetTile(i, k).tileAmount != GetTile(i, j).tileAmount
                                    || GetTile(i, k).hasMerged == true)
                                {

                                    // if they are not eligible to merge , set the position to the first 
                                    tilesPoss = k - 1;
                                }
                                else // should be able to merge 
                                {
                                    //Merge tile and adjust value and then move it to the next pos

                                    MergeTile(GetTile(i, k).tileID, GetTile(i, j).tileID);

                                }
                                break;
                            }
                        }

                        int picked = tilePositions[i, j];
                        // remove the old one
                        tilePositions[i, j] = -1;
                        // create a new one
                        tilePositions[i, tilesPoss] = picked;

                        //see tiles are eligible to move or not
                        if (spawnedTiles[tilePositions[i, tilesPoss]].GetComponent<TileBehavior>().currentRow != tilesPoss)
                        {
                            totalMoved++;
                        }
                        spawnedTiles[tilePositions[i, tilesPoss]].GetComponent<TileBehavior>().currentRow = tilesPoss;
                        spawnedTiles[tilePositions[i, tilesPoss]].GetComponent<TileBehavior>().MoveTo(i * tileWidth, tilesPoss * tileWidth);
                    }
                }

            }
        }
        timer = 0.15f;
        stateMachine.ProcessTriggerEvent(GameManagerStateTran.DONE);
    }


    void PrintBoard()
    {

    }
    public void OnBackHomeBtnClick()
    {
        SceneMgr.Instance.LoadSceneAsync(E_SceneType.Hall, true);
    }
}
