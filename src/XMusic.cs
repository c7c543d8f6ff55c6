/*
 * Plays one background clip at a time through a persistent "music" GameObject holding an
 * AudioSource, this component and an XAudioSpeed. A clip starts at volume 0 or the stored volume;
 * once Update sees its time move past 0 it restores the volume, fires the start callback with the
 * clip length and from then on pauses or resumes the source each frame to match ban and is_pause.
 * Stop only marks the component stopped so Update ignores it until the next Play.
 */
using System;
using UnityEngine;

// 音乐 主要的作用是 支持 开始观看的时间, 暂停后 在播放 依旧是 暂停的时间点 恢复播放
public class XMusic : MonoBehaviour
{
    private bool is_stop = true;
    private static float i_volume = 1;
    public static int ban = 0; // 禁止播放音乐

    public static void Play(AudioClip clip, float volume=1, bool is_loop=true, System.Action<float> start_callback = null)
    {
        Stop();
        instance.cur_source.loop = is_loop;
        i_volume = volume;
        PlayClip(clip, start_callback);
    }

    public static void LoadAndPause(AudioClip clip, float volume = 1, bool is_res = true, bool is_fs = false, bool is_loop = true, System.Action<float> start_callback = null, System.Action fail_callback = null, bool is_force = false)
    {
        // Muting first makes PlayClip leave the volume at 0, so nothing is heard before the start
        // callback rewinds and pauses the clip.
        instance.cur_source.volume = 0;
        Play(clip, volume, is_loop, (length)=> {
            instance.cur_source.time = 0;
            Pause();
            if(start_callback != null)
            {
                start_callback(length);
            }            
        });
    }

    private static void PlayClip(AudioClip clip, System.Action<float> start_callback)
    {
        AudioSource cur_source = instance.cur_source;
        instance.is_pause = false;
        cur_source.clip = clip;
        // A muted source stays muted here; Update raises it to i_volume only after playback has
        // begun.
        if (cur_source.volume > 0)
        {
            cur_source.volume = i_volume;
        }
        cur_source.Play();
        instance.Init(start_callback);
        // Each new clip resets realtime mode, so SetRealtime must come after Play.
        instance.audioSpeed.is_realtime = false;
    }

    public static void Pause()
    {
        instance.is_pause = true;
        if (instance.cur_source.isPlaying)
        {
            instance.cur_source.Pause();
        }       
    }

    public static void Resume()
    {
        instance.is_pause = false;
        // While ban is positive the source stays paused, and Update keeps enforcing this every
        // frame.
        if(ban<=0 && !instance.cur_source.isPlaying)
        {
            instance.cur_source.UnPause();
        }                
    }

    public static void Stop()
    {
        // Checks the backing field so stopping never creates the music object.
        if(music != null)
        {
            music.ToDestroy();
            music.cur_source.Stop();
        }
    }

    public static void SetRealtime(bool is_realtime)
    {
        instance.audioSpeed.is_realtime = is_realtime;
    }

    // 播放时间
    public static float time
    {
        get
        {
            return instance.cur_source.time;
        }
    }
    // 总长度
    public static float length
    {
        get
        {
            return instance.cur_source.clip.length;
        }
    }
    // 比例值
    public static float value
    {
        get
        {
            return time / length;
        }
    }

    public AudioSource cur_source;
    private XAudioSpeed audioSpeed;    
    private Action<float> start_callback;
    private bool is_start;
    public bool is_pause;

    void Start()
    {

    }

    void Update()
    {
        if (is_stop)
        {
            return;
        }
        // The first frame with time above 0 marks real playback; the callback is cleared before
        // being called so it runs once and a new callback set by a Play inside it is not wiped.
        if (!is_start && cur_source.time > 0)
        {
            is_start = true;
            cur_source.volume = i_volume;
            if(start_callback != null)
            {
                Action<float> tp = start_callback;                
                start_callback = null;
                tp(cur_source.clip.length);
            }            
        }
        // 如果已经开始播放了
        if (is_start)
        {
            // ban and is_pause are enforced only after start, so before the first frame with time
            // above 0 nothing here pauses or resumes the source.
            if (ban > 0 || is_pause)
            {
                if (cur_source.isPlaying)
                { 
                    cur_source.Pause();
                }
            }
            else
            {
                if (!cur_source.isPlaying)
                {
                    cur_source.UnPause();
                }
            }
        }
    }

    public void Init(Action<float> start_callback)
    {
        is_start = false;
        is_stop = false;
        is_pause = false;
        this.start_callback = start_callback;
    }

    public void ToDestroy()
    {
        start_callback = null;
        is_stop = true;
    }

    #region 单例
    static XMusic music = null;
    static XMusic instance
    {
        get
        {
            if (music == null)
            {
                GameObject obj = new GameObject("music");
                DontDestroyOnLoad(obj);
                AudioSource cur_source = obj.AddComponent<AudioSource>();
                music = obj.AddComponent<XMusic>();
                music.cur_source = cur_source;
                music.audioSpeed = obj.AddComponent<XAudioSpeed>();
                return music;
            }
            return music;
        }
    }
    #endregion
}
