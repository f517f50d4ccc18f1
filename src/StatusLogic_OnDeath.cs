public abstract class StatusLogic_OnDeath : StatusLogic
{
    /// <summary>
    /// Runs when the creep's health reaches 0; restoring health prevents the kill.
    /// </summary>
    public abstract void OnDeath(Creep creep, int value);
}
