/*
 * Runs a tower round and raises the events LevelManager and UIManager listen to. totalScore is
 * this round's score and bestScore the best one; onClickPlayButton makes a new round ready.
 */
using UnityEngine;

namespace MiniGames.Tower
{
    public class GameManager : MonoBehaviour
    {
        public delegate void Event();
        public static event Event onHomeEvent;
        public static event Event onGameReadyEvent;
        public static event Event onGameStartedEvent;
        public static event Event onGameRunningEvent;
        public static event Event onGameOverEvent;
        public static event Event onTapEvent;
        public static event Event onScoreEvent;
        public static event Event onPerfectScoreEvent;

        public static GameManager Instance { get; private set; }

        public LevelManager levelManager;
        public int totalScore;
        public int bestScore;

        void Awake()
        {
            Instance = this;
        }

        public void onClickPlayButton()
        {
            totalScore = 0;
            if (onGameReadyEvent != null)
            {
                onGameReadyEvent();
            }
        }
    }
}
