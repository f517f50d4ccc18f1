/*
 * Turns right-clicks into a world-space target point, starting at the object's own position; the
 * cursor is converted only with an orthographic main camera.
 */
using UnityEngine;

public class HeroInput : MonoBehaviour
{
    public Vector2 TargetPoint { get; private set; }

    private Camera cam;
    private Vector3 mousePos;

    private void Awake()
    {
        cam = Camera.main;

        TargetPoint = transform.position;
    }

    private void Update()
    {
        if (cam.orthographic)
        {
            mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
            mousePos.z = 0;
        }

        if (Input.GetMouseButtonDown(1))
        {
            TargetPoint = mousePos;
        }
    }
}
