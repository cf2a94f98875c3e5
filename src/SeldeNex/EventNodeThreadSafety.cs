/*
 * Lets worker threads register listeners and send events on a flat node with no children. Both
 * kinds of request are queued under locks and applied on the main thread in Update. Listener
 * changes are always applied before queued events in the same frame, so a listener added before a
 * send receives that event. Handlers therefore always run on the main thread, in the same
 * consume-on-true priority order as EventNode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeldeNex
{
    /// <summary>
    /// ThreadSafety只能用于派发与监听子线程的事件，同一个节点中不要子线程与主线程混用
    /// </summary>
    public class EventNodeThreadSafety : MonoBehaviour
    {
        /// <summary>
        /// Each queue is guarded by locking the queue object itself; DicListeners is touched only
        /// from Update and so needs no lock.
        /// </summary>
        private Queue<ListenerPack> QueueListenerToUpdate = new Queue<ListenerPack>();
        private Queue<SendPack> QueueSend = new Queue<SendPack>();

        protected Dictionary<EventDefine, List<IEventListener>> DicListeners = new Dictionary<EventDefine, List<IEventListener>>();

        private void Update()
        {
            // OnUpdate runs before the queues are drained, so anything a subclass enqueues here is
            // processed in this same frame.
            OnUpdate();

            //模拟消息路由更新
            lock (QueueListenerToUpdate)
            {
                while (QueueListenerToUpdate.Count > 0)
                {
                    var tmpPack = QueueListenerToUpdate.Dequeue();
                    if (tmpPack == null)
                        continue;

                    if (tmpPack.AddOrRemove) AddEventListenerNow(tmpPack.Id, tmpPack.Listener);
                    else RemoveEventListenerNow(tmpPack.Id, tmpPack.Listener);
                }

                // Handlers run while both queues are locked, so no worker thread can queue a listener
                // between the two drains. A SendEvent made by a handler on the main
                // thread re-enters the lock and is handled in the same loop, while a worker thread's
                // SendEvent blocks until the loop ends.
                lock (QueueSend)
                {
                    while (QueueSend.Count > 0)
                    {
                        var tmpPack = QueueSend.Dequeue();
                        if (tmpPack == null)
                            continue;

                        // The consumed result is discarded; nothing reports back to the sending
                        // thread.
                        DispatchEvent(tmpPack.Id, tmpPack.Param1, tmpPack.Param2);
                    }
                }
            }
        }

        protected virtual void OnUpdate()
        {

        }

        /// <summary>
        /// 是否有效，将影响到派发消息
        /// </summary>
        public virtual bool IsValide
        {
            get { return (this.enabled && this.gameObject.activeSelf && this.gameObject.activeInHierarchy) ? true : false; }
        }

        /// <summary>
        /// 在EventNode列表中优先级，只有在EventNode列表中有效，EventListener中的优先级EventNode无效
        /// </summary>
        public virtual int EventNodePriority
        {
            get { return 0; }
        }


        #region EventListener
        /// <summary>
        /// Deferred: the listener becomes active only at the next Update, so events dispatched
        /// before then will not reach it.
        /// </summary>
        public void AddEventListener(EventDefine id, IEventListener listener)
        {
            lock (QueueListenerToUpdate)
            {
                QueueListenerToUpdate.Enqueue(new ListenerPack(id, listener, true));
            }
        }

        /// <summary>
        /// Uses the same insertion rule as EventNode: the list stays sorted by descending
        /// EventPriority, with equal priorities keeping insertion order.
        /// </summary>
        protected bool AddEventListenerNow(EventDefine id, IEventListener listener)
        {
            if (listener == null) return false;
            if (!DicListeners.ContainsKey(id))
            {
                DicListeners.Add(id, new List<IEventListener>() { listener });
            }
            else
            {
                List<IEventListener> listeners = DicListeners[id];
                int idx = 0;
                for (int i = 0; i < listeners.Count; ++i)
                {
                    if (listener.EventPriority > listeners[i].EventPriority)
                    {
                        break;
                    }
                    ++idx;
                }
                listeners.Insert(idx, listener);
            }
            return true;
        }

        /// <summary>
        /// Also deferred, so a listener removed from a worker thread can still receive events
        /// dispatched before the next Update.
        /// </summary>
        public void RemoveEventListener(EventDefine id, IEventListener listener)
        {
            lock (QueueListenerToUpdate)
            {
                QueueListenerToUpdate.Enqueue(new ListenerPack(id, listener, false));
            }
        }

        private bool RemoveEventListenerNow(EventDefine id, IEventListener listener)
        {
            if (DicListeners.ContainsKey(id))
            {
                List<IEventListener> listeners = DicListeners[id];
                if (listeners != null && listeners.Contains(listener))
                {
                    listeners.Remove(listener);
                    return true;
                }
            }
            return false;
        }
        #endregion



        /// <summary>
        /// Parameters are stored as given, so an object a worker keeps changing may have changed
        /// again by the time the main thread handles it.
        /// </summary>
        public void SendEvent(EventDefine id, object param1 = null, object param2 = null)
        {
            lock (QueueSend)
            {
                QueueSend.Enqueue(new SendPack(id, param1, param2));
            }
        }

        protected bool DispatchEvent(EventDefine key, object param1, object param2)
        {
            return TriggerEvent(key, param1, param2);
        }

        private bool TriggerEvent(EventDefine id, object param1, object param2)
        {
            // If the node is inactive during Update, queued events are still dequeued and are lost
            // without being handled.
            if (!this.IsValide) return false;

            if (!DicListeners.ContainsKey(id)) return false;
            List<IEventListener> listeners = DicListeners[id];
            for (int i = 0; i < listeners.Count; i++)
            {
                if (listeners[i].HandlerEvent(id, param1, param2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pending listener changes and unsent events are dropped on quit.
        /// </summary>
        public virtual void OnApplicationQuit()
        {
            DicListeners.Clear();
            lock (QueueListenerToUpdate)
            {
                QueueListenerToUpdate.Clear();
            }
            lock (QueueSend)
            {
                QueueSend.Clear();
            }
        }

        #region Struct
        private class ListenerPack
        {
            public IEventListener Listener;
            /// <summary>
            /// True queues an add and false queues a removal.
            /// </summary>
            public bool AddOrRemove;
            public EventDefine Id;

            public ListenerPack(EventDefine id, IEventListener listener, bool addOrRemove)
            {
                Id = id;
                Listener = listener;
                AddOrRemove = addOrRemove;
            }
        }

        private class SendPack
        {
            public EventDefine Id;
            public object Param1;
            public object Param2;

            public SendPack(EventDefine id, object param1, object param2)
            {
                Id = id;
                Param1 = param1;
                Param2 = param2;
            }
        }
        #endregion
    }
}
