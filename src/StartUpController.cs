/*
 * Maps the scene enter, scene exit and play-note event names to their controllers. It then
 * registers a new GameModel and calls Init on the registered instance.
 */
using UnityEngine;
/// <summary>
/// 启动时注册控制器和模型
/// </summary>
public class StartUpController : Controller
{
    public override void Execute(object data)
    {
        RegisterController("E_EnterScenes", typeof(EnterScenesController));
        RegisterController("E_ExitScenes", typeof(ExitScenesController));
        RegisterController("E_PlayNote", typeof(PlayNoteController));

        RegisterModel(new GameModel());
        GameModel model = GetModel<GameModel>();
        model.Init();

    }
}
