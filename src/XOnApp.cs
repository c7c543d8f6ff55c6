/*
 * Collects save callbacks on a lazily created singleton and runs them when Unity reports the app
 * paused, losing focus or quitting. Each of these events saves on its own, so one switch away can
 * run every callback more than once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// app 生命周期观察者
/// 用于app存档
/// XOnApp.RegSave(OnSave) 注册在app切换到生命周期时 触发 OnSave
/// </summary>
public class XOnApp : MonoBehaviour
{
    #region 单例
    private static XOnApp instance_ = null;
    private static XOnApp instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = XInstance.getInstance<XOnApp>();
            }
            return instance_;
        }
    }
    #endregion

    // 存档的回调
    private List<Action> saveCbS = new List<Action>();

    // 暂停
    void OnApplicationPause(bool pause)
    {
        if (pause == true)
        {
            Debug.Log("暂停 存档");
            OnApplicationSave();
        }
    }
    // 失活
    void OnApplicationFocus(bool focus)
    {
        if (focus == false)
        {
            Debug.Log("失活 存档");
            OnApplicationSave();
        }
    }
    // 退出
    void OnApplicationQuit()
    {
        Debug.Log("退出 存档");
        OnApplicationSave();
    }

    // 逻辑
    // 调用存档回调
    void OnApplicationSave()
    {
        // Iterates over a copy so a callback can register or unregister others without breaking
        // the loop.
        List<Action> a_cbS = new List<Action>();
        a_cbS.AddRange(saveCbS);
        foreach (var t in a_cbS)
        {
            t();
        }
    }



    // 添加存档回调
    public static void RegSave(Action cb)
    {
        instance.ToRegSave(cb);
    }

    // 移除存档回调
    public static void UnRegSave(Action cb)
    {
        // Uses the backing field so unregistering never creates the singleton.
        if (instance_ != null)
        {
            instance_.ToUnRegSave(cb);
        }
    }

    // 添加存档回调
    private void ToRegSave(Action cb)
    {
        // Duplicates are ignored, so each callback runs at most once per save.
        if (!saveCbS.Contains(cb))
        {
            saveCbS.Add(cb);
        }
    }

    // 移除存档回调
    private void ToUnRegSave(Action cb)
    {
        int id = saveCbS.IndexOf(cb);
        if (id >= 0)
        {
            saveCbS.RemoveAt(id);
        }
    }
}
