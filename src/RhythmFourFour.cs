/// <summary>
/// 4/4拍的节奏
/// </summary>
public class RhythmFourFour : RhythmDrawer
{
}
