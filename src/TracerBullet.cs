/*
 * The Tracer skill's homing bullet. It picks a random enemy (EnemyManager.GetRandomEnemy), turns
 * toward it every frame and flies along its own +x; within TriggerDistance it hurts it
 * (EnemyManager.TryHurtEnemy) and goes back to the pool. A target that dies first is replaced.
 */
using UnityEngine;

public class TracerBullet : Bullet_Base
{
    private Enemy target;

    internal override void InitCallBack()
    {
        target = EnemyManager.GetRandomEnemy();
    }

    void Update()
    {
        if (target == null || target.IsDead || !target.gameObject.activeSelf)
        {
            target = EnemyManager.GetRandomEnemy();
        }
        if (target != null)
        {
            if (EnemyManager.TryHurtEnemy(target, transform.position, TriggerDistance, Eu_SkillName.Tracer))
            {
                ReturnToPool();
                return;
            }
            Vector3 dir = target.transform.position - transform.position;
            transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(dir.y, dir.x) * 180 / Mathf.PI);
        }
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
    }
}
