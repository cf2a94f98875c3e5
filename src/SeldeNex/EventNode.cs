/*
 * Implements a tree of event nodes. Each node keeps its child nodes and its per-event listeners in
 * lists sorted by descending priority. SendEvent first offers the event depth-first to the child
 * nodes, then to the node's own listeners. The first handler that returns true consumes the event
 * and stops all further delivery.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SeldeNex
{
    public class EventNode : MonoBehaviour
    {
        /// <summary>
        /// Sorted by EventNodePriority, highest first; the priority is read only on insertion, so a
        /// later change does not reorder the list.
        /// </summary>
        protected List<EventNode>                            ListNodes     = new List<EventNode>();
        /// <summary>
        /// Each list is sorted by IEventListener.EventPriority, highest first; a listener with
        /// equal priority goes after the existing ones.
        /// </summary>
        protected Dictionary<EventDefine, List<IEventListener>>      DicListeners  = new Dictionary<EventDefine, List<IEventListener>>();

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

        #region EventNode List
        /// <summary>
        /// Finds the first entry with a lower priority and inserts before it. For example, with
        /// priorities [5,3,3], a new node of 3 lands at index 3 and one of 4 at index 1. A null or
        /// already-attached node logs an error and returns false.
        /// </summary>
        public bool AddEventNode(EventNode node)
        {
            bool ret = false;
            if (node != null && !ListNodes.Contains(node))
            {
                ret = true;

                int idx = 0;
                for (int i = 0; i < ListNodes.Count; ++i)
                {
                    if (node.EventNodePriority > ListNodes[i].EventNodePriority)
                    {
                        break;
                    }
                    ++idx;
                }

                ListNodes.Insert(idx, node);
            }
            else
            {
                DebugUtil.Error("消息节点为空或者已挂载");
            }
            return ret;
        }

        public bool RemoveEventNode(EventNode node)
        {
            if (ListNodes.Contains(node))
            {
                ListNodes.Remove(node);
                return true;
            }
            return false;
        }
        #endregion

        #region EventListener
        /// <summary>
        /// There is no duplicate check here, so adding the same listener twice makes it handle each
        /// event twice. Always returns true for a non-null listener.
        /// </summary>
        public bool AddEventListener(EventDefine id, IEventListener listener)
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

        public bool RemoveEventListener(EventDefine id, IEventListener listener)
        {
            if (DicListeners.ContainsKey(id))
            {
                List<IEventListener> listeners = DicListeners[id];
                if (listeners != null && listeners.Contains(listener))
                {
                    // List.Remove drops only the first occurrence, so a listener added twice stays
                    // registered once.
                    listeners.Remove(listener);
                    return true;
                }
            }
            return false;
        }
        #endregion



        public void SendEvent(EventDefine id, object param1 = null, object param2 = null)
        {
            DispatchEvent(id, param1, param2);
        }

        /// <summary>
        /// Recurses through child nodes in list order; a child's own validity is checked only in
        /// its TriggerEvent, so the children of an invalid child still receive the event.
        /// </summary>
        protected bool DispatchEvent(EventDefine key, object param1, object param2)
        {

            for (int i = 0; i < ListNodes.Count; i++)
            {
                if (ListNodes[i].DispatchEvent(key, param1, param2))
                {
                    return true;
                }
            }
            // Reached only when no child consumed the event; this node's listeners come last.
            return TriggerEvent(key, param1, param2);
        }

        private bool TriggerEvent(EventDefine id, object param1, object param2)
        {
            // An inactive or disabled node skips its own listeners entirely and returns false.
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

        // 清空节点内容
        public virtual void OnDestroy()
        {
            // Clearing drops this node's children and listeners but does not detach it from any
            // parent's ListNodes.
            DicListeners.Clear();
            ListNodes.Clear();
        }
    }


}
