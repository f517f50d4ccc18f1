/*
 * Player unit that walks to the clicked point and attacks only while standing still and committed
 * to a side. Its side is set by its position relative to the border. Awake copies speed, attack
 * settings and starting statuses from a creep data asset.
 */
using UnityEngine;

public class Hero : Unit
{
    [SerializeField]
    private HeroView view;
    [SerializeField]
    private HeroInput input;
    [SerializeField]
    private CreepData moveAndAttackData;

    [SerializeField]
    private float size = .5f;

    [Header("Movement")]
    [SerializeField]
    private float stopDistance = .1f;
    private float speed = 1f;

    [Header("Transformation")]
    [SerializeField]
    private float neutralDuration = 1f;
    [SerializeField]
    private float neutralThreshold = 1f;

    private float neutralTimer;
    private bool isNeutral = true;

    public override float Size => size;

    protected override void Awake()
    {
        base.Awake();
        speed = moveAndAttackData.speed;
        attackBehaviour.data = moveAndAttackData.attackData;

        foreach (var status in moveAndAttackData.initialStatuses)
        {
            Enchancer.AddStatus(new Status(status, -1), this);
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Vector2.SqrMagnitude(Position2D - input.TargetPoint) > stopDistance * stopDistance)
        {
            Move();
        }
        else if (!isNeutral && CanAttack)
        {
            Attack();
        }
        else
        {
            FindTarget();
        }

        CheckSide();
    }

    private void Move()
    {
        var offset = input.TargetPoint - Position2D;
        var dir = offset.normalized;
        // Clamped to the remaining distance so the last step lands on the point instead of
        // overshooting.
        var moveDelta = Mathf.Min(offset.magnitude, speed * Time.deltaTime);

        transform.Translate(dir * moveDelta);
    }

    protected override void Attack()
    {
        base.Attack();
        view.OnAttack();
    }

    private void CheckSide()
    {
        // The threshold pushes the border away from the current side: with threshold 1, a dark
        // hero stays dark until x <= edge - 1, and a light hero turns dark only when x > edge + 1.
        var isDark = Position2D.x + neutralThreshold * (IsDark ? 1f : -1f) > BorderlineController.edge;

        if (IsDark != isDark)
        {
            // A side change restarts the neutral period, and the hero can't attack until it stays
            // on one side longer than neutralDuration.
            neutralTimer = 0f;
            isNeutral = true;
        }
        else if (isNeutral)
        {
            neutralTimer += Time.deltaTime;

            if (neutralTimer > neutralDuration)
                isNeutral = false;
        }

        IsDark = isDark;

        if (isNeutral)
        {
            view.SetSide(HeroView.HeroSideView.Neutarl);
        }
        else
        {
            view.SetSide(IsDark ? HeroView.HeroSideView.Dark : HeroView.HeroSideView.Light);
        }
    }
}
