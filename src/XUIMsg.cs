using System.Collections.Generic;
using UnityEngine;
using XUIFW;

/// <summary>
/// UI message bus for events other than clicks: handlers register per event type and
/// DispatchEvent hands them the event's data (for example 202301, a loading status string in
/// data[0]).
/// </summary>
public class XUIMsg : Singelton<XUIMsg>
{
    Dictionary<int, List<IXUIEventHandler>> handlerS = new Dictionary<int, List<IXUIEventHandler>>();

    /// <summary>
    /// A handler added twice for the same type is kept once.
    /// </summary>
    public void AddEventListener(int type, IXUIEventHandler handler)
    {
        if (handler == null) { return; }
        List<IXUIEventHandler> list;
        if (!handlerS.TryGetValue(type, out list))
        {
            list = new List<IXUIEventHandler>();
            handlerS.Add(type, list);
        }
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void RemoveEventListener(int type, IXUIEventHandler handler)
    {
        List<IXUIEventHandler> list;
        if (handlerS.TryGetValue(type, out list))
        {
            list.Remove(handler);
        }
    }

    /// <summary>
    /// Sends the event to every handler of the type, in the order they registered. A handler that
    /// is a destroyed component (a closed UI that never removed itself) is dropped, not called.
    /// </summary>
    public void DispatchEvent(int type, params object[] data)
    {
        List<IXUIEventHandler> list;
        if (!handlerS.TryGetValue(type, out list))
        {
            return;
        }
        list.RemoveAll(h => (h is Object) && (h as Object) == null);
        // A snapshot lets a handler add or remove listeners while the event is being sent.
        var cur_s = new List<IXUIEventHandler>(list);
        foreach (var h in cur_s)
        {
            h.OnEvent(type, data);
        }
    }
}
