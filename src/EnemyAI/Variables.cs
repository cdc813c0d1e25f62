using System;

namespace EnemyAI
{
    /// <summary>
    /// The NPC's shooting counts.
    /// </summary>
    [Serializable]
    public class Variables
    {
        /// <summary>
        /// Shots left in the current round.
        /// </summary>
        public int currentShots;

        /// <summary>
        /// Shots in a full round.
        /// </summary>
        public int shotsInRound;
    }
}
