using UnityEngine;

public abstract class StatusLogic : ScriptableObject
{
    /// <summary>
    /// A status of this logic cancels a status of antiStatus that is applied to the same unit.
    /// </summary>
    public StatusLogic antiStatus;
    public bool isHarmful;
    /// <summary>
    /// Persistent statuses survive every dispel.
    /// </summary>
    public bool isPersistent;
    /// <summary>
    /// The status is removed when it triggers, so it works once.
    /// </summary>
    public bool endsOnTrigger;

    /// <summary>
    /// Undoes what this logic left on the status's owner.
    /// </summary>
    public virtual void ClearEffect(Status status)
    {
    }
}
