using UnityEngine;

[CreateAssetMenu(fileName = "Revival", menuName = "ScriptableObjects/Status/Revival", order = 5)]
public class RevivalStatusLogic : StatusLogic_OnDeath
{
    public override void OnDeath(Creep creep, int value)
    {
        // Health above 0 keeps the creep alive; with endsOnTrigger set this works once.
        creep.Heal(value);
    }
}
