// Stand-in for DOTween's Tween, Tweener and Sequence: timelines played by game time, with
// loops (Restart, Yoyo), eases and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float Duration;
        internal int Loops = 1;
        internal LoopType LoopType;
        internal Ease Ease = Ease.OutQuad;
        internal bool AutoKill = true;
        internal bool Killed;
        internal bool Completed;
        internal bool Started;
        internal object Target;
        internal Sequence Parent;
        internal TweenCallback OnCompleteCallback;
        private bool _playing = true;
        private float _elapsed;
        private int _loop;

        protected Tween()
        {
            DOTween.Add(this);
        }

        // Length with all loops (a tween inside a sequence has finite loops).
        internal float FullDuration
        {
            get { return Duration * Math.Max(Loops, 1); }
        }

        /// <summary>
        /// DOTween's Play and Pause return the tween so that calls can be chained; these return
        /// nothing.
        /// </summary>
        public void Play()
        {
            _playing = true;
        }

        public void Pause()
        {
            _playing = false;
        }

        // Stops for good without firing callbacks.
        public void Kill()
        {
            // DOTween's Kill also takes an optional complete flag, which sends the tween to its
            // end and fires OnComplete before killing it; this Kill has no such flag.
            Killed = true;
        }

        public bool IsPlaying()
        {
            return !Killed && _playing && !Completed;
        }

        // False once killed (DOTween.Clear/Kill, or completed with auto-kill).
        public bool IsActive()
        {
            return !Killed;
        }

        internal void Update(float dt)
        {
            if (!_playing || Completed)
            {
                return;
            }
            _elapsed += dt;
            Goto(_elapsed);
            if (Loops > 0 && _elapsed >= FullDuration)
            {
                Completed = true;
                Fire(OnCompleteCallback);
                if (AutoKill)
                {
                    Killed = true;
                }
            }
        }

        // Moves the playhead to a time over all loops, passing each loop's end on the way.
        internal void Goto(float time)
        {
            if (!Started)
            {
                Started = true;
                Startup();
            }
            int loop = Duration > 0f ? (int)(time / Duration) : 0;
            if (Loops > 0 && loop >= Loops)
            {
                loop = Loops - 1;
            }
            for (; _loop < loop; _loop++)
            {
                ApplyLoop(_loop, Duration);
                ApplyLoop(_loop + 1, 0f);
            }
            _loop = loop;
            ApplyLoop(loop, Math.Min(time - loop * Duration, Duration));
        }

        private void ApplyLoop(int loop, float t)
        {
            Apply(LoopType == LoopType.Yoyo && loop % 2 == 1 ? Duration - t : t);
        }

        protected virtual void Startup()
        {
        }

        // Shows the state at a position within one loop (0..Duration).
        internal abstract void Apply(float position);

        // As DOTween's safe mode: a failing callback is logged (as an error) and play goes on.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween: error in a tween callback: " + e);
            }
        }
    }

    // A tween of one value: takes its start value when it starts, then eases to the end value.
    public class Tweener : Tween
    {
        private readonly Action _startup;
        private readonly Action<float> _apply;

        internal Tweener(float duration, object target, Action startup, Action<float> apply)
        {
            Duration = duration;
            Target = target;
            _startup = startup;
            _apply = apply;
        }

        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, object target)
        {
            T start = default(T);
            return new Tweener(duration, target, () => start = getter(), e => setter(lerp(start, endValue, e)));
        }

        protected override void Startup()
        {
            _startup();
        }

        internal override void Apply(float position)
        {
            float t = Duration > 0f ? position / Duration : 1f;
            switch (Ease)
            {
                case Ease.Linear:
                    break;
                case Ease.InQuad:
                    t = t * t;
                    break;
                default:
                    t = t * (2f - t);
                    break;
            }
            _apply(t);
        }
    }

    // Tweens and callbacks placed on one timeline; nested tweens start when the playhead reaches them.
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float Start;
            public Tween Tween;
            public TweenCallback Callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _last = -1f;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            return Insert(Duration, t);
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.Parent = this;
            t.Loops = Math.Max(t.Loops, 1);
            Add(new Item { Start = atPosition, Tween = t });
            Duration = Math.Max(Duration, atPosition + t.FullDuration);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            Duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            Add(new Item { Start = Duration, Callback = callback });
            return this;
        }

        // Keeps items ordered by start time, same times in the order they were added.
        private void Add(Item item)
        {
            int i = _items.Count;
            while (i > 0 && _items[i - 1].Start > item.Start)
            {
                i--;
            }
            _items.Insert(i, item);
        }

        /// <summary>
        /// Ease is never read here, so SetEase on a sequence changes nothing; in DOTween a
        /// sequence's ease shapes its whole timeline as if it were one animation.
        /// </summary>
        internal override void Apply(float position)
        {
            if (position >= _last)
            {
                for (int i = 0; i < _items.Count && _items[i].Start <= position; i++)
                {
                    Item it = _items[i];
                    if (it.Callback != null)
                    {
                        if (it.Start > _last)
                        {
                            Fire(it.Callback);
                        }
                    }
                    else if (it.Start + it.Tween.FullDuration >= _last)
                    {
                        float local = Math.Min(position - it.Start, it.Tween.FullDuration);
                        it.Tween.Goto(local);
                        if (local >= it.Tween.FullDuration && !it.Tween.Completed)
                        {
                            it.Tween.Completed = true;
                            Fire(it.Tween.OnCompleteCallback);
                        }
                    }
                }
            }
            else
            {
                // Going back (Yoyo or a restart): rewind the started tweens, latest first.
                for (int i = _items.Count - 1; i >= 0; i--)
                {
                    Tween t = _items[i].Tween;
                    if (t != null && t.Started && _items[i].Start + t.FullDuration >= position)
                    {
                        t.Completed = false;
                        t.Goto(Math.Max(position - _items[i].Start, 0f));
                    }
                }
            }
            _last = position;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.Ease = ease;
            return t;
        }

        // -1 loops forever; 0 counts as 1.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.Loops = loops == 0 ? 1 : loops;
            t.LoopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.AutoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.OnCompleteCallback = action;
            return t;
        }
    }
}
