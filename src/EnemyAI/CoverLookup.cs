using System.Collections;
using UnityEngine;

namespace EnemyAI
{
    /// <summary>
    /// The cover spots an NPC knows and the choice of the best one.
    /// </summary>
    [System.Serializable]
    public class CoverLookup
    {
        /// <summary>
        /// The cover spots.
        /// </summary>
        public Transform[] spots = new Transform[0];

        /// <summary>
        /// The spot nearest the NPC that no other NPC holds, as its hash and position
        /// (Vector3.positiveInfinity when there is none).
        /// </summary>
        public ArrayList GetBestCoverSpot(StateController controller)
        {
            int bestHash = -1;
            Vector3 best = Vector3.positiveInfinity;
            float bestDistance = float.PositiveInfinity;
            foreach (Transform spot in spots)
            {
                int hash = spot.GetHashCode();
                float distance = (spot.position - controller.transform.position).sqrMagnitude;
                if (distance < bestDistance && !IsHeldByOther(hash, controller))
                {
                    bestHash = hash;
                    best = spot.position;
                    bestDistance = distance;
                }
            }

            return new ArrayList { bestHash, best };
        }

        private static bool IsHeldByOther(int hash, StateController controller)
        {
            foreach (StateController other in Object.FindObjectsByType<StateController>(FindObjectsSortMode.None))
            {
                if (other != controller && other.coverHash == hash)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
