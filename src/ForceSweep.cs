/*
 * A sweeping projectile sized from EnemyManager.ForceSweepRange that damages each enemy inside its
 * radius at most once per flight, tracked in hit_enemys.
 */
using System.Collections.Generic;
using UnityEngine;

public class ForceSweep : Bullet_Base
{
    List<Enemy> hit_enemys;
    public bool DrawTest;
    public TrailRenderer trail;

    /// <summary>
    /// Clearing the trail keeps a reused instance from drawing a streak from its old position.
    /// </summary>
    internal override void ReturnToPoolCallBack()
    {
        trail.Clear();
    }

    /// <summary>
    /// Runs per launch: range 2 gives scale 1.2, trail width 30 and trail time 0.2, and the fresh
    /// hit list lets a reused instance hit enemies again.
    /// </summary>
    internal override void InitCallBack()
    {
        TriggerDistance = EnemyManager.ForceSweepRange;
        float t_scale = TriggerDistance * 0.6f;
        transform.localScale = new Vector3(t_scale, t_scale, 1);
        hit_enemys = new List<Enemy>();
        trail.widthMultiplier = 15 * TriggerDistance;
        trail.time = 0.1f * TriggerDistance;

    }

    void Update()
    {
        transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);

        List<Enemy> list = EnemyManager.GetCricleEnemy(transform.position, TriggerDistance, true);
        for (int i = 0; i < list.Count; i++)
        {
            Enemy temp = list[i];
            if (!hit_enemys.Contains(temp))
            {
                hit_enemys.Add(temp);
                EnemyManager.HurtEnemy(temp, Eu_SkillName.ForceSweep);
            } 
        }
    }

    void OnDrawGizmos()
    {
        if (DrawTest)
        {
            Gizmos.color = Color.red;
            Gizmos.color = new Color(1f, 0, 0, 0.3f);
            Gizmos.DrawSphere(transform.position, TriggerDistance);
        }
    }
}
