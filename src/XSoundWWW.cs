/*
 * Downloads an MP3 from a URL and plays it through XSound on a temporary GameObject that destroys
 * itself after k_time_out_second seconds, reporting the result through cb. CommonPlay decodes the
 * clip with UnityWebRequest; WindowsPlay instead saves the file to a temp path, converts it to WAV
 * with NAudio and loads that file. Destroying the host also stops its coroutine, so a download
 * still running at the timeout ends without calling cb.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Networking;
using NAudio.Wave;
using System.IO;

// 播放远程的声音
public class XSoundWWW : MonoBehaviour
{
    const float k_time_out_second = 8;
    const string k_win_mp3_path = "C:/Windows/Temp/XSoundWWW.mp3";
    const string k_win_wav_path = "C:/Windows/Temp/XSoundWWW.wav";

    public static void Play(string url, Action<bool> cb)
    {
        GameObject go = new GameObject("XSoundWWW");
        XSoundWWW tp = go.AddComponent<XSoundWWW>();
        tp.StartCoroutine(tp.CommonPlay(url, cb));
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void ToDestroy()
    {
        GameObject.Destroy(gameObject);
    }

    IEnumerator CommonPlay(string url, Action<bool> cb)
    {
        // The timeout counts from the start of the request and destroys only this host; the XSound
        // it starts lives on its own GameObject and keeps playing.
        Invoke("ToDestroy", k_time_out_second);
        using (var uwr = UnityWebRequestMultimedia.GetAudioClip(url, AudioType.MPEG))
        {
            yield return uwr.SendWebRequest();
            // Only connection errors end here; other failed results go on to GetContent, and any
            // exception it throws is reported below as false.
            if (uwr.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.LogError(uwr.error);
                if (cb != null)
                {
                    cb(false);
                }
                yield break;
            }
            AudioClip tp = null;
            try
            {
                tp = DownloadHandlerAudioClip.GetContent(uwr);
            }
            catch(Exception e)
            {
                Debug.LogError(e);
                if(cb!= null)
                {
                    cb(false);
                }
                yield break;
            } 
            // cb(true) is sent when the sound is destroyed after playing, not when the download
            // ends. With sound switched off nothing plays and cb(false) is sent at once.
            if (XSound.Play(tp, 1, () =>
            {
                if (cb != null)
                {
                    cb(true);
                }
            }) == null && cb != null)
            {
                cb(false);
            }
        }
    }

    IEnumerator WindowsPlay(string url, Action<bool> cb)
    {
        Invoke("ToDestroy", k_time_out_second);
        // Old files are deleted first, so the existence checks after each step show whether that
        // step produced output.
        if (File.Exists(k_win_mp3_path))
        {
            File.Delete(k_win_mp3_path);
        }
        yield return DownFile(url, k_win_mp3_path);
        if (!File.Exists(k_win_mp3_path))
        {
            if (cb != null)
            {
                cb(false);
            }
            yield break;
        }
        if (File.Exists(k_win_wav_path))
        {
            File.Delete(k_win_wav_path);
        }
        Mp3ToWav(k_win_mp3_path, k_win_wav_path);
        if (!File.Exists(k_win_wav_path))
        {
            if (cb != null)
            {
                cb(false);
            }
            yield break;
        }
        // Both callbacks run inside LoadWav_, so cb gets false when the WAV cannot be loaded.
        yield return LoadWav_(k_win_wav_path, (n, clip) =>
        {           
            if (XSound.Play(clip, 1, () =>
            {
                if (cb != null)
                {
                    cb(true);
                }
            }) == null && cb != null)
            {
                cb(false);
            }
        }, (n) =>
        {
            if (cb != null)
            {
                cb(false);
            }
        });
    }
   
    IEnumerator DownFile(string _url, string filePath)
    {
        UnityWebRequest request = UnityWebRequest.Get(_url);
        request.downloadHandler = new DownloadHandlerBuffer();
        request.SetRequestHeader("Content-Type", "application/json;charset=utf-8"); //设置HTTP请求头
        yield return request.SendWebRequest();
        // The file is written only for a 200 response; otherwise nothing is created and
        // WindowsPlay sees no file.
        if (request.responseCode == 200 && request.isDone)
        {
            Byte[] bytes = request.downloadHandler.data;
            CreateFile(filePath, bytes);
        }

        if (request.result == UnityWebRequest.Result.ConnectionError || request.result == UnityWebRequest.Result.ProtocolError)
        {
            Debug.LogError(request.error);
        }
        else
        {
            Debug.Log(_url + "下载完成");
        }
        request.Dispose();
    }

    void CreateFile(string path, Byte[] bytes)
    {
        FileInfo file = new FileInfo(path);
        // Any existing file is deleted before Create writes the whole byte array and closes the
        // stream.
        if (file.Exists)
        {
            file.Delete();
        }
        FileStream fs = file.Create();
        fs.Write(bytes, 0, bytes.Length);
        fs.Close();
        fs.Dispose();
    }

    static void Mp3ToWav(string mp3_filePath, string wav_filePath)
    {
        // A reader built from a stream does not own it, so the stream is disposed on its own.
        using (FileStream stream = File.Open(mp3_filePath, FileMode.Open))
        using (Mp3FileReader reader = new Mp3FileReader(stream))
        {
            WaveFileWriter.CreateWaveFile(wav_filePath, reader);
        }
    }

    IEnumerator LoadWav_(string name, Action<string, AudioClip> callback, Action<string> fail)
    {
        // The local path is turned into a file URL so UnityWebRequest can read it.
        string path = "file://" + name;
        using (var uwr = UnityWebRequestMultimedia.GetAudioClip(path, AudioType.WAV))
        {
            yield return uwr.SendWebRequest();
            // Unlike CommonPlay, any result other than Success counts as failure and reports the
            // path to fail.
            if (uwr.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError(uwr.error);
                if (fail != null)
                {
                    fail(name);
                }
                yield break;
            }
            AudioClip clip = DownloadHandlerAudioClip.GetContent(uwr);
            if (callback != null)
            {
                callback(name, clip);
            }
        }
    }
}
