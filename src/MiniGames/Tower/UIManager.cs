/*
 * Keeps the tower game's on-screen labels in step with GameManager and LevelManager events.
 * initialize runs on Start and on every game-ready event; it rebuilds the play-again panel, resets
 * which labels are shown and refreshes the score, level and challenge text. Starting a game hides
 * the info and challenge labels. Game over hands the score to the play-again panel and shows it.
 * Challenge or level completion shows a notification that stays until the next game over or
 * initialize.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace MiniGames.Tower
{
    public class UIManager : MonoBehaviour
    {
        public Text infoText;
        public Text counterText;
        public Text levelText;
        public Text challengeText;
        public Text notificationText;

#pragma warning disable 0649
        [SerializeField]
        private GameObject _goUiPlayAgain;

        /// <summary>
        /// Set in initialize; updateBestScoreUI relies on it.
        /// </summary>
        UIPlayAgain _uiPlayAgain;
#pragma warning restore 0649


        private DG.Tweening.Tweener _tweenColorChange;
        private Color _colorChallengeOri = new Color(103f / 255f, 103f / 255f, 103f / 255f, 217f / 255f);
        /// <summary>
        /// Fully transparent black, the end color of the looping challenge-label fade.
        /// </summary>
        private Color _colorChallengeDest = new Color(0, 0, 0, 0f); 
        void OnEnable()
        {
            GameManager.onHomeEvent += this.onHomeEvent;
            GameManager.onGameReadyEvent += this.onGameReadyEvent;
            GameManager.onGameStartedEvent += this.onGameStartedEvent;
            GameManager.onGameRunningEvent += this.onGameRunningEvent;
            GameManager.onGameOverEvent += this.onGameOverEvent;
            GameManager.onTapEvent += this.onTapEvent;
            GameManager.onScoreEvent += this.onScoreEvent;
            GameManager.onPerfectScoreEvent += this.onPerfectScoreEvent;
            LevelManager.onLevelUpEvent += this.onLevelUpEvent;
            LevelManager.onChallengeUpEvent += this.onChallengeUpEvent;
        }

        void OnDisable()
        {
            GameManager.onHomeEvent -= this.onHomeEvent;
            GameManager.onGameReadyEvent -= this.onGameReadyEvent;
            GameManager.onGameStartedEvent -= this.onGameStartedEvent;
            GameManager.onGameRunningEvent -= this.onGameRunningEvent;
            GameManager.onGameOverEvent -= this.onGameOverEvent;
            GameManager.onTapEvent -= this.onTapEvent;
            GameManager.onScoreEvent -= this.onScoreEvent;
            GameManager.onPerfectScoreEvent -= this.onPerfectScoreEvent;
            LevelManager.onLevelUpEvent -= this.onLevelUpEvent;
            LevelManager.onChallengeUpEvent -= this.onChallengeUpEvent;
        }

        void Start()
        {
            this.initialize();
        }

        private void initialize()
        {
            // Init runs again on each game-ready event, not only on Start.
            _uiPlayAgain = _goUiPlayAgain.GetOrAddComponent<UIPlayAgain>();
            _uiPlayAgain.Init();
            
            // labels
            this.counterText.gameObject.SetActive(true);
            _goUiPlayAgain.SetActive(false);
            this.infoText.gameObject.SetActive(true);
            this.challengeText.gameObject.SetActive(true);
            this.notificationText.gameObject.SetActive(false);

            // update UI
            this.updateScoreUI();
            this.updateLevelUI();
            this.updateChallengeUI();
            challengeText.color = _colorChallengeOri;
            // The tween is built once and reused, so later calls only reset the color and play it
            // again. SetLoops(-1, Yoyo) fades grey to transparent over 0.7 seconds and back,
            // indefinitely.
            if (_tweenColorChange == null)
            {
                _tweenColorChange = challengeText.DOColor(_colorChallengeDest, 0.7f).SetLoops(-1, DG.Tweening.LoopType.Yoyo);
            }
            
            _tweenColorChange.Play();
        }

        public void updateScoreUI()
        {
            // The score is read from GameManager each time rather than kept here.
            this.counterText.text = GameManager.Instance.totalScore.ToString();
        }

        public void updateBestScoreUI()
        {
            _uiPlayAgain.SetScore(GameManager.Instance.totalScore);
        }

        public void updateLevelUI()
        {
            // Shows a one-based number: currentLevelIndex 0 displays as 1.
            this.levelText.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Tower/关卡 {0}"), GameManager.Instance.levelManager.currentLevelIndex + 1);
        }

        public void updateChallengeUI()
        {
            // getCurrentChallenge builds LevelManager's level first if none exists yet, so this
            // works even if it runs before LevelManager's own Start.
            this.challengeText.text = GameManager.Instance.levelManager.getCurrentChallenge().getDisplayText().ToUpper();
        }

        public void onClickSoundOnButton()
        {
            // Sets the global listener volume, so it affects all audio, not just this game.
            AudioListener.volume = 1;
        }

        public void onClickSoundOffButton()
        {
            AudioListener.volume = 0;
        }

        public void onHomeEvent()
        {
        }

        public void onGameReadyEvent()
        {
            this.initialize();
        }

        public void onGameStartedEvent()
        {
            this.infoText.gameObject.SetActive(false);
            this.challengeText.gameObject.SetActive(false);

            this.updateScoreUI();
        }

        public void onGameRunningEvent()
        {
        }

        public void onGamePausedEvent()
        {
        }

        public void onGameResumedEvent()
        {
        }

        public void onGameOverEvent()
        {
            // Passes the final total score to the play-again panel, which decides whether it is a
            // new best.
            this.updateBestScoreUI();
            this.counterText.gameObject.SetActive(false);
            _goUiPlayAgain.SetActive(true);
            this.notificationText.gameObject.SetActive(false);
        }

        public void onTapEvent()
        {
        }

        public void onScoreEvent()
        {
            this.updateScoreUI();
        }

        public void onPerfectScoreEvent()
        {
            this.updateScoreUI();
        }

        public void onLevelUpEvent()
        {
            this.notificationText.text = I2.Loc.LocalizationManager.GetTranslation("Tower/关卡完成");
            this.notificationText.gameObject.SetActive(true);
        }

        public void onChallengeUpEvent()
        {
            this.notificationText.text = I2.Loc.LocalizationManager.GetTranslation("Tower/任务完成");
            this.notificationText.gameObject.SetActive(true);
        }
    }
}
