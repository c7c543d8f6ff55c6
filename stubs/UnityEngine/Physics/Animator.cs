// Stand-in for UnityEngine.Animator (no Unity here): remembers the state it was told to play and advances its normalized time by deltaTime * speed over the state's clip length (1 s without a clip).
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] m_Clips = new AnimationClip[0];
        public AnimationClip[] animationClips => (AnimationClip[])m_Clips.Clone();
    }

    public class Animator : Behaviour
    {
        string state;
        float normalized;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        // Without a normalizedTime a state already playing goes on; another one starts at 0.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            if (!float.IsNegativeInfinity(normalizedTime)) normalized = normalizedTime;
            else if (state != stateName) normalized = 0f;
            state = stateName;
        }

        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);

        float StateLength()
        {
            if (runtimeAnimatorController != null)
                foreach (var clip in runtimeAnimatorController.m_Clips)
                    if (clip != null && clip.name == state && clip.length > 0) return clip.length;
            return 1f;
        }

        void Update()
        {
            if (state != null) normalized += Time.deltaTime * speed / StateLength();
        }
    }
}
