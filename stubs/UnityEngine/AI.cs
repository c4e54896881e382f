// Stand-in for the Unity engine, not the engine: the navmesh is the top faces of static colliders
// and an agent walks in a straight line to its destination.
using System.Linq;

namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public enum NavMeshPathStatus
    {
        PathComplete
    }

    public class NavMeshPath
    {
    }

    public static class NavMesh
    {
        /// <summary>
        /// The nearest point within maxDistance on the top face of a non-trigger collider with no
        /// body that is not a CharacterController; the area mask is not used.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = default;
            var found = false;
            foreach (var collider in Engine.Live<Collider>().Where(c => !c.isTrigger && !(c is CharacterController) && !c.GetComponent<Rigidbody>()))
            {
                collider.Bounds(out var min, out var max);
                var point = new Vector3(Mathf.Clamp(sourcePosition.x, min.x, max.x), max.y, Mathf.Clamp(sourcePosition.z, min.z, max.z));
                var distance = Vector3.Distance(point, sourcePosition);
                if (distance <= maxDistance)
                {
                    maxDistance = distance;
                    hit.position = point;
                    found = true;
                }
            }

            return found;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float angularSpeed = 120;
        public float acceleration = 8;
        public float stoppingDistance;
        public bool autoBraking = true;
        public float baseOffset;
        public bool isStopped;
        public NavMeshPath path = new NavMeshPath();
        public NavMeshPathStatus pathStatus;
        public bool pathPending;

        public Vector3 destination { get; private set; }

        public bool hasPath { get; private set; }

        public bool isOnNavMesh => NavMesh.SamplePosition(transform.position, out _, 0.1f, -1);

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        private void Update()
        {
            var way = destination - transform.position;
            if (hasPath && !isStopped && way.magnitude > stoppingDistance)
            {
                var step = speed * Time.deltaTime;
                transform.position = way.magnitude <= step ? destination : transform.position + way.normalized * step;
            }
        }
    }
}
