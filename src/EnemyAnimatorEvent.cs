/*
 * When Hit is called, a ranged enemy spawns a pooled enemy bullet 1.5 left and 0.5 up. A melee one
 * damages the wall by Attack, which turns from 0 into 1.
 */
using UnityEngine;

public class EnemyAnimatorEvent : MonoBehaviour
{
    public bool IsRange;
    public int Attack;

    void Awake()
    {
        if (Attack == 0)
        {
            Attack = 1;
        }
    }

    public void Hit()
    {
        if (IsRange)
        {
            Vector3 temp = transform.position;
            temp.x -= 1.5f;
            temp.y += 0.5f;//armature 的轴心点在角色下方
            GameObjectPool.Instance.GetObject("enemy_bullet").transform.position = temp;
        }
        else
        {
            Wall.Instance.WallGetDamage(Attack);
        }
    }
}
