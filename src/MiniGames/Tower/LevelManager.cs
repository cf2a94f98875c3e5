/*
 * Drives level and challenge progress from GameManager events. It holds the current level and
 * challenge, and turns score and perfect-score events into count increases for the challenge types
 * that use them. After each change it checks whether the challenge or level is complete, advances
 * the indices and raises onChallengeUpEvent or onLevelUpEvent. The current level must exist before
 * the current challenge is picked from it, which is why initialization updates them in that order.
 * Each level is rebuilt from its index, with targets that grow with the level number.
 */
using UnityEngine;
namespace MiniGames.Tower
{
    public class LevelManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened
        /// instance.
        /// </summary>
        public static LevelManager Instance { get; private set; }
        public delegate void Event();
        public static event Event onLevelUpEvent;
        public static event Event onChallengeUpEvent;

        public int currentLevelIndex = 0;
        public int currentChallengeIndex = 0;
        public int totalLevels = 100;
        private Level currentLevel = null;
        private Challenge currentChallenge = null;

        void OnEnable()
        {
            GameManager.onGameReadyEvent += this.onGameReadyEvent;
            GameManager.onGameStartedEvent += this.onGameStartedEvent;
            GameManager.onGameOverEvent += this.onGameOverEvent;
            GameManager.onScoreEvent += this.onScoreEvent;
            GameManager.onPerfectScoreEvent += this.onPerfectScoreEvent;
        }

        void OnDisable()
        {
            GameManager.onGameReadyEvent -= this.onGameReadyEvent;
            GameManager.onGameStartedEvent -= this.onGameStartedEvent;
            GameManager.onGameOverEvent -= this.onGameOverEvent;
            GameManager.onScoreEvent -= this.onScoreEvent;
            GameManager.onPerfectScoreEvent -= this.onPerfectScoreEvent;
        }

        public void onGameReadyEvent()
        {
            this.initialize();
        }

        public void onGameStartedEvent()
        {
            // Activating both lets updateChallenge start checking completion; until then, scores
            // change counts but never status. This needs initialize to have run first so that
            // neither field is null.
            this.currentLevel.status = Status.Active;
            this.currentChallenge.status = Status.Active;
        }

        /// <summary>
        /// The challenge index advanced by updateChallenge only takes effect when
        /// updateCurrentChallenge runs at the end of this handler; until then currentChallenge is
        /// still the completed one.
        /// </summary>
        public void onGameOverEvent()
        {
            // Games must be counted before the reset below, because increaseGamesPlayed checks the
            // count reached during this game.
            this.currentChallenge.increaseGamesPlayed();
            this.updateChallenge();

            // reset score achievement at the end of the game for certain challenge types
            ChallengeType chlType = this.currentChallenge.getType();
            // Session types start each game from zero, while TotalScore and TotalPerfectScore keep
            // accumulating across games.
            switch (chlType)
            {
                case ChallengeType.SessionPerfectScore:
                case ChallengeType.ScoreThreeTimes:
                case ChallengeType.SessionScore:
                    this.currentChallenge.resetAchievedValue();
                    break;
            }

            // update current level
            this.updateCurrentLevel();

            // update current challenge
            this.updateCurrentChallenge();
        }

        public void onScoreEvent()
        {
            ChallengeType chlType = this.currentChallenge.getType();
            // Other types ignore plain scores, but the completion check below still runs.
            switch (chlType)
            {
                case ChallengeType.TotalScore:
                case ChallengeType.ScoreThreeTimes:
                case ChallengeType.SessionScore:
                    this.currentChallenge.increaseAchievedValue();
                    break;
            }

            // update challenge
            this.updateChallenge();
        }

        public void onPerfectScoreEvent()
        {
            ChallengeType chlType = this.currentChallenge.getType();
            switch (chlType)
            {
                case ChallengeType.TotalPerfectScore:
                case ChallengeType.SessionPerfectScore:
                    this.currentChallenge.increaseAchievedValue();
                    break;
            }

            // update challenge
            this.updateChallenge();
        }

        void Awake()
        {
            LevelManager.Instance = this;
        }

        void Start()
        {
            this.initialize();
        }

        private void initialize()
        {
            // init current level
            this.updateCurrentLevel();

            // init current challenge
            this.updateCurrentChallenge();
        }

        public void updateCurrentLevel()
        {
            // update current level
            if (this.currentLevel == null || this.currentLevel.status == Status.Completed)
            {
                // A new level is built at first use and whenever the current one was marked
                // Completed, which happens after updateChallenge advanced currentLevelIndex.
                this.currentLevel = this.createLevel(this.currentLevelIndex);
            }
        }

        public void updateCurrentChallenge()
        {
            // Past the last challenge, getChallenge returns the last one.
            this.currentChallenge = this.currentLevel.getChallenge(this.currentChallengeIndex);
        }

        public Level getCurrentLevel()
        {
            // Initializes on demand if called before Start or a game-ready event.
            if (this.currentLevel == null)
            {
                this.initialize();
            }
            return this.currentLevel;
        }

        public Challenge getCurrentChallenge()
        {
            if (this.currentLevel == null)
            {
                this.initialize();
            }
            return this.currentChallenge;
        }

        // create level
        private Level createLevel(int levelIndex)
        {
            // Targets scale with levelIndex+1. For index 2: total score 30, total perfect 15,
            // score 12 in each of 3 games, score 15 in one game, and 9 perfect in one game.
            Challenge[] challenges = new Challenge[]
            {
            new Challenge(0, ChallengeType.TotalScore, 10*(levelIndex+1), I2.Loc.LocalizationManager.GetTranslation("Tower/累计建造")),
            new Challenge(1, ChallengeType.TotalPerfectScore, 5*(levelIndex+1), I2.Loc.LocalizationManager.GetTranslation("Tower/完成完美建造")),
            new Challenge(2, ChallengeType.ScoreThreeTimes, 4*(levelIndex+1), 3, I2.Loc.LocalizationManager.GetTranslation("Tower/每局完成建造")),
            new Challenge(3, ChallengeType.SessionScore, 5*(levelIndex+1), I2.Loc.LocalizationManager.GetTranslation("Tower/1局中建造")),
            new Challenge(4, ChallengeType.SessionPerfectScore, 3*(levelIndex+1), I2.Loc.LocalizationManager.GetTranslation("Tower/1局中完美建造")),
            };
            return new Level(levelIndex, challenges);
        }

        // update challenge
        private void updateChallenge()
        {
            // increase challenge index if current challenge is completed
            if (this.currentChallenge.status == Status.Active) {
                // Completion only advances the index here; the current challenge object is swapped
                // later, in onGameOverEvent.
                if (this.currentChallenge.isCompleted()) {
                    this.currentChallenge.status = Status.Completed;
                    this.currentChallengeIndex++;
                    if(LevelManager.onChallengeUpEvent != null){
                        LevelManager.onChallengeUpEvent();
                    }
                }
            }

            // increase level index if current level is completed
            if (this.currentLevel.status == Status.Active){
                // Level completion depends only on the last challenge, so this fires when
                // challenge index 4 completes. The level index moves on, the challenge index
                // returns to 0, and a new Inactive level replaces the current one.
                if (this.currentLevel.isCompleted()) {
                    this.currentLevel.status = Status.Completed;
                    this.currentLevelIndex++;
                    this.currentChallengeIndex = 0;

                    this.updateCurrentLevel();
                    if(LevelManager.onLevelUpEvent != null){
                        LevelManager.onLevelUpEvent();
                    }
                }
            }
        }

        void OnDestroy()
        {
            LevelManager.Instance = null;
        }
    }
}
