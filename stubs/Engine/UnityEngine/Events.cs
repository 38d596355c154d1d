// Stand-ins for UnityEngine.Events: UnityAction delegates and UnityEvent.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Unlike Unity's UnityEvent, this stub offers no RemoveListener.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in new List<UnityAction>(m_Calls))
            {
                call();
            }
        }
    }
}
