/*
 * Ties frame timers to a singleton: each Update call ticks FrameTimerHeap once, ResetVal resets
 * it, and GetTimer attaches a TimerBehaviour to an object.
 */
using UnityEngine;

namespace SeldeNex
{
    public class TimerManager : Singleton<TimerManager>
    {
        public static TimerBehaviour GetTimer(GameObject target)
        {
            return target.GetOrAddComponent<TimerBehaviour>(string.Empty);
        }

        public void Update()
        {
            FrameTimerHeap.Tick();
        }

        public override void ResetVal()
        {
            FrameTimerHeap.Reset();
        }
    }
}
