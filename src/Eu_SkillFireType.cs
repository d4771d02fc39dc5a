/// <summary>
/// 技能释放方式
/// </summary>
public enum Eu_SkillFireType
{
    /// <summary>
    /// 立即释放
    /// </summary>
    Immediate = 0,
    /// <summary>
    /// 指定位置释放
    /// </summary>
    Appoint = 1
}
