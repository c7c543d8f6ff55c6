using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Fire-and-forget logging over HTTP GET. The caller gets no result, and outcomes only go to the
/// Unity console.
/// </summary>
public class AirLog39
{
    const string k_url = "/applog/index.php/order/log?game=%s&log=";
    const string k_url_err = "/applog/index.php/order/err?game=%s&err=";
    // The log server's host[:port] is the AIRLOG_HOST setting (environment), this machine by default.
    static string Host { get { return "http://" + (Environment.GetEnvironmentVariable("AIRLOG_HOST") ?? "127.0.0.1"); } }

    static string i_game = "";
    /// <summary>
    /// Until SetGame is called, the game parameter in both URLs is empty.
    /// </summary>
    static string i_url = k_url.Replace("%s", "");
    static string i_url_err = k_url_err.Replace("%s", "");

    static XInstance tmpInstance = null;

    public static void Log(string str)
    {
        // The text is appended to the URL unescaped, so callers must URL-encode characters such as
        // spaces or '&'.
        Get(Host + i_url + str);
    }

    public static void Err(string str)
    {
        Get(Host + i_url_err + str);
    }

    public static void SetGame(string game)
    {
        i_game = game;
        // Both URLs are rebuilt from the templates on each call, so calling again replaces the
        // game rather than appending to it.
        i_url = k_url.Replace("%s", game);
        i_url_err = k_url_err.Replace("%s", game);
    }

    private static void Get(string url)
    {
        if (tmpInstance == null)
        {
            tmpInstance = XInstance.getInstance(true);
        }
        tmpInstance.StartCoroutine(GetRequest(url));
    }

    private static IEnumerator GetRequest(string url)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            // A failure is only logged, and there is no retry. A warning, not an error: an error
            // would be forwarded by XUnityLogEvent and uploaded again, without end.
            if (!string.IsNullOrEmpty(webRequest.error))
            {
                Debug.LogWarning(webRequest.error);
            }
            else
            {
                Debug.Log(webRequest.downloadHandler.text);
            }
        }
    }


}
