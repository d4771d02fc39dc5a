/*
 * Scales the start size of its own and its first child's particle systems with range; range 3
 * gives 6 and 4.
 */
using UnityEngine;

public class EffSize : MonoBehaviour
{
    ParticleSystem[] p_list;

    void Awake()
    {
        p_list = new ParticleSystem[2];
        p_list[0] = GetComponent<ParticleSystem>();
        p_list[1] = transform.GetChild(0).GetComponent<ParticleSystem>();
    }

    public void SetSize(float range)
    {
        p_list[0].startSize = 3f * (range / 1.5f);
        p_list[1].startSize = 2f * (range / 1.5f);
    }
}
