/*
 * Serializable attack settings: damage, edge-to-edge range, cooldown in seconds, reach, and
 * statuses applied on hit.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AttackData
{
    public enum Reach
    {
        BaseOnly,
        Ground,
        Flying = 2,
        All = 15,
    }

    public int damage = 1;
    public float range = 1f;
    public float cooldown = 1f;
    public Reach reach = Reach.Ground;

    public List<StatusLogic> statusToApply;
}
