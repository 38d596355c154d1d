using UnityEngine;


public class EnterScenesController : Controller
{
    public override void Execute(object data)
    {
        // data must be a ScenesArgs. Otherwise the cast yields null and reading scenesIndex throws.
        ScenesArgs args = data as ScenesArgs;
        switch (args.scenesIndex)
        {
            case 1:
                break;
            case 2:
                // Only scene 2 registers a view, and it needs an object named UIRhythmView in that
                // scene.
                RegisterView(GameObject.Find("UIRhythmView").GetComponent<UIRhythmView>());
                break;
            case 3:
                break;
            case 4:
                break;
        }

    }
}
