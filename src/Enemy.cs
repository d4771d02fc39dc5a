/*
 * A walking enemy that moves left until it reaches WallOffset, then switches its animator to
 * attacking. Init scales HP by game state and registers the enemy with EnemyManager. GetDamage
 * lowers HP, shows a pooled life bar, flashes and runs a short knockback coroutine. Death through
 * Die grants coins, may spawn two split children or an explosion, drops an item, unregisters the
 * enemy and sends it back to GameObjectPool via Recycle. Optional flags add invisibility after
 * walking InvisibTime seconds. Slow-down and stopping are undone by RecoverFromSlowDown and
 * Recycle before reuse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    /// <summary>
    /// Update and GetDamage both do nothing once this is true.
    /// </summary>
    public bool IsDead { get { return HP <= 0; } }

    public float MoveSpeed;

    /// <summary>
    /// Captured in Awake. SlownDown scales from it and RecoverFromSlowDown restores it, so repeated
    /// slows don't compound.
    /// </summary>
    private float MoveSpeedRecord;

    public int OriginalHP;

    public int HP;

    /// <summary>
    /// Set in Init. The life bar fill is HP / Max_HP, and an exploding enemy deals Max_HP / 10.
    /// </summary>
    public int Max_HP;
    /// <summary>
    /// 是否处于击退状态
    /// </summary>
    private bool is_beat_backing;

    /// <summary>
    /// Knockback speed in units per second, overwritten by each GetDamage call; the default 7 over
    /// beat_back_time of 0.07 s moves about 0.49 units.
    /// </summary>
    private float beat_back_dis = 7;

    private float beat_back_time = 0.07f;

    private LifeBar life_bar;

    private Transform model;

    public float WallOffset;

    public bool NoCoin;

    public bool IsBoss;

    public bool IsLight;

    public bool IsSplit;

    public bool IsBoom;

    public bool IsInvisible;

    public float InvisibTime;

    /// <summary>
    /// Seconds walked since the last reset; InvisibOnly starts the fade once this reaches
    /// InvisibTime.
    /// </summary>
    private float invisib_time_count;

    /// <summary>
    /// While true, InvisibOnly stops counting. It is set when the fade starts or a slow breaks
    /// invisibility, and cleared by BreakInvisib and RecoverFromSlowDown.
    /// </summary>
    private bool is_forbid_invisib;

    Animator ani;
    SpriteRenderer sprite_renderer;
    SpriteRenderer shadow_renderer;

    public Transform Bottom
    {
        get
        {
            // The child named shadow is looked up once and cached.
            if(_bottom == null)
            {
                _bottom = transform.Find("shadow");
            }
            return _bottom;
        }
    }
    Transform _bottom;

    public Transform LifeBarPos
    {
        get
        {
            if (_life_bar_pos == null)
            {
                _life_bar_pos = transform.Find("life_bar_pos");
            }
            return _life_bar_pos;
        }
    }
    Transform _life_bar_pos;

    float FlashSpeed = 5;

    /// <summary>
    /// Children named model and shadow must exist, since their components are fetched directly.
    /// </summary>
    void Awake()
    {
        MoveSpeedRecord = MoveSpeed;
        model = transform.Find("model");
        shadow_renderer = transform.Find("shadow").GetComponent<SpriteRenderer>();
        sprite_renderer = model.GetComponent<SpriteRenderer>();
        ani = model.GetComponent<Animator>();
    }

    /// <summary>
    /// Must run each time the object leaves the pool, because it restores full opacity and the
    /// shadow after an earlier invisible life.
    /// </summary>
    public void Init()
    {
        if (IsInvisible)
        {
            is_forbid_invisib = false;
            invisib_time_count = 0;
            Color color = sprite_renderer.color;
            color.a = 1;
            sprite_renderer.color = color;
            shadow_renderer.gameObject.SetActive(true);
        }

        var PlayerState = PlayerData.Instance.GetPlayerData(Eu_PlayerData.CurrentGameState);
        // Example: OriginalHP 100 at game state 2 with HPIncreasePerState 0.1 gives 100 * 1.2 =
        // 120; the cast truncates.
        Max_HP = HP = (int)(OriginalHP * (1 + PlayerState * ConfigManager.HPIncreasePerState));
        EnemyManager.AddEnemy(this);
    }

    void SetLifeBarValue()
    {
        // The float cast avoids integer division, which would show 0 for any partly damaged enemy.
        float value = (float)HP/ Max_HP;
        life_bar.SetValue(value);
    }

    /// <summary>
    /// 设置层级
    /// </summary>
    /// <param name="p_layer">-1代表特殊情况，放在EFF_back，数字代表放在哪层Enemy上面</param>
    public void SetSpriteLayer(int p_layer , int order)
    {
        string layer = string.Empty;
        // Die parses the Enemy-plus-number name back to place split children on the same layer.
        if (p_layer < 0)
        {
            layer = "Eff_Back";
        }
        else
        {
            layer = "Enemy" + p_layer;
        }
        sprite_renderer.sortingLayerName = layer;
        sprite_renderer.sortingOrder = order;

        shadow_renderer.sortingLayerName = layer;
        // The shadow draws one order below its sprite on the same layer.
        shadow_renderer.sortingOrder = order - 1;
    }

    /// <summary>
    /// Cancels any fade, makes the enemy fully visible, brings back the life bar and shadow, and
    /// restarts the walk timer.
    /// </summary>
    void BreakInvisib()
    {
        StopCoroutine("DoInvisib");
        is_forbid_invisib = false;
        invisib_time_count = 0;
        Color color = sprite_renderer.color;
        color.a = 1;
        sprite_renderer.color = color;

        if (life_bar != null)
        {
            life_bar.FollowTarget();
            life_bar.gameObject.SetActive(true);
        }
        shadow_renderer.gameObject.SetActive(true);
    }

    void InvisibOnly()
    {
        if (is_forbid_invisib)
        {
            return;
        }
        invisib_time_count += Time.deltaTime;
        // Example: with InvisibTime 3 the fade begins after three seconds of walking; the flag
        // stops DoInvisib from starting twice.
        if (invisib_time_count >= InvisibTime)
        {
            is_forbid_invisib = true;
            StartCoroutine("DoInvisib");
        }
    }

	// Update is called once per frame
	void Update ()
    {
        // Enemies waiting on a delayed Die stop acting here.
        if(HP <= 0)
        {
            return;
        }

        // Still right of the wall line: keep walking left unless a knockback is moving the enemy.
        if(transform.position.x > WallOffset)
        {
            ani.SetBool("CanAttack", false);

            if (!is_beat_backing)
            {
                if (IsInvisible)
                {
                    InvisibOnly();
                }
                transform.Translate(Vector3.left * Time.deltaTime * MoveSpeed);
            }

        }
        else
        {
            // Reaching the wall always reveals an invisible enemy.
            if (IsInvisible)
            {
                BreakInvisib();
            }

            // An exploding enemy dies on contact and deals 6 to the wall; the attack flag below is
            // still set on this frame.
            if (IsBoom)
            {
                Die();
                Wall.Instance.WallGetDamage(6);
            }

            ani.SetBool("CanAttack", true);
        }
    }

    /// <summary>
    /// Resets visual and speed state for reuse. It doesn't unregister from EnemyManager, so callers
    /// remove the enemy from the list themselves.
    /// </summary>
    public void Recycle()
    {
        if (life_bar != null)
        {
            life_bar.Target = null;
            life_bar = null;
        }
        TurnNormal();
        RecoverFromSlowDown();
        is_beat_backing = false;
        ani.speed = 1f;
        // Stops knockback, flash and fade coroutines, which would otherwise resume when the object
        // is reused.
        StopAllCoroutines();
        GameObjectPool.Instance.ReturnObject(this.gameObject);
    }

    /// <summary>
    /// Invoke("Die") calls this overload by name, and it allows splitting.
    /// </summary>
    void Die()
    {
        Die(false);
    }

    void Die(bool dontSplit)
    {
        // A splitting enemy killed with dontSplit just pays an extra coin. Otherwise two enemy08_1
        // spawn with offsets 0.5 and -0.5 on this enemy's layer, and only the second carries a
        // coin.
        if (IsSplit)
        {
            if (dontSplit)
                PlayerData.Instance.GetCoinWhenEnemyDie();
            else
            {
                int layer;
                // A layer name like Enemy2 yields 2; if parsing fails, as for Eff_Back, layer
                // stays 0.
                int.TryParse(sprite_renderer.sortingLayerName.Replace("Enemy",string.Empty),out layer);
                Enemy a = SpawnManager.Instance.SpawnExternal("enemy08_1",layer, 0.5f, transform.position.x);
                a.NoCoin = true;
                Enemy b = SpawnManager.Instance.SpawnExternal("enemy08_1",layer, -0.5f, transform.position.x);
                b.NoCoin = false;
            }
        }
        if (!NoCoin)
        {
            PlayerData.Instance.GetCoinWhenEnemyDie();
        }
        string name = "die_eff";
        if (IsBoom)
        {
            name = "boom_eff";
            // The explosion hits all enemies within 3.5 for a tenth of Max_HP in integer division,
            // so 125 HP gives 12. This enemy is still listed, but its own GetDamage returns early.
            EnemyManager.BoomEnemy(transform.position, 3.5f, Max_HP / 10);
        }
        EffBase eff = GameObjectPool.Instance.GetObject(name).GetComponent<EffBase>();
        eff.transform.position = transform.position;
        eff.Init();
        GameLoader.Instance.DropItem(shadow_renderer.transform.position);

        // This removal may fire AllEnemyDie when this was the last enemy.
        EnemyManager.RemoveEnemy(this);
        Recycle();
    }

    /// <summary>
    /// beat_back_dis is the knockback speed. p_can_beat_back_boss lets the push move bosses, and
    /// dontSplit stops a splitting enemy from spawning children if this hit kills it.
    /// </summary>
    public void GetDamage(int damage ,float beat_back_dis = 7 ,bool p_can_beat_back_boss = false , bool dontSplit = false)
    {
        if(HP <= 0)
        {
            return;
        }
        SoundManager.Instance.PlayClip(Eu_SoundEff.HitArrow);

        // These are stored per hit, so a knockback already running picks up the latest hit's
        // values.
        can_beat_back_boss = p_can_beat_back_boss;

        this.beat_back_dis = beat_back_dis;

        HP -= damage;

        if (HP <= 0)
        {
            // A fully faded enemy (shadow hidden) is unregistered at once so later hits and
            // targeting skip it, and it dies 0.2 s later. Execution falls through, so BreakInvisib
            // and the flash reveal it first.
            if (IsInvisible && !shadow_renderer.gameObject.activeSelf)
            {
                EnemyManager.RemoveEnemy(this);
                Invoke("Die", 0.2f);
            }
            else
            {
                Die(dontSplit);
                return;
            }
        }

        if (IsInvisible)
        {
            BreakInvisib();
        }

        // Zero-damage hits such as ArcaneWall only flash and push, and fetch no life bar.
        if (damage != 0)
        {
            if (life_bar == null)
            {
                life_bar = LifeBarManager.Instance.GetLifeBar();
                life_bar.Target = this;
                life_bar.FollowTarget();
            }
            SetLifeBarValue();
        }

        Flash();

        // Resetting the timer extends a running knockback instead of starting a second coroutine.
        beat_back_time_count = 0;
        if (!is_beat_backing)
        {
            // Animation freezes during knockback; BeatBack sets the speed back to 1 when time runs
            // out.
            ani.speed = 0;
            StartCoroutine(BeatBack());
        }
    }

    private float beat_back_time_count;

    private bool can_beat_back_boss;

    /// <summary>
    /// 击退函数
    /// </summary>
    /// <returns></returns>
    IEnumerator BeatBack()
    {
        is_beat_backing = true;

        while (true)
        {
            // Bosses move only when the hit allowed it, but they still freeze for the full
            // duration.
            if (!IsBoss || can_beat_back_boss)
            {
                var beat_b = beat_back_dis;
                if (IsLight)
                {
                    // Light enemies are pushed 2.5 times as fast, so 7 becomes 17.5.
                    beat_b *= 2.5f;
                }
                transform.Translate(Vector3.right * Time.deltaTime * (beat_b));
            }

            beat_back_time_count += Time.deltaTime;

            if (beat_back_time_count >= beat_back_time)
            {
                ani.speed = 1;
                break;
            }
            else
            {
                yield return null;
            }
        }
        is_beat_backing = false;
    }
    /// <summary>
    /// 变红
    /// </summary>
    public void TurnRed()
    {
        Color color = sprite_renderer.color;
        // Halving green and blue tints the sprite red and keeps its alpha.
        color.b = 0.5f;
        color.g = 0.5f;
        sprite_renderer.color = color;
    }
    /// <summary>
    /// 恢复正常颜色
    /// </summary>
    public void TurnNormal()
    {
        Color color = sprite_renderer.color;
        color.b = 1;
        color.g = 1;
        sprite_renderer.color = color;
    }
    /// <summary>
    /// 减速
    /// </summary>
    /// <param name="speed"></param>
    public void SlownDown(float speed)
    {

        if (IsInvisible)
        {
            BreakInvisib();
            // Keeps a slowed enemy visible until RecoverFromSlowDown clears the flag.
            is_forbid_invisib = true;
        }

        // rate = 2 - speed, so an effect of 1.5 halves both walking and animation speed.
        float rate = 2f - speed;
        ani.speed = rate;
        MoveSpeed = MoveSpeedRecord * rate;
    }

    public void RecoverFromSlowDown()
    {
        // Also resets invisibility timing, so a recovered invisible enemy must walk its full
        // InvisibTime again.
        is_forbid_invisib = false;
        invisib_time_count = 0;
        ani.speed = 1;
        MoveSpeed = MoveSpeedRecord;
    }

    void Flash()
    {
        // Restarting keeps a single flash running per hit.
        StopCoroutine("DoFlash");
        StartCoroutine("DoFlash");
    }

    IEnumerator DoFlash()
    {
        // Green and blue climb from 0.3 at FlashSpeed 5 per second, so a flash lasts about 0.14 s;
        // it overwrites any red tint and alpha.
        float red = 0.3f;
        sprite_renderer.color = new Color(1, red, red ,1);

        while (true)
        {
            red += Time.deltaTime * FlashSpeed;
            if(red >= 1)
            {
                sprite_renderer.color = new Color(1, 1, 1, 1);
                break;
            }
            else
            {
                sprite_renderer.color = new Color(1, red, red, 1);
                yield return null;
            }
        }
    }

    IEnumerator DoInvisib()
    {
        float value = 1;

        while (true)
        {
            // Alpha drops 0.5 per second, a two-second fade from opaque.
            value -= Time.deltaTime*0.5f;
            if (value <= 0)
            {
                sprite_renderer.color = new Color(1, 1, 1, 0);
                if (life_bar != null)
                {
                    life_bar.gameObject.SetActive(false);
                }
                // GetDamage checks for an inactive shadow to treat the enemy as fully invisible.
                shadow_renderer.gameObject.SetActive(false);
                break;
            }
            else
            {
                sprite_renderer.color = new Color(1, 1, 1, value);
                yield return null;
            }
        }
    }

    public bool DrawTest;
    public float DrawRange;
    void OnDrawGizmos()
    {
        if (DrawTest)
        {
            Gizmos.DrawSphere(transform.position,DrawRange);
        }
    }

    /// <summary>
    /// Freezes movement and animation; RecoverFromSlowDown restores both from MoveSpeedRecord.
    /// </summary>
    public void Stop()
    {
        ani.speed = 0;
        MoveSpeed = 0;
    }
}
