/*
 * The ball game's screens: the HUD (score, best score, home button, speed button and the
 * speeding label) and the play-again panel. Its buttons call the actions GameMgrBall assigns.
 * Awake readies the play-again panel before the game first uses it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MiniGamesBall
{
    public class UIManager : MonoBehaviour
    {
        public Action MainMenuButtonClicked;
        public Action ReplayButtonClicked;
        public Action OnButtonSpeedClicked;

        [SerializeField]
        private GameObject _goHUD;
        [SerializeField]
        private Text _labelCurrentScore;
        [SerializeField]
        private Text _labelBestScore;
        [SerializeField]
        private Button _btnHome;
        [SerializeField]
        private Button _btnSpeed;
        [SerializeField]
        private GameObject _goSpeedingText;
        [SerializeField]
        private UIPlayAgain _uiPlayAgain;

        void Awake()
        {
            _uiPlayAgain.Init();
            _btnHome.onClick.AddListener(() => Fire(MainMenuButtonClicked));
            _btnSpeed.onClick.AddListener(() => Fire(OnButtonSpeedClicked));
        }

        private static void Fire(Action action)
        {
            if (action != null)
            {
                action();
            }
        }

        public void SetHUDCurrentScore(int score)
        {
            _labelCurrentScore.text = score.ToString();
        }

        public void SetHUDBestScore(int score)
        {
            _labelBestScore.text = score.ToString();
        }

        public void ShowSpeedBtn(bool isShow)
        {
            _btnSpeed.gameObject.SetActive(isShow);
        }

        public void ShowSpeedingText(bool isShow)
        {
            _goSpeedingText.SetActive(isShow);
        }

        public void DisplayGameOver(bool isShow)
        {
            _uiPlayAgain.gameObject.SetActive(isShow);
        }

        public void DisplayHUD(bool isShow)
        {
            _goHUD.SetActive(isShow);
        }

        public void SetGameOverScore(int score, int bestScore)
        {
            _uiPlayAgain.SetGameOverScore(score, bestScore);
        }

        /// <summary>
        /// Called by the play-again panel's replay button.
        /// </summary>
        public void OnReplayButton()
        {
            Fire(ReplayButtonClicked);
        }
    }
}
