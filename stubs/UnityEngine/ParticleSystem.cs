// Stand-in for UnityEngine's ParticleSystem: Play and Stop are recorded in isPlaying, nothing is emitted.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>Starts this system and, with withChildren, every system below it.</summary>
        public void Play(bool withChildren = true)
        {
            isPlaying = true;
            if (withChildren)
            {
                PlayBelow(transform);
            }
        }

        public void Stop()
        {
            isPlaying = false;
        }

        private static void PlayBelow(Transform parent)
        {
            foreach (Transform child in parent)
            {
                ParticleSystem system = child.GetComponent<ParticleSystem>();
                if (system != null)
                {
                    system.isPlaying = true;
                }
                PlayBelow(child);
            }
        }
    }
}
