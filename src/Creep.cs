/*
 * Drives one creep unit. On enable it loads its stats from CreepData, registers with CreepManager
 * and sets two fallback destinations. Each Update it attacks, chases a target within agro range,
 * or marches toward the board edge, and it searches for a target again about every half second.
 * Kill unregisters the creep, plays its death effects and raises Death before the object is
 * destroyed.
 */
using DG.Tweening;
using Pathfinding;
using UnityEngine;

[RequireComponent(typeof(CircleCollider2D), typeof(IAstarAI))]
public class Creep : Unit
{
    /// <summary>
    /// Starts with an empty handler, so Death() can be raised without a null check.
    /// </summary>
    public event System.Action Death = () => { };

    private static readonly int DamageTrigger = Animator.StringToHash("Damage");
    private static readonly int AttackTrigger = Animator.StringToHash("Attack");
    private static readonly int DeathTrigger = Animator.StringToHash("Dead");
    private static readonly int RunBool = Animator.StringToHash("Run");

    /// <summary>
    /// Base delay between target searches. Each delay is scaled by a random 0.8–1.2, so it falls
    /// between 0.4 and 0.6 seconds.
    /// </summary>
    private const float avgRenavigateTimer = .5f;

    [SerializeField]
    protected CreepData data;
    private int health;

    [Header("View")]
    [SerializeField]
    private Animator animator;

    private CircleCollider2D circleCollider;

    private IAstarAI movementController;
    private Vector3 boardEnd;
    private Vector3 enemyCastlePosition;
    private float nextRenavigateTime;

    private int level;
    private CreepData initialData;

    private CreepSfx sfx;

    public override float Size => circleCollider.radius;
    public int Score => data.score;

    public int Health
    {
        get => health;
        private set {
            // Negative values are clamped to 0, so IsAlive turns false exactly when health reaches
            // zero.
            health = value < 0 ? 0 : value;
            Damager.DeathCheck(this);
        }
    }

    public bool IsAlive => health > 0;

    public CreepData.TargetType TargetType => data.targetType;

    public int Level
    {
        get => level;
        set {
            level = value;
            // Each change starts again from the unupgraded data and follows the upgrade chain
            // level−1 steps, stopping early at a stage with no upgrade; Level 3 applies two
            // upgrades. InitializeData then resets health and adds the initial statuses again.
            data = initialData;
            for (int i = 1; i < level && data.upgrade; ++i)
                data = data.upgrade;
            InitializeData();
        }
    }

    public void ApplyDamage(int damage)
    {
        Health -= damage;
        animator.SetTrigger(DamageTrigger);
    }

    public void Heal(int amount)
    {
        // Healing never raises health above the maximum of the current data stage.
        Health = Mathf.Min(Health + amount, data.health);
    }

    protected override void Awake()
    {
        base.Awake();
        initialData = data;
        circleCollider = GetComponent<CircleCollider2D>();
        movementController = GetComponent<IAstarAI>();

        sfx = GetComponentInChildren<CreepSfx>();
    }

    private void OnEnable()
    {
        InitializeData();
        boardEnd = cachedTransform.position;
        // Dark creeps head for x = -15 and the others for x = 15, keeping their spawn y; the
        // castle point uses the same x at y = 0.
        boardEnd.x = IsDark ? -15 : 15;
        enemyCastlePosition = boardEnd;
        enemyCastlePosition.y = 0;
        CreepManager.Instance.AddCreep(this);
    }

    private void InitializeData()
    {
        health = data.health;
        IsDark = data.isDark;
        attackBehaviour.data = data.attackData;
        movementController.maxSpeed = data.speed;
        foreach (var status in data.initialStatuses)
            Enchancer.AddStatus(new Status(status), this);
    }

    protected override void Update()
    {
        if (!IsAlive)
            return;

        base.Update();

        if (CanAttack)
        {
            Attack();
            movementController.isStopped = true;
            animator.SetBool(RunBool, false);
        }
        else
        {
            if (target)
            {
                var isInAttackRange = IsInAttackRange(target);
                movementController.isStopped = isInAttackRange;
                animator.SetBool(RunBool, !isInAttackRange);
                if (IsInAgroRange(target))
                    movementController.destination = target.cachedTransform.position;
                else
                    movementController.destination = Mathf.Abs(Position2D.x) < 13 ? boardEnd : enemyCastlePosition;
                if (Time.time > nextRenavigateTime)
                {
                    FindTarget();
                    nextRenavigateTime = Time.time + avgRenavigateTimer * UnityEngine.Random.Range(.8f, 1.2f);
                }
            }
            else
            {
                FindTarget();
                nextRenavigateTime = Time.time + avgRenavigateTimer * UnityEngine.Random.Range(.8f, 1.2f);
            }
        }
    }

    private bool IsInAgroRange(Creep enemy)
    {
        // Compares squared distances, so no square root is needed; the range is measured from the
        // edges of both circles, so both radii are added to it.
        return Vector3.SqrMagnitude(cachedTransform.position - enemy.cachedTransform.position) <
               (data.agroRange + Size + enemy.Size) * (data.agroRange + Size + enemy.Size);
    }

    private bool IsInAttackRange(Creep enemy)
    {
        return Vector3.SqrMagnitude(cachedTransform.position - enemy.cachedTransform.position) <
               (data.attackData.range + Size + enemy.Size) * (data.attackData.range + Size + enemy.Size);
    }

    protected override void Attack()
    {
        base.Attack();
        animator.SetTrigger(AttackTrigger);
        if (sfx)
            sfx.PlayAttack();
    }

    public void Kill()
    {
        // Unregisters first, so manager queries stop returning the dying creep; the later
        // RemoveCreep in OnDisable finds nothing and returns.
        CreepManager.Instance.RemoveCreep(this);
        movementController.isStopped = true;
        var coll = GetComponent<Collider2D>();
        if (coll)
            coll.enabled = false;
        animator.SetTrigger(DeathTrigger);
        if (sfx)
            sfx.PlayDeath();

        // The object stays for 2 seconds after the Dead trigger is set, with its collider off and
        // movement stopped.
        Destroy(gameObject, 2);
        Death();
    }
    
    private void OnDisable()
    {
        CreepManager.Instance.RemoveCreep(this);
        transform.DOKill();
    }

    private void OnDestroy()
    {
        transform.DOKill();
    }
}
