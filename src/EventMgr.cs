using System;
using System.Collections.Generic;

/// <summary>
/// Frame event hub. PushEvent only queues; Update hands the events queued since the last Update, in
/// push order, to the handlers of each type in registration order. Events pushed while Update
/// dispatches wait for the next Update.
/// </summary>
public class EventMgr
{
    public static readonly EventMgr Instance = new EventMgr();

    private Dictionary<EEventType, List<Action<object>>> m_Handlers = new Dictionary<EEventType, List<Action<object>>>();
    private List<KeyValuePair<EEventType, object>> m_Events = new List<KeyValuePair<EEventType, object>>();

    public void RegisterEvent(EEventType type, Action<object> handler)
    {
        if (!m_Handlers.ContainsKey(type))
            m_Handlers.Add(type, new List<Action<object>>());
        m_Handlers[type].Add(handler);
    }

    public void UnRegisterEvent(EEventType type, Action<object> handler)
    {
        if (m_Handlers.ContainsKey(type))
            m_Handlers[type].Remove(handler);
    }

    public void PushEvent(EEventType type, object obj)
    {
        m_Events.Add(new KeyValuePair<EEventType, object>(type, obj));
    }

    public void Update()
    {
        List<KeyValuePair<EEventType, object>> events = m_Events;
        m_Events = new List<KeyValuePair<EEventType, object>>();
        for (int i = 0; i < events.Count; i++)
        {
            List<Action<object>> handlers;
            if (!m_Handlers.TryGetValue(events[i].Key, out handlers))
                continue;
            // A copy, so a handler may register or unregister while the event is dealt out.
            foreach (Action<object> handler in handlers.ToArray())
                handler(events[i].Value);
        }
    }
}
