/*
 * Defines four content operations (unit or chapter detail, single lesson detail, a term's
 * chapters, setting the current rhythm key) and an abstract Unity component that leaves them all
 * to subclasses.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Events;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

interface IContent
{
    /// <summary>
    /// 获取单元/章的详细信息
    /// </summary>
    void GetLessonDetail();

    /// <summary>
    /// 获取单课的详细信息
    /// </summary>
    void GetOneLesson();

    /// <summary>
    /// 获取学期内容所有章节
    /// </summary>
    void GetTermContent();

    /// <summary>
    /// 设置当前节奏Key
    /// </summary>
    void SetCurRhythmID(string key);
}

/// <summary>
/// A concrete subclass must implement all four members before it can be added to a GameObject as a
/// component.
/// </summary>
public abstract class GetContentInfo : MonoBehaviour, IContent
{
    public abstract void GetLessonDetail();

    public abstract void GetOneLesson();

    public abstract void GetTermContent();

    public abstract void SetCurRhythmID(string rhythmKey);
}
