using UnityEngine;
using UnityEngine.AI;

namespace EnemyAI
{
    /// <summary>
    /// The NPC's AI: what it knows of its target and its cover, for the pluggable decisions and
    /// actions.
    /// </summary>
    public class StateController : MonoBehaviour
    {
        /// <summary>
        /// The target's last known position.
        /// </summary>
        public Vector3 personalTarget;

        /// <summary>
        /// The point of the target the NPC aims at.
        /// </summary>
        public Transform aimTarget;

        /// <summary>
        /// Within this radius the target is near.
        /// </summary>
        public float nearRadius;

        /// <summary>
        /// Is the NPC focusing its sight on the target?
        /// </summary>
        public bool focusSight;

        /// <summary>
        /// The hash of the cover spot the NPC holds (-1 for none).
        /// </summary>
        public int coverHash = -1;

        public GeneralStats generalStats = new GeneralStats();
        public Variables variables = new Variables();
        public CoverLookup coverLookup = new CoverLookup();

        public NavMeshAgent nav;
        public EnemyAnimation enemyAnimation;

        /// <summary>
        /// The position of the cover spot the NPC holds (Vector3.positiveInfinity for none).
        /// </summary>
        public Vector3 CoverSpot { get; set; }

        private void Awake()
        {
            nav = GetComponent<NavMeshAgent>();
            enemyAnimation = new EnemyAnimation(GetComponent<Animator>());
            CoverSpot = Vector3.positiveInfinity;
        }

        /// <summary>
        /// True when another NPC's cover spot lies within radius of spot.
        /// </summary>
        public bool IsNearOtherSpot(Vector3 spot, float radius)
        {
            foreach (StateController other in FindObjectsByType<StateController>(FindObjectsSortMode.None))
            {
                if (other != this && (other.CoverSpot - spot).sqrMagnitude <= radius * radius)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
