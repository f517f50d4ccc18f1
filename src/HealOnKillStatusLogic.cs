using UnityEngine;

[CreateAssetMenu(fileName = "Heal On Kill", menuName = "ScriptableObjects/Status/Heal On Kill", order = 4)]
public class HealOnKillStatusLogic : StatusLogic_OnKill
{
    public override void OnKill(Unit source, int value)
    {
        // Only a creep has health to heal.
        if (source is Creep creep)
            creep.Heal(value);
    }
}
