/*
 * Base for MVC event handlers: MVC.SendEvent makes a fresh instance through the parameterless
 * constructor for each event and calls Execute with its data, so no state survives between events;
 * the helpers forward to MVC.
 */
using System;

/// <summary>
/// 控制器: 一个事件一次执行
/// </summary>
public abstract class Controller
{
    public abstract void Execute(object data);

    protected void RegisterController(string eventName, Type controllerType)
    {
        MVC.RegisterController(eventName, controllerType);
    }

    protected void RegisterModel(Model model)
    {
        MVC.RegisterModel(model);
    }

    protected void RegisterView(View view)
    {
        MVC.RegisterView(view);
    }

    protected T GetModel<T>() where T : Model
    {
        return MVC.GetModel<T>();
    }
}
