// Stand-in for UnityEngine.AI, plainly: the NavMesh is the ground plane y = 0, and an agent walks
// straight to its destination at its speed and stops at its stopping distance. Paths are computed at
// once, so none is ever pending.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private Vector3 goal;
        private bool hasPath;

        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public bool isStopped;
        /// <summary>Set by the step to the agent's own motion; a value set from outside lasts until then.</summary>
        public Vector3 velocity { get; set; }

        /// <summary>Setting it is SetDestination.</summary>
        public Vector3 destination
        {
            get => goal;
            set => SetDestination(value);
        }

        /// <summary>The distance left to the destination on the ground plane; 0 without a path.</summary>
        public float remainingDistance =>
            hasPath ? Vector3.Distance(new Vector3(transform.position.x, 0f, transform.position.z), goal) : 0f;

        public bool pathPending => false;

        /// <summary>Enabled, active and standing on the ground plane.</summary>
        public bool isOnNavMesh => isActiveAndEnabled && Mathf.Abs(transform.position.y) < 0.5f;

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh || float.IsInfinity(target.x) || float.IsInfinity(target.z))
                return false;
            goal = new Vector3(target.x, 0f, target.z);
            hasPath = true;
            return true;
        }

        public void ResetPath() => hasPath = false;

        internal void Step(float deltaTime)
        {
            velocity = Vector3.zero;
            if (!enabled || !isOnNavMesh || !hasPath || isStopped)
                return;
            Vector3 position = transform.position;
            Vector3 to = goal - new Vector3(position.x, 0f, position.z);
            if (to.magnitude <= stoppingDistance)
                return;
            Vector3 next = Vector3.MoveTowards(position, new Vector3(goal.x, position.y, goal.z), speed * deltaTime);
            velocity = (next - position) / deltaTime;
            transform.position = next;
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>The point straight below or above source on the ground plane, if within maxDistance.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            bool found = Mathf.Abs(sourcePosition.y) <= maxDistance;
            hit = new NavMeshHit { position = found ? new Vector3(sourcePosition.x, 0f, sourcePosition.z) : Vector3.positiveInfinity };
            return found;
        }
    }
}
