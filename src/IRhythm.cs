/// <summary>
/// 节奏的画法和播放
/// </summary>
public interface IRhythm
{
    void DrawLine();
    void DrawNote();
    /// <summary>
    /// RhythmDrawer's version must run before CreateRhythmNote, which uses the lines it builds.
    /// </summary>
    void GetRhythmData();
    void CreateRhythmNote();
    void PlayRhythmNotes();
}
