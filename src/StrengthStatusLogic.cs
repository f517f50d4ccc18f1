using UnityEngine;

[CreateAssetMenu(fileName = "Strength", menuName = "ScriptableObjects/Status/Strength", order = 3)]
public class StrengthStatusLogic : StatusLogic_OnDeal
{
    public override void OnDamageDeal(Creep target, int value, Damage damage)
    {
        damage.value += value;
    }
}
