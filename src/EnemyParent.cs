/*
 * Switches an enemy between two behaviour modes each frame, based on its straight-line distance to
 * the Player-tagged object. Beyond 25 units it swaps in animator1 and turns off EnemyA4, the
 * StateController and the NavMeshAgent, once per stay out there. A 2 s Invoke of Delay then turns
 * the agent and StateController back on. Within 25 units it swaps in animator2 and runs EnemyA4
 * with the StateController off.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyParent : MonoBehaviour
{
    Vector3 dia;
    float diz;
    float enemyPos;
    GameObject player;
    EnemyAI.StateController stateE;
    EnemyA4 enemyA;
    BossKnight bossKnight;
    public RuntimeAnimatorController animator1;
    public RuntimeAnimatorController animator2;
    Animator anim;
    bool enemyOnce = false;
    NavMeshAgent nav;

    void Start()
    {
        nav = GetComponent<NavMeshAgent>();
        anim = GetComponent<Animator>();
        stateE = GetComponent<EnemyAI.StateController>();
        enemyA = GetComponent<EnemyA4>();
        // BossKnight is looked up only on an object with this exact clone name; on any other
        // object bossKnight stays null.
        if (gameObject.name == "BossA(Clone)")
            bossKnight = GetComponent<BossKnight>();
    }

    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 normalAIToPlayer = player.transform.position - transform.position;
            dia = normalAIToPlayer;
            // enemyPos keeps its last value when no Player exists. It starts at 0, so the near
            // branch runs until a player is first found.
            diz = Vector3.SqrMagnitude(normalAIToPlayer);
            enemyPos = Mathf.Sqrt(diz);
        }

        if (enemyPos > 25)
        {
            if (!enemyOnce)
            {
                enemyOnce = true;
                anim.runtimeAnimatorController = animator1;
                enemyA.enabled = false;
                stateE.enabled = false;
                nav.enabled = false;
                // If the player has come back within 25 units by the time Delay runs, the next
                // Update turns the StateController off again.
                Invoke("Delay", 2);
            }
        }
        else
        {
            enemyOnce = false;
            anim.runtimeAnimatorController = animator2;
            stateE.enabled = false;
            enemyA.enabled = true;
        }
    }

    void Delay()
    {
        nav.enabled = true;
        stateE.enabled = true;
    }
}
