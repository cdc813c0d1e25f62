/*
 * Drives a robot that targets the nearest object tagged Enemy and otherwise follows or wanders
 * near the player. It moves with a NavMeshAgent and uses a CharacterController to fall until
 * grounded. Awake picks the material, animator controller, weapon and attack range from the robot
 * type the game manager reports. Each frame Update waits for the game to start, then uses
 * distances to choose between attacking, chasing, following the player and wandering, while
 * SearchEnemy2 holds a chosen target for seven seconds. Animation-driven public hooks toggle claw
 * colliders and spawn blades, missiles and mines, and damageOnce limits how often hits reach
 * EnemyAI.EnemyHealth.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using System.Collections.Generic;

/// <summary>
/// Awake also fetches an Animator, Rigidbody, CharacterController and EnemyHealth, which these
/// attributes do not add.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
public class DogController : MonoBehaviour
{
    /// <summary>
    /// Compared with distanceToPlayer, which holds the straight-line distance to the current
    /// target; Update engages a target only inside this range.
    /// </summary>
    public float detectionRange = 17f;
    /// <summary>
    /// Awake overwrites this with 7 for every robot type except 0 and 3.
    /// </summary>
    public float attackRange = 0.4f;
    /// <summary>
    /// The minimum number of seconds between attack attempts, measured against lastAttackTime.
    /// Awake raises it to 2.7 for an object named exactly Enemy6(Clone).
    /// </summary>
    public float attackCooldown = 1.3f;

    [SerializeField] private float walkSpeed = 1.7f;
    [SerializeField] private float walkStepLength = 1.5f;
    [SerializeField] private float runSpeed = 1.7f;
    [SerializeField] private float runStepLength = 1.5f;
    [SerializeField] private float sprintSpeed = 1.7f;
    [SerializeField] private float sprintStepLength = 1.5f;
    [SerializeField] private float stepInterval = 5f;
    [SerializeField] private float rotateSpeed = 5f;
    [SerializeField] private bool canCrouch = true;
    [SerializeField] private float crouchSpeed = 1.5f;
    [SerializeField] private float crouchStepLength = 2f;
    [SerializeField] private float changePositionDelay = 3f;
    /// <summary>
    /// UpdateFollow tests these thresholds in walk, run, sprint order. With all three at 500, any
    /// distance up to 500 picks walkSpeed.
    /// </summary>
    [SerializeField] private float followWalkDistance = 500f;
    [SerializeField] private float followRunDistance = 500f;
    [SerializeField] private float followSprintDistance = 500f;
    [SerializeField] private float stoppingFollowDistance;
    [SerializeField] private float minShoothingDistance;
    /// <summary>
    /// UpdateAttack fires only when the target is closer than this many units.
    /// </summary>
    [SerializeField] private float maxShoothingDistance = 3f;
    [SerializeField] private Transform target;
    private GameObject[] monster2 = new GameObject[50];
    private GameObject[] monster3 = new GameObject[30];
    /// <summary>
    /// This is applied as a downward speed per second while airborne, so at 60 fps the body drops
    /// 1800 / 60 = 30 units per frame.
    /// </summary>
    private float gravity = 1800f;
    private bool walkOK;
    private bool fireOK;
    private NavMeshAgent navMeshAgent;
    private AudioSource audioSource;
    private bool rightWalk;
    private bool leftWalk;
    private bool backWalk;
    private Vector3 rightPos;
    private Vector3 leftPos;
    private Vector3 backPos;
    private Transform enemyTarget;
    private Transform aimTarget;
    private Transform aimTarget2;
    private Transform enemyTarget2;
    private float speed;
    private bool isCrouch;
    private float stepCycle;
    private float nextStep;
    private RaycastHit raycastHit;
    private bool nextCrouch;
    private float cacheChangePositionDelay;
    private GameObject player;

    private bool targeting;
    private GameObject enemyT;
    private bool reloadOnce;
    int monstLen;
    private GameObject area;
    int hpDummy;
    int monstLen2;
    int monstLen3;
    float tmpDis;
    float tmpDis2;
    float tmpDis4;
    float nearDis2;
    float nearDis4;
    float nearDis;
    private GameObject targetObj;
    private bool isGrounded = false;
    private GameObject enemyMaster;
    private GameObject gameManager;
    private GameManager1 manager;
    private bool gameStart;
    private Animator anim;
    private float searchCounter;
    private float enemyDistance;
    private bool soundOK;
    private bool clearOK;
    private CharacterController chara;
    private Vector3 mov;
    private float distance;
    private Vector3 dia;
    private float diz;
    private float enemyPos;
    /// <summary>
    /// Despite its name, this holds the distance to enemyTarget, not to the player.
    /// </summary>
    private float distanceToPlayer;
    private PlayerAction playerA;
    private bool killOnce;
    private float lastAttackTime;
    private SkinnedMeshRenderer meshC;
    public AudioClip footSound;
    public GameObject clawL;
    public GameObject clawR;
    public GameObject clawU;
    public AudioClip swordSwingSound;
    BoxCollider boxL;
    BoxCollider boxR;
    BoxCollider boxU;
    /// <summary>
    /// Blocks new attack picks in AttackPlayer until AttackDelay or AttackDelay2 clears it.
    /// </summary>
    bool attackOK = false;
    Rigidbody rigid;
    /// <summary>
    /// Once ShieldOn sets this, both damage paths ignore hits while it stays true.
    /// </summary>
    private bool shieldOK;
    /// <summary>
    /// Set on a hit and cleared by DamageDelay, which gives a short window in which further hits
    /// are ignored.
    /// </summary>
    private bool damageOnce;
    public GameObject bladeEffect;
    public AudioClip blockSound;
    public GameObject blade;
    public GameObject firePoint;
    public AudioClip groundSound;
    public GameObject groundEffect;
    public GameObject groundPos;
    public GameObject shield;
    public Material[] robotTypeMat;
    public GameObject robotBody;
    public GameObject rightHandWeapon;
    public GameObject homingMissle;
    public GameObject homingPoint;
    public AudioClip homingSound;
    public RuntimeAnimatorController[] animController;
    public GameObject mines;
    public AudioClip mineSound;
    public GameObject blade2;
    /// <summary>
    /// Indexes both robotTypeMat and animController, so it must be within the bounds of each.
    /// </summary>
    private int robotTypeNumber;
    private float playerAP1;
    private float playerAP2;
    private float enemyDP;
    private Vector3 dia2;
    private float diz2;
    /// <summary>
    /// The distance to the player, updated only in Update's follow branch, so it keeps its last
    /// value while a target is engaged. It starts at 0, which makes the engage test fail until the
    /// follow branch has measured once.
    /// </summary>
    private float playerPos;
    protected virtual void Awake()
    {
        // The claw colliders start disabled; only BoxOn, LBoxOn and UBoxOn turn them on.
        boxR = clawR.GetComponent<BoxCollider>();
        boxR.enabled = false;
        boxL = clawL.GetComponent<BoxCollider>();
        boxL.enabled = false;
        boxU = clawU.GetComponent<BoxCollider>();
        boxU.enabled = false;
        // Requires a child named BotMesh that has a SkinnedMeshRenderer.
        meshC = transform.Find("BotMesh").gameObject.GetComponent<SkinnedMeshRenderer>();
        rigid = GetComponent<Rigidbody>();

        chara = GetComponent<CharacterController>();
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
        robotTypeNumber = manager.RobotType();
        meshC.material = robotTypeMat[robotTypeNumber];
        // Types 0 and 3 show the right-hand weapon; every other type hides it and gets an
        // attackRange of 7.
        if (robotTypeNumber != 0 && robotTypeNumber != 3)
        {
            rightHandWeapon.SetActive(false);
        }
        else
        {
            rightHandWeapon.SetActive(true);
        }
        if (robotTypeNumber != 0 && robotTypeNumber != 3)
        {
            attackRange = 7f;
        }
        anim = GetComponent<Animator>();
        anim.runtimeAnimatorController = animController[robotTypeNumber];

        navMeshAgent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        stepCycle = 0f;
        // nextStep starts at 0 because stepCycle was just set to 0.
        nextStep = stepCycle / 2f;
        cacheChangePositionDelay = changePositionDelay;
        if (gameObject.name == "Enemy6(Clone)")
        {
            attackCooldown = 2.7f;
        }
    }
    public void AttackMinus()
    {
    }
    protected virtual void Update()
    {

        // Nothing moves until the manager reports that the game has started, or once clearOK is
        // set.
        gameStart = manager.GameStart();
        if (!gameStart || clearOK)
        {
            return;
        }
        // While the body is airborne, the CharacterController pulls it down and the agent is
        // disabled. Once grounded, the agent is re-enabled and the rigidbody made kinematic, so
        // the agent is active only on the ground.
        if (!chara.isGrounded && chara.enabled)
        {
            mov = Vector3.zero;
            mov.y -= gravity;
            chara.Move(mov * Time.deltaTime);
            navMeshAgent.enabled = false;


        }
        if (chara.isGrounded)
        {
            rigid.useGravity = false;
            rigid.isKinematic = true;
            navMeshAgent.enabled = true;
        }
        // These stats are re-read every frame. EnemyHit2 deals playerAP1 - enemyDP, so an attack
        // of 12 against a defense of 4 deals 8.
        playerAP1 = GameManager1.attackPoint;
        playerAP2 = GameManager1.defensePoint;
        enemyDP = GameManager1.enemyDefensePoint;
        EnemyAI.EnemyHealth health = GetComponent<EnemyAI.EnemyHealth>();
        // While killOnce is true, the Death trigger is set every frame and no other AI runs.
        killOnce = health.KillOnce();
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        // The player is looked up by tag every frame; if none is found, playerA keeps its previous
        // value.
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
        {
            playerA = player.GetComponent<PlayerAction>();
        }
        // SearchEnemy2 assigns a target before its first yield, so normally only one search
        // starts. If no Enemy exists, a new search starts every frame and again in FixedUpdate.
        if(enemyTarget == null)
        {
            StartCoroutine("SearchEnemy2");
        }
        // Linear or angular drift is zeroed once the speed exceeds 1 unit per second.
        if(rigid.linearVelocity.magnitude > 1)
        {
            rigid.linearVelocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;
        }
        if (enemyTarget != null)
        {
            dia = enemyTarget.transform.position - transform.position;
            diz = Vector3.SqrMagnitude(dia);
            distanceToPlayer = Mathf.Sqrt(diz);

        }
        
        // Engages only a target within detectionRange and closer than the player; playerPos is
        // the distance measured in an earlier frame.
        if (enemyTarget != null && distanceToPlayer < detectionRange && distanceToPlayer < playerPos)
        {
            // Inside attackRange the robot attacks once the cooldown has passed, otherwise it
            // wanders. With a 1.3 s cooldown, an attack at t = 10 allows the next one after t =
            // 11.3.
            if (distanceToPlayer < attackRange)
            {
                if ((Time.time - lastAttackTime) > attackCooldown && distanceToPlayer < attackRange && enemyTarget != null)
                {
                    // Only one partial Slerp step toward the target is applied, on the attack
                    // frame.
                    Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
                    // 현재 오브젝트의 회전을 부드럽게 변경하여 타겟 방향으로 회전
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);

                    AttackPlayer();
                    // The cooldown restarts even when AttackPlayer skips because attackOK is still
                    // set.
                    lastAttackTime = Time.time;
                }
                else
                {
                    RandomMovement();
                }
            }
            else
            {
                MoveTowardsPlayer();
            }
        }
        else if (player != null)
        {
            // This follow branch is the only place playerPos is refreshed.
            dia2 = player.transform.position - transform.position;
            diz2 = Vector3.SqrMagnitude(dia2);
            playerPos = Mathf.Sqrt(diz2);
            // The robot walks to the player when more than 6 units away and the target is farther
            // than the player. With no target, distanceToPlayer keeps its last value.
            if (playerPos > 6f && distanceToPlayer > playerPos)
            {
                anim.SetBool("Walk", true);
                navMeshAgent.SetDestination(player.transform.position);
            }else if(enemyTarget == null)
            {
                RandomMovement();
            }
            else if (enemyTarget != null)
            {
            MoveTowardsPlayer();
            }
        }
    }
    public Transform Enemytarget()
    {
        return enemyTarget;
    }
    public void FireDelay()
    {
    }
    public void ShieldE()
    {

    }
    /// <summary>
    /// Walks toward enemyTarget, so callers must ensure it is not null.
    /// </summary>
    private void MoveTowardsPlayer()
    {
        anim.SetBool("Walk", true);
        navMeshAgent.SetDestination(enemyTarget.position);
    }
    public void GroundSound()
    {
        audioSource.PlayOneShot(groundSound);
        // The ground effect is removed after 2 seconds.
        Destroy(Instantiate(groundEffect, groundPos.transform.position, transform.rotation),2f);
    }
    public void Homing()
    {
        audioSource.PlayOneShot(homingSound);
        // The missile is removed after 1.5 - 0.3 = 1.2 seconds.
        Destroy(Instantiate(homingMissle, homingPoint.transform.position , transform.rotation),1.5f-0.3f);
    }
    public void Mine()
    {
        audioSource.PlayOneShot(mineSound);
        // Places four mines one unit away along ±x and ±z; each is removed after 5 seconds.
        GameObject mine1 = Instantiate(mines, transform.position + new Vector3(-1, 0, 0), transform.rotation);
        GameObject mine2 = Instantiate(mines, transform.position + new Vector3(1, 0, 0), transform.rotation);
        GameObject mine3 = Instantiate(mines, transform.position + new Vector3(0, 0, 1), transform.rotation);
        GameObject mine4 = Instantiate(mines, transform.position + new Vector3(0, 0, -1), transform.rotation);
        Destroy(mine1,5f);
        Destroy(mine2,5f);
            Destroy(mine3,5f);
        Destroy(mine4,5f);
    }
    public void BackA()
    {
    }
    public void StaminaMinus()
    {
        
    }
    /// <summary>
    /// Picks one of five attack triggers uniformly, since the integer Random.Range excludes 5 and
    /// yields 0 to 4. AttackDelay clears the lock one second later.
    /// </summary>
    private void AttackPlayer()
    {
        // 공격 로직
        if(attackOK == false)
        {
            attackOK = true;
            int attackType = Random.Range(0, 5);
        if (attackType == 0)
        {
            anim.SetTrigger("Attack1");
        }
        if (attackType == 1)
        {
            anim.SetTrigger("Attack2");
        }
        if (attackType == 2)
        {
            anim.SetTrigger("Attack3");
        }
        if (attackType == 3)
        {
            anim.SetTrigger("Attack4");
        }
        if (attackType == 4)
        {
            anim.SetTrigger("Attack5");
        }
        
                Invoke("AttackDelay", 1f);
        }
    }
    public void DodgeA()
    {
    }
    
    /// <summary>
    /// Picks a point up to 10 units away inside a sphere, takes the nearest NavMesh point within 10
    /// units, and walks there only if the agent is on a NavMesh.
    /// </summary>
    private void RandomMovement()
    {
        Vector3 randomDirection = Random.insideUnitSphere * 10f;
        randomDirection += transform.position;
        anim.SetBool("Walk", true);
        NavMeshHit hit;
        NavMesh.SamplePosition(randomDirection, out hit, 10f, NavMesh.AllAreas);
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.SetDestination(hit.position);
        }
    }
    /// <summary>
    /// Running the search check at the physics rate as well re-acquires a target even in frames
    /// where Update returned early.
    /// </summary>
    private void FixedUpdate()
    {
        if (enemyTarget == null)
        {
            StartCoroutine("SearchEnemy2");
        }
    }
    /// <summary>
    /// Finds the nearest object tagged Dummy, stores it in enemyTarget2 and clears it seven seconds
    /// later.
    /// </summary>
    IEnumerator SearchEnemy()
    {
        nearDis = 0f;
        GameObject[] monster2 = GameObject.FindGameObjectsWithTag("Dummy");
        monstLen = monster2.Length;
        if (monstLen != 0)
        {
            foreach (GameObject foundmon in GameObject.FindGameObjectsWithTag("Dummy"))

            {

                tmpDis = Vector3.Distance(foundmon.transform.position, transform.position);

                // nearDis of 0 means nothing has been found yet, so the first object always wins
                // and later ones replace it only if strictly closer.
                if (nearDis == 0f || nearDis > tmpDis)

                {

                    nearDis = tmpDis;

                    targetObj = foundmon;//가장 거리상 ㄱ까운 포지션을 가져옴

                }

            }
            // targetObj is set here because the loop ran at least once.
            enemyTarget2 = targetObj.transform;

        }


        yield return new WaitForSeconds(7f);
        enemyTarget2 = null;
    }

    /// <summary>
    /// Finds the nearest object tagged Enemy, the same way SearchEnemy does, and makes it
    /// enemyTarget.
    /// </summary>
    IEnumerator SearchEnemy2()
    {
        nearDis = 0f;
        GameObject[] monster2 = GameObject.FindGameObjectsWithTag("Enemy");
        monstLen = monster2.Length;
        if (monstLen != 0)
        {
            foreach (GameObject foundmon2 in GameObject.FindGameObjectsWithTag("Enemy"))

            {

                tmpDis = Vector3.Distance(foundmon2.transform.position, transform.position);

                if (nearDis == 0f || nearDis > tmpDis)

                {

                    nearDis = tmpDis;

                    targetObj = foundmon2;//가장 거리상 ㄱ까운 포지션을 가져옴
                }
            }
            enemyTarget = targetObj.transform;

        }


        // The target is held for seven seconds and then cleared, so Update starts a new search and
        // may switch to a closer enemy.
        yield return new WaitForSeconds(7f);
        enemyTarget = null;
    }
    private void BackEnd()
    {

        // Clears both strafe bools and the Back float so no sideways or backward animation
        // lingers.
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetFloat("Back", 0);
        backWalk = false;
    }

    /// <summary>
    /// Called one second after an attack; it re-allows firing and attacking and disables the right
    /// claw collider.
    /// </summary>
    public void AttackDelay()
    {
        fireOK = false;
        attackOK = false;
        boxR.enabled = false;
    }

    private void RightEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        rightWalk = false;
    }

    private void LeftEnd()
    {
        anim.SetBool("Left", false);
        anim.SetBool("Right", false);
        leftWalk = false;
    }

    /// <summary>
    /// The swing sound plays only while inside a Rader trigger. Type 0 spawns blade and every other
    /// type spawns blade2, each lasting 0.4 seconds.
    /// </summary>
    public void SwordP()
    {
        if (soundOK)
        {
            audioSource.PlayOneShot(swordSwingSound);
        }
        if (robotTypeNumber == 0)
        {
            Destroy(Instantiate(blade, firePoint.transform.position, transform.rotation), 0.4f);
        }
        else
        {
            Destroy(Instantiate(blade2, firePoint.transform.position, transform.rotation), 0.4f);

        }
    }
    public void Heal1()
    {
        manager.PlayerHeal();
    }
    public void FootP()
    {
        // Plays at this position with a volume of 2, independent of this object's AudioSource.
        AudioSource.PlayClipAtPoint(footSound, transform.position, 2.0f);
    }
    public void BoxOff()
    {
        boxR.enabled = false;
    }
    public void BoxOn()
    {
        boxR.enabled = true;
    }
    public void LBoxOn()
    {
        boxL.enabled = true;
    }
    public void LBoxOff()
    {
        boxL.enabled = false;
    }
    public void UBoxOn()
    {
        boxU.enabled = true;
    }
    public void UBoxOff()
    {
        boxU.enabled = false;
    }
    /// <summary>
    /// When no target is held, this sets the agent's speed to runSpeed.
    /// </summary>
    protected virtual void UpdateAIStates()
    {
        if (enemyTarget == null)
        {
            if (enemyTarget != null)
            {
                UpdateFollow();
                return;
            }

            navMeshAgent.speed = runSpeed;
        }
    }
    

    /// <summary>
    /// Turns toward the target, sets the agent speed by distance tier, and then hands over to
    /// UpdateAttack unless one of the tag checks below returns first.
    /// </summary>
    protected virtual void UpdateFollow()
    {
        if (enemyTarget == null || !navMeshAgent.enabled)
        {
            return;
        }
        Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);

        // 현재 오브젝트의 회전을 부드럽게 변경하여 타겟 방향으로 회전
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        distance = Vector3.Distance(transform.position, enemyTarget.position);
        navMeshAgent.stoppingDistance = stoppingFollowDistance;
        if (distance <= followWalkDistance)
        {
            navMeshAgent.speed = walkSpeed;
        }
        else if (distance <= followRunDistance)
        {
            navMeshAgent.speed = runSpeed;
        }
        else if (distance <= followSprintDistance)
        {
            navMeshAgent.speed = sprintSpeed;
        }
        GameObject foundPlayer = GameObject.FindGameObjectWithTag("Player");
        // A Friend-tagged robot stops here when player is the object tagged Player; an
        // Enemy-tagged robot stops when player is tagged Dummy.
        if(gameObject.tag == "Friend")
        {
            if (player ==  foundPlayer)
            {
                return;
            }
        }
        if(gameObject.tag == "Enemy")
        {
            if (player.tag == "Dummy")
            {
                return;
            }
        }
        UpdateAttack();
        if (player == null && gameObject.tag == "Friend")
        {
            StartCoroutine("SearchEnemy3");

        }



    }
    public void JumpA()
    {
        anim.SetTrigger("Jump2");
    }
    /// <summary>
    /// Works only with a live target on an enabled agent that is on a NavMesh and not strafing, and
    /// it stops at death, as Update does.
    /// </summary>
    protected virtual void UpdateAttack()
    {
        if (enemyTarget == null || !navMeshAgent.enabled || leftWalk || rightWalk || !navMeshAgent.isOnNavMesh)
        {
            return;
        }
        EnemyAI.EnemyHealth health = GetComponent<EnemyAI.EnemyHealth>();
        killOnce = health.KillOnce();
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        distance = Vector3.Distance(transform.position, enemyTarget.position);
        
        // With a 49 in 50 chance each call, the robot chases between 1.5 and 25 units unless it is
        // firing and stops when closer than 1.5. Otherwise it halts for that call.
        if (Random.Range(0, 50) != 0)
        {
            if (distance < 25f && distance > 1.5f && !fireOK)
            {

                walkOK = true;
                navMeshAgent.isStopped = false;
                anim.SetBool("Walk", true);
                navMeshAgent.SetDestination(enemyTarget.position);
            }
            else if (distance < 1.5f)
            {
                walkOK = false;
                anim.SetBool("Walk", false);
                navMeshAgent.isStopped = true;
            }
        }
        else
        {
            if (navMeshAgent.enabled)
            {
                navMeshAgent.isStopped = true;
                anim.SetBool("Walk", false);
                walkOK = false;
            }
        }
        // In half of the calls, when the target is within maxShoothingDistance, the robot turns
        // toward it and has a 40 in 70 chance to fire one of two triggers. The else branch gives
        // the same fire chance without turning.
        if (Random.Range(0, 10) < 5 && distance > 0 && distance < maxShoothingDistance)
        {
            int nowSkill = Random.Range(0, 70);
            anim.SetBool("Walk", true);
            if (nowSkill < 40 && fireOK == false)
            {
                navMeshAgent.isStopped = true;
                if(Random.Range(0, 2) == 0)
                {
                    anim.SetTrigger("Fire");
                }else
                {
                    anim.SetTrigger("Fire2");
                }
                
                // fireOK blocks further fire triggers until AttackDelay clears it.
                fireOK = true;
            }
            Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);

            // 현재 오브젝트의 회전을 부드럽게 변경하여 타겟 방향으로 회전
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        }
        else if (distance <= maxShoothingDistance)
        {
            anim.SetBool("Walk", true);
            if (Random.Range(0, 70) < 40 && fireOK == false)
            {
                navMeshAgent.isStopped = true;
                if (Random.Range(0, 2) == 0)
                {
                    anim.SetTrigger("Fire");
                }
                else
                {
                    anim.SetTrigger("Fire2");
                }
                fireOK = true;
            }
        }

    }
    public void SEFF1()
    {
    }
   /// <summary>
   /// BSword triggers deal damage through TakeDamage3, are ignored while shieldOK is set, and are
   /// locked out for 0.2 seconds after each hit.
   /// </summary>
   private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "BSword" && !damageOnce && shieldOK == false)
        {
            damageOnce = true;

            GetComponent<EnemyAI.EnemyHealth>().TakeDamage3(
            other.transform.position,
                        other.transform.position,        
                          0,
                        other,
                        null

           );
            Invoke("DamageDelay", 0.2f);
        }
    }
    public void ShieldOn()
    {
        
        shieldOK = true;
    }
    public bool ShieldOK()
    {
        return shieldOK;
    }

    /// <summary>
    /// Requires player to be non-null, which means Update must already have found the player.
    /// </summary>
    public void PlayerTarget()
    {
        enemyTarget = player.transform;
    }
    /// <summary>
    /// Any non-Rader collider staying in contact clears soundOK, so the result depends on which
    /// stay callback runs last in the step.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Rader")
        {
            soundOK = true;
        }
        else
        {
            soundOK = false;
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Rader")
        {
            soundOK = false;
        }
    }
    public void AttackDelay2()
    {
        attackOK = false;
    }
    /// <summary>
    /// other must carry a TrailCollider. The object its Rooter returns becomes both player and the
    /// current target. playerA must already be set by Update. The hit is ignored while shieldOK is
    /// set and locked out for 0.25 seconds.
    /// </summary>
    public void EnemyHit2(Vector3 other2, GameObject other)
    {

         if (!damageOnce && shieldOK == false)
    {        
            damageOnce = true;
            TrailCollider enemyBlade = other.gameObject.GetComponent<TrailCollider>();
            player = enemyBlade.Rooter();
            enemyBlade.Off();
            enemyTarget = player.transform;
           playerA.SwordDamageGunStaminaPlus();
            GetComponent<EnemyAI.EnemyHealth>().TakeDamage(
            other2,
                        other2,
                        playerAP1 - enemyDP,
                        other.gameObject.GetComponent<MeshCollider>(),
                        null

           );
            Invoke("DamageDelay", 0.25f);
    }
}

    /// <summary>
    /// Ends the hit lockout begun by OnTriggerEnter or EnemyHit2.
    /// </summary>
    private void DamageDelay()
    {
        damageOnce = false;
    }
}
