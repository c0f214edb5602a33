// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum WaitKind { Frame, Seconds, Realtime, EndOfFrame, FixedUpdate, Coroutine, Async }

        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        private WaitKind m_wait_kind;
        private float m_wait_until;
        private int m_wait_frame;
        private Coroutine m_wait_coroutine;
        private AsyncOperation m_wait_operation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal void Wait(object yielded)
        {
            m_wait_frame = Time.frameCount;
            m_wait_kind = WaitKind.Frame;
            if (yielded is WaitForSeconds s) { m_wait_kind = WaitKind.Seconds; m_wait_until = Time.time + s.m_seconds; }
            else if (yielded is WaitForSecondsRealtime r) { m_wait_kind = WaitKind.Realtime; m_wait_until = Time.realtimeSinceStartup + r.m_seconds; }
            else if (yielded is WaitForEndOfFrame) m_wait_kind = WaitKind.EndOfFrame;
            else if (yielded is WaitForFixedUpdate) m_wait_kind = WaitKind.FixedUpdate;
            else if (yielded is Coroutine c) { m_wait_kind = WaitKind.Coroutine; m_wait_coroutine = c; }
            else if (yielded is AsyncOperation a) { m_wait_kind = WaitKind.Async; m_wait_operation = a; }
        }

        internal bool IsReady(WaitKind phase)
        {
            switch (m_wait_kind)
            {
                case WaitKind.EndOfFrame: return phase == WaitKind.EndOfFrame;
                case WaitKind.FixedUpdate: return phase == WaitKind.FixedUpdate;
                default:
                    if (phase != WaitKind.Frame || Time.frameCount <= m_wait_frame) return false;
                    switch (m_wait_kind)
                    {
                        case WaitKind.Seconds: return Time.time >= m_wait_until - 1e-5f;
                        case WaitKind.Realtime: return Time.realtimeSinceStartup >= m_wait_until - 1e-5f;
                        case WaitKind.Coroutine: return m_wait_coroutine.m_done;
                        case WaitKind.Async: return m_wait_operation.isDone;
                        default: return true;
                    }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>
    /// Derives from YieldInstruction here and exposes no wait time, while Unity's is a
    /// CustomYieldInstruction with a settable waitTime.
    /// </summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSecondsRealtime(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// Has only isDone, settable only inside this assembly, while Unity's also reports progress and
    /// has a completed event and allowSceneActivation.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
