/// <summary>
/// 玩家数据，以成员名保存在PlayerPrefs里
/// </summary>
public enum Eu_PlayerData
{
    /// <summary>
    /// Values are stored as these member names, so renaming one such as PalyerCoin leaves its saved
    /// value behind.
    /// </summary>
    PalyerCoin = 0,
    CurrentGameState = 1,
    /// <summary>
    /// 装备栏，PlayerData.GetEquipSkills按2到6读取
    /// </summary>
    EquipSkill1 = 2,
    EquipSkill2 = 3,
    EquipSkill3 = 4,
    EquipSkill4 = 5,
    EquipSkill5 = 6,
    TrueGameState = 7,
    /// <summary>
    /// 技能等级，顺序与Eu_SkillName一致
    /// </summary>
    ArrowLevel = 8,
    FireLevel = 9,
    /// <summary>
    /// Each level is 8 plus the skill's Eu_SkillName value: Laser is 2, so LaserLevel is 10.
    /// </summary>
    LaserLevel = 10,
    FastShootLevel = 11,
    TracerLevel = 12,
    ShuRiKenLevel = 13,
    RockSpineLevel = 14,
    ForceSweepLevel = 15,
    BladeStomeLevel = 16,
    SlowDownLevel = 17,
    ArcaneWallLevel = 18,
    MusicVolume = 19,
    SoundEffVolume = 20,
    Language = 21,
    NOAD = 22,
    Difficulty = 23
}
