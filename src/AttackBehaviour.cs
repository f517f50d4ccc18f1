/*
 * Base for a unit's attack: CanAttack checks range and cooldown, Attack restarts the cooldown, and
 * TargetFilter builds the predicate used to pick enemy creeps from the configured reach.
 * Subclasses call base.Attack before dealing damage so the cooldown stays current.
 */
using System;

using UnityEngine;

public abstract class AttackBehaviour : MonoBehaviour
{
    [HideInInspector]
    public AttackData data;

    private float lastAttackTime;

    public virtual bool CanAttack(Unit source, Creep target)
    {
        // Range is measured edge to edge: centre distance 3 with sizes 0.5 and 0.5 gives 2, inside
        // range 2. lastAttackTime starts at 0, so the first attack waits until game time reaches
        // the cooldown.
        return Vector2.Distance(source.Position2D, target.Position2D) - source.Size - target.Size <= data.range && Time.time - lastAttackTime >= data.cooldown;
    }

    public virtual void Attack(Unit source, Creep target)
    {
        lastAttackTime = Time.time;
    }

    public Predicate<Creep> TargetFilter(Unit source)
    {
        // Every filter skips the source itself and creeps on its own side; Base targets pass every
        // reach.
        switch (data.reach)
        {
            case AttackData.Reach.BaseOnly:
                return c => c != source && c.IsDark != source.IsDark && c.TargetType == CreepData.TargetType.Base;
            case AttackData.Reach.Ground:
                return c => c != source && c.IsDark != source.IsDark && (c.TargetType == CreepData.TargetType.Base || c.TargetType == CreepData.TargetType.Ground);
            case AttackData.Reach.Flying:
                return c => c != source && c.IsDark != source.IsDark && (c.TargetType == CreepData.TargetType.Base || c.TargetType == CreepData.TargetType.Flying);
            case AttackData.Reach.All:
                return c => c != source && c.IsDark != source.IsDark;
            default:
                Debug.LogError("unexpected reach value");
                return c => false;
        }
    }
}
