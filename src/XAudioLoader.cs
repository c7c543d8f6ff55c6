/*
 * Loads audio clips by name from three kinds of source and hands them back through callbacks:
 * local mp3 or wav files (an mp3 is first converted to a wav beside it), Unity Resources, or the
 * XAssetLoader path. Each batch creates a temporary GameObject carrying an XAudioLoader to run its
 * coroutines, and results collect in one dictionary keyed by requested name. When every requested
 * name has an entry, the whole dictionary goes to the callback and the GameObject is destroyed.
 * The first failure calls fail, destroys the GameObject and nulls the shared loader reference,
 * which stops the loop from starting further loads and silences later failures.
 */
using NAudio.Wave;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary> 读取mp3，wav等音频 </summary>
public class XAudioLoader : MonoBehaviour
{
    /// <summary>
    /// Type tags used as the values of the name-to-type dictionary; any other tag is logged and
    /// handled as a failure.
    /// </summary>
    public const string k_wav = "wav";
    public const string k_res = "res";
    public const string k_fs = "fs";

    public static void LoadWav(string name, Action<AudioClip> callback, Action fail)
    {
        Load(name, k_wav, callback, fail);
    }


    public static void LoadRes(string name, Action<AudioClip> callback, Action fail = null)
    {
        Load(name, k_res, callback, fail);
    }

    public static void LoadFs(string name, Action<AudioClip> callback, Action fail)
    {
        Load(name, k_fs, callback, fail);
    }

    public static void Load(string name, string type, Action<AudioClip> callback, Action fail)
    {
        // Wraps one name in a single-entry batch and takes its clip back out of the result
        // dictionary by the same name.
        Dictionary<string, string> name_and_type_s = new Dictionary<string, string> { { name, type } };
        Load(name_and_type_s,
             comp_s =>
             {
                 callback?.Invoke(comp_s[name]);
             },
             () =>
             {
                 fail();
             }
        );
    }

    public static void Load(Dictionary<string, string> name_and_type_s, Action<Dictionary<string, AudioClip>> callback, Action fail)
    {
        // The GameObject exists only to host coroutines for this batch; OnLoad or OnFail destroys
        // it.
        GameObject a_loader_go = new GameObject("XAudioLoader");
        XAudioLoader al = a_loader_go.AddComponent<XAudioLoader>();
        Dictionary<string, AudioClip> comp_s = new Dictionary<string, AudioClip>();

        foreach (var kv in name_and_type_s)
        {
            // A failure has already released the loader, so the rest is not started.
            if (al == null)
            {
                break;
            }
            var name = kv.Key;
            var type = kv.Value;
            if (type.Equals(k_wav))
            {
                // The result key stays the caller's name (e.g. "music/a.mp3") even though the clip
                // is read from the converted "music/a.wav", so OnLoad records it under the key the
                // completion count expects.
                string mp3_name = name;
                string wav_name = Mp3ToWav(mp3_name);
                // A file that is missing or is neither mp3 nor wav is recorded with a null clip
                // instead of failing, so the batch can still complete.
                if (string.IsNullOrEmpty(wav_name))
                {
                    OnLoad(mp3_name, null, name_and_type_s, callback, ref comp_s, ref al);
                    continue;
                }
                al.StartCoroutine(al.LoadWav_(wav_name,
                                              (a_name, a_audio) =>
                                              {
                                                  OnLoad(mp3_name, a_audio, name_and_type_s, callback, ref comp_s, ref al);
                                              },
                                              a_name =>
                                              {
                                                  OnFail(mp3_name, fail, ref al);
                                              }
                                              )
                                    );
            }
            else if (type.Equals(k_res))
            {
                al.StartCoroutine(al.LoadRes_(name,
                                              (a_name, a_audio) =>
                                              {
                                                  OnLoad(a_name, a_audio, name_and_type_s, callback, ref comp_s, ref al);
                                              },
                                              a_name =>
                                              {
                                                  OnFail(a_name, fail, ref al);
                                              }
                                              )
                                    );
            }
            else if (type.Equals(k_fs))
            {
                al.LoadFS_(name,
                                              (a_name, a_audio) =>
                                              {
                                                  OnLoad(a_name, a_audio, name_and_type_s, callback, ref comp_s, ref al);
                                              },
                                              a_name =>
                                              {
                                                  OnFail(a_name, fail, ref al);
                                              }
                                              );
            }
            else
            {
                Debug.LogError("XAudioLoader.Load error. No type : " + type);
                OnFail(name, fail, ref al);
            }
        }

    }

    /// <summary>
    /// Records each result once per name and finishes when the result count reaches the request
    /// count; with two requested names the callback fires only on the second distinct name. With an
    /// empty request dictionary no load runs, so the callback is never invoked.
    /// </summary>
    static void OnLoad(string name, AudioClip clip, Dictionary<string, string> name_and_type_s, Action<Dictionary<string, AudioClip>> callback, ref Dictionary<string, AudioClip> comp_s, ref XAudioLoader loader)
    {
        if (!comp_s.ContainsKey(name))
        {
            comp_s.Add(name, clip);
        }

        if (name_and_type_s.Count == comp_s.Count)
        {
            //load 结束
            callback?.Invoke(comp_s);

            //释放loader的GO
            if (loader != null && loader.gameObject != null)
            {
                Destroy(loader.gameObject);
            }
        }
    }

    /// <summary>
    /// Because the lambdas capture al and pass it by ref, setting loader to null here clears the
    /// variable that the Load loop and every other pending callback see.
    /// </summary>
    static void OnFail(string name, Action fail, ref XAudioLoader loader)
    {
        // Only the first failure of a batch is reported.
        if (loader == null)
        {
            return;
        }
        fail?.Invoke();
        //释放loader的GO
        if (loader != null && loader.gameObject != null)
        {
            Destroy(loader.gameObject);
            loader = null;
        }
    }

    /// <summary>
    /// Returns the path of a wav to load, or "" when there is none: a path containing ".wav"/".WAV"
    /// is returned unchanged, and a path containing ".mp3"/".MP3" is cut before that extension and
    /// converted with NAudio, so "music/a.mp3" becomes "music/a.wav".
    /// </summary>
    static string Mp3ToWav(string name)
    {
        if (!File.Exists(name))
        {
            return "";
        }

        // if wav
        int wavIndex = Mathf.Max(name.IndexOf(".wav"), name.IndexOf(".WAV"));
        if (wavIndex >= 0)
        {
            return name;    //已经是wav类型
        }

        // if mp3
        int mp3_i = Mathf.Max(name.IndexOf(".mp3"), name.IndexOf(".MP3"));
        if (mp3_i < 0)
        {
            return "";
        }

        string wav_name = name.Substring(0, mp3_i) + ".wav";
        using (var stream = File.Open(name, FileMode.Open))
        using (var reader = new Mp3FileReader(stream))
        {
            // The conversion runs synchronously on the calling thread, before the wav coroutine is
            // started.
            WaveFileWriter.CreateWaveFile(wav_name, reader);
        }
        return wav_name;
    }

    IEnumerator LoadWav_(string name, Action<string, AudioClip> callback, Action<string> fail)
    {
        string url = "file://" + name;
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.WAV))
        {
            yield return uwr.SendWebRequest();

            // Any result other than success is treated as failure here.
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(uwr.error);
                fail?.Invoke(name);
            }
            else
            {
                var clip = DownloadHandlerAudioClip.GetContent(uwr);
                callback?.Invoke(name, clip);
            }
        }
    }

    IEnumerator LoadRes_(string name, Action<string, AudioClip> callback, Action<string> fail)
    {
        ResourceRequest r = Resources.LoadAsync<AudioClip>(name);
        yield return r;
        // A missing resource does not fail here; its asset is null and reaches callback as a null
        // clip.
        if (!r.isDone)
        {
            Debug.LogError("Load Async Res \"" + name + "\" Failed.");
            fail?.Invoke(name);
            yield break;
        }

        AudioClip clip = r.asset as AudioClip;
        callback?.Invoke(name, clip);
    }

    void LoadFS_(string name, Action<string, AudioClip> callback, Action<string> fail)
    {
        // A null clip from XAssetLoader is reported as a failure, as is XAssetLoader's own failure
        // callback; GameObject.Find looks up an active scene object named "music".
        XAssetLoader.Load<AudioClip>(name, GameObject.Find("music").gameObject,
            (clip) =>
            {
                if (clip != null)
                {
                    callback?.Invoke(name, clip);
                }
                else
                {
                    fail?.Invoke(name);
                }
            },
            () =>
            {
                fail?.Invoke(name);
            }
        );
    }

}
