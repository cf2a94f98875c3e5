/*
 * Holds one scheduled callback per timer entry. AbsTimerData keeps an id, an interval and the next
 * tick at which the entry is due. Each generic subclass binds a System.Action of zero to three
 * parameters together with the argument values to pass. Callers fill in the fields and call
 * DoAction when the entry comes due, which invokes the bound delegate with whatever arguments are
 * stored at that moment.
 */
using System;

namespace SeldeNex
{


    /// <summary>
    /// Common base so that entries with different argument counts can be stored and fired through
    /// one type; the scheduling fields hold values only and carry no logic of their own.
    /// </summary>
    internal abstract class AbsTimerData
    {
        private uint m_nTimerId;
        public uint NTimerId
        {
            get { return m_nTimerId; }
            set { m_nTimerId = value; }
        }

        private int m_nInterval;
        public int NInterval
        {
            get { return m_nInterval; }
            set { m_nInterval = value; }
        }
        private ulong m_unNextTick;

        public ulong UnNextTick
        {
            get { return m_unNextTick; }
            set { m_unNextTick = value; }
        }

        /// <summary>
        /// Exposed as the untyped Delegate so that code holding the base type can read or replace
        /// the callback without knowing its parameter types.
        /// </summary>
        public abstract Delegate Action { get; set; }
        public abstract void DoAction();
        protected AbsTimerData() { }
    }


    internal class TimerData : AbsTimerData
    {
        private System.Action m_action;
        public override Delegate Action
        {
            get { return m_action; }
            // The as cast stores null when the assigned delegate has a different signature, which
            // leaves DoAction with nothing to invoke.
            set { m_action = value as System.Action; }
        }

        public TimerData() { }
        public override void DoAction()
        {
            m_action.Invoke();
        }
    }
    internal class TimerData<T> : AbsTimerData
    {
        private System.Action<T> m_action;
        public override Delegate Action
        {
            get { return m_action; }
            set { m_action = value as System.Action<T>; }
        }

        public TimerData()
        {
        }

        private T m_arg1;
        public T Arg1
        {
            get { return m_arg1; }
            set { m_arg1 = value; }
        }
        public override void DoAction()
        {
            // Arguments are read when the action fires, not when it was set up, so changing Arg1
            // afterwards changes what the callback receives.
            m_action.Invoke(m_arg1);
        }
    }

    internal class TimerData<T, U> : AbsTimerData
    {
        private System.Action<T, U> m_action;
        public override Delegate Action
        {
            get { return m_action; }
            set { m_action = value as System.Action<T, U>; }
        }

        public TimerData() { }

        private T m_arg1;
        private U m_arg2;
        public T Arg1
        {
            get { return m_arg1; }
            set { m_arg1 = value; }
        }
        public U Arg2
        {
            get { return m_arg2; }
            set { m_arg2 = value; }
        }
        public override void DoAction()
        {
            m_action.Invoke(m_arg1, m_arg2);
        }
    }
    internal class TimerData<T, U, V> : AbsTimerData
    {
        private System.Action<T, U, V> m_action;
        public override Delegate Action
        {
            get { return m_action; }
            set { m_action = value as System.Action<T, U, V>; }
        }

        public TimerData() { }

        private T m_arg1;
        private U m_arg2;
        private V m_arg3;
        public T Arg1
        {
            get { return m_arg1; }
            set { m_arg1 = value; }
        }
        public U Arg2
        {
            get { return m_arg2; }
            set { m_arg2 = value; }
        }

        public V Arg3
        {
            get { return m_arg3; }
            set { m_arg3 = value; }
        }

        public override void DoAction()
        {
            m_action.Invoke(m_arg1, m_arg2, m_arg3);
        }
    }
}
