// Stand-in for UnityEngine.GameObject: components, a transform, Find over live objects, prefabs built by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Action<GameObject> m_Builder;
        internal bool m_IsPrefab;
        internal bool m_Kept;
        private bool m_Active = true;
        private readonly Transform m_Transform;

        public GameObject(string name)
        {
            this.name = name;
            m_IsPrefab = PlayerLoop.s_PrefabMode;
            // Every object gets a RectTransform here, while Unity's GameObject constructor gives a
            // plain Transform.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (!m_IsPrefab)
            {
                PlayerLoop.s_Objects.Add(this);
            }
        }

        /// <summary>
        /// A prefab: an object outside the scene (its behaviours never wake) that Instantiate
        /// builds again, live, with the same builder.
        /// </summary>
        public static GameObject CreatePrefab(string name, Action<GameObject> builder)
        {
            bool wasPrefabMode = PlayerLoop.s_PrefabMode;
            PlayerLoop.s_PrefabMode = true;
            try
            {
                GameObject prefab = new GameObject(name);
                prefab.m_Builder = builder;
                builder(prefab);
                return prefab;
            }
            finally
            {
                PlayerLoop.s_PrefabMode = wasPrefabMode;
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only the flag changes here, while Unity also calls OnEnable or OnDisable on the object's
        /// behaviours.
        /// </summary>
        public void SetActive(bool value)
        {
            m_Active = value;
        }

        internal override void MarkPending()
        {
            base.MarkPending();
            foreach (Transform child in m_Transform.m_Children)
            {
                child.gameObject.MarkPending();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = System.Activator.CreateInstance<T>();
            component.m_GameObject = this;
            m_Components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && !m_IsPrefab)
            {
                PlayerLoop.Awaken(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component component in m_Components)
            {
                if (component is T found && !component.m_Destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            // Inactive children are searched too, unlike Unity's GetComponentInChildren(), which
            // skips inactive objects unless it is told to include them.
            foreach (Transform child in m_Transform.m_Children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// The first live, active object of that name, children included.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in PlayerLoop.s_Objects)
            {
                if (go.name == name && !go.m_PendingDestroy && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
