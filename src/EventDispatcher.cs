/*
 * Keeps one shared dispatcher that queues named events. When OnTick runs, it hands each event, in
 * order, to every callback registered under that event's name. Listeners are never removed, and an
 * event with no listener is dropped.
 */
using System.Collections.Generic;

/// <summary>
/// 事件分发器：服务器消息经 DispatchEvent 放入队列，在各界面 Update 调用 OnTick 时按名称交给注册的回调。
/// </summary>
public class EventDispatcher
{
    public delegate void EventCallback(EventBase eb);

    private static EventDispatcher instance;
    // 按事件名保存的回调
    private Dictionary<string, List<EventCallback>> listeners = new Dictionary<string, List<EventCallback>>();
    // 等待分发的事件
    private Queue<EventBase> events = new Queue<EventBase>();

    public static EventDispatcher Instance()
    {
        if (instance == null)
        {
            instance = new EventDispatcher();
        }
        return instance;
    }

    /// <summary>
    /// 注册事件回调
    /// </summary>
    public void RegistEventListener(string eventName, EventCallback callback)
    {
        List<EventCallback> list;
        if (!listeners.TryGetValue(eventName, out list))
        {
            list = new List<EventCallback>();
            listeners.Add(eventName, list);
        }
        list.Add(callback);
    }

    /// <summary>
    /// 发送事件，下次 OnTick 时分发
    /// </summary>
    public void DispatchEvent(string eventName, object value)
    {
        events.Enqueue(new EventBase(eventName, value));
    }

    /// <summary>
    /// 分发队列中的事件
    /// </summary>
    public void OnTick()
    {
        // An event that a callback dispatches joins this same queue and is handled in the same
        // OnTick.
        while (events.Count > 0)
        {
            EventBase eb = events.Dequeue();
            List<EventCallback> list;
            if (listeners.TryGetValue(eb.sEventName, out list))
            {
                // The loop walks a copy, so a callback may register more listeners for this name;
                // those are called from the next event on.
                foreach (EventCallback callback in list.ToArray())
                {
                    callback(eb);
                }
            }
        }
    }
}
