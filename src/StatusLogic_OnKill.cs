public abstract class StatusLogic_OnKill : StatusLogic
{
    /// <summary>
    /// Runs on the attacker after its blow killed the target.
    /// </summary>
    public abstract void OnKill(Unit source, int value);
}
