/*
 * Holds the play-again panel of the TQWZ ball game: Awake readies it, and its replay button
 * reaches OnReplayButton, which closes the panel for the next round.
 */
using UnityEngine;

namespace TalroDor.BallX
{
    public class UIManager : MonoBehaviour
    {
        [SerializeField]
        private UIPlayAgain _uiPlayAgain;

        void Awake()
        {
            _uiPlayAgain.Init();
        }

        public void OnReplayButton()
        {
            _uiPlayAgain.gameObject.SetActive(false);
        }
    }
}
