/*
 * Runs one round through a state machine built in Start. START reads the chosen size from
 * ModuleLevel, builds the board and moves on to PLAYING. PLAYING and MARK_FLAG differ only in the
 * flagging switch that cells read when tapped. Cells raise BOMB through ProcessEvent and change
 * uncovered and currentFlags directly, and each PLAYING step checks those counters for a win.
 * Update steps the machine every frame, and the game-over and win hooks call the GUI.
 */
using UnityEngine;
using ValriTec;


namespace MiniGamesMine
{
    public class GameManager : MonoBehaviour {

        public StateMachine stateMachine;
    	public BoardManager BoardMgr;
    	public GUIManager GUIMgr;

    	// while playing cells are uncovered
    	public bool flagging;
    	public int currentFlags;
    	public int uncovered;

    	public float playingTime;
    	float timer;
    	// Use this for initialization
    	void Start () {
            stateMachine = new StateMachine();
            stateMachine.CreateState("START", OnStarting);
            stateMachine.CreateState("PLAYING", OnPlaying);
            stateMachine.CreateState("MARK_FLAG", OnFlag);
            stateMachine.CreateState("MARK_QUESTION", OnQuestion);
            stateMachine.CreateState("GAME_OVER", OnGameOver);
            stateMachine.CreateState("GAME_WIN", OnWin);

            stateMachine.CreateTransition("START", "PLAYING", "PLAY", null, null);
            stateMachine.CreateTransition("PLAYING", "MARK_FLAG", "FLAG", null, null);
            stateMachine.CreateTransition("MARK_FLAG", "PLAYING", "PLAY", null, null);
            stateMachine.CreateTransition("PLAYING", "MARK_QUESTION", "QUESTION", null, null);
            stateMachine.CreateTransition("MARK_QUESTION", "PLAYING", "PLAY", null, null);
            // GAME_OVER and GAME_WIN can only be reached from PLAYING; no shown transition leads
            // out of any other state on BOMB or WIN.
            stateMachine.CreateTransition("PLAYING", "GAME_OVER", "BOMB", null, OnGameOverIn);
            stateMachine.CreateTransition("PLAYING", "GAME_WIN", "WIN", null, OnWinIn);

            stateMachine.SetCurrentState("START");
    	}
    	
    	// Update is called once per frame
    	void Update () 
    	{
    		if (stateMachine != null)
    		{
                stateMachine.Update();
    		}
    	}

    	public void Mark()
    	{
    		if (stateMachine != null)
    		{
    			// Mark reads the GUI's flag toggle and fires FLAG or PLAY to match, switching
    			// between the two play states.
    			if (FindObjectOfType<GUIManager>().flag)
    			{
                    stateMachine.ProcessTriggerEvent("FLAG");
    			}
    			else
    			{
                    stateMachine.ProcessTriggerEvent("PLAY");
    			}
    		}
    	}

    	void UpdateLabels()
    	{
    		// Time builds up only here, and only OnPlaying and OnFlag call this method, so the
    		// clock stops once the round ends.
    		playingTime += Time.deltaTime;
    		GUIMgr.SetFlags(currentFlags);
    		GUIMgr.SetBombs(BoardMgr.maxBombs);
    	}

    	public void ProcessEvent(string eventName)
    
    	{
            stateMachine.ProcessTriggerEvent(eventName);
    	}

    	// state functions
    	void OnStarting()
    	{
    		// The menu wrote these static values before the scene loaded, and they must be in
    		// place before CreateBoard runs.
    		BoardMgr.maxBombs = ModuleLevel.bombs;
    		BoardMgr.rows = ModuleLevel.rows;
            BoardMgr.cols = ModuleLevel.cols;
            BoardMgr.CreateBoard();
            stateMachine.ProcessTriggerEvent("PLAY");
    		playingTime = 0.0f;
    	}

    	void OnPlaying()
    	{
    		flagging = false;
    		UpdateLabels();
    		// The round is won once every non-mine cell is open: a 9 by 9 board with 10 mines has
    		// 81 cells, so the 71st uncovered cell fires WIN.
    		if ((uncovered + BoardMgr.maxBombs) >= BoardMgr.rows * BoardMgr.cols)
    		{
    			// you win!
    			ProcessEvent("WIN");
    		}

    	}

    	void OnFlag()
    	{
    		flagging = true;
    		UpdateLabels();
    	}

    	void OnQuestion()
    	{

    	}


    	void OnGameOverIn()
    	{
    		// Two seconds is longer than the longest 1.5-second explosion delay, so every mine has
    		// gone off before the game-over screen appears.
    		timer = 2.0f;
    		BoardMgr.ExplodeAllBombs();
    	}

    	void OnGameOver()
    	{
    		timer -= Time.deltaTime;
    		if (timer < 0.0f)
    		{
                GUIMgr.ShowGameOver();
    			// With the timer parked at float.MaxValue it cannot drop below zero again, so the
    			// screen is shown only once.
    			timer = float.MaxValue;
    		}
    	}

    	void OnWinIn()
    	{
            GUIMgr.ShowWin();
    	}

    	void OnWin()
    	{

    	}


    }

}
