// Stand-in for FairyGUI's Transition: it animates nothing, it only lasts its length in game time
// (advanced by EngineLoop.OnUpdate) and then calls the play callback.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class Transition
    {
        private static readonly List<Transition> _active = new List<Transition>();
        private static bool _hooked;

        public string name;
        public float length;

        private PlayCompleteCallback _onComplete;
        private float _elapsed, _total;
        private bool _loop;

        public Transition(string transitionName, float seconds)
        {
            name = transitionName;
            length = seconds;
        }

        public bool playing { get; private set; }

        public void Play()
        {
            Play(1, 0, null);
        }

        public void Play(PlayCompleteCallback onComplete)
        {
            Play(1, 0, onComplete);
        }

        // times -1 loops until Stop; playing again first ends the current play with its callback.
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            Hook();
            _loop = times < 0;
            _total = delay + length * (times == 0 ? 1 : times);
            _elapsed = 0;
            _onComplete = onComplete;
            playing = true;
            _active.Add(this);
            if (!_loop && _total <= 0)
            {
                Stop(true, true);
            }
        }

        public void Stop()
        {
            Stop(true, false);
        }

        public void Stop(bool setAllToComplete, bool processCallback)
        {
            if (!playing)
            {
                return;
            }
            // setAllToComplete is ignored, as nothing is animated; FairyGUI moves every animated
            // item to its end value when it is true.
            playing = false;
            _active.Remove(this);
            PlayCompleteCallback callback = _onComplete;
            _onComplete = null;
            if (processCallback && callback != null)
            {
                callback();
            }
        }

        internal static void Hook()
        {
            if (_hooked)
            {
                return;
            }
            _hooked = true;
            EngineLoop.OnUpdate += Tick;
            EngineLoop.OnReset += OnEngineReset;
        }

        private static void Tick(float dt)
        {
            foreach (Transition t in _active.ToArray())
            {
                if (!t.playing)
                {
                    continue;
                }
                t._elapsed += dt;
                if (!t._loop && t._elapsed >= t._total - 0.0001f)
                {
                    t.Stop(true, true);
                }
            }
        }

        // The engine reset drops all UI state: transitions, windows, packages.
        private static void OnEngineReset()
        {
            foreach (Transition t in _active.ToArray())
            {
                t.playing = false;
                t._onComplete = null;
            }
            _active.Clear();
            GRoot.ResetRoot();
            UIPackage.ResetPackages();
        }
    }
}
