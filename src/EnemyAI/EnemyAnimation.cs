using UnityEngine;

namespace EnemyAI
{
    /// <summary>
    /// The NPC's animation: its animator and the aim it is about to take.
    /// </summary>
    public class EnemyAnimation
    {
        public Animator anim;

        public EnemyAnimation(Animator anim)
        {
            this.anim = anim;
        }

        /// <summary>
        /// Cancels the aim the NPC was about to take.
        /// </summary>
        public void AbortPendingAim()
        {
            anim.SetBool("Aim", false);
        }
    }
}
