/*
 * Deals randomised damage to the target Companion assigns, reporting the parent transform as
 * attacker. SetDamage must run before any hit.
 */
using UnityEngine;

public class CompanionDamager : MonoBehaviour
{
    float damage;

    [HideInInspector]
    public CreatureHealther target;

    Transform attacker;

    void NewEvent()
    {
        target.GetDamage(attacker, RandomDamage());
    }

    int RandomDamage()
    {
        // Damage 20 gives a float from 18 to 22, truncated toward zero.
        return (int)Random.Range(damage * 0.9f, damage * 1.1f);
    }

    public void SetDamage(float f)
    {
        attacker = transform.parent;
        damage = f;
    }
}
