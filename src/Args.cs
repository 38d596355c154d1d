/// <summary>
/// 场景事件参数
/// </summary>
public class ScenesArgs
{
    /// <summary>
    /// Build index of a scene: the one being left for E_ExitScenes, or the one just loaded for
    /// E_EnterScenes.
    /// </summary>
    public int scenesIndex;
}

/// <summary>
/// 音符事件参数
/// </summary>
public class NoteArgs
{
    public int whichLine; //第几行
    public float ownPos; //第几格
    public int Bit; //占几格
    public string Aud; //音色id
    public string Pic; //图片
    public string strIndex; //音符对象名
    public bool IsRead; //已播放
}
