/*
 * Manages unit statuses. Apply stacks a status onto one with the same logic, or cancels it against
 * one whose anti-status matches, and adds any remainder. AddStatus and RemoveStatus keep the owner
 * link and effect cleanup in step with the list.
 */
using System.Collections.Generic;

using UnityEngine;

public static class Enchancer
{
    public enum DispelType
    {
        All,
        Curses,
        Blesses,
    }

    public static void Apply(Status status, Unit unit, Unit source)
    {
        // Same logic: the values add, e.g. 3 onto 2 gives 5, and the new Status object is dropped.
        var similar = unit.statusList.Find(x => x.logic == status.logic);
        if (similar != null)
        {
            similar.value += status.value;

            return;
        }

        // Cancellation trace: anti 5 against new 3 leaves anti at 2; equal values remove both;
        // anti 2 against new 5 removes the anti and adds the new status with 3.
        var anti = unit.statusList.Find(x => x.logic.antiStatus == status.logic);
        if (anti != null)
        {
            if (anti.value > status.value)
            {
                anti.value -= status.value;
                return;
            }

            if (anti.value == status.value)
            {
                RemoveStatus(anti);
                return;
            }

            status.value -= anti.value;

            RemoveStatus(anti);
            AddStatus(status, unit);
        }
        else
        {
            AddStatus(status, unit);
        }
    }

    public static void AddStatus(Status status, Unit unit)
    {
        unit.statusList.Add(status);
        status.owner = unit;
    }

    public static void RemoveStatus(Status status)
    {
        // Relies on owner, which AddStatus sets; the effect is cleared before the status leaves
        // the list.
        status.ClearEffect();

        status.owner.statusList.Remove(status);
    }

    public static void Clear(Unit unit)
    {
        // Walks backwards because each removal shrinks the list.
        for (int i = unit.statusList.Count - 1; i >= 0; i--)
        {
            RemoveStatus(unit.statusList[i]);
        }
    }

    public static void Dispel(Unit unit, DispelType type)
    {
        // Persistent statuses survive every dispel; Curses removes harmful ones and Blesses the
        // rest.
        for (int i = unit.statusList.Count - 1; i >= 0; i--)
        {
            var st = unit.statusList[i];

            switch (type)
            {
                case DispelType.All:
                    if (!st.logic.isPersistent)
                    {
                        RemoveStatus(st);
                    }
                    break;
                case DispelType.Curses:
                    if (!st.logic.isPersistent && st.logic.isHarmful)
                    {
                        RemoveStatus(st);
                    }
                    break;
                case DispelType.Blesses:
                    if (!st.logic.isPersistent && !st.logic.isHarmful)
                    {
                        RemoveStatus(st);
                    }
                    break;
                default:
                    Debug.LogError("unexpected dispel type: " + type);
                    break;
            }
        }
    }
}
