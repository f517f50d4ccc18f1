/*
 * One hit: its amount, the unit that dealt it (may be null), and statuses to attach if the target
 * survives.
 */
using System.Collections.Generic;

using UnityEngine;

public class Damage
{
    public int value;
    public Unit source;

    public List<StatusLogic> statusToApply;

    public Damage(int value, Unit source = null, List<StatusLogic> statusToApply = null)
    {
        this.value = value;
        this.source = source;
        this.statusToApply = statusToApply;
    }
}
