// Stand-in for UnityEngine.Resources: sprites and clips are files under Resources/ beside the program (the blank
// placeholders of src/Resources);
// prefabs come from builders the host registers by path.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Action<GameObject>> s_Builders = new Dictionary<string, Action<GameObject>>();
        private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

        public static void RegisterPrefab(string path, Action<GameObject> builder)
        {
            s_Builders[path] = builder;
            s_Prefabs.Remove(path);
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string name = Path.GetFileName(path);
            if (systemTypeInstance == typeof(GameObject))
            {
                GameObject prefab;
                Action<GameObject> builder;
                if (!s_Prefabs.TryGetValue(path, out prefab) && s_Builders.TryGetValue(path, out builder))
                {
                    prefab = GameObject.CreatePrefab(name, builder);
                    s_Prefabs[path] = prefab;
                }
                return prefab;
            }
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder) || Directory.GetFiles(folder, name + ".*").Length == 0)
            {
                return null;
            }
            Object asset = systemTypeInstance == typeof(AudioClip) ? (Object)new AudioClip() : new Sprite();
            // Named by its path, so that a dump tells the normal and the highlighted note apart.
            asset.name = path;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }
    }
}
