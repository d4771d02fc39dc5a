/// <summary>
/// 音效名，SoundManager按这个顺序保存音效
/// </summary>
public enum Eu_SoundEff
{
    /// <summary>
    /// Values count up from 0 without gaps; SceneLoader_World makes one clip per member, indexed by
    /// that value.
    /// </summary>
    Button,
    ShootArrow,
    HitArrow,
    ShootFire,
    ShootLaser,
    ShootFastShoot,
    ShootTracer,
    ShootShuRiKen,
    ShootRockSpine,
    ShootForceSweep,
    ShootBladeStome,
    ShootSlowDown,
    ShootArcaneWall,
    GetSkill,
    Win,
    Fail
}
