/// <summary>
/// One status on a unit: its logic and its value, which stacks.
/// </summary>
public class Status
{
    public StatusLogic logic;
    public int value;
    public Unit owner;

    public Status(StatusLogic logic, int value = 1)
    {
        this.logic = logic;
        this.value = value;
    }

    /// <summary>
    /// Undoes what the logic left on the owner; runs before the status leaves the owner's list.
    /// </summary>
    public void ClearEffect()
    {
        logic.ClearEffect(this);
    }
}
