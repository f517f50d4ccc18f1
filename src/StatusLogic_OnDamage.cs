/// <summary>
/// Status logic that Damager calls when its holder takes damage.
/// </summary>
public abstract class StatusLogic_OnDamage : StatusLogic
{ 
    public abstract void OnDamage(Creep creep, int value, Damage damage);
}
