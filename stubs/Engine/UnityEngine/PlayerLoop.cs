// Stand-in for the Unity player's frame loop: one world of live objects; a frame runs Start, Update, OnGUI,
// coroutines and tweens, then the destroys and a pending scene load. The host (stubs/Player, the tests) drives it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_ToDestroy = new List<Object>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static bool s_PrefabMode;
        internal static int s_Frame;
        internal static float s_Time;
        internal static float s_DeltaTime;
        private static int s_Defer;
        private static readonly List<MonoBehaviour> s_PendingAwake = new List<MonoBehaviour>();
        private static Stopwatch s_Clock = Stopwatch.StartNew();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Exceptions thrown by scripts; as in Unity they are printed and the frame goes on.
        /// </summary>
        public static int ErrorCount { get; private set; }

        /// <summary>
        /// Every live object, in the order they were made.
        /// </summary>
        public static IEnumerable<GameObject> Objects
        {
            get { return s_Objects.FindAll(go => !go.m_PendingDestroy); }
        }

        /// <summary>
        /// Empties the world: objects, coroutines, tweens, input, scene state, the quit request.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_PendingDestroy = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_ToDestroy.Clear();
            s_Coroutines.Clear();
            s_PendingAwake.Clear();
            s_Defer = 0;
            s_Frame = 0;
            s_Time = 0;
            s_Clock = Stopwatch.StartNew();
            ErrorCount = 0;
            Input.Clear();
            SceneManager.Clear();
            Application.quitRequested = false;
            DG.Tweening.DOTween.s_Running.Clear();
        }

        /// <summary>
        /// Runs a scene or prefab builder; the behaviours it adds wake once it is done, as when Unity
        /// loads serialized objects.
        /// </summary>
        public static void Build(Action build)
        {
            s_Defer++;
            try
            {
                build();
            }
            finally
            {
                s_Defer--;
            }
            if (s_Defer == 0)
            {
                List<MonoBehaviour> pending = new List<MonoBehaviour>(s_PendingAwake);
                s_PendingAwake.Clear();
                foreach (MonoBehaviour behaviour in pending)
                {
                    Awaken(behaviour);
                }
            }
        }

        internal static void Awaken(MonoBehaviour behaviour)
        {
            if (s_Defer > 0)
            {
                s_PendingAwake.Add(behaviour);
                return;
            }
            // Awake runs whether or not the object is active, while Unity holds back Awake on an
            // inactive object until it is first activated.
            behaviour.m_Awoken = true;
            Call(behaviour, "Awake");
        }

        public static void RunFrame()
        {
            s_Frame++;
            float now = (float)s_Clock.Elapsed.TotalSeconds;
            // The wall-clock gap is used as is, while Unity caps deltaTime at
            // Time.maximumDeltaTime.
            s_DeltaTime = now - s_Time;
            s_Time = now;
            Input.BeginFrame();

            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.m_Started && behaviour)
                {
                    behaviour.m_Started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && !behaviour.m_PendingDestroy)
                {
                    Call(behaviour, "Update");
                }
            }
            // OnGUI runs once per frame with a single Event here, while Unity calls it several
            // times per frame, for layout, repaint and each input event.
            Event.current = new Event(Input.s_Down);
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour && !behaviour.m_PendingDestroy)
                {
                    Call(behaviour, "OnGUI");
                }
            }
            Event.current = null;

            // Coroutines resume after OnGUI here, while Unity resumes those waiting on null or
            // WaitForSeconds after Update and before rendering and OnGUI.
            foreach (Coroutine coroutine in new List<Coroutine>(s_Coroutines))
            {
                coroutine.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            DG.Tweening.DOTween.Update(s_DeltaTime);

            DestroyPending();
            SceneManager.LoadPending();
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_PendingDestroy || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component component in go.m_Components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (behaviour != null && behaviour.m_Awoken)
                    {
                        list.Add(behaviour);
                    }
                }
            }
            return list;
        }

        internal static void DestroyPending()
        {
            List<Object> list = new List<Object>(s_ToDestroy);
            s_ToDestroy.Clear();
            foreach (Object obj in list)
            {
                GameObject go = obj as GameObject;
                if (go != null)
                {
                    DestroyNow(go);
                }
                else
                {
                    Component component = (Component)obj;
                    // No OnDestroy is called here, unlike Unity.
                    component.m_Destroyed = true;
                    component.gameObject.m_Components.Remove(component);
                }
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.transform.parent != null)
            {
                go.transform.SetParent(null, false);
            }
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            go.m_PendingDestroy = true;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Transform child in go.transform.m_Children)
            {
                DestroyTree(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a lifecycle method by name, private ones too, as Unity does; an exception is printed.
        /// </summary>
        internal static void Call(object target, string method)
        {
            Type type = target.GetType();
            MethodInfo info;
            if (!s_Methods.TryGetValue((type, method), out info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    info = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Methods[(type, method)] = info;
            }
            if (info == null)
            {
                return;
            }
            try
            {
                // A Start that returns an IEnumerator gets its enumerator thrown away here, while
                // Unity runs such a Start as a coroutine.
                info.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            ErrorCount++;
            Console.WriteLine("[exception] " + e);
        }
    }
}
