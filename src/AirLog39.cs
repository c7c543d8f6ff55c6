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
    const string k_url = "http://203.0.113.10/applog/index.php/order/log?game=%s&log=";
    const string k_url_err = "http://203.0.113.10/applog/index.php/order/err?game=%s&err=";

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
        Get(i_url + str);
    }

    public static void Err(string str)
    {
        Get(i_url_err + str);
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

            // An error is only logged, and there is no retry.
            if (!string.IsNullOrEmpty(webRequest.error))
            {
                Debug.LogError(webRequest.error);
            }
            else
            {
                Debug.Log(webRequest.downloadHandler.text);
            }
        }
    }


}
