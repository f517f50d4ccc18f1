/*
 * Fires a projectile that either homes on the target's head or aims at the head plus an offset and
 * random scatter. On impact it damages every creep within damageArea, optionally sparing allies,
 * or only the original target.
 */
using System;

using UnityEngine;
using Random = UnityEngine.Random;

public class ProjectileAttackBehaviour : AttackBehaviour
{
    public Projectile projectilePrefab;
    public Transform spawnPoint;

    [Header("Projectile")]
    public float speed = 10f;

    public Vector2 offset = Vector2.zero;

    public bool followTarget;
    public float damageArea;
    public float biasRadius;

    public bool affectAllies = true;

    public override void Attack(Unit source, Creep target)
    {
        base.Attack(source, target);

        var projectile = Instantiate(projectilePrefab, spawnPoint.position, Quaternion.identity);

        if (followTarget)
        {
            projectile.Launch(target.Head, speed, OnHit);
        }
        else
        {
            // Scatter is uniform within biasRadius; 0 aims exactly at head plus offset.
            projectile.Launch(target.Head.position + (Vector3)(offset + Random.insideUnitCircle * biasRadius), speed, OnHit);
        }

        void OnHit(Vector3 hitPosition)
        {
            if (damageArea > 0)
            {
                Predicate<Creep> filter;
                
                if (affectAllies)
                {
                    // Only the attacker is spared, so the splash also hurts creeps on its own
                    // side.
                    filter = c => c != source;
                }
                else
                {
                    filter = c => c != source && c.IsDark != source.IsDark;
                }

                var targets = CreepManager.Instance.GetCreepsInRange(hitPosition, damageArea, filter, true);
                foreach (var creep in targets)
                {
                    Damager.Apply(new Damage(data.damage, source, data.statusToApply), creep);
                }
            }
            else if (target)
            {
                Damager.Apply(new Damage(data.damage, source, data.statusToApply), target);
            }
        }
    }
}
