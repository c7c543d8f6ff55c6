/// <summary>
/// 音乐速度 独立于时间缩放值
/// </summary>
public class XAudioSpeed : UnityEngine.MonoBehaviour{

    /// <summary>
    /// 音乐速度
    /// </summary>
    public float speed = 1.0f;

    /// <summary>
    /// 音频组件
    /// </summary>
    private UnityEngine.AudioSource myAudio;

    /// <summary>
    /// 是否是真实时间
    /// </summary>
    public bool is_realtime;

    private void Awake()
    {
        myAudio = GetComponent<UnityEngine.AudioSource>();
    }

    private void Start()
    {

    }
    // Update is called once per frame
    void Update ()
    {
        UpdateNow();
    }

    public void UpdateNow()
    {
        // Does nothing without an AudioSource on this object.
        if (null == myAudio)
            return;
        var ts = UnityEngine.Time.timeScale;
        if (is_realtime)
        {
            // Real-time mode ignores time scale, so pitch equals speed.
            ts = 1;
        }
        // Example: speed 1.5 at time scale 0.5 gives pitch 0.75; time scale 0 gives pitch 0.
        var value = speed * ts;
        // Pitch is written only when the value changed.
        if (!myAudio.pitch.Equals(value))
        {
            myAudio.pitch = value;
        }
    }

}
