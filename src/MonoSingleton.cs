/*
 * Per-type singleton: Instance returns the cached object, else one found in the scene, else a new
 * GameObject named after T; Awake replaces the cache with itself and keeps its object across scene
 * loads.
 */
using UnityEngine;

/// <summary>
/// 单例: 场景中找到的, 否则新建, 切换场景时保留
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_Instance;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType<T>();
                if (m_Instance == null)
                {
                    m_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
            }
            return m_Instance;
        }
    }

    protected virtual void Awake()
    {
        m_Instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
}
