/*
 * The world half of the start (SceneLoader.LoadScene calls BuildWorld): the field's scene objects
 * (tower, wall, spawner, life bars, sounds, SkillRange with its shapes and the aimed skills'
 * effects) and the field's prefabs, as plain placeholder data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneLoader
{
    /// <summary>
    /// Objects made with a null parent are live scene objects at the root; those made through
    /// Prefab go under the inactive holder and into the pool list.
    /// </summary>
    static void BuildWorld(Transform holder, List<GameObject> prefabs)
    {
        // 塔和墙
        Tower tower = Make("Tower", null, "tower").AddComponent<Tower>();
        // The tower at x -9 stands 1.5 units left of the wall at -7.5; most melee enemies below
        // stop at -6.5, one unit right of the wall.
        tower.transform.position = new Vector3(-9, 0, 0);
        Make("tower_base", tower.transform, "tower_base").AddComponent<NotRotaWord>();
        tower.LaserBeam = Make("laser", tower.transform, null);
        // The laser beam starts hidden under the tower; it has a MeshRenderer but no sprite.
        tower.LaserBeam.SetActive(false);
        tower.LaserBeam.AddComponent<MeshRenderer>();
        tower.LaserBeam.AddComponent<renderorder>();
        Make("Wall", null, "wall").AddComponent<Wall>().transform.position = new Vector3(-7.5f, 0, 0);
        // These root objects are active, so adding a component runs its Awake at once;
        // LifeBarManager.Instance is set from this line on.
        new GameObject("SpawnManager").AddComponent<SpawnManager>();
        new GameObject("LifeBarManager").AddComponent<LifeBarManager>();

        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        // One clip per Eu_SoundEff member, 16 in all, each named like "sound_Button"; 4410 samples
        // at 44100 Hz is 0.1 s of mono silence.
        AudioClip[] clips = new AudioClip[System.Enum.GetValues(typeof(Eu_SoundEff)).Length];
        for (int i = 0; i < clips.Length; i++)
        {
            clips[i] = AudioClip.Create("sound_" + (Eu_SoundEff)i, 4410, 1, 44100, false);
        }
        sound.AddComponent<SoundManager>().Clips = clips;

        // 技能范围和指定技能的效果
        SkillRange range = new GameObject("SkillRange").AddComponent<SkillRange>();
        // GetComponent finds a SpriteRenderer because Make adds one whenever a sprite name is
        // given.
        range.CircleRange = Make("Circle", range.transform, "range_circle").GetComponent<SpriteRenderer>();
        range.RectRange = Make("Rect", range.transform, "range_rect").GetComponent<SpriteRenderer>();
        range.LineRange = Make("Line", range.transform, "range_line").GetComponent<SpriteRenderer>();
        range.LineRangeTra = range.LineRange.transform;
        // ForceSweep瞄准时SkillRange在原点，瞄准线从塔出发
        range.LineRangeTra.localPosition = tower.transform.position;

        GameObject rock = Make("RockSpine", null, "rock_spine");
        // The aimed effects are single inactive scene objects held by SkillRange, not pooled
        // prefabs.
        rock.SetActive(false);
        AnimationClip rock_clip = new AnimationClip { name = "rock_spine", length = 0.8f, wrapMode = WrapMode.Once };
        // Hit fires at 0.3 s and End at 0.75 s, both inside the 0.8 s clip that plays once;
        // animation events call same-named methods on the object's components.
        rock_clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "Hit" });
        rock_clip.AddEvent(new AnimationEvent { time = 0.75f, functionName = "End" });
        RuntimeAnimatorController rock_ctrl = new RuntimeAnimatorController();
        rock_ctrl.entry = rock_clip;
        rock.AddComponent<Animator>().runtimeAnimatorController = rock_ctrl;
        range.RockSpine = rock.AddComponent<Eff>();

        GameObject blade = Make("BladeStome", null, null);
        blade.SetActive(false);
        range.BladeStome = blade.AddComponent<BladeStome>();
        range.BladeStome.RoSpeed = 720;
        range.BladeStome.MoveSpeed = 8;
        range.BladeStome.Interval = 0.25f;
        range.BladeStome.LifeTime = 5;
        // The sprite sits on the blade child, the RotaPart; the root has no renderer.
        range.BladeStome.RotaPart = Make("blade", blade.transform, "blade_stome").transform;

        GameObject slow = Make("SlowDown", null, null);
        slow.SetActive(false);
        range.SlowDown = slow.AddComponent<SlowDown>();
        range.SlowDown.LifeTime = 5;
        // The ring child turns on its own through SelfRotate, separately from SlowDown on the
        // root.
        Make("ring", slow.transform, "slow_down_ring").AddComponent<SelfRotate>().RoSpeed = 90;

        GameObject arcane = Make("ArcaneWall", null, "arcane_wall");
        arcane.SetActive(false);
        range.ArcaneWall = arcane.AddComponent<ArcaneWall>();
        range.ArcaneWall.MoveSpeed = 8;
        range.ArcaneWall.Interval = 0.1f;
        range.ArcaneWall.Trail = Make("trail", arcane.transform, "arcane_wall_trail");

        // 敌人：名字, 速度, 血量, 停下攻击的x, 每次攻击伤害, 远程
        MakeEnemy(holder, prefabs, "enemy01", 1.2f, 2000, -6.5f, 1, false);
        // enemy02 is ranged and stops at x -1, 6.5 units right of the wall; enemy09, also ranged,
        // stops at 0.
        MakeEnemy(holder, prefabs, "enemy02", 1f, 1600, -1f, 1, true);
        MakeEnemy(holder, prefabs, "enemy03", 1.8f, 1200, -6.5f, 1, false).IsLight = true;
        MakeEnemy(holder, prefabs, "enemy04", 1.4f, 2400, -6.5f, 1, false).IsBoom = true;
        MakeEnemy(holder, prefabs, "enemy05", 0.6f, 24000, -6f, 3, false).IsBoss = true;
        MakeEnemy(holder, prefabs, "enemy06", 1f, 3600, -6.5f, 2, false);
        // Kept in a variable because two fields are set: IsInvisible and InvisibTime 1.5.
        Enemy invisible = MakeEnemy(holder, prefabs, "enemy07", 1.2f, 2000, -6.5f, 1, false);
        invisible.IsInvisible = true;
        invisible.InvisibTime = 1.5f;
        MakeEnemy(holder, prefabs, "enemy08", 1f, 3000, -6.5f, 1, false).IsSplit = true;
        // enemy08_1 is its own prefab, faster and with 1200 HP against enemy08's 3000.
        MakeEnemy(holder, prefabs, "enemy08_1", 1.4f, 1200, -6.5f, 1, false);
        MakeEnemy(holder, prefabs, "enemy09", 0.9f, 3000, 0f, 2, true);
        MakeEnemy(holder, prefabs, "enemy10", 0.7f, 16000, -6f, 3, false).IsBoss = true;

        // 子弹
        Prefab(holder, prefabs, "enemy_bullet", "enemy_bullet").AddComponent<EnemyBullet>().MoveSpeed = 6;
        GameObject sweep = Prefab(holder, prefabs, "force_sweep", "force_sweep");
        ForceSweep force_sweep = sweep.AddComponent<ForceSweep>();
        force_sweep.trail = sweep.AddComponent<TrailRenderer>();
        SetBullet(force_sweep, 15, 1.5f, 0);
        // SetBullet takes speed, lifetime and trigger distance: the arrow at 15 for 2 s can travel
        // 30 units, and gets a trigger distance of 0.5.
        SetBullet(Prefab(holder, prefabs, "arrow", "arrow").AddComponent<Bullet>(), 15, 2, 0.5f);
        FireBullet fire = Prefab(holder, prefabs, "fire_bullet", "fire_bullet").AddComponent<FireBullet>();
        fire.Interval = 0.2f;
        SetBullet(fire, 8, 1.2f, 1);
        SetBullet(Prefab(holder, prefabs, "fast_bullet", "fast_bullet").AddComponent<FastBullect>(), 25, 1.2f, 0.5f);
        SetBullet(Prefab(holder, prefabs, "tracer_bullet", "tracer_bullet").AddComponent<TracerBullet>(), 12, 3, 0.4f);
        // The shuriken's sprite is on a model child while the root holds the bullet script.
        GameObject shuriken = Prefab(holder, prefabs, "shuriken", null);
        Make("model", shuriken.transform, "shuriken");
        ShuRiKenBullet shuriken_bullet = shuriken.AddComponent<ShuRiKenBullet>();
        shuriken_bullet.RoSpeed = 720;
        SetBullet(shuriken_bullet, 10, 2.5f, 1);

        // 效果
        GameObject die = Prefab(holder, prefabs, "die_eff", "die_eff");
        die.AddComponent<ParticleSystem>();
        die.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = true;
        die.AddComponent<OldParticle>();
        die.AddComponent<EffBase>();
        GameObject boom = Prefab(holder, prefabs, "boom_eff", "boom_eff");
        boom.AddComponent<ParticleSystem>();
        // die_eff has one ParticleSystem; boom_eff has one on the root and one on its sparks
        // child, and takes EffSize in place of die_eff's particle helpers.
        Make("sparks", boom.transform, null).AddComponent<ParticleSystem>();
        boom.AddComponent<EffSize>();
        boom.AddComponent<EffBase>();

        // 血条（UI）
        GameObject life_bar = new GameObject("LifeBar", typeof(RectTransform));
        life_bar.transform.SetParent(holder, false);
        life_bar.AddComponent<LifeBar>().Bar = life_bar.AddComponent<Slider>();
        prefabs.Add(life_bar);
    }

    static GameObject Make(string name, Transform parent, string sprite)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root, live.
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        // A null sprite name means no SpriteRenderer at all.
        if (sprite != null)
        {
            go.AddComponent<SpriteRenderer>().sprite = MakeSprite(sprite);
        }
        return go;
    }

    static GameObject Prefab(Transform holder, List<GameObject> prefabs, string name, string sprite)
    {
        GameObject go = Make(name, holder, sprite);
        prefabs.Add(go);
        return go;
    }

    static void SetBullet(Bullet_Base bullet, float speed, float life_time, float trigger_distance)
    {
        bullet.MoveSpeed = speed;
        bullet.LiftTime = life_time;
        bullet.TriggerDistance = trigger_distance;
    }

    static Enemy MakeEnemy(Transform holder, List<GameObject> prefabs, string name, float speed, int hp, float wall_offset, int attack, bool is_range)
    {
        GameObject go = Prefab(holder, prefabs, name, null);
        // The model child holds the Animator and EnemyAnimatorEvent, so the clips' Hit events
        // reach that component.
        GameObject model = Make("model", go.transform, name);
        AnimationClip walk = new AnimationClip { name = name + "_walk", length = 1f, wrapMode = WrapMode.Loop };
        // Ranged attack clips last 3 s and melee ones 1 s; both loop.
        AnimationClip attack_clip = new AnimationClip { name = name + "_attack", length = is_range ? 3f : 1f, wrapMode = WrapMode.Loop };
        // Hit falls at half the clip: 1.5 s for ranged enemies, 0.5 s for melee.
        attack_clip.AddEvent(new AnimationEvent { time = attack_clip.length / 2, functionName = "Hit" });
        RuntimeAnimatorController ctrl = new RuntimeAnimatorController();
        ctrl.entry = walk;
        ctrl.AddBoolState("CanAttack", attack_clip);
        model.AddComponent<Animator>().runtimeAnimatorController = ctrl;
        EnemyAnimatorEvent ani_event = model.AddComponent<EnemyAnimatorEvent>();
        ani_event.IsRange = is_range;
        ani_event.Attack = attack;
        Make("shadow", go.transform, "shadow");
        // An empty marker 1.6 units above the enemy's origin, with a position and no renderer.
        Make("life_bar_pos", go.transform, null).transform.localPosition = new Vector3(0, 1.6f, 0);
        // Enemy is added last, once the model, shadow and marker children exist.
        Enemy enemy = go.AddComponent<Enemy>();
        enemy.MoveSpeed = speed;
        enemy.OriginalHP = hp;
        enemy.WallOffset = wall_offset;
        return enemy;
    }
}
