/*
 * One AudioSource plays every effect, so starting one replaces any effect still playing; a name
 * missing under Resources/Sounds is logged and ignored.
 */
using UnityEngine;

/// <summary>
/// 音效: Resources/Sounds下的声音
/// </summary>
public class Sound : MonoBehaviour
{
    private AudioSource m_Source;

    void Awake()
    {
        m_Source = gameObject.AddComponent<AudioSource>();
    }

    public void PlayEffect(string name, float delay)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
        if (clip == null)
        {
            Debug.Log("音效不存在: " + name);
            return;
        }
        m_Source.clip = clip;
        m_Source.PlayDelayed(delay);
    }
}
