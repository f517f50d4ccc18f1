/*
 * Restarts the cooldown, then at once applies the attack's damage and statuses to the target.
 */
using UnityEngine;

public class MeleeAttackBehaviour : AttackBehaviour
{
    public override void Attack(Unit source, Creep target)
    {
        base.Attack(source, target);
        Damager.Apply(new Damage(data.damage, source, data.statusToApply), target);
    }
}
