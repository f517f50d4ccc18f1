// Stand-in for the path-finding package (Pathfinding namespace): the IAstarAI interface that Creep
// uses, and one mover that implements it. The board has no obstacles, so the mover goes straight to
// its destination instead of searching a path. Not the package.
using UnityEngine;

namespace Pathfinding
{
    public interface IAstarAI
    {
        float maxSpeed { get; set; }
        bool isStopped { get; set; }
        Vector3 destination { get; set; }
    }

    public class StraightLineAI : MonoBehaviour, IAstarAI
    {
        private Vector3 target;
        private bool hasDestination;

        public float maxSpeed { get; set; }
        public bool isStopped { get; set; }

        public Vector3 destination
        {
            get => target;
            set {
                target = value;
                hasDestination = true;
            }
        }

        private void Update()
        {
            // Stays where it is until a destination is set.
            if (hasDestination && !isStopped)
                transform.position = Vector3.MoveTowards(transform.position, target, maxSpeed * Time.deltaTime);
        }
    }
}
