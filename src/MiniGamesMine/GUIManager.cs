/*
 * The minesweeper screen: flag and mine counters, the flag switch (a change tells GameManager to
 * switch between opening and flagging), and the game-over and win panels.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGamesMine
{
    public class GUIManager : MonoBehaviour
    {
        public Text labelFlags;
        public Text labelBombs;
        public Toggle toggleFlag;
        public GameObject goGameOver;
        public GameObject goWin;

        /// <summary>
        /// True while the flag switch is on: a tap then puts or takes a flag.
        /// </summary>
        public bool flag;

        void Start()
        {
            goGameOver.SetActive(false);
            goWin.SetActive(false);
            flag = toggleFlag.isOn;
            toggleFlag.onValueChanged.AddListener(OnFlagChanged);
        }

        private void OnFlagChanged(bool isOn)
        {
            flag = isOn;
            FindObjectOfType<GameManager>().Mark();
        }

        public void SetFlags(int flags)
        {
            labelFlags.text = flags.ToString();
        }

        public void SetBombs(int bombs)
        {
            labelBombs.text = bombs.ToString();
        }

        public void ShowGameOver()
        {
            goGameOver.SetActive(true);
        }

        public void ShowWin()
        {
            goWin.SetActive(true);
        }
    }
}
