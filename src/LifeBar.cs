/*
 * An enemy's life bar on the UI. It follows its Target's life_bar_pos every frame and goes back to
 * the pool when the Target is cleared (the enemy died or was recycled).
 */
using UnityEngine;
using UnityEngine.UI;

public class LifeBar : MonoBehaviour
{
    public Slider Bar;

    private Enemy target;

    public Enemy Target
    {
        get { return target; }
        set
        {
            target = value;
            if (target == null)
            {
                GameObjectPool.Instance.ReturnObject(gameObject);
            }
        }
    }

    void Update()
    {
        if (target != null)
        {
            FollowTarget();
        }
    }

    public void FollowTarget()
    {
        transform.position = GameLoader.Instance.WorldToUI(target.LifeBarPos.position);
    }

    public void SetValue(float value)
    {
        Bar.value = value;
    }
}
