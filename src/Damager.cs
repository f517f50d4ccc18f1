/*
 * Resolves a hit in fixed order: the attacker's on-deal statuses, the victim's on-damage statuses,
 * the health loss, then either the attacker's on-kill statuses or, if the victim lives, the hit's
 * statuses. DeathCheck runs on-death statuses before clearing and killing a dead creep.
 */
using UnityEngine;

public static class Damager
{
    public static void Apply(Damage damage, Creep creep)
    {
        if (damage.source != null)
        {
            // FindAll copies the matches, so removing a triggered status from statusList mid-loop
            // is harmless; a status that ends on trigger is removed first but still fires once.
            foreach (var status in damage.source.statusList.FindAll(x => x.logic is StatusLogic_OnDeal))
            {
                if (status.logic.endsOnTrigger)
                {
                    Enchancer.RemoveStatus(status);
                }

                ((StatusLogic_OnDeal)status.logic).OnDamageDeal(creep, status.value, damage);
            }
        }

        foreach (var status in creep.statusList.FindAll(x => x.logic is StatusLogic_OnDamage))
        {
            if (status.logic.endsOnTrigger)
            {
                Enchancer.RemoveStatus(status);
            }

            ((StatusLogic_OnDamage)status.logic).OnDamage(creep, status.value, damage);
        }

        creep.ApplyDamage(damage.value);

        if (!creep.IsAlive)
        {
            if (damage.source != null)
            {
                foreach (var status in damage.source.statusList.FindAll(x => x.logic is StatusLogic_OnKill))
                {
                    if (status.logic.endsOnTrigger)
                    {
                        Enchancer.RemoveStatus(status);
                    }

                    ((StatusLogic_OnKill)status.logic).OnKill(damage.source, status.value);
                }
            }
        }
        else
        {
            if (damage.statusToApply != null && damage.statusToApply.Count > 0)
            {
                foreach (var status in damage.statusToApply)
                {
                    // Goes through Enchancer.Apply, so it stacks with or cancels against statuses
                    // already present.
                    Enchancer.Apply(new Status(status, -1), creep, damage.source);
                }
            }
        }
    }

    public static void DeathCheck(Creep creep)
    {
        if (!creep.IsAlive)
        {
            foreach (var status in creep.statusList.FindAll(x => x.logic is StatusLogic_OnDeath))
            {
                if (status.logic.endsOnTrigger)
                {
                    Enchancer.RemoveStatus(status);
                }

                ((StatusLogic_OnDeath)status.logic).OnDeath(creep, status.value);
            }

            // Checked again because the on-death handlers can change whether the creep is alive.
            if (!creep.IsAlive)
            {
                Enchancer.Clear(creep);
                creep.Kill();
            }
        }
    }
}
