using System;
using UnityEngine;

namespace EnemyAI
{
    /// <summary>
    /// The NPC's general settings for cover and movement.
    /// </summary>
    [Serializable]
    public class GeneralStats
    {
        /// <summary>
        /// Height of the NPC's eyes above low cover, for the shot checks.
        /// </summary>
        public float aboveCoverHeight;

        /// <summary>
        /// Layers of the cover objects.
        /// </summary>
        public LayerMask coverMask;

        /// <summary>
        /// Layers of the obstacles that block a shot.
        /// </summary>
        public LayerMask obstacleMask;

        /// <summary>
        /// The NPC's speed while it runs for cover.
        /// </summary>
        public float evadeSpeed;
    }
}
