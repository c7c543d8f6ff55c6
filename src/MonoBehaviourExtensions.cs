/*
 * Lets any MonoBehaviour schedule a callback through XLater, which skips the callback if that
 * MonoBehaviour has been destroyed before the delay ends.
 */
using System;
using UnityEngine;

// 隔n秒之后执行方法 MonoBehaviour 扩展
public static class MonoBehaviourExtensions
{
    public static int Later(this MonoBehaviour mb, Action cb, float seconds, bool is_realtime = false)
    {
        return XLater.Do(mb, cb, seconds, is_realtime);
    }

    public static int Later(this MonoBehaviour mb, Action<string> cb, float seconds, string param = "", bool is_realtime = false)
    {
        return XLater.Do(mb, cb, seconds, param, is_realtime);
    }
}
