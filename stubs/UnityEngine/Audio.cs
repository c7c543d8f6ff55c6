// Stand-in for UnityEngine audio (no Unity here): clips know their length from the file header; sources track play time in real time * pitch and make no sound.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum AudioType { MPEG = 13, WAV = 20 }

    public class AudioListener : Behaviour { }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        internal static AudioClip FromFile(string path) =>
            File.Exists(path) ? FromData(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(path)) : null;

        // Length from a WAV or MP3 header; anything else gives a clip of length 0.
        internal static AudioClip FromData(string name, byte[] data)
        {
            double seconds = 0;
            try { seconds = Ascii(data, 0, 4) == "RIFF" ? WavSeconds(data) : Mp3Seconds(data); }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException) { }
            return new AudioClip { name = name, length = (float)seconds };
        }

        static string Ascii(byte[] d, int at, int n) => at + n <= d.Length ? Encoding.ASCII.GetString(d, at, n) : "";

        static double WavSeconds(byte[] d)
        {
            int byteRate = 0;
            for (int at = 12; at + 8 <= d.Length;)
            {
                string id = Ascii(d, at, 4);
                int size = BitConverter.ToInt32(d, at + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(d, at + 16);
                if (id == "data") return byteRate > 0 ? (double)Math.Min(size, d.Length - at - 8) / byteRate : 0;
                at += 8 + size + (size & 1);
            }
            return 0;
        }

        // Sums the samples of every MPEG audio frame after an optional ID3v2 tag.
        static double Mp3Seconds(byte[] d)
        {
            int[] rates = { 44100, 48000, 32000 };
            int[] kbpsV1 = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 };
            int[] kbpsV2 = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 };
            int at = 0;
            if (Ascii(d, 0, 3) == "ID3") at = 10 + ((d[6] & 0x7f) << 21 | (d[7] & 0x7f) << 14 | (d[8] & 0x7f) << 7 | (d[9] & 0x7f));
            double seconds = 0;
            while (at + 4 <= d.Length)
            {
                if (d[at] != 0xFF || (d[at + 1] & 0xE0) != 0xE0) { at++; continue; }
                int version = (d[at + 1] >> 3) & 3, layer = (d[at + 1] >> 1) & 3;
                int bitIndex = d[at + 2] >> 4, rateIndex = (d[at + 2] >> 2) & 3, pad = (d[at + 2] >> 1) & 1;
                if (version == 1 || layer != 1 || bitIndex == 0 || bitIndex == 15 || rateIndex == 3) { at++; continue; }
                int rate = rates[rateIndex] >> (version == 3 ? 0 : version == 2 ? 1 : 2);
                int kbps = version == 3 ? kbpsV1[bitIndex] : kbpsV2[bitIndex];
                int samples = version == 3 ? 1152 : 576;
                seconds += (double)samples / rate;
                at += samples / 8 * kbps * 1000 / rate + pad;
            }
            return seconds;
        }
    }

    public class AudioSource : Behaviour
    {
        float m_Time;
        bool playing, paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        public bool isPlaying => playing && !paused;

        public float time
        {
            get => m_Time;
            set => m_Time = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length);
        }

        // Play restarts a playing clip, resumes a paused one and starts a stopped one at time.
        public void Play()
        {
            if (clip == null) return;
            if (playing && !paused) m_Time = 0f;
            playing = true;
            paused = false;
        }

        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;
        public void Stop() { playing = false; paused = false; m_Time = 0f; }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();

        // Audio runs in real time, sped up or slowed by pitch (not by Time.timeScale).
        void Update()
        {
            if (!isPlaying) return;
            if (clip == null) { Stop(); return; }
            m_Time += Time.unscaledDeltaTime * pitch;
            if (m_Time < clip.length && m_Time >= 0f) return;
            if (loop && clip.length > 0f) m_Time = ((m_Time % clip.length) + clip.length) % clip.length;
            else Stop();
        }
    }
}
