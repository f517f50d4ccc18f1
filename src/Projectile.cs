/*
 * A coroutine moves the projectile each frame, either tracking a transform or flying to a fixed
 * point, and can lift its view in an arc. On arrival it spawns the hit effect, destroys itself and
 * passes the final position to the callback.
 */
using System;
using System.Collections;

using DG.Tweening;

using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField]
    private GameObject hitEffect;
    [SerializeField]
    private Transform view;
    [SerializeField]
    private float arc;

    private Transform cachedTransform;
    private Transform targetTransform;
    private Vector3 targetLastPosition;

    private void Awake()
    {
        cachedTransform = transform;
    }

    public void Launch(Transform target, float speed, Action<Vector3> onHit)
    {
        targetTransform = target;
        StartCoroutine(DoLaunch(speed, onHit));
    }

    public void Launch(Vector3 targetPosition, float speed, Action<Vector3> onHit)
    {
        targetLastPosition = targetPosition;
        StartCoroutine(DoLaunch(speed, onHit));
    }

    private IEnumerator DoLaunch(float speed, Action<Vector3> onHit)
    {
        var startPos = cachedTransform.position;

        do
        {
            // If the tracked target is destroyed, Unity's null check fails and the shot continues
            // to the last known position.
            if (targetTransform)
            {
                targetLastPosition = targetTransform.position;
            }

            cachedTransform.position = Vector3.MoveTowards(cachedTransform.position, targetLastPosition, speed * Time.deltaTime);

            if (view)
            {
                view.LookAt(targetLastPosition, Vector3.back);
            }
            else
            {
                cachedTransform.LookAt(targetLastPosition, Vector3.back);
            }


            if (arc != 0 && view)
            {
                // current runs from 1 at launch to 0 on arrival, so current*(1-current)*4 peaks at
                // 1 midway; arc 2 lifts the view 2 units there.
                var current = Vector3.Distance(cachedTransform.position, targetLastPosition) / Vector3.Distance(startPos, targetLastPosition);
                var mod = current * (1f - current) * 4f;

                view.localPosition = Vector3.up * mod * arc;
            }

            yield return null;
        } while (cachedTransform.position != targetLastPosition);

        if (hitEffect)
        {
            Instantiate(hitEffect, targetLastPosition, Quaternion.identity);
        }

        // Unity defers Destroy until after the frame, so the callback below still runs.
        Destroy(gameObject);

        onHit?.Invoke(targetLastPosition);
    }
}
