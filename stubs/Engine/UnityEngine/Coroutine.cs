// Stand-ins for UnityEngine.YieldInstruction, Coroutine, WaitForSeconds and AsyncOperation: what a coroutine can wait on.
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone
        {
            get { return true; }
        }
    }

    /// <summary>
    /// A running routine: it waits on null (the next frame), WaitForSeconds, another Coroutine or an
    /// AsyncOperation, and ends with its owner.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        private object m_Waiting;
        private float m_ResumeTime;
        private int m_YieldFrame;
        private bool m_Begun;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Step()
        {
            if (m_Done)
            {
                return;
            }
            // Only a destroyed owner ends the routine here, so deactivating the owner's object
            // leaves it running, unlike Unity, which stops a behaviour's coroutines when its
            // object is deactivated.
            if (!m_Owner)
            {
                m_Done = true;
                return;
            }
            if (m_Begun && !IsReady())
            {
                return;
            }
            m_Begun = true;
            try
            {
                if (!m_Routine.MoveNext())
                {
                    m_Done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                m_Done = true;
                PlayerLoop.LogException(e);
                return;
            }
            m_Waiting = m_Routine.Current;
            m_YieldFrame = PlayerLoop.s_Frame;
            WaitForSeconds wait = m_Waiting as WaitForSeconds;
            if (wait != null)
            {
                m_ResumeTime = PlayerLoop.s_Time + wait.m_Seconds;
            }
        }

        bool IsReady()
        {
            if (m_Waiting is WaitForSeconds)
            {
                return PlayerLoop.s_Time >= m_ResumeTime;
            }
            Coroutine inner = m_Waiting as Coroutine;
            if (inner != null)
            {
                return inner.m_Done;
            }
            AsyncOperation operation = m_Waiting as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            // null or anything else: the next frame.
            return PlayerLoop.s_Frame > m_YieldFrame;
        }
    }
}
