// Stand-in for UnityEngine.Animator (no Unity here): remembers the state it was told to play.
namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips => new AnimationClip[0];
    }

    public class Animator : Behaviour
    {
        string state;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;

        /// <summary>
        /// Switches at once, ignoring the duration; Unity blends over it.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName);
    }
}
