using System;
using System.Collections.Generic;

/// <summary>
/// Calls the handlers subscribed to an event id when an event of that id is fired.
/// </summary>
public class EventManager : Manager
{
    private static EventManager _main;

    private Dictionary<int, EventHandler<BaseEventArgs>> m_Handlers = new Dictionary<int, EventHandler<BaseEventArgs>>();

    public static EventManager main
    {
        get { return _main; }
    }

    void Awake()
    {
        // A destroyed manager (equal to null) is replaced by the next one.
        if (_main == null)
        {
            _main = this;
        }
    }

    public void Subscribe(int id, EventHandler<BaseEventArgs> handler)
    {
        EventHandler<BaseEventArgs> handlers;
        m_Handlers.TryGetValue(id, out handlers);
        m_Handlers[id] = handlers + handler;
    }

    public void UnSubscribe(int id, EventHandler<BaseEventArgs> handler)
    {
        EventHandler<BaseEventArgs> handlers;
        if (m_Handlers.TryGetValue(id, out handlers))
        {
            m_Handlers[id] = handlers - handler;
        }
    }

    /// <summary>
    /// Calls at once the handlers subscribed to the event's id when it is fired.
    /// </summary>
    public void Fire(object sender, BaseEventArgs e)
    {
        EventHandler<BaseEventArgs> handlers;
        if (m_Handlers.TryGetValue(e.Id, out handlers) && handlers != null)
        {
            handlers(sender, e);
        }
    }
}
