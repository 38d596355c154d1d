/*
 * Static event hub: an event name maps to one controller type, a model is stored under its exact
 * runtime type, and views sit in one list. SendEvent runs the controller before the views, so
 * views see any model changes it made; every view gets every event and picks out the ones it wants
 * by name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// MVC的分发中心: 事件对应的控制器, 模型和视图
/// </summary>
public static class MVC
{
    private static readonly Dictionary<string, Type> m_Controllers = new Dictionary<string, Type>();
    private static readonly Dictionary<Type, Model> m_Models = new Dictionary<Type, Model>();
    private static readonly List<View> m_Views = new List<View>();

    public static void RegisterController(string eventName, Type controllerType)
    {
        // Registering the same event again replaces the earlier type.
        m_Controllers[eventName] = controllerType;
    }

    public static void RegisterModel(Model model)
    {
        m_Models[model.GetType()] = model;
    }

    public static void RegisterView(View view)
    {
        // A view of a scene that was left is gone.
        m_Views.RemoveAll(v => v == null);
        if (!m_Views.Contains(view))
        {
            m_Views.Add(view);
        }
    }

    public static T GetModel<T>() where T : Model
    {
        Model model;
        m_Models.TryGetValue(typeof(T), out model);
        // Null when nothing is stored under exactly typeof(T); a model of a subclass is not found
        // through its base type.
        return model as T;
    }

    /// <summary>
    /// Runs a new instance of the event's controller, then every view's HandleEvent.
    /// </summary>
    public static void SendEvent(string eventName, object data = null)
    {
        Type controllerType;
        if (m_Controllers.TryGetValue(eventName, out controllerType))
        {
            Controller controller = (Controller)Activator.CreateInstance(controllerType);
            controller.Execute(data);
        }
        // A copy is iterated, so a view registered while the event is being handled receives only
        // later events.
        foreach (View view in m_Views.ToArray())
        {
            if (view)
            {
                view.HandleEvent(eventName, data);
            }
        }
    }
}
