// Stand-ins for UnityEngine.Component and MonoBehaviour: a component lives on a GameObject; the player's frame loop calls a behaviour's Awake, Start, Update and OnGUI.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        internal override bool IsAlive
        {
            get { return !m_Destroyed && m_GameObject.IsAlive; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return m_GameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Awoken;
        internal bool m_Started;

        /// <summary>
        /// Runs the routine up to its first yield now, then a step a frame; it ends with this object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            PlayerLoop.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }
}
