/*
 * Static registry of live enemies plus the hit tests for all skills. Enemies register in Init and
 * leave through Die or GetDamage, and RemoveEnemy raises AllEnemyDie whenever the list becomes
 * empty. ReadDamage must run before any HurtEnemy call, since it loads per-skill damage and the
 * ranges skills use. Circle, line and x-band queries select enemies and then either route them
 * through HurtEnemy, which maps each skill to GetDamage damage and knockback arguments, or tint
 * and slow them as previews.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EnemyManager
{
    /// <summary>
    /// Entries are removed when enemies die, so damage paths first copy their targets into a
    /// separate list.
    /// </summary>
    static List<Enemy> enemy_list = new List<Enemy>();

    /// <summary>
    /// 攻击伤害数据
    /// </summary>
    static List<float> SkillDamage;

    public static Action AllEnemyDie;

    public static float RockSpineRange;
    public static float ForceSweepRange;
    public static float BladeStomeRange;
    public static float SlowDownRange;
    public static float SlowDownEffect;

    public static float ArcaneWallBeatBackRange;

    public static bool IsAllEnemyDie
    {
        get { return enemy_list.Count <= 0; }
    }

    public static void AddEnemy(Enemy en)
    {
        enemy_list.Add(en);
    }

    public static void RemoveEnemy(Enemy en)
    {
        // Removing an absent enemy is harmless, which matters because GetDamage's early removal is
        // later followed by Die.
        if (enemy_list.Contains(en))
        {
            enemy_list.Remove(en);
        }

        // Fires on every removal that leaves the list empty, including repeat removals.
        if (enemy_list.Count <= 0 && AllEnemyDie != null)
        {
            AllEnemyDie();
        }
    }

    public static void CleanEnemy()
    {
        // Recycle doesn't change enemy_list, so enumerating here is fine; the list is then cleared
        // without firing AllEnemyDie.
        foreach (var d in enemy_list)
        {
            d.Recycle();
        }
        enemy_list.Clear();
    }

	public static Enemy GetRandomEnemy()
    {
        if(enemy_list.Count <= 0)
        {
            return null;
        }
        // Random.Range with int bounds excludes the maximum, so the index is always valid.
        Enemy target = enemy_list[UnityEngine.Random.Range(0, enemy_list.Count)];
        return target;
    }

    public static void TestKillAll()
    {
        // Each 10000 hit is expected to remove index 0, by dying or by early unregistering, so the
        // loop advances.
        while(enemy_list.Count > 0)
        {
            enemy_list[0].GetDamage(10000);
        }
    }

    /// <summary>
    /// 停止所有敌人移动 ， 用于不释放技能时
    /// </summary>
    /// <param name="is_stop"></param>
    public static void StopAllEnemy(bool is_stop)
    {
        foreach (Enemy en in enemy_list)
        {
            // Releasing calls RecoverFromSlowDown, which also clears any active slow.
            if (is_stop)
            {
                en.Stop();
            }
            else
            {
                en.RecoverFromSlowDown();
            }
        }
    }

    /// <summary>
    /// 判定一个范围内是单体伤害的判定
    /// </summary>
    /// <param name="target"></param>
    /// <param name="pos"></param>
    /// <param name="range"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool TryHurtEnemy(Enemy target, Vector3 pos, float range, Eu_SkillName name)
    {
        // A plain distance check, without the boss radius bonus of GetCricleEnemy.
        if (Vector3.Distance(pos, target.transform.position) <= range)
        {
            HurtEnemy(target, name);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 读取配置表里面的数据和范围
    /// </summary>
    public static void ReadDamage()
    {
        SkillDamage = ConfigManager.Instance.GetSkillInfo(true);

        // GetParam(2) is read as each skill's range; for SlowDown, GetParam(1) is the effect later
        // passed to Enemy.SlownDown.
        RockSpineRange = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.RockSpine).GetParam(2);
        ForceSweepRange = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.ForceSweep).GetParam(2);
        BladeStomeRange = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.BladeStome).GetParam(2);
        SlowDownRange = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.SlowDown).GetParam(2);
        SlowDownEffect = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.SlowDown).GetParam(1);
        ArcaneWallBeatBackRange = ConfigManager.Instance.GetOneSkillInfo(Eu_SkillName.ArcaneWall).GetParam(2);
    }
    /// <summary>
    /// 攻击目标敌人
    /// </summary>
    /// <param name="target"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static void HurtEnemy(Enemy target, Eu_SkillName name)
    {
        if(target == null)
        {
            Debug.LogError("尝试伤害敌人出错，Target为空");
            return;
        }
        // The second GetDamage argument is knockback speed. Laser doesn't push. RockSpine and
        // ForceSweep push at 50 and, like ShuRiKen, never split the target. ArcaneWall deals no
        // damage but pushes at 16 and also moves bosses. Unlisted skills use the default push of
        // 7.
        switch (name)
        {
            case Eu_SkillName.Fire:
                target.GetDamage((int)SkillDamage[(int)name], 3);
                break;
            case Eu_SkillName.Laser:
                target.GetDamage((int)SkillDamage[(int)name],0);
                break;
            case Eu_SkillName.RockSpine:
                target.GetDamage((int)SkillDamage[(int)name],50,false,true);
                break;
            case Eu_SkillName.ForceSweep:
                target.GetDamage((int)SkillDamage[(int)name],50, false,true);
                break;
            case Eu_SkillName.BladeStome:
                target.GetDamage((int)SkillDamage[(int)name],4);
                break;
            case Eu_SkillName.ArcaneWall:
                target.GetDamage(0, 16, true);
                break;
            case Eu_SkillName.Tracer:
                target.GetDamage((int)SkillDamage[(int)name],7);
                break;
            case Eu_SkillName.ShuRiKen:
                target.GetDamage((int)SkillDamage[(int)name],7,false,true);
                break;
            default:
                target.GetDamage((int)SkillDamage[(int)name]);
                break;
        }
    }
    /// <summary>
    /// 颜色恢复正常
    /// </summary>
    public static void AllTurnNormal()
    {
        foreach (var a in enemy_list)
        {
            a.TurnNormal();
        }
    }

    /// <summary>
    /// 速度恢复正常
    /// </summary>
    public static void AllTurnNormalSpeed()
    {
        foreach (var a in enemy_list)
        {
            a.RecoverFromSlowDown();
        }
    }

    /// <summary>
    /// 圆形范围内敌人受伤害
    /// </summary>
    /// <param name="center">范围的中心</param>
    /// <param name="range">半径</param>
    /// <param name="name">技能名称</param>
    /// <param name="do_all">是不是全部受伤</param>
    /// <returns>有没有伤害上敌人</returns>
    public static bool CricleDamage(Vector3 center, float range, Eu_SkillName name, bool do_all = false)
    {
        // With do_all false this is a two-slot list of nearest and second nearest, so index 0
        // exists even with nobody in range and is then null.
        List<Enemy> enemy_in_range_list = GetCricleEnemy(center, range, do_all);

        if (do_all)
        {
            for (int i = 0; i < enemy_in_range_list.Count; i++)
            {
                HurtEnemy(enemy_in_range_list[i], name);
            }
            // True when at least one enemy was hit.
            return enemy_in_range_list.Count > 0;
        }
        else
        {
            if (enemy_in_range_list[0] != null)
            {
                HurtEnemy(enemy_in_range_list[0], name);
                return true;
            }
            return false;
        }
    }

    public static void BoomEnemy(Vector3 center, float range, int damage)
    {
        List<Enemy> enemy_in_range_list = GetCricleEnemy(center, range, true);

        for (int i = 0; i < enemy_in_range_list.Count; i++)
        {
            enemy_in_range_list[i].GetDamage(damage);
        }
    }

    /// <summary>
    /// 获取圆形范围内敌人。第一个敌人为最近的，如果不是一个的话，第二个参数是第二近的
    /// </summary>
    /// <param name="center"></param>
    /// <param name="p_range"></param>
    /// <param name="do_all"></param>
    /// <returns></returns>
    public static List<Enemy> GetCricleEnemy(Vector3 center, float p_range, bool do_all)
    {
        // Nearest and second nearest are tracked in one pass when do_all is false.
        List<Enemy> re = new List<Enemy>();

        Enemy re_1 = null;
        Enemy re_2 = null;
        float range_b;
        float range_m = float.MaxValue;
        range_b = float.MaxValue;

        for (int i = 0; i < enemy_list.Count; i++)
        {
            Enemy enemy = enemy_list[i];
            float dis = Vector3.Distance(center, enemy.transform.position);
            // Bosses are found from 1.3 times as far, e.g. 2.6 for range 2.
            float range = enemy.IsBoss ? p_range * 1.3f : p_range;
            if (dis <= range)
            {
                if (do_all)
                {
                    re.Add(enemy);
                }
                else
                {
                    // Example, in-range distances 3, 1, 2 in list order: 3 becomes nearest; 1
                    // shifts it to second and becomes nearest; 2 is not below 1 but is below 3, so
                    // it replaces second. The result is the 1-away enemy, then the 2-away enemy.
                    if (dis < range_b)
                    {
                        range_m = range_b;
                        re_2 = re_1;
                        range_b = dis;
                        re_1 = enemy;
                    }
                    else
                    {
                        if (dis < range_m)
                        {
                            range_m = dis;
                            re_2 = enemy;
                        }
                    }
                }
            }
        }
        // Either slot may be null when fewer than two enemies were in range.
        if (!do_all)
        {
            re.Add(re_1);
            re.Add(re_2);
        }
        return re;
    }

    public static void RangeTrueRed(Vector3 center, float range)
    {
        for (int i = 0; i < enemy_list.Count; i++)
        {
            Enemy enemy = enemy_list[i];
            // No boss bonus here, unlike the line preview.
            if (Vector3.Distance(center, enemy.transform.position) <= range)
            {
                enemy.TurnRed();
            }
            else
            {
                enemy.TurnNormal();
            }
        }
    }

    public static void LineTrueRed(Vector3 v1, Vector3 v2, float p_range)
    {
        for (int i = 0; i < enemy_list.Count; i++)
        {
            Enemy enemy = enemy_list[i];
            // Bosses count within 1.8 times the width.
            float range = enemy.IsBoss ? p_range * 1.8f : p_range;
            if (DisPoint2Line(enemy.transform.position, v1, v2) <= range)
            {
                enemy.TurnRed();
            }
            else
            {
                enemy.TurnNormal();
            }
        }
    }

    public static void RectTrueRed(Vector3 center, float range)
    {
        HandleRectEnemy(center, range, (Enemy en) =>
        {
            en.TurnRed();
        }, (Enemy en) =>
        {
            en.TurnNormal();
        });
    }

    public static void SlowEnemyDown(Vector3 center, float range, float effect)
    {
        // Enemies outside the band are restored by RecoverFromSlowDown on each call.
        HandleRectEnemy(center, range, (Enemy en) =>
         {
             en.SlownDown(effect);
         }, (Enemy en) =>
         {
             en.RecoverFromSlowDown();
         });
    }

    public static void BeatBackEnemy(Vector3 center, float range)
    {
        // Passing null leaves enemies outside the band untouched.
        HandleRectEnemy(center, range, (Enemy en) =>
         {
             HurtEnemy(en, Eu_SkillName.ArcaneWall);
         }, null);
    }

    static void HandleRectEnemy(Vector3 center, float range, Action<Enemy> yes, Action<Enemy> no)
    {
        // Only x is compared, on an open interval: center.x 5 and range 2 select x strictly
        // between 3 and 7, whatever y is.
        float range1_max = center.x + range;
        float range1_min = center.x - range;

        for (int i = 0; i < enemy_list.Count; i++)
        {
            Enemy enemy = enemy_list[i];
            float range2 = enemy.transform.position.x;
            if (range2 > range1_min && range2 < range1_max)
            {
                yes(enemy);
            }
            else
            {
                if (no != null)
                {
                    no(enemy);
                }
            }
        }
    }

    /// <summary>
    /// 激光打击伤害判定
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    public static void LineDamage(Vector3 v1, Vector3 v2)
    {
        // Targets are collected first because HurtEnemy can kill an enemy, which removes it from
        // enemy_list and would shift indexes mid-scan.
        List<Enemy> da = new List<Enemy>();

        for (int i = 0; i < enemy_list.Count; i++)
        {
            Enemy enemy = enemy_list[i];
            // Fixed widths, 1.5 normally and 2.6 for bosses, not read from the config.
            float range = enemy.IsBoss ? 2.6f : 1.5f;
            if (DisPoint2Line(enemy.transform.position, v1, v2) <= range)
            {
                da.Add(enemy);
            }
        }

        for (int i = 0; i < da.Count; i++)
        {
            HurtEnemy(da[i], Eu_SkillName.Laser);
        }
    }

    /// <summary>
    /// Distance to the infinite line through both points, not the segment, by Pythagoras with ap's
    /// projection onto ab. Example: ab along x from the origin and point (3,4) give |ap| 5,
    /// projection 3 and distance sqrt(25 - 9) = 4.
    /// </summary>
    private static float DisPoint2Line(Vector3 point, Vector3 linePoint1, Vector3 linePoint2)
    {
        Vector3 ap = point - linePoint1;
        Vector3 ab = linePoint2 - linePoint1;
        Vector3 a = Vector3.Project(ap, ab);
        float distance = Mathf.Sqrt(Mathf.Pow(Vector3.Magnitude(ap), 2) - Mathf.Pow(Vector3.Magnitude(a), 2));
        return distance;
    }
}
