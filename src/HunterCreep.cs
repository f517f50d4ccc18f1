/*
 * Searches first within its own attack range using its attack filter, then falls back to the base
 * search.
 */
using UnityEngine;

public class HunterCreep : Creep
{
    protected override void FindTarget()
    {
        target = CreepManager.Instance.GetWeakestCreepInRange(Position2D, data.attackData.range, attackBehaviour.TargetFilter(this), true);

        if (target == null)
        {
            base.FindTarget();
        }
    }
}
