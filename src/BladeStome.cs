/*
 * Runs a spinning blade area for LifeTime seconds. Every Interval it deals circular damage around
 * itself, and it rotates its visual part every frame. While the mouse is held, it drifts toward
 * the pointer within horizontal bounds. Init sizes the object from the enemy manager's range and
 * hooks the mouse handler into InputManager; TurnOff unhooks it, notifies the Tower and
 * deactivates.
 */
using UnityEngine;

public class BladeStome : MonoBehaviour
{
    public float RoSpeed;
    public float TriggerDistance;
    public float MoveSpeed;
    public float Interval;
    float interval_count;
    public float LifeTime;
    float life_time_count;
    public bool DrawTest;
    public Transform RotaPart;
    public void Init()
    {
        life_time_count = 0;
        interval_count = 0;
        TriggerDistance = EnemyManager.BladeStomeRange;
        float HalfDistance = TriggerDistance * 0.5f;
        this.transform.localScale = new Vector3(HalfDistance, HalfDistance, 1);
        // Plain assignment replaces any handler already on MouseDownlAction instead of adding to
        // it.
        InputManager.Instance.MouseDownlAction = OnMouseDown;
    }
    public void TurnOff()
    {
        // The active check keeps a second TurnOff from unhooking again or notifying the Tower
        // twice.
        if (this.gameObject.activeSelf)
        {
            InputManager.Instance.MouseDownlAction -= OnMouseDown;
            Tower.Instance.OnBladeStomEnd();
            this.gameObject.SetActive(false);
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
        Rota();
        // Damage fires on the first frame and then every Interval seconds. The shoot sound plays
        // only when CricleDamage returns false.
        if(interval_count <= 0)
        {
            if (!EnemyManager.CricleDamage(transform.position, TriggerDistance, Eu_SkillName.BladeStome, true))
            {
                SoundManager.Instance.PlayClip(Eu_SoundEff.ShootBladeStome);
            }
            interval_count = Interval;
        }
        else
        {
            interval_count -= Time.deltaTime;
        }
    }
    void OnMouseDown(Vector3 v3)
    {
        // Clamps the target x so the blade's range, less 0.2, stays inside -7.9 to 11.3. Example:
        // range 2 gives 1.8, so x is held between -6.1 and 9.5.
        float BladeStomeForBoardarRange = EnemyManager.BladeStomeRange - 0.2f;
        float MaxX = 11.3f - BladeStomeForBoardarRange;
        float MinX = -7.9f + BladeStomeForBoardarRange;
        if (v3.x > MaxX)
        {
            v3.x = MaxX;
        }
        if (v3.x < MinX)
        {
            v3.x = MinX;
        }
        v3.z = 0;
        // Within 0.2 units of the pointer the blade stops moving.
        if (Vector3.Distance(this.transform.position, v3) > 0.2f)
        {
            this.transform.Translate((v3 - this.transform.position).normalized * Time.deltaTime * MoveSpeed);
        }
    }
    /// <summary>
    /// Only RotaPart spins, clockwise at RoSpeed degrees per second, so the root keeps its
    /// orientation and Translate's local direction is unchanged.
    /// </summary>
    void Rota()
    {
        Vector3 CacheAngle = RotaPart.eulerAngles;
        CacheAngle.z += Time.deltaTime * -RoSpeed;
        RotaPart.eulerAngles = CacheAngle;
    }
    void LookAt2D(Vector3 target)
    {
        Vector3 the_fucking_direction_normalized = transform.InverseTransformPoint(target);
        the_fucking_direction_normalized.Normalize();
        float thethefuckingangle = Mathf.Atan2(the_fucking_direction_normalized.x, the_fucking_direction_normalized.y) * 180 / Mathf.PI;
        thethefuckingangle = 90 - Mathf.Abs(thethefuckingangle);
        transform.Rotate(0, 0, thethefuckingangle);
    }
    void OnDrawGizmos()
    {
        if (DrawTest)
        {
            Gizmos.color = Color.red;
            Gizmos.color = new Color(1, 0, 0, 0.3f);
            Gizmos.DrawSphere(transform.position, TriggerDistance);
        }
    }
}
