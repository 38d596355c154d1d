/// <summary>
/// 2/4拍的节奏
/// </summary>
public class RhythmFourTwo : RhythmDrawer
{
}
