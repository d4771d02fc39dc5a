/*
 * Flies right and deals Fire area damage in pulses; the counter starts at zero, so the first pulse
 * is immediate, then one follows every Interval seconds.
 */
using UnityEngine;

public class FireBullet : Bullet_Base
{
    public float Interval;//伤害间隔时间
    float interval_count;

    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
        if (interval_count <= 0)
        {
            EnemyManager.CricleDamage(transform.position, TriggerDistance, Eu_SkillName.Fire, false);
            interval_count = Interval;
        }
        else
        {
            interval_count -= Time.deltaTime;
        }
    }
}
