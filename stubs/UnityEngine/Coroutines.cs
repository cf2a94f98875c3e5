// Stand-in for Unity's coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame,
// CustomYieldInstruction, AsyncOperation...) and for MonoBehaviour.Invoke, run by EngineLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true, checked once a frame.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        /// <summary>
        /// Reset is not overridden, so _until stays set after the wait ends and a reused instance
        /// does not wait again. Unity's WaitForSecondsRealtime sets its end time back when the wait
        /// ends, so the same instance can be yielded again.
        /// </summary>
        private float _until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (_until < 0f)
                {
                    _until = Time.realtimeSinceStartup + waitTime;
                }
                return Time.realtimeSinceStartup < _until;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone and progress exist here, and only engine code can set them. Unity's
        /// AsyncOperation also has allowSceneActivation, priority and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }

        public float progress { get; internal set; }
    }

    /// <summary>A running coroutine; the statics hold every running coroutine and pending Invoke.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        private sealed class Invocation
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
            public bool Cancelled;
        }

        private static readonly List<Coroutine> _running = new List<Coroutine>();
        private static readonly List<Invocation> _invokes = new List<Invocation>();

        private readonly MonoBehaviour _owner;
        private readonly string _method;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private bool _done;
        private int _minFrame;
        private bool _endOfFrame;
        private float _until;
        private Coroutine _waitCoroutine;
        private AsyncOperation _waitOperation;

        private Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            _owner = owner;
            _method = method;
            _stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine c = new Coroutine(owner, routine, method);
            _running.Add(c);
            c.Advance();
            return c;
        }

        internal void Stop()
        {
            _done = true;
        }

        // Runs the routine until it yields something to wait for, or ends.
        private void Advance()
        {
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    _done = true;
                    return;
                }
                if (_done)
                {
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    _done = _stack.Count == 0;
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator)
                {
                    _stack.Push((IEnumerator)yielded);
                    continue;
                }
                Wait(yielded);
                return;
            }
        }

        private void Wait(object yielded)
        {
            _minFrame = EngineLoop.Frame + 1;
            _endOfFrame = yielded is WaitForEndOfFrame;
            if (_endOfFrame && !EngineLoop.InEndOfFrame)
            {
                _minFrame = EngineLoop.Frame;
            }
            _until = yielded is WaitForSeconds ? Time.time + ((WaitForSeconds)yielded)._seconds : float.MinValue;
            _waitCoroutine = yielded as Coroutine;
            _waitOperation = yielded as AsyncOperation;
        }

        private bool Ready(bool endOfFrame)
        {
            return _endOfFrame == endOfFrame
                && EngineLoop.Frame >= _minFrame
                && Time.time >= _until
                && (_waitCoroutine == null || _waitCoroutine._done)
                && (_waitOperation == null || _waitOperation.isDone);
        }

        /// <summary>Resumes the coroutines due in this phase (after Update, or at the end of the frame).</summary>
        internal static void RunAll(bool endOfFrame)
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (c._done)
                {
                    continue;
                }
                if (!c._owner._gameObject.activeInHierarchy || c._owner._destroyed)
                {
                    c._done = true;
                }
                else if (c.Ready(endOfFrame))
                {
                    c.Advance();
                }
            }
            _running.RemoveAll(c => c._done);
        }

        /// <summary>Stops owner's coroutines: all (method null) or those started by that method name.</summary>
        internal static void StopAll(MonoBehaviour owner, string method)
        {
            foreach (Coroutine c in _running)
            {
                if (ReferenceEquals(c._owner, owner) && (method == null || method == c._method))
                {
                    c._done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            _invokes.Add(new Invocation { Owner = owner, Method = method, Due = Time.time + time, Repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (Invocation inv in _invokes)
            {
                if (ReferenceEquals(inv.Owner, owner) && (method == null || inv.Method == method))
                {
                    inv.Cancelled = true;
                }
            }
        }

        /// <summary>Calls the Invoke/InvokeRepeating methods that are due (once each per frame).</summary>
        internal static void RunInvokes()
        {
            foreach (Invocation inv in _invokes.ToArray())
            {
                if (inv.Cancelled || inv.Owner._destroyed || Time.time < inv.Due)
                {
                    continue;
                }
                if (inv.Repeat < 0f)
                {
                    inv.Cancelled = true;
                }
                else
                {
                    inv.Due += Math.Max(inv.Repeat, 0.0001f);
                }
                // Send skips a method name it cannot find without any message. Unity logs an error
                // when an Invoke's method can't be called.
                EngineLoop.Send(inv.Owner, inv.Method, null);
            }
            _invokes.RemoveAll(i => i.Cancelled || i.Owner._destroyed);
        }

        internal static void Clear()
        {
            _running.Clear();
            _invokes.Clear();
        }
    }
}
