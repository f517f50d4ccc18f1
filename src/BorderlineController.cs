/*
 * Moves the board's dividing line every frame: it finds the rightmost x of non-dark creeps and the
 * leftmost x of dark creeps, then eases the static edge toward their midpoint with SmoothDamp and
 * places this object at that x.
 */
using UnityEngine;

public class BorderlineController : MonoBehaviour
{
    public float speed = 1f;
    public float smoothing = 1f;
    public static float edge;

    private float edgeVelocity;
    private Transform cachedTransform;

    private void Awake()
    {
        cachedTransform = transform;
    }

    private void Update()
    {
        var lightSide = -50f;
        var darkSide = 50f;
        foreach (var creep in CreepManager.Instance.GetCreeps())
        {
            var position = creep.Position2D;
            if (!creep.IsDark)
                lightSide = position.x > lightSide ? position.x : lightSide;
            else
                darkSide = position.x < darkSide ? position.x : darkSide;
        }

        if (Mathf.Approximately(lightSide, float.MinValue) || Mathf.Approximately(darkSide, float.MaxValue))
            return;

        // Midpoint of the two fronts: for example, lightSide 4 and darkSide 10 give a target of 7.
        var target = (lightSide + darkSide) / 2;
        edge = Mathf.SmoothDamp(edge, target, ref edgeVelocity, smoothing);
        cachedTransform.position = Vector3.right * edge;
    }
}
