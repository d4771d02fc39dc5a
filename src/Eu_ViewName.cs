/// <summary>
/// 视图名
/// </summary>
public enum Eu_ViewName
{
    /// <summary>
    /// 主视图
    /// </summary>
    MainView = 0,
    /// <summary>
    /// 菜单视图
    /// </summary>
    MenuView = 1,
    /// <summary>
    /// 游戏最终状态视图
    /// </summary>
    StateFinalView = 2,
    /// <summary>
    /// 配置视图
    /// </summary>
    CfgView = 3
}
