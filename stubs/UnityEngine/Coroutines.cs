// Stand-in for Unity's coroutine yield instructions and AsyncOperation (no Unity here): run by UnityEngine.Engine's frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Done, Custom }
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal object m_WaitFor;
        internal float m_ResumeTime;
        internal int m_YieldFrame;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) m_WaitUntil = -1f;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntil = -1f; }
    }

    // Subclasses either call Finish() on the main thread, or call Engine.Track(this) and override Poll(),
    // which the frame loop calls once per frame until it returns true.
    public class AsyncOperation : YieldInstruction
    {
        bool m_Done;
        internal float m_Progress;

        public bool isDone => m_Done;
        public virtual float progress => m_Done ? 1f : m_Progress;
        public bool allowSceneActivation { get; set; } = true;

        protected internal virtual bool Poll() => m_Done;

        protected internal void Finish()
        {
            if (m_Done) return;
            m_Done = true;
            m_Progress = 1f;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset => m_Asset;
    }
}
