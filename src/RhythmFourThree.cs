/// <summary>
/// 3/4拍的节奏
/// </summary>
public class RhythmFourThree : RhythmDrawer
{
}
