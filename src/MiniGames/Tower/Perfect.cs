/*
 * Plays its attached audio on Awake when sound is on and shows a localized message with a number.
 * It destroys its game object once delay seconds have counted down.
 */
using UnityEngine;
using SeldeNex;

namespace MiniGames.Tower
{
    public class Perfect : MonoBehaviour
    {
        [SerializeField]
        private TextMesh _labelText;
        public float delay = 1f;


        private void Awake() {
            if (SoundMgr.Sound)
            {
                var sound = GetComponent<AudioSource>();
                sound.Play();
            }
        }

        public void SetText(int index)
        {
            // The number is inserted into the translated format string.
            _labelText.text = string.Format(I2.Loc.LocalizationManager.GetTranslation("Tower/完美"), index);
        }

        void Update()
        {
            // With delay 1 at 60 frames per second, the object is destroyed after about 60 frames.
            this.delay -= Time.deltaTime;
            if (this.delay <= 0.0f)
            {
                MonoBehaviour.Destroy(this.gameObject);
            }
        }
    }
}
