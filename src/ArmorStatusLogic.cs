using UnityEngine;

[CreateAssetMenu(fileName = "Armor", menuName = "ScriptableObjects/Status/Armor", order = 2)]
public class ArmorStatusLogic : StatusLogic_OnDamage
{
    public override void OnDamage(Creep creep, int value, Damage damage)
    {
        // Lowers the damage by the value, not below 0; a negative value raises it.
        damage.value = Mathf.Max(damage.value - value, 0);
    }
}
