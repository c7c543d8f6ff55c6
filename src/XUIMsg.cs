using System.Collections.Generic;
using XUIFW;

/// <summary>
/// UI message bus for events other than clicks: handlers register per event type (for example
/// 202301, a loading status string in data[0]).
/// </summary>
public class XUIMsg : Singelton<XUIMsg>
{
    Dictionary<int, List<IXUIEventHandler>> handlerS = new Dictionary<int, List<IXUIEventHandler>>();

    public void AddEventListener(int type, IXUIEventHandler handler)
    {
        List<IXUIEventHandler> list;
        if (!handlerS.TryGetValue(type, out list))
        {
            list = new List<IXUIEventHandler>();
            handlerS.Add(type, list);
        }
        list.Add(handler);
    }

    public void RemoveEventListener(int type, IXUIEventHandler handler)
    {
        List<IXUIEventHandler> list;
        if (handlerS.TryGetValue(type, out list))
        {
            list.Remove(handler);
        }
    }
}
