// Stand-in for UnityEngine.Object: a name, and Unity's null semantics (a destroyed object equals null).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;
        // Set by Destroy; the object goes at the end of the frame, and Find no longer sees it.
        internal bool m_PendingDestroy;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        internal virtual bool IsAlive
        {
            get { return !m_Destroyed; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || !o.IsAlive;
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destroys the object at the end of the frame; a GameObject takes its children with it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (IsNull(obj) || obj.m_PendingDestroy)
            {
                return;
            }
            obj.MarkPending();
            PlayerLoop.s_ToDestroy.Add(obj);
        }

        internal virtual void MarkPending()
        {
            m_PendingDestroy = true;
        }

        /// <summary>
        /// Builds a fresh live copy of a prefab through the builder the host registered for it.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = null;
            PlayerLoop.Build(() =>
            {
                copy = new GameObject(original.name + "(Clone)");
                original.m_Builder(copy);
            });
            return copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go.m_Kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in new List<GameObject>(PlayerLoop.s_Objects))
            {
                T found = go.GetComponent<T>();
                if (found != null && !go.m_PendingDestroy)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
