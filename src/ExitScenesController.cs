/*
 * Handles leaving a scene: for scene index 4 it clears the game's object pool, and for every index
 * it stores that index in GameModel.lastIndex.
 */
using UnityEngine;


public class ExitScenesController : Controller
{
    public override void Execute(object data)
    {
        ScenesArgs args = data as ScenesArgs;
        switch (args.scenesIndex)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                Game.Instance.objectPool.Clear();
                break;
        }
        GameModel model = GetModel<GameModel>();
        model.lastIndex = args.scenesIndex;
    }
}
