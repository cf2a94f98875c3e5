// Stand-in for UnityEngine's AudioSource, AudioClip and AudioListener: play state is recorded, no sound is made.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        /// <summary>Length in seconds; 0 (unknown) plays until stopped. Settable here so loaders can fill it.</summary>
        public float length { get; set; }
    }

    /// <summary>
    /// Play and PlayOneShot start a clip at the current real time; isPlaying stays true until
    /// Stop, or until the clip's length (over pitch) has passed, unless Play'd with loop on.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private bool _oneShot;
        private float _startTime;

        public AudioClip clip { get; set; }
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;

        /// <summary>Stand-in only: the clip most recently started by Play or PlayOneShot.</summary>
        public AudioClip lastPlayed { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (_playing && (_oneShot || !loop) && lastPlayed.length > 0f && Mathf.Abs(pitch) > 0f
                    && Time.realtimeSinceStartup - _startTime >= lastPlayed.length / Mathf.Abs(pitch))
                {
                    _playing = false;
                }
                return _playing;
            }
        }

        public void Play()
        {
            Begin(clip, false);
        }

        public void PlayOneShot(AudioClip shot)
        {
            Begin(shot, true);
        }

        public void Stop()
        {
            _playing = false;
        }

        private void Begin(AudioClip played, bool oneShot)
        {
            if (played == null)
            {
                return;
            }
            lastPlayed = played;
            _oneShot = oneShot;
            _playing = true;
            _startTime = Time.realtimeSinceStartup;
        }
    }

    public class AudioListener : Behaviour
    {
        static AudioListener()
        {
            EngineLoop.OnReset += () => volume = 1f;
        }

        /// <summary>Master volume for every source; back to 1 on EngineLoop.Reset.</summary>
        public static float volume { get; set; } = 1f;
    }
}
