/*
 * Destroys all children; Destroy takes effect at frame end, so childCount and the indices hold
 * during the loop.
 */
using UnityEngine;

/// <summary>
/// 删除所有子物体
/// </summary>
public class RemoveChild : MonoBehaviour
{
    public void RemoveAll()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
