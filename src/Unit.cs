using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of creeps and the hero: side, statuses, and finding and attacking a target through the
/// AttackBehaviour on the same object.
/// </summary>
public abstract class Unit : MonoBehaviour
{
    public List<Status> statusList = new List<Status>();

    [SerializeField]
    private Transform head;

    protected Transform cachedTransform;
    protected AttackBehaviour attackBehaviour;
    protected Creep target;

    public bool IsDark { get; protected set; }

    public abstract float Size { get; }

    public Vector2 Position2D => cachedTransform.position;

    /// <summary>
    /// The point that projectiles aim at.
    /// </summary>
    public Transform Head => head;

    protected bool CanAttack => target && attackBehaviour.CanAttack(this, target);

    protected virtual void Awake()
    {
        cachedTransform = transform;
        attackBehaviour = GetComponent<AttackBehaviour>();
    }

    protected virtual void Update()
    {
        // A target that has died is let go, so no unit keeps hitting it during its death delay.
        if (target && !target.IsAlive)
            target = null;
    }

    protected virtual void Attack()
    {
        attackBehaviour.Attack(this, target);
    }

    protected virtual void FindTarget()
    {
        target = CreepManager.Instance.GetNearestCreep(Position2D, attackBehaviour.TargetFilter(this));
    }
}
