/*
 * Timers on the real-time clock in milliseconds. AddTimer queues a TimerData entry due startMs from
 * now and returns its id; Tick, called each frame, fires every entry that has come due, in due
 * order. An entry with an interval above 0 is queued again that many milliseconds later, one with
 * 0 fires once. Reset drops every entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SeldeNex
{
    public static class FrameTimerHeap
    {
        /// <summary>
        /// Kept sorted by UnNextTick; entries due at the same tick keep the order they were added.
        /// </summary>
        private static readonly List<AbsTimerData> _timers = new List<AbsTimerData>();
        private static uint _nextId = 1;

        private static ulong Now
        {
            get { return (ulong)(Time.realtimeSinceStartup * 1000); }
        }

        public static uint AddTimer(uint startMs, int intervalMs, Action handler)
        {
            TimerData timer = new TimerData();
            timer.NTimerId = _nextId++;
            timer.NInterval = intervalMs;
            // Rounded up, so the timer never fires before its delay.
            timer.UnNextTick = (ulong)Math.Ceiling(Time.realtimeSinceStartup * 1000) + startMs;
            timer.Action = handler;
            Insert(timer);
            return timer.NTimerId;
        }

        public static void Tick()
        {
            ulong now = Now;
            // A handler may add timers; those due later than now wait for the next tick.
            while (_timers.Count > 0 && _timers[0].UnNextTick <= now)
            {
                AbsTimerData timer = _timers[0];
                _timers.RemoveAt(0);
                if (timer.NInterval > 0)
                {
                    timer.UnNextTick = now + (ulong)timer.NInterval;
                    Insert(timer);
                }
                if (timer.Action != null)
                {
                    timer.DoAction();
                }
            }
        }

        public static void Reset()
        {
            _timers.Clear();
        }

        private static void Insert(AbsTimerData timer)
        {
            int idx = _timers.Count;
            while (idx > 0 && _timers[idx - 1].UnNextTick > timer.UnNextTick)
            {
                --idx;
            }
            _timers.Insert(idx, timer);
        }
    }
}
