/*
 * The tower behind the wall. It turns toward the enemy nearest to it (within Range) and shoots an
 * arrow (the normal attack, Eu_SkillName.Arrow) at the interval from ConfigManager.GetSkillInfo.
 * UseSkill runs an immediate skill instead of the arrows until its energy (the skill's second
 * parameter) is spent, showing what is left on the energy bar; then the arrows come back.
 * Energy means: Laser and FastShoot - seconds of beam / rapid fire (a fast bullet every 0.1 s);
 * Fire - fire bullets, Tracer - homing bullets (one every 0.1 s); ShuRiKen - shuriken (one every
 * 0.4 s). Bullets are only shot, and counted, while an enemy is in range.
 * While an aimed skill is used the tower does not shoot (ChangeShootState), nor does a running
 * skill count down.
 */
using System.Collections.Generic;
using UnityEngine;

public class Tower : MonoBehaviour
{
    public static Tower Instance;

    public float Range = 20;

    public GameObject LaserBeam;

    /// <summary>
    /// 立即技能的子弹，下标为Eu_SkillName（Arrow为普通攻击，Laser没有子弹）
    /// </summary>
    static readonly string[] bullet_names = { "arrow", "fire_bullet", null, "fast_bullet", "tracer_bullet", "shuriken" };

    static readonly Eu_SoundEff[] shoot_sounds =
    {
        Eu_SoundEff.ShootArrow, Eu_SoundEff.ShootFire, Eu_SoundEff.ShootLaser,
        Eu_SoundEff.ShootFastShoot, Eu_SoundEff.ShootTracer, Eu_SoundEff.ShootShuRiKen
    };

    /// <summary>
    /// 各技能的第二个参数：Arrow为射击间隔，立即技能为能量
    /// </summary>
    private List<float> param2;

    private Eu_SkillName current_skill = Eu_SkillName.Arrow;

    private bool can_shoot = true;

    private float shoot_count;

    private float energy;

    private float energy_max;

    void Awake()
    {
        Instance = this;
    }

    public void ReadParam2()
    {
        param2 = ConfigManager.Instance.GetSkillInfo(false);
    }

    public bool UseSkill(Eu_SkillName name)
    {
        if (current_skill != Eu_SkillName.Arrow)
        {
            return false;
        }
        current_skill = name;
        energy = energy_max = param2[(int)name];
        shoot_count = 0;
        LaserBeam.SetActive(name == Eu_SkillName.Laser);
        MainViewCtrl.Instance.ShowEnergyBar(1);
        return true;
    }

    void Update()
    {
        if (!can_shoot)
        {
            return;
        }
        bool by_time = current_skill == Eu_SkillName.Laser || current_skill == Eu_SkillName.FastShoot;
        if (by_time)
        {
            energy -= Time.deltaTime;
        }
        shoot_count -= Time.deltaTime;
        if (shoot_count <= 0)
        {
            Enemy target = EnemyManager.GetCricleEnemy(transform.position, Range, false)[0];
            if (target != null)
            {
                Shoot(target);
                if (current_skill != Eu_SkillName.Arrow && !by_time)
                {
                    energy -= 1;
                }
            }
        }
        if (current_skill != Eu_SkillName.Arrow)
        {
            if (energy <= 0)
            {
                EndSkill();
            }
            else
            {
                MainViewCtrl.Instance.ShowEnergyBar(energy / energy_max);
            }
        }
    }

    void Shoot(Enemy target)
    {
        Vector3 dir = target.transform.position - transform.position;
        transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI);
        SoundManager.Instance.PlayClip(shoot_sounds[(int)current_skill]);
        switch (current_skill)
        {
            case Eu_SkillName.Arrow:
                shoot_count = param2[(int)Eu_SkillName.Arrow];
                break;
            case Eu_SkillName.ShuRiKen:
                shoot_count = 0.4f;
                break;
            default:
                shoot_count = 0.1f;
                break;
        }
        if (current_skill == Eu_SkillName.Laser)
        {
            EnemyManager.LineDamage(transform.position, target.transform.position);
            return;
        }
        Bullet_Base bullet = GameObjectPool.Instance.GetObject(bullet_names[(int)current_skill]).GetComponent<Bullet_Base>();
        bullet.Init();
        bullet.transform.position = transform.position;
        bullet.transform.rotation = transform.rotation;
    }

    void EndSkill()
    {
        current_skill = Eu_SkillName.Arrow;
        energy = 0;
        LaserBeam.SetActive(false);
        MainViewCtrl.Instance.ShowEnergyBar(0);
    }

    public void ChangeShootState(bool is_shoot)
    {
        can_shoot = is_shoot;
    }

    public void OnAppiontSkillEnd()
    {
        can_shoot = true;
    }

    public void OnBladeStomEnd()
    {
        can_shoot = true;
    }

    /// <summary>
    /// ForceSweep的瞄准：从塔指向按下的点、长25（瞄准线的长度）的线的终点。
    /// 按在塔后面时终点在x小于0处，SkillRange就不采用这一帧
    /// </summary>
    public Vector3 MousePointToWorld(Vector3 v3)
    {
        v3.z = 0;
        Vector3 pos = transform.position;
        pos.z = 0;
        return pos + (v3 - pos).normalized * 25f;
    }

    public void StateEnd()
    {
        EndSkill();
        can_shoot = true;
        shoot_count = 0;
    }

    public void ResetRota()
    {
        transform.eulerAngles = Vector3.zero;
    }
}
