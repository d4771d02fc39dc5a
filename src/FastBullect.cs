/*
 * Travels right at MoveSpeed and returns to the pool on the first frame EnemyManager.CricleDamage
 * returns true for its radius.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// moveSpeed为固定值 
/// triggerDistance：是击杀范围的半径 
/// </summary>
public class FastBullect : Bullet_Base
{
    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
        if (EnemyManager.CricleDamage(transform.position, TriggerDistance, Eu_SkillName.FastShoot, false))
        {
            ReturnToPool();
        }
    }
}
