/// <summary>
/// 多语言文本，ConfigManager.LanguageList的键
/// </summary>
public enum Eu_Text
{
    Damage,
    NormalAttackDamage,
    Duration,
    AttackSpeed,
    NumberOfBullets,
    Range,
    DecelerationEffect,
    Stage,
    CreditTittle,
    Programme,
    Art,
    Music,
    NetworkTips,
    NoADTips,
    GetCoinTips,
    RemoveAd,
    RemoveAdReward,
    Buy,
    Cancel,
    /// <summary>
    /// Difficulty, Easy and Normal label the settings view's difficulty row and its two toggles in
    /// SceneLoader.BuildCfgView.
    /// </summary>
    Difficulty,
    Easy,
    Normal
}
