/*
 * Drives a melee creature that chases and claws a target. Each frame, Update pulls it down through
 * the CharacterController while airborne and hands movement back to the NavMeshAgent once
 * grounded. It picks a target: the Player-tagged object, otherwise the nearest Friend. By distance
 * it then turns toward the target, steps straight at it, attacks on a cooldown or wanders to
 * random NavMesh points. Animation events call the Box methods to switch the claw colliders, and
 * trigger and particle hits feed damage into EnemyHealth behind the damageOnce/DamageDelay
 * lockout.
 */
using System.Collections;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
public class DogController1 : MonoBehaviour
{
    /// <summary>
    /// Only walkSpeed drives the direct approach in MoveTowardsPlayer; UpdateFollow also chooses
    /// among walk, run and sprint speeds by distance.
    /// </summary>
    [SerializeField] private float walkSpeed = 1.7f;
    [SerializeField] private float walkStepLength = 1.5f;
    [SerializeField] private float runSpeed = 1.7f;
    [SerializeField] private float runStepLength = 1.5f;
    [SerializeField] private float sprintSpeed = 1.7f;
    [SerializeField] private float sprintStepLength = 1.5f;
    [SerializeField] private float stepInterval = 5f;
    [SerializeField] private float stoppingFollowDistance;
    [SerializeField] private float rotateSpeed = 5f;
    [SerializeField] private float minShoothingDistance;
    [SerializeField] private bool canCrouch = true;
    [SerializeField] private float crouchSpeed = 1.5f;
    [SerializeField] private float crouchStepLength = 2f;
    [SerializeField] private float changePositionDelay = 3f;
    /// <summary>
    /// UpdateFollow tests these in walk, run, sprint order, so with all three at 500 any distance
    /// up to 500 selects walkSpeed.
    /// </summary>
    [SerializeField] private float followWalkDistance = 500f;
    [SerializeField] private float followRunDistance = 500f;
    [SerializeField] private float followSprintDistance = 500f;
    /// <summary>
    /// UpdateAttack only triggers the Fire animations while the target is no farther than this.
    /// </summary>
    [SerializeField] private float maxShoothingDistance = 3f;
    [SerializeField] private Transform target;
    /// <summary>
    /// Inside this radius Update turns toward the target and chooses between closing in and
    /// wandering; outside it the creature only wanders.
    /// </summary>
    public float detectionRange = 17f;
    public float attackRange = 7f;
    /// <summary>
    /// Seconds compared against Time.time minus lastAttackTime before another AttackPlayer call.
    /// </summary>
    public float attackCooldown = 1.3f;
    private bool walkOK = false;
    /// <summary>
    /// Set when a Fire trigger plays; until AttackDelay clears it, UpdateAttack neither fires again
    /// nor walks the agent toward the target.
    /// </summary>
    private bool fireOK = false;
    private NavMeshAgent navMeshAgent;
    private AudioSource audioSource;
    private bool rightWalk = false;
    private bool leftWalk = false;
    private bool backWalk = false;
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
    private GameObject[] monster2 = new GameObject[50];
    private GameObject[] monster3 = new GameObject[30];
    private GameObject player;
    private bool targeting = false;
    private GameObject enemyT;
    private bool reloadOnce = false;
    private int monstLen;
    private GameObject area;
    private int hpDummy;
    private int monstLen2;
    private int monstLen3;
    private float tmpDis;
    private float tmpDis2;
    private float tmpDis4;
    private float nearDis2;
    private float nearDis4;
    private float nearDis = 0;
    private GameObject targetObj;
    private bool isGrounded;
    private GameObject enemyMaster;
    private GameObject gameManager;
    private GameManager1 manager;
    private bool gameStart;
    private Animator anim;
    private float searchCounter = 0.0f;
    private float enemyDistance;
    private bool soundOK;
    private bool clearOK;
    private CharacterController chara;
    /// <summary>
    /// Subtracted from mov.y and then scaled by Time.deltaTime, so at 60 fps an airborne creature
    /// drops 1800 / 60 = 30 units in one frame.
    /// </summary>
    private float gravity = 1800;
    private Vector3 mov;
    private float distance;
    private Vector3 dia;
    private float diz;
    private float enemyPos;
    private float distanceToPlayer;
    private bool killOnce;
    private float lastAttackTime;
    private SkinnedMeshRenderer meshC;
    private Vector3 bloodPos;
    private GameObject pla;
    public AudioClip footSound;
    public GameObject clawL;
    public GameObject clawR;
    public GameObject clawU;
    public AudioClip swordSwingSound;
    private BoxCollider boxL;
    private BoxCollider boxR;
    private BoxCollider boxU;
    /// <summary>
    /// Gate for AttackPlayer: true from the start of an attack until AttackDelay or AttackDelay2
    /// resets it.
    /// </summary>
    private bool attackOK = false;
    private Rigidbody rigid;
    private bool shieldOK = false;
    /// <summary>
    /// Shared by every damage path; it is set on a hit and cleared by a delayed DamageDelay, so
    /// hits inside that window are ignored.
    /// </summary>
    private bool damageOnce = false;
    private bool fireEffectOn = false;
    private bool electricEffectOn = false;
    private bool poisonEffectOn = false;
    private bool randomOK = false;
    private float randomTime;
    private bool attackA = false;
    private int robotTypeNumber = 0;
    private float playerAP1;
    private float playerAP2;
    private float enemyDP;
    private Vector3 dia2;
    private float diz2;
    private float playerPos;
    private float damageMG = 1f;
    private bool inBatTime = false;
    private bool effectOn = false;
    private int swordType;
    /// <summary>
    /// Paired by index with batEffectBody; InBatTime and BatTime loop over batEffectBody.Length, so
    /// this array needs at least as many entries.
    /// </summary>
    public GameObject[] normalBody;
    public GameObject[] batEffectBody;
    private bool frontWall;
    public float rayLength = 8.0f;
    private GameObject enemyObj;
    private float targetTimer;
    public GameObject stopEffect;
    public AudioClip stopSound;
    public GameObject bladeEffect;
    public AudioClip blockSound;
    /// <summary>
    /// While true, Update returns at once, so no movement, targeting or attacking happens.
    /// </summary>
    private bool stop;
    private PlayerAction playerA;
    public LayerMask wallLayer;

    /// <summary>
    /// Rigidbody, CharacterController, Animator and EnemyHealth are fetched without
    /// RequireComponent, so they must already be on the object. The three claw objects must each
    /// carry a BoxCollider.
    /// </summary>
    protected virtual void Awake()
    {
        // Fixed once at spawn, half a unit up; particle damage later uses this stored point, not
        // the creature's current position.
        bloodPos = transform.position + new Vector3(0, 0.5f, 0);
        boxR = clawR.GetComponent<BoxCollider>();
        // Claw colliders start disabled so they only hit while animation events switch them on.
        boxR.enabled = false;
        boxL = clawL.GetComponent<BoxCollider>();
        boxL.enabled = false;
        boxU = clawU.GetComponent<BoxCollider>();
        boxU.enabled = false;
        rigid = GetComponent<Rigidbody>();
        chara = GetComponent<CharacterController>();
        // A scene object named exactly "GameManager" with a GameManager1 component must exist by
        // Awake; otherwise the GetComponent call throws.
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
        anim = GetComponent<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        stepCycle = 0f;
        nextStep = stepCycle / 2f;
        cacheChangePositionDelay = changePositionDelay;
    }

    public void AttackMinus()
    {
    }

    protected virtual void Update()
    {
        gameStart = manager.GameStart();
        // Frozen by a TSword hit, the creature skips everything below until Stop clears stop.
        if (stop) return;
        if (!inBatTime)
        {
            damageMG = 1f;
        }

        if (!inBatTime)
        {
            damageMG = 0.5f;
        }

        // The agent is disabled while falling so it does not fight the CharacterController's
        // downward Move.
        if (!chara.isGrounded)
        {
            if (chara.enabled)
            {
                mov = Vector3.zero;
                mov.y -= gravity;
                chara.Move(mov * Time.deltaTime);
                navMeshAgent.enabled = false;
            }
        }

        // Once grounded, the rigidbody is made kinematic with no gravity and the agent takes over
        // again.
        if (chara.isGrounded)
        {
            rigid.useGravity = false;
            rigid.isKinematic = true;
            navMeshAgent.enabled = true;
        }

        // Read from GameManager1 statics every frame; the damage handlers subtract enemyDP from
        // these values.
        playerAP1 = GameManager1.currentAttackPoint;
        playerAP2 = GameManager1.defensePoint;
        enemyDP = GameManager1.enemyDefensePoint;
        // Casts forward rayLength units against wallLayer only; the result is exposed through
        // FrontWall.
        if (Physics.Raycast(new Ray(transform.position, transform.forward), out var raycastHit2, rayLength, wallLayer))
        {
            frontWall = true;
        }
        else
        {
            frontWall = false;
            Debug.Log("壁なし");
        }

        // The component is looked up every frame. Once KillOnce reports true, the side claws are
        // shut off, Death is triggered again each frame, and the rest of Update is skipped.
        EnemyHealth enemyHealth = GetComponent<EnemyHealth>();
        killOnce = enemyHealth.KillOnce();
        if (killOnce)
        {
            boxL.enabled = false;
            boxR.enabled = false;
            anim.SetTrigger("Death");
            return;
        }

        player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
        {
            // Compares squared distances to skip square roots. With no Friend found, nearest stays
            // null and player stays null.
            GameObject[] friends = GameObject.FindGameObjectsWithTag("Friend");
            float nearestSqrDistance = float.PositiveInfinity;
            GameObject nearest = null;
            Vector3 position = transform.position;
            foreach (GameObject friend in friends)
            {
                float sqrDistance = (friend.transform.position - position).sqrMagnitude;
                if (sqrDistance < nearestSqrDistance)
                {
                    nearestSqrDistance = sqrDistance;
                    nearest = friend;
                }
            }

            if (nearest != null)
            {
                player = nearest;
            }
        }

        // enemyTarget is only replaced while it is null, so a target set elsewhere, for example by
        // EnemyHit2 or PlayerTarget, is kept.
        if (enemyTarget == null && player != null)
        {
            enemyTarget = player.transform;
            targetTimer += Time.deltaTime;
            if (targetTimer > 6f)
            {
                targetTimer = 0f;
                player = null;
            }
        }

        // When enemyTarget is null, distanceToPlayer keeps its value from the last frame that had
        // a target.
        if (enemyTarget != null)
        {
            dia = enemyTarget.position - transform.position;
            diz = Vector3.SqrMagnitude(dia);
            distanceToPlayer = Mathf.Sqrt(diz);
        }

        if (!(player == null))
        {
            if (distanceToPlayer < detectionRange)
            {
                // Within 1.5 units the creature stops turning, which avoids a look rotation from
                // an almost-zero direction.
                if (distanceToPlayer > 1.5f)
                {
                    Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
                }

                // With detectionRange 17 and attackRange 7, a target 10 units away leads to
                // wandering. At 5 units the creature steps straight in and attacks whenever the
                // cooldown has passed.
                if (distanceToPlayer < attackRange)
                {
                    MoveTowardsPlayer();
                    if (distanceToPlayer > 1.5f)
                    {
                        Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
                        transform.rotation = Quaternion.Slerp(
                            transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
                    }

                    // Example with attackCooldown 1.3: after an attack at t = 2.0, every frame up
                    // to t = 3.3 falls into RandomMovement, which re-enables the agent that
                    // MoveTowardsPlayer just disabled.
                    if (!(Time.time - lastAttackTime > attackCooldown) || !(distanceToPlayer < attackRange) ||
                        enemyTarget == null)
                    {
                        RandomMovement();
                    }
                    else
                    {
                        Quaternion targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
                        transform.rotation = Quaternion.Slerp(
                            transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
                        AttackPlayer();
                        // The timestamp is updated even when AttackPlayer returned early because
                        // attackOK was still set.
                        lastAttackTime = Time.time;
                    }
                }
                else
                {
                    RandomMovement();
                    anim.SetBool("Walk", true);
                }
            }
            else
            {
                anim.SetBool("Walk", true);
                RandomMovement();
            }
        }
    }

    private void AttackA()
    {
        attackA = false;
    }

    /// <summary>
    /// Repeat calls are ignored while the effect runs. The alternate bodies are shown and the
    /// animator runs at a tenth of its speed until BatTime restores both.
    /// </summary>
    public void InBatTime()
    {
        if (!inBatTime)
        {
            inBatTime = true;
            for (var i = 0; i < batEffectBody.Length; i++)
            {
                batEffectBody[i].SetActive(true);
                normalBody[i].SetActive(false);
            }

            anim.speed = 0.1f;
            StartCoroutine("BatTime");
        }
    }

    /// <summary>
    /// Started by name from InBatTime; after 3 seconds it swaps the bodies back, restores animator
    /// speed and allows the next InBatTime.
    /// </summary>
    private IEnumerator BatTime()
    {
        yield return new WaitForSeconds(3f);
        for (var i = 0; i < batEffectBody.Length; i++)
        {
            batEffectBody[i].SetActive(false);
            normalBody[i].SetActive(true);
        }

        anim.speed = 1f;
        inBatTime = false;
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
    /// The agent is turned off so the direct transform move is not overridden. The step ignores the
    /// NavMesh and covers walkSpeed units per second, for example 1.7 × 0.02 = 0.034 units per 50
    /// fps frame.
    /// </summary>
    private void MoveTowardsPlayer()
    {
        // An object named "Boss(Clone)" has a 10-in-500 chance per call to pick a wander
        // destination, but it still steps toward the target afterward.
        if (gameObject.name == "Boss(Clone)" && Random.Range(0, 500) < 10)
        {
            RandomMovement();
        }

        anim.SetBool("Walk", true);
        if (enemyTarget != null)
        {
            navMeshAgent.enabled = false;
            transform.position = Vector3.MoveTowards(transform.position,
                enemyTarget.transform.position, walkSpeed * Time.deltaTime);
        }
    }

    public void BackA()
    {
    }

    /// <summary>
    /// Animation events: BoxOn/RBoxOn and BoxOff/RBoxOff drive the right claw, and BoxOn2/LBoxOn
    /// and BoxOff2/LBoxOff drive the left claw.
    /// </summary>
    public void BoxOn()
    {
        boxR.enabled = true;
    }

    public void BoxOff()
    {
        boxR.enabled = false;
    }

    public void BoxOn2()
    {
        boxL.enabled = true;
    }

    public void BoxOff2()
    {
        boxL.enabled = false;
    }

    public void StaminaMinus()
    {
    }

    /// <summary>
    /// attackOK blocks overlapping attacks. It is cleared only when the delayed AttackDelay runs,
    /// not by the cooldown check in Update.
    /// </summary>
    private void AttackPlayer()
    {
        if (attackOK) return;
        attackOK = true;
        // Random.Range with int bounds excludes the upper bound, so attackType is 0 or 1 and one of
        // the two attack clips always plays.
        var attackType = Random.Range(0, 2);
        if (attackType == 0)
        {
            anim.CrossFade("Attack1", 0.2f);
        }

        if (attackType == 1)
        {
            anim.CrossFade("Attack2", 0.2f);
        }

        // "Creature1(Clone)" stays locked for 3 seconds and others for 1.5. Both are longer than a
        // 1.3 s cooldown, so some attack calls in between do nothing.
        if (gameObject.name == "Creature1(Clone)")
        {
            Invoke("AttackDelay", 3f);
        }
        else
        {
            Invoke("AttackDelay", 1.5f);
        }
    }

    public void RBoxOff()
    {
        boxR.enabled = false;
    }

    public void RBoxOn()
    {
        boxR.enabled = true;
    }

    public void DestroyA()
    {
    }

    public void DodgeA()
    {
    }

    /// <summary>
    /// Update calls this every frame while wandering, so a new random destination is picked each
    /// frame. The point lies within 10 units, and SamplePosition searches 10 units around it for
    /// the nearest NavMesh spot.
    /// </summary>
    private void RandomMovement()
    {
        navMeshAgent.enabled = true;
        var randomPoint = Random.insideUnitSphere * 10f + transform.position;
        anim.SetBool("Walk", true);
        NavMesh.SamplePosition(randomPoint, out var navMeshHit, 10f, NavMesh.AllAreas);
        // SetDestination is only called while the agent sits on the NavMesh.
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.SetDestination(navMeshHit.position);
        }
    }

    private void FixedUpdate()
    {
    }

    public bool FrontWall()
    {
        return frontWall;
    }

    /// <summary>
    /// nearDis of 0 means no candidate yet, so the first Dummy always wins and closer ones replace
    /// it. The chosen target is held in enemyTarget2 for 7 seconds, then cleared.
    /// </summary>
    private IEnumerator SearchEnemy()
    {
        nearDis = 0;
        //ダミーロボ
        GameObject[] dummies = GameObject.FindGameObjectsWithTag("Dummy");
        monstLen = dummies.Length;
        if (monstLen != 0)
        {
            foreach (var dummy in GameObject.FindGameObjectsWithTag("Dummy"))
            {
                tmpDis = Vector3.Distance(dummy.transform.position, transform.position);
                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = dummy;
                }
            }

            enemyTarget2 = targetObj.transform;
        }

        yield return new WaitForSeconds(7f);
        enemyTarget2 = null;
    }

    /// <summary>
    /// Works like SearchEnemy but over Enemy-tagged objects, and writes the nearest one into
    /// enemyTarget for 7 seconds.
    /// </summary>
    private IEnumerator SearchEnemy2()
    {
        nearDis = 0;
        //敵キャラ
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        monstLen = enemies.Length;
        if (monstLen != 0)
        {
            foreach (var enemy in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                tmpDis = Vector3.Distance(enemy.transform.position, transform.position);
                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = enemy;
                }
            }

            enemyTarget = targetObj.transform;
        }

        yield return new WaitForSeconds(7f);
        enemyTarget = null;
    }

    /// <summary>
    /// Resets the directional animator parameters and the back-walk flag; RightEnd and LeftEnd do
    /// the same for their flags.
    /// </summary>
    private void BackEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetFloat("Back", 0f);
        backWalk = false;
    }

    /// <summary>
    /// Invoked after each attack to reopen both the attack and fire gates and to make sure the side
    /// claws are off.
    /// </summary>
    public void AttackDelay()
    {
        fireOK = false;
        attackOK = false;
        boxR.enabled = false;
        boxL.enabled = false;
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
    /// Swing sounds only play while soundOK is set by the Rader trigger.
    /// </summary>
    public void SwordP()
    {
        if (soundOK)
        {
            audioSource.PlayOneShot(swordSwingSound);
        }
    }

    public void AttackSound()
    {
        if (soundOK)
        {
            audioSource.PlayOneShot(swordSwingSound);
        }
    }

    /// <summary>
    /// Creates a temporary source at the current position at volume 2, independent of soundOK.
    /// </summary>
    public void FootP()
    {
        AudioSource.PlayClipAtPoint(footSound, transform.position, 2.0f);
    }

    public void LBoxOn()
    {
        boxL.enabled = true;
    }

    public void LBoxOff()
    {
        boxL.enabled = false;
    }

    /// <summary>
    /// Animation events for the third claw; the death path in Update does not touch this collider.
    /// </summary>
    public void UBoxOn()
    {
        boxU.enabled = true;
    }

    public void UBoxOff()
    {
        boxU.enabled = false;
    }

    /// <summary>
    /// With no target, this only sets the agent speed to runSpeed.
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
    /// Needs a target and an enabled agent. It faces the target, sets the stopping distance and
    /// speed tier, then skips attacking in two cases: for a Friend whose player is the
    /// Player-tagged object, and for an Enemy whose player is a Dummy.
    /// </summary>
    protected virtual void UpdateFollow()
    {
        if (enemyTarget == null || !navMeshAgent.enabled)
        {
            return;
        }

        var targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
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

        var foundPlayer = GameObject.FindGameObjectWithTag("Player");
        if (gameObject.tag == "Friend" && player == foundPlayer)
        {
            return;
        }

        if (gameObject.tag == "Enemy" && player.tag == "Dummy")
        {
            return;
        }

        UpdateAttack();
        if (!(player == null))
        {
            return;
        }

        if (gameObject.tag == "Friend")
        {
            StartCoroutine("SearchEnemy3");
        }
    }

    public void JumpA()
    {
        anim.SetTrigger("Jump2");
    }

    /// <summary>
    /// Skips while sidestepping, off the NavMesh or without a target. The death check repeats here
    /// because this can run apart from Update.
    /// </summary>
    protected virtual void UpdateAttack()
    {
        if (enemyTarget == null || !navMeshAgent.enabled || leftWalk || rightWalk || !navMeshAgent.isOnNavMesh)
        {
            return;
        }

        EnemyHealth enemyHealth = GetComponent<EnemyHealth>();
        killOnce = enemyHealth.KillOnce();
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }

        distance = Vector3.Distance(transform.position, enemyTarget.position);
        // On a 1-in-50 roll per call the creature halts for that call. Otherwise it paths toward
        // targets between 1.5 and 25 units away unless firing, and stops when closer than 1.5.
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
        else if (navMeshAgent.enabled)
        {
            navMeshAgent.isStopped = true;
            anim.SetBool("Walk", false);
            walkOK = false;
        }

        // Both branches use the same 40-in-70 roll to fire, so a target within
        // maxShoothingDistance (for example 2 units when it is 3) starts Fire or Fire2 with about
        // a 4/7 chance per call while fireOK is clear.
        if (Random.Range(0, 10) < 5 && distance > 0f && distance < maxShoothingDistance)
        {
            var nowSkill = Random.Range(0, 70);
            anim.SetBool("Walk", true);
            if (nowSkill < 40 && !fireOK)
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

            var targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        }
        else
        {
            if (!(distance <= maxShoothingDistance))
            {
                return;
            }

            anim.SetBool("Walk", true);
            if (Random.Range(0, 70) < 40 && !fireOK)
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

    /// <summary>
    /// Each branch sets damageOnce and schedules DamageDelay, so one contact produces one hit.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "BSword")
        {
            // Unshielded hits pass GameManager1.defensePoint minus enemyDefensePoint to
            // TakeDamage3. Shielded hits spawn the block effect at the sword, remove it after 0.8
            // seconds and play the block reaction instead.
            if (!damageOnce && !shieldOK)
            {
                damageOnce = true;
                GetComponent<EnemyHealth>().TakeDamage3(other.transform.position, other.transform.position,
                    playerAP2 - enemyDP, other, null);
                Invoke("DamageDelay", 0.2f);
            }
            else if (!damageOnce && shieldOK)
            {
                damageOnce = true;
                Object.Destroy(Object.Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation),
                    0.8f);
                anim.SetTrigger("SDamage");
                audioSource.PlayOneShot(blockSound);
                Invoke("DamageDelay", 0.2f);
            }
        }

        if (other.gameObject.tag == "Mine" && !damageOnce)
        {
            damageOnce = true;
            anim.SetTrigger("Damage");
            // Destroy is deferred to the end of the frame, so the mine's transform is still
            // readable in the TakeDamage2 call.
            Object.Destroy(other.gameObject);
            GetComponent<EnemyHealth>().TakeDamage2(other.transform.position, other.transform.position,
                playerAP2 - enemyDP, other, null);
            Invoke("DamageDelay", 0.4f);
        }

        if (other.gameObject.tag == "TSword" && !damageOnce)
        {
            damageOnce = true;
            Object.Destroy(other.gameObject);
            audioSource.PlayOneShot(stopSound);
            anim.enabled = false;
            stopEffect.SetActive(true);
            navMeshAgent.enabled = false;
            // Setting stop makes Update return before the grounded branch, which would otherwise
            // re-enable the agent during the freeze.
            stop = true;
            StartCoroutine("Stop");
            Invoke("DamageDelay", 0.4f);
        }
    }

    /// <summary>
    /// After 5 seconds it undoes the TSword freeze: the animator and agent come back and the effect
    /// is hidden.
    /// </summary>
    private IEnumerator Stop()
    {
        yield return new WaitForSeconds(5f);
        stop = false;
        anim.enabled = true;
        navMeshAgent.enabled = true;
        stopEffect.SetActive(false);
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
    /// Retargets to the current player, so player must already be set.
    /// </summary>
    public void PlayerTarget()
    {
        enemyTarget = player.transform;
    }

    /// <summary>
    /// Runs once per overlapping collider, so soundOK ends up matching whichever collider reported
    /// last in that step.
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
    /// Turns off the hitting TrailCollider, retargets to the player and deals currentAttackPoint
    /// minus enemyDefensePoint, with a 0.25 second lockout.
    /// </summary>
    public void EnemyHit2(Vector3 other2, GameObject other)
    {
        if (!damageOnce)
        {
            damageOnce = true;
            other.gameObject.GetComponent<TrailCollider>().Off();
            enemyTarget = player.transform;
            GetComponent<EnemyHealth>().TakeDamage(other2, other2, playerAP1 - enemyDP,
                other.gameObject.GetComponent<MeshCollider>(), null);
            Invoke("DamageDelay", 0.25f);
        }
    }

    private void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.tag == "PFlame" && !damageOnce)
        {
            damageOnce = true;
            // Flame deals a fifth of the attack value before defense, for example 50 × 0.2 − 5 =
            // 5. It is applied at the stored spawn point.
            GetComponent<EnemyHealth>().TakeDamage2(bloodPos, bloodPos, playerAP1 * 0.2f - enemyDP, null, null);
            anim.SetTrigger("Damage");
            Invoke("DamageDelay", 0.13f);
        }
    }

    /// <summary>
    /// Scheduled by every damage path; its delay sets how soon the next hit can register.
    /// </summary>
    private void DamageDelay()
    {
        damageOnce = false;
    }

    /// <summary>
    /// After 4 seconds clears the FireE animation flag and all three status-effect flags.
    /// </summary>
    private IEnumerator FDelay()
    {
        yield return new WaitForSeconds(4f);
        anim.SetBool("FireE", false);
        fireEffectOn = false;
        electricEffectOn = false;
        poisonEffectOn = false;
    }
}
