// Stand-in for UnityEngine.ParticleSystem (no Unity here): draws nothing; it plays for its duration once enabled and then does its stop action, as effect prefabs rely on.
namespace UnityEngine
{
    public enum ParticleSystemStopAction { None, Disable, Destroy }

    public class ParticleSystem : Component
    {
        public float duration = 1f;
        public ParticleSystemStopAction stopAction = ParticleSystemStopAction.None;
        float m_Played;

        void OnEnable() { m_Played = 0f; }

        void Update()
        {
            if (stopAction == ParticleSystemStopAction.None || m_Played > duration) return;
            m_Played += Time.deltaTime;
            if (m_Played <= duration) return;
            if (stopAction == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
            else Object.Destroy(gameObject);
        }
    }
}
