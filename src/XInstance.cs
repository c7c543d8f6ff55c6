/*
 * Keeps named container GameObjects that survive scene loads and hangs at most one component of
 * each type on each, so getInstance hands back a shared singleton per name and type. mn_s_s maps a
 * name to its type-to-component table and go_s maps the same name to its GameObject; both are
 * filled and cleared together. getInstance first looks up an existing component, which also
 * creates the container if needed, then adds one when allowed. It also runs delayed callbacks as
 * coroutines on its own singleton.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

// 单例 静态类
public class XInstance : MonoBehaviour
{
    // 名 组件类型 组件
    static Dictionary<string, Dictionary<Type, object>> mn_s_s = new Dictionary<string, Dictionary<Type, object>>();
    // 名 节点
    static Dictionary<string, GameObject> go_s = new Dictionary<string, GameObject>();

    public static XInstance getInstance(bool isCreate = true)
    {
        return getInstance<XInstance>(isCreate);
    }

    // 获取单例 a_isCreate是否在没有单例的情况下创建新单例
    public static T getInstance<T>(bool isCreate = true) where T : Component
    {
        return getInstance<T>("instance", isCreate);
    }

    // 获取单例 a_isCreate是否在没有单例的情况下创建新单例
    public static T getInstance<T>(string a_name, bool isCreate = true) where T : Component
    {
        // 获取现有单例
        T t = getMn<T>(a_name);
        if (t != null)
        {
            return t;
        }
        // 如果新建
        if (isCreate)
        {          
            // addMn succeeds here because getMn has just ensured the container exists; for an
            // unknown name it returns null.
            t = addMn<T>(a_name);
            return t;
        }
        return default(T);
    }

    // 获取单例
    static T getMn<T>(string a_name) where T : Component
    {
        Dictionary<Type, object> mnS = getMnS(a_name);
        GameObject mn_go = go_s[a_name];
        Type t = typeof(T);
        if (mnS.ContainsKey(t))
        {
            object tp = mnS[t];
            // Unity's null check is true for a destroyed component, so its stale entry is dropped
            // and null comes back, which lets getInstance add a replacement.
            if ((tp as T) == null)
            {
                mnS.Remove(t);
            }
            return tp as T;
          
        }
        return default(T);
    }

    // 获取或创建单例
    static Dictionary<Type, object> getMnS(string a_name)
    {
        Dictionary<Type, object> mnS = null;
        GameObject mn_go = null;
        if (mn_s_s.ContainsKey(a_name))
        {
            mnS = mn_s_s[a_name];
            mn_go = go_s[a_name];
        }
        // 如果容器 被重新加载了
        if (mn_go == null && mnS != null)
        {
            // The container GameObject was destroyed, so both tables forget the name and a new
            // container is built below.
            mnS = null;
            mn_s_s.Remove(a_name);
            go_s.Remove(a_name);
        }
        // 创建容器
        if (mnS == null)
        {
            mnS = new Dictionary<Type, object>();
            mn_go = new GameObject(a_name);
            DontDestroyOnLoad(mn_go);
            mn_s_s.Add(a_name, mnS);
            go_s.Add(a_name, mn_go);
        }
        return mnS;
    }

    // 在容器上挂载一个 单例
    static T addMn<T>(string a_name) where T : Component
    {
        if (mn_s_s.ContainsKey(a_name))
        {
            Dictionary<Type, object> mnS = mn_s_s[a_name];
            GameObject mn_go = go_s[a_name];
            Type t = typeof(T);
            if (!mnS.ContainsKey(t) && mn_go != null)
            {
                T mn = mn_go.AddComponent<T>();
                mnS.Add(t, mn);
                return mn;
            } 
        }
        return default(T);
    }

    // 延时调用新方法 (协程)
    public static Coroutine StartInvokeAfter(Action cb, float time, bool is_realtime = false)
    {        
        return getInstance<XInstance>().StartCoroutine(InvokeAfter(cb, time, is_realtime));
    }

    // (协程)
    public static void StopInvokeAfter(Coroutine routine)
    {
        if (routine == null)
        {
            return;
        }        
        // isCreate is false so stopping never creates the singleton just to find nothing running.
        XInstance tp = getInstance<XInstance>(false);
        if (tp != null)
        {
            tp.StopCoroutine(routine);
        }
    }

    static IEnumerator InvokeAfter(Action action, float time, bool is_realtime = false)
    {
        // WaitForSeconds follows scaled game time, while WaitForSecondsRealtime ignores the time
        // scale.
        if (!is_realtime)
        {
            yield return new WaitForSeconds(time);
        }
        else
        {
            yield return new WaitForSecondsRealtime(time);
        }
        if (action != null)
        {
            action();
        }
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }
}
