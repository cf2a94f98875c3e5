/*
 * Two label components copy the round's clock from the GameManager object onto a UI Text every
 * frame. One shows whole seconds and the other shows seconds per mine. Each takes its Text in
 * Awake and finds the manager by object name in Start. The label is not updated while _gameMgr is
 * null.
 */
using UnityEngine;
using UnityEngine.UI;


namespace MiniGamesMine
{
    public class UpdateTime : MonoBehaviour
    {
        private Text _label;
        private GameManager _gameMgr;

        void Awake()
        {
            _label = GetComponent<Text>();
        }

        // Use this for initialization
        void Start()
        {
            _gameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        // Update is called once per frame
        void Update()
        {
            if (_gameMgr != null)
            {
                // The format {0:0} rounds to whole seconds, so 12.6 shows as 13.
                _label.text = string.Format("{0:0}", _gameMgr.playingTime);
            }
        }
    }

    public class UpdateTimePerBomb : MonoBehaviour
    {
        private Text _label;
        private GameManager _gameMgr;
        void Awake()
        {
            _label = GetComponent<Text>();
        }

        // Use this for initialization
        void Start()
        {
            _gameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        // Update is called once per frame
        void Update()
        {
            if (_gameMgr != null)
            {
                float t = _gameMgr.playingTime;
                float m = _gameMgr.BoardMgr.maxBombs;
                // Time per mine is shown to one decimal: 45 seconds with 10 mines reads 4.5.
                _label.text = string.Format("{0:0.0}", t / m);
            }
        }
    }
}
