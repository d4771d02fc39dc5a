/// <summary>
/// 玩家字符串数据
/// </summary>
public enum Eu_PlayerDataString
{
}
