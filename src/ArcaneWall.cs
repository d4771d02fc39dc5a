/*
 * Moves a wall from x = -11 quickly to the left edge of a beat-back range. It then sweeps right
 * across that range at MoveSpeed, knocking enemies back every Interval seconds, and deactivates
 * once it passes the far edge.
 */
using UnityEngine;

public class ArcaneWall : MonoBehaviour
{
    public float MoveSpeed;
    public float Interval;
    float interval_count;

    float target_x;
    float range;
    float begin_x;
    float ArriveTime = 0.2f;
    float arriveSpeed;

    public GameObject Trail;
    float trailLife;
    /// <summary>
    /// Must be called with the wall already placed at the centre of the range, because begin_x and
    /// target_x are read from that position before it moves to -11. Example: centre 3 with range 2
    /// gives begin_x 1, target_x 5, and arriveSpeed (1 + 11) / 0.2 = 60 units per second.
    /// </summary>
    public void Init()
    {
        SoundManager.Instance.PlayClip(Eu_SoundEff.ShootArcaneWall);
        interval_count = 0;
        range = EnemyManager.ArcaneWallBeatBackRange;
        begin_x = this.transform.position.x - range;
        target_x = this.transform.position.x + range;
        this.transform.position = new Vector3(-11, 0, 0);
        this.gameObject.SetActive(true);
        Trail.gameObject.SetActive(true);
        trailLife = 0f;
        arriveSpeed = (begin_x + 11) / ArriveTime;
    }
    void Update()
    {
        if (this.transform.position.x < begin_x)
        {
            this.transform.Translate(arriveSpeed * Time.deltaTime * Vector3.right);
            if (this.transform.position.x >= begin_x)
            {
                // Snaps to begin_x so the last frame's overshoot is dropped.
                this.transform.position = new Vector3(begin_x, 0, 0);
            }
        }
        else
        {
            trailLife += Time.deltaTime;
            // The trail hides ArriveTime seconds after the sweep phase starts.
            if (trailLife >= ArriveTime)
            {
                Trail.gameObject.SetActive(false);
            }

            if (this.transform.position.x < target_x)
            {
                interval_count += Time.deltaTime;
                if (interval_count >= Interval)
                {
                    interval_count = 0;
                    EnemyManager.BeatBackEnemy(this.transform.position, 2);
                }
                this.transform.Translate(MoveSpeed * Time.deltaTime * Vector3.right);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }
}
