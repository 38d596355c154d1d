/// <summary>
/// 模型: 由StartUpController注册, 控制器用GetModel取得
/// </summary>
public abstract class Model
{
}
