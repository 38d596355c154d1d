/*
 * Pools instances per Resources path: Spawn reactivates the object most recently returned under
 * that path, or instantiates a new one. Unspawn deactivates an object and files it under the given
 * path. m_All records every instance made here, so Clear destroys all of them, free or in use, and
 * forgets them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池: 按预制体路径取出和回收对象
/// </summary>
public class ObjectPool
{
    private readonly Dictionary<string, List<GameObject>> m_Free = new Dictionary<string, List<GameObject>>();
    private readonly List<GameObject> m_All = new List<GameObject>();

    public GameObject Spawn(string path)
    {
        List<GameObject> free;
        if (m_Free.TryGetValue(path, out free) && free.Count > 0)
        {
            GameObject reused = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
            reused.SetActive(true);
            return reused;
        }
        GameObject go = Object.Instantiate(Resources.Load<GameObject>(path));
        m_All.Add(go);
        return go;
    }

    public void Unspawn(string path, GameObject go)
    {
        go.SetActive(false);
        if (!m_Free.ContainsKey(path))
        {
            m_Free[path] = new List<GameObject>();
        }
        m_Free[path].Add(go);
    }

    public void Clear()
    {
        foreach (GameObject go in m_All)
        {
            Object.Destroy(go);
        }
        m_All.Clear();
        m_Free.Clear();
    }
}
