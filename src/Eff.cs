/*
 * Hit deals RockSpine damage to every enemy within RockSpineRange of this position, and End
 * deactivates the object.
 */
using System;
using UnityEngine;

public class Eff : MonoBehaviour
{
    public Action HitAction;

    public void Hit()
    {
        EnemyManager.CricleDamage(transform.position, EnemyManager.RockSpineRange, Eu_SkillName.RockSpine, true);
    }

    public void End()
    {
        gameObject.SetActive(false);
    }
}
