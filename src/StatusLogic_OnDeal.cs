public abstract class StatusLogic_OnDeal : StatusLogic
{
    /// <summary>
    /// Runs on the attacker before the damage is applied, so it can change the damage.
    /// </summary>
    public abstract void OnDamageDeal(Creep target, int value, Damage damage);
}
