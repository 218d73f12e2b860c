/*
 * Keeps one multicast delegate per event name. Listeners are combined into it or removed from it,
 * and DispatchEvent casts it to Action<T> and calls the listeners in the order they were added.
 * GameEvent<T> only carries a payload.
 */
using System;
using System.Collections.Generic;

namespace RedScarf.Tools
{
    /// <summary>
    /// 事件分发器
    /// </summary>
    public class GameEventDispatcher
    {
        private Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

        public void AddEventListener<T>(string eventName, Action<T> listener)
        {
            Delegate current;
            listeners.TryGetValue(eventName, out current);
            // For a new name, TryGetValue leaves current null, and Combine with null returns the
            // listener itself. Adding a listener of another T under the same name makes Combine
            // throw ArgumentException.
            listeners[eventName] = Delegate.Combine(current, listener);
        }

        public void RemoveEventListener<T>(string eventName, Action<T> listener)
        {
            Delegate current;
            if (listeners.TryGetValue(eventName, out current))
            {
                listeners[eventName] = Delegate.Remove(current, listener);
            }
        }

        /// <summary>
        /// 通知该事件的所有监听者
        /// </summary>
        public void DispatchEvent<T>(string eventName, T evt)
        {
            Delegate current;
            if (listeners.TryGetValue(eventName, out current) && current != null)
            {
                ((Action<T>)current)(evt);
            }
        }
    }

    /// <summary>
    /// 事件数据
    /// </summary>
    public class GameEvent<T>
    {
        public T data;
    }
}
