// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registers by build index.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static readonly Dictionary<int, Action> s_Builders = new Dictionary<int, Action>();
        private static int s_Active = -1;
        private static int s_Pending = -1;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void RegisterScene(int buildIndex, Action builder)
        {
            s_Builders[buildIndex] = builder;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { buildIndex = s_Active };
        }

        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            s_Pending = sceneBuildIndex;
        }

        internal static void Clear()
        {
            s_Active = -1;
            s_Pending = -1;
            sceneLoaded = null;
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the new scene, then raises sceneLoaded.
        /// </summary>
        internal static void LoadPending()
        {
            if (s_Pending < 0)
            {
                return;
            }
            int index = s_Pending;
            s_Pending = -1;
            foreach (GameObject go in new List<GameObject>(PlayerLoop.s_Objects))
            {
                if (go.transform.parent == null && !go.m_Kept && !go.m_Destroyed)
                {
                    PlayerLoop.DestroyNow(go);
                }
            }
            s_Active = index;
            PlayerLoop.Build(s_Builders[index]);
            Debug.Log("[scene] " + index);
            if (sceneLoaded != null)
            {
                sceneLoaded(GetActiveScene(), LoadSceneMode.Single);
            }
        }
    }
}
