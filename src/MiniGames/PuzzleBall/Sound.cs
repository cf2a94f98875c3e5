/*
 * PuzzleBall's sounds on the object's AudioSource: Sound plays button clicks and stops a looping
 * effect, Music plays the background track (its source loops); Toast shows a message on its label
 * for some seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGames.PuzzleBall
{
    public class Sound : MonoBehaviour
    {
        public enum Button
        {
            Default,
        }

        public static Sound instance;
        public AudioClip buttonClip;
        private AudioSource _source;

        void Awake()
        {
            instance = this;
            _source = GetComponent<AudioSource>();
        }

        public void PlayButton(Button button)
        {
            _source.PlayOneShot(buttonClip);
        }

        public void StopLooping()
        {
            _source.Stop();
        }
    }

    public class Music : MonoBehaviour
    {
        public static Music instance;
        private AudioSource _source;

        void Awake()
        {
            instance = this;
            _source = GetComponent<AudioSource>();
        }

        public void Play()
        {
            _source.Play();
        }

        public void Stop()
        {
            _source.Stop();
        }
    }

    public class Toast : MonoBehaviour
    {
        public static Toast instance;
        public Text label;

        void Awake()
        {
            instance = this;
            label.gameObject.SetActive(false);
        }

        public void ShowMessage(string message, float seconds)
        {
            label.text = message;
            label.gameObject.SetActive(true);
            CancelInvoke("Hide");
            Invoke("Hide", seconds);
        }

        private void Hide()
        {
            label.gameObject.SetActive(false);
        }
    }
}
