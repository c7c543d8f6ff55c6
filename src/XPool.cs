/*
 * Holds values in a list and hands them back first in, first out; Pop on an empty pool returns
 * default(T).
 */
using System.Collections.Generic;

// 无视属性限制的存储容器
public class XPool<T>
{
    private List<T> ts = new List<T>();

    public XPool()
    {

    }

    public void Push(T one)
    {
        this.ts.Add(one);
    }

    public T Pop()
    {
        if (ts.Count > 0)
        {
            T ret = ts[0];
            ts.RemoveAt(0);
            return ret;
        }
        else
        {
            return default(T);
        }
    }
}
