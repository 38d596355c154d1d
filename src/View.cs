/*
 * Base for scene objects that receive every MVC event by name and can send their own.
 */
using UnityEngine;

/// <summary>
/// 视图: 接收事件, 发送事件
/// </summary>
public abstract class View : MonoBehaviour
{
    public abstract void HandleEvent(string name, object data);

    protected void SendEvent(string eventName, object data = null)
    {
        MVC.SendEvent(eventName, data);
    }
}
