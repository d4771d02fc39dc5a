/*
 * The wall the enemies attack. ReadWallHP fills it at a stage's start, WallGetDamage lowers it and
 * the HP bar, and the first time it reaches 0 the stage is lost (GameLoader.StateFail).
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
    public static Wall Instance;

    private int max_hp;
    private int hp;

    void Awake()
    {
        Instance = this;
    }

    public void ReadWallHP()
    {
        max_hp = hp = ConfigManager.Instance.GetWallHP();
        MainViewCtrl.Instance.SetWallHPBar(1);
    }

    public void WallGetDamage(int damage)
    {
        // 已经倒下的墙不再受伤，StateFail每关只调用一次
        if (hp <= 0)
        {
            return;
        }
        hp -= damage;
        if (hp < 0)
        {
            hp = 0;
        }
        MainViewCtrl.Instance.SetWallHPBar(GetWallHPPercent());
        if (hp == 0)
        {
            GameLoader.Instance.StateFail();
        }
    }

    public float GetWallHPPercent()
    {
        if (max_hp == 0)
        {
            return 1;
        }
        return (float)hp / max_hp;
    }
}
