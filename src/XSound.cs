/*
 * Plays clips on short-lived "sound" GameObjects, each carrying an AudioSource, this component and
 * an XAudioSpeed. The static Play methods return null without playing while the global switch is
 * off; otherwise Play_ starts the clip and Update removes the object once a non-looping clip with
 * auto-destroy has finished, calling destroy_cb. Update also keeps spatial sounds on their target
 * and mirrors the global switch onto mute every frame, so OnOff affects sounds already playing.
 */
using UnityEngine;
using System;

// 声音类 可以通过 XSuond.Play(clip) 播放一次, 播放完成后 自动删除
public class XSound : MonoBehaviour
{
    /// <summary>
    /// Global switch shared by every XSound.
    /// </summary>
    private static bool isOn=true;
    private bool is_auto_destroy=true;
    private bool is_spatial;
    private Action destroy_cb;
    private AudioSource myAudio;
    private XAudioSpeed mySpeed;

    /// <summary>
    /// Highest playback time seen so far, used to tell a finished clip from one not yet started.
    /// </summary>
    private float max_time;//设置值
    private Transform spatialTarget;
    void Start()
    {
    }

    void Update()
    {
        max_time = Mathf.Max(max_time, myAudio.time);
        if (is_auto_destroy && !myAudio.loop)
        {
            // A finished clip may report its time back at 0; max_time above 0 shows it had played,
            // which a clip still at 0 before starting has not.
            if (myAudio.time >= myAudio.clip.length || (myAudio.time<=0 && max_time>0))
            {
                ToDestroy();
            }            
        }
        if (is_spatial && spatialTarget != null)
        {
            transform.position = spatialTarget.position;
        }
        if(myAudio.mute != (!isOn))
        {
            myAudio.mute = !isOn;
        }
    }

    public void ToDestroy()
    {
        // destroy_cb is cleared before running so it fires only once, even if ToDestroy is reached
        // again from the callback.
        Action tp = destroy_cb;
        destroy_cb = null;
        Destroy(gameObject);
        if (tp != null)
        {
            tp();
        }
    }

    public void SetSpeed(float speed = 1)
    {
        mySpeed.speed = speed;
        mySpeed.UpdateNow();
    }

    public void SetRealtime(bool is_realtime)
    {
        mySpeed.is_realtime = is_realtime;
    }

    public void Pause(bool ispause)
    {
        if (ispause)
            myAudio.Pause();
        else
        {                    
            myAudio.Play();
        }
    }

    private static XSound Play_(AudioClip clip, float volume = 1f, bool is_auto_destroy = true,bool is_loop=false, Action destroy_cb = null)
    {
        GameObject go = new GameObject("sound");
        AudioSource myAudio = go.AddComponent<AudioSource>();
        myAudio.clip = clip;
        myAudio.volume = volume;
        myAudio.loop = is_loop;
        myAudio.Play();
        XSound t = go.AddComponent<XSound>();
        // The AudioSource is already playing, but Update reads these fields only after this method
        // has returned.
        t.is_auto_destroy = is_auto_destroy;
        t.destroy_cb = destroy_cb;
        t.myAudio = myAudio;
        t.mySpeed = go.AddComponent<XAudioSpeed>();
        return t;
    }

    // 播放声音
    public static XSound Play(AudioClip clip, float volume = 1f, Action destroy_cb = null)
    {
        if (!isOn)
        {
            return null;
        }
        return Play_(clip, volume, true, false, destroy_cb);
    }

    public static XSound Play(string name, float volume = 1f, Action destroy_cb = null)
    {
        if (!isOn)
        {
            return null;
        }
        AudioClip clip = Resources.Load<AudioClip>(name);
        if (clip == null)
        {
            Debug.LogError("XSound load error : " + name);
            return null;
        }
        return Play_(clip, volume, true, false, destroy_cb);
    }

    public static XSound PlayNoDestroy(AudioClip clip, float volume = 1f, bool is_loop = false)
    {
        if (!isOn)
        {
            return null;
        }
        return Play_(clip, volume,false, is_loop);
    }

    public static XSound PlayNoDestroy(string name, float volume = 1f, bool is_loop = false)
    {
        if (!isOn)
        {
            return null;
        }
        AudioClip clip = Resources.Load<AudioClip>(name);
        if (clip == null)
        {
            Debug.LogError("XSound load error : " + name);
            return null;
        }
        return Play_(clip, volume, false, is_loop);
    }

    public static XSound PlaySpatial(string name, Vector3 pos, float volume = 1f, Action destroy_cb = null, float min = 1f, float max = 3f)
    {
        if (!isOn)
        {
            return null;
        }
        AudioClip clip = Resources.Load<AudioClip>(name);
        if (clip == null)
        {
            Debug.LogError("XSound load error : " + name);
            return null;
        }
        XSound t = Play_(clip, volume, true, false, destroy_cb);
        t.is_spatial = true;
        // spatialBlend 1 makes the sound fully 3D, fading between minDistance and maxDistance from
        // the listener.
        t.myAudio.spatialBlend = 1f;
        t.myAudio.minDistance = min;
        t.myAudio.maxDistance = max;
        // No target is set, so the sound stays at pos.
        t.transform.position = pos;
        return t;
    }

    public static XSound PlayNoDestroySpatial(string name, Transform target, float volume = 1f, bool is_loop = false, float min = 1f, float max = 3f)
    {
        if (!isOn)
        {
            return null;
        }
        AudioClip clip = Resources.Load<AudioClip>(name);
        if (clip == null)
        {
            Debug.LogError("XSound load error : " + name);
            return null;
        }
        // Passing true makes a non-looping clip destroy itself when done.
        XSound t = Play_(clip, volume, true, is_loop,null);
        t.is_spatial = true;
        // Update moves the sound to target every frame while target exists.
        t.spatialTarget = target;
        t.myAudio.spatialBlend = 1f;
        t.myAudio.minDistance = min;
        t.myAudio.maxDistance = max;
        return t;
    }

    public static void OnOff(bool a_is_on)
    {
        isOn = a_is_on;
    }

    public static bool IsOnOff()
    {
        return isOn;
    }

    public static void PauseAllSound(bool ispause)
    {
        // Finds every active XSound in the loaded scenes.
        XSound[] sounds = FindObjectsOfType<XSound>();
        foreach (var t in sounds)
        {
            t.Pause(ispause);
        }
    }
    public static void StopAllSound()
    {
        XSound[] sounds = FindObjectsOfType<XSound>();
        foreach (var t in sounds)
        {
            t.ToDestroy();
        }
    }
}
