/*
 * Keeps one lazily created registry of live creeps and answers spatial queries over it. AddCreep
 * and RemoveCreep ignore duplicates and absent creeps, and they raise CreepAdded or CreepRemoved
 * only when the list actually changes. Each query scans the whole list, applies the caller's
 * filter and compares squared distances.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CreepManager
{
    /// <summary>
    /// Both events start with empty handlers, so they can be invoked without a null check.
    /// </summary>
    public event System.Action<Creep> CreepRemoved = c => { };
    public event System.Action<Creep> CreepAdded = c => { };

    private static CreepManager instance;

    public static CreepManager Instance => instance ?? (instance = new CreepManager());

    private readonly List<Creep> creeps = new List<Creep>();

    public void AddCreep(Creep creep)
    {
        if (creeps.Contains(creep))
            return;
        creeps.Add(creep);
        CreepAdded(creep);
    }

    public void RemoveCreep(Creep creep)
    {
        if (!creeps.Contains(creep))
            return;
        creeps.Remove(creep);
        CreepRemoved(creep);
    }

    public IEnumerable<Creep> GetCreeps() => creeps;

    public Creep GetNearestCreep(Vector2 position, System.Predicate<Creep> filter)
    {
        // Starts at float.MaxValue, so the first creep that passes the filter is taken; on ties
        // the earlier creep is kept, and with no match the result is null.
        var distanceSqr = float.MaxValue;
        Creep closest = null;
        foreach (var creep in creeps)
        {
            if (!filter(creep))
                continue;
            var newDistance = Vector2.SqrMagnitude(creep.Position2D - position);
            if (newDistance < distanceSqr)
            {
                distanceSqr = newDistance;
                closest = creep;
            }
        }

        return closest;
    }

    public Creep[] GetCreepsInRange(Vector2 position, float range, System.Predicate<Creep> filter
        , bool assumeSize = false)
    {
        var sqrRange = range * range;
        // With assumeSize the range reaches to each creep's edge: range 2 with radius 0.5 accepts
        // squared distances up to 6.25 instead of 4.
        if (assumeSize)
            return creeps.Where(creep => filter(creep) && (Vector2.SqrMagnitude(creep.Position2D - position) <=
                                                           (range + creep.Size) * (range + creep.Size))).ToArray();

        return creeps.Where(creep => filter(creep) && Vector2.SqrMagnitude(creep.Position2D - position) <=
                                     sqrRange).ToArray();
    }

    public Creep GetWeakestCreepInRange(Vector2 position, float range, System.Predicate<Creep> filter
        , bool assumeSize = false)
    {
        var sqrRange = range * range;
        Creep[] inRange;
        if (assumeSize)
            inRange = creeps.Where(creep => filter(creep) && (Vector2.SqrMagnitude(creep.Position2D - position) <=
                                                              (range + creep.Size) * (range + creep.Size))).ToArray();
        else
            inRange = creeps.Where(creep => filter(creep) && Vector2.SqrMagnitude(creep.Position2D - position) <=
                                           sqrRange).ToArray();

        // The creep with the lowest Health is returned; OrderBy is stable, so equal health keeps
        // list order, and an empty set yields null.
        return inRange.OrderBy(c => c.Health).FirstOrDefault();
    }
}
