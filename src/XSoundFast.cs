/*
 * Plays one clip from a chosen start second with little delay by first playing it once silently
 * after Start, and refuses new plays until that finishes. Play restarts the clip muted; Update
 * watches isPlaying, and on the frame it turns on EventPlayStart seeks to the requested second and
 * raises the volume, while on the frame it turns off EventPlayEnd frees the component and calls
 * the end callback.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(AudioSource))]
public class XSoundFast : MonoBehaviour
{
    public AudioClip clip;
    private AudioSource audioSource;
    
    private bool _lastPlayStatus;
    private float Play_s;
    private float Play_volume = 1;
    private bool is_Play_ing;
    private Action over_cb;

    public static XSoundFast Create(AudioClip a_clip)
    {
        XSoundFast tp = new GameObject() { name = "XSoundFast" }.AddComponent<XSoundFast>();
        tp.clip = a_clip;
        return tp;
    }

    private void Awake()
    {
        audioSource = gameObject.AddComponent<AudioSource>();
        audioSource.loop = false;
        audioSource.Stop();
        audioSource.playOnAwake = false;
        _lastPlayStatus = false;
        // Busy from creation, so Play is refused until the silent warm-up play in Load has ended.
        is_Play_ing = true;
    }

    void Start()
    {
        // Start runs after Create has set clip, unlike Awake, which runs inside AddComponent.
        audioSource.clip = clip;
        Load();
    }

    void Update()
    {
        if (!_lastPlayStatus && audioSource.isPlaying)
        {
            EventPlayStart();
        }
        if (_lastPlayStatus && !audioSource.isPlaying)
        {
            EventPlayEnd();
        }
        _lastPlayStatus = audioSource.isPlaying;
    }

    void Load()
    {        
        if (clip == null)
        {
            return;
        }
        is_Play_ing = true;
        Play_s = 0;
        Play_volume = 0;
        audioSource.volume = 0;
        audioSource.Play();
    }

    public void Play(float s, Action a_over_cb = null)
    {
        if (clip == null)
        {
            if (a_over_cb != null)
            {
                a_over_cb();
            }
            return;
        }
        // While busy the request is dropped and the callback runs at once, so callers hear it is
        // over with nothing played.
        if (is_Play_ing)
        {
            if (a_over_cb != null)
            {
                a_over_cb();
            }         
            return;
        }
        is_Play_ing = true;
        Play_s = s;
        Play_volume = 1;
        over_cb = a_over_cb;
        audioSource.volume = 0;
        audioSource.Play();
    }

    private void EventPlayStart()
    {
        audioSource.time = Play_s;
        audioSource.volume = Play_volume;
    }

    private void EventPlayEnd()
    {
        is_Play_ing = false;
        if (over_cb != null)
        {
            over_cb();
        }
    }
}
