/// <summary>
/// 游戏状态
/// </summary>
public class GameModel : Model
{
    public int lastIndex; //上一个离开的场景

    public void Init()
    {
        // No scene has been left yet.
        lastIndex = -1;
    }
}
