/*
 * The SlowDown skill's field, placed by SkillRange. While its LifeTime lasts it slows the enemies
 * within EnemyManager.SlowDownRange of it (and restores those outside); when it ends every enemy
 * gets its normal speed back.
 */
using UnityEngine;

public class SlowDown : MonoBehaviour
{
    public float LifeTime;
    float life_time_count;

    public void Init()
    {
        life_time_count = 0;
        SoundManager.Instance.PlayClip(Eu_SoundEff.ShootSlowDown);
    }

    public void TurnOff()
    {
        if (gameObject.activeSelf)
        {
            EnemyManager.AllTurnNormalSpeed();
            gameObject.SetActive(false);
        }
    }

    void Update()
    {
        life_time_count += Time.deltaTime;
        if (life_time_count >= LifeTime)
        {
            TurnOff();
            return;
        }
        EnemyManager.SlowEnemyDown(transform.position, EnemyManager.SlowDownRange, EnemyManager.SlowDownEffect);
    }
}
