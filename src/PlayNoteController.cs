/*
 * Looks up the rhythm entry for the note's line and passes the NoteArgs to it so that note changes
 * color.
 */
using UnityEngine;
/// <summary>
/// 音符颜色改变及按键发光
/// </summary>
public class PlayNoteController : Controller
{
    public override void Execute(object data)
    {
        NoteArgs args = data as NoteArgs;
        Game.Instance.staticData.DicOneRhyImgMsg[args.whichLine].ChangeOneMsgColor(args);
    }
}
