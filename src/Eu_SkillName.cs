/// <summary>
/// 技能名，顺序与ConfigManager的skill_attr_list一致
/// </summary>
public enum Eu_SkillName
{
    Arrow = 0,
    Fire = 1,
    Laser = 2,
    FastShoot = 3,
    Tracer = 4,
    ShuRiKen = 5,
    RockSpine = 6,
    ForceSweep = 7,
    BladeStome = 8,
    SlowDown = 9,
    ArcaneWall = 10,
    /// <summary>
    /// 技能数量
    /// </summary>
    Count = 11,
    /// <summary>
    /// 占位值
    /// </summary>
    Normal = 12,
    WallHP = 13
}
