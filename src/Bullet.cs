/*
 * Flies along its local right axis each frame, damages the nearest enemy within TriggerDistance as
 * Arrow, and returns to the pool on a hit.
 */
using UnityEngine;

public class Bullet : Bullet_Base
{
    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);

        bool ishit = EnemyManager.CricleDamage(transform.position, TriggerDistance, Eu_SkillName.Arrow);

        if(ishit)
        {
            ReturnToPool();
        }
    }
}
