// Stand-in for the Third Person Camera With Lock-On asset, plainly: the camera locks on to the
// nearest Enemy-tagged object within lockOnRange (state LockOn) and is Behind with none.
using UnityEngine;

namespace ThirdPersonCameraWithLockOn
{
    public class ThirdPersonCamera : MonoBehaviour
    {
        public enum CamStates
        {
            Behind,
            LockOn
        }

        public float lockOnRange = 15f;
        public CamStates Camstate;
        private GameObject lockTarget;

        void Update()
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            lockTarget = null;
            float nearest = lockOnRange;
            if (player != null)
            {
                foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
                {
                    float distance = Vector3.Distance(enemy.transform.position, player.transform.position);
                    if (distance <= nearest)
                    {
                        nearest = distance;
                        lockTarget = enemy;
                    }
                }
            }
            Camstate = lockTarget != null ? CamStates.LockOn : CamStates.Behind;
        }

        public GameObject LockTarget()
        {
            return lockTarget;
        }

        public CamStates CamS()
        {
            return Camstate;
        }
    }
}
