/*
 * Shuriken projectile that flies straight and hurts each enemy it touches once. Each frame it
 * spins its model child around z, moves, and damages enemies within TriggerDistance that it has
 * not hit yet. InitCallBack resets the hit list.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShuRiKenBullet : Bullet_Base
{
    private Transform model;
    public float RoSpeed;//自转速度
    private List<Enemy> hit_enemys;

    private void Awake()
    {
        model = transform.Find("model");
    }

    internal override void InitCallBack()
    {
        hit_enemys = new List<Enemy>();
    }

    private void Update()
    {
        Rota();
        // Translate uses local space, and only the model child spins, so the flight direction
        // stays fixed while the model turns.
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);

        List<Enemy> es = EnemyManager.GetCricleEnemy(transform.position, TriggerDistance, true);
        for (int i = 0; i < es.Count; i++)
        {
            Enemy e = es[i];
            if (!hit_enemys.Contains(e))
            {
                hit_enemys.Add(e);
                EnemyManager.HurtEnemy(e,Eu_SkillName.ShuRiKen);
            }
        }
    }

    private void Rota()
    {
        Vector3 rota = model.transform.eulerAngles;
        rota.z += Time.deltaTime * -RoSpeed;
        model.transform.eulerAngles = rota;
    }

}
