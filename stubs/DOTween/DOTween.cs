// Stand-in for DOTween's static entry point: creates tweens and sequences and advances every
// running tween with the engine's frame loop (EngineLoop.OnUpdate, scaled time).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public enum RotateMode
    {
        Fast,
        LocalAxisAdd
    }

    public static class DOTween
    {
        private static readonly List<Tween> _active = new List<Tween>();
        private static bool _hooked;

        public static void Init()
        {
            Hook();
        }

        // Capacity only tunes pooling in DOTween; nothing to size here.
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        // Kills every tween without firing callbacks.
        public static void Clear()
        {
            foreach (Tween t in _active)
            {
                t.Killed = true;
            }
            _active.Clear();
        }

        // Kills the tweens of one target without firing callbacks; returns how many.
        public static int Kill(object targetOrId)
        {
            int killed = 0;
            foreach (Tween t in _active)
            {
                if (!t.Killed && Equals(t.Target, targetOrId))
                {
                    t.Killed = true;
                    killed++;
                }
            }
            return killed;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // The float form is what FairyGUI's TweenScale stand-in builds on.
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, e) => a + (b - a) * e, null);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, e) => (int)Math.Round(a + (b - a) * (double)e), null);
        }

        public static Tweener To(DOGetter<uint> getter, DOSetter<uint> setter, uint endValue, float duration)
        {
            return Tweener.Create(getter, setter, endValue, duration, (a, b, e) => (uint)Math.Round(a + ((double)b - a) * e), null);
        }

        // Tweens only the alpha of the colour the getter gives.
        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Tweener.Create(getter, setter, new Color(0f, 0f, 0f, endValue), duration,
                (a, b, e) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * e), null);
        }

        internal static void Add(Tween t)
        {
            Hook();
            _active.Add(t);
        }

        private static void Hook()
        {
            if (_hooked)
            {
                return;
            }
            _hooked = true;
            EngineLoop.OnUpdate += Update;
            EngineLoop.OnReset += Clear;
        }

        // One frame: tweens in the order they were made, so callbacks due together keep that order.
        private static void Update(float dt)
        {
            foreach (Tween t in _active.ToArray())
            {
                if (t.Killed || t.Parent != null)
                {
                    continue;
                }
                if (t.Target is UnityEngine.Object target && target == null)
                {
                    t.Killed = true;
                    continue;
                }
                try
                {
                    t.Update(dt);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode does: the tween is killed and the frame goes on.
                    Debug.LogError("DOTween: tween killed after an error: " + e);
                    t.Killed = true;
                }
            }
            _active.RemoveAll(t => t.Killed || t.Parent != null);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
