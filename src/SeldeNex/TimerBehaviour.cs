/*
 * TimerBehaviour ticks FrameTimerHeap every frame from the object it sits on (TimerManager.GetTimer
 * adds it). Timer.Schedule runs an action once after some seconds of real time, skipped if its
 * behaviour has been destroyed by then.
 */
using System;
using UnityEngine;

namespace SeldeNex
{
    public class TimerBehaviour : MonoBehaviour
    {
        void Update()
        {
            FrameTimerHeap.Tick();
        }
    }

    public static class Timer
    {
        public static void Schedule(MonoBehaviour behaviour, float seconds, Action action)
        {
            TimerManager.GetTimer(behaviour.gameObject);
            FrameTimerHeap.AddTimer((uint)(seconds * 1000), 0, () =>
            {
                if (behaviour != null)
                {
                    action();
                }
            });
        }
    }
}
