/*
 * Gives one lazily created XPool per name and forwards Push and Pop to it, creating the pool on
 * first use.
 */
using System.Collections.Generic;

public class XPoolMgr
{
    private Dictionary<string, object> pool_s = new Dictionary<string, object>();

    public static XPoolMgr instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = new XPoolMgr();
            }
            return instance_;
        }
    }
    private static XPoolMgr instance_ = null;

    public XPoolMgr()
    {

    }

    public void Push<T>(string name, T one)
    {
        XPool<T> pool = this.GetPool<T>(name);
        pool.Push(one);
    }

    public T Pop<T>(string name)
    {
        XPool<T> pool = this.GetPool<T>(name);
        return pool.Pop();
    }

    private XPool<T> GetPool<T>(string name)
    {
        XPool<T> pool;
        if (!this.pool_s.ContainsKey(name))
        {
            pool = new XPool<T>();
            pool_s.Add(name, pool);
        }
        else
        {
            // Pools are stored as object, so a name must always be used with the same T; another T
            // makes this cast yield null.
            pool = this.pool_s[name] as XPool<T>;
        }
        return pool;
    }

}
