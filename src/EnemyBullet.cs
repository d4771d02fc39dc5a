/*
 * Moves left at MoveSpeed; at x of -7 or less it returns to the pool and deals one wall damage.
 */
using UnityEngine;

/// <summary>
/// 敌人子弹整挺简单的 没什么好说的 
/// </summary>
public class EnemyBullet : Bullet_Base
{
    void Update()
    {
        if (transform.position.x <= -7)
        {
            //销毁
            ReturnToPool();
            Wall.Instance.WallGetDamage(1);
            return;
        }
        transform.Translate(Vector3.left * Time.deltaTime * MoveSpeed);
    }
}
