/*
 * Drives a NavMesh melee creature that, once the GameManager1 reports the game has started, chases
 * the Player-tagged object inside a detection range, attacks it on a cooldown inside attack range,
 * and otherwise wanders to random NavMesh points. While airborne it is pulled down through the
 * CharacterController with the NavMeshAgent disabled, and the agent is re-enabled on landing.
 * Attack animations pair with public methods that switch the three claw box colliders on and off,
 * and AttackDelay ends an attack by clearing attackOK and fireOK. Hits arrive through triggers,
 * particle collisions and EnemyHit2, are passed to EnemyHealth, and share the damageOnce lockout
 * that DamageDelay resets. A TSword hit freezes the creature for five seconds through the Stop
 * coroutine.
 */
using EnemyAI;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Unity adds a NavMeshAgent and an AudioSource when this component is added, and Awake reads both
/// of them.
/// </summary>
[RequireComponent(typeof(UnityEngine.AI.NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]

public class FriendController1 : MonoBehaviour
{

    [SerializeField] private float walkSpeed = 1.7f;
    [SerializeField] private float walkStepLength = 1.5f;
    [SerializeField] private float runSpeed = 1.7f;
    [SerializeField] private float runStepLength = 1.5f;
    [SerializeField] private float sprintSpeed = 1.7f;
    [SerializeField] private float sprintStepLength = 1.5f;
    /// <summary>
    /// Assigned here but not read by any method in this class.
    /// </summary>
    [SerializeField] private float stepInterval = 5f;
    [SerializeField] private float rotateSpeed = 5f;
    /// <summary>
    /// Used in Update as a downward displacement per second while not grounded; at 60 fps that is
    /// 1800 / 60 = 30 units in one frame.
    /// </summary>
    private float gravity = 1800f;

    [SerializeField] private bool canCrouch = true;


    [SerializeField] private float crouchSpeed = 1.5f;
    [SerializeField] private float crouchStepLength = 2f;


    /// <summary>
    /// Copied into cacheChangePositionDelay in Awake.
    /// </summary>
    [SerializeField] private float changePositionDelay = 3f;


    /// <summary>
    /// UpdateFollow tests the walk threshold first, so with all three at 500 any distance up to 500
    /// selects walkSpeed.
    /// </summary>
    [SerializeField] private float followWalkDistance = 500f;
    [SerializeField] private float followRunDistance = 500f;
    [SerializeField] private float followSprintDistance = 500f;
    [SerializeField] private float stoppingFollowDistance;

    /// <summary>
    /// UpdateAttack may trigger a fire animation only within this distance.
    /// </summary>
    [SerializeField] private float maxShoothingDistance = 3f;
    [SerializeField] private float minShoothingDistance;


    [SerializeField] private Transform target;

    /// <summary>
    /// fireOK is set when a Fire or Fire2 trigger is sent and cleared only by AttackDelay; while it
    /// is set, UpdateAttack neither fires again nor chases.
    /// </summary>
    private bool walkOK, fireOK;

    private GameObject[] monster2 = new GameObject[50];
    private GameObject[] monster3 = new GameObject[30];

    /// <summary>
    /// Update chases within 17 units and attacks within attackRange (6 by default).
    /// </summary>
    private float detectionRange = 17f;
    public float attackRange = 6f;
    public float attackCooldown = 4f;
    private NavMeshAgent navMeshAgent;
    private AudioSource audioSource;

    private bool rightWalk, leftWalk, backWalk;

    private Vector3 rightPos, leftPos, backPos;

    private Transform enemyTarget;
    private Transform aimTarget, aimTarget2, enemyTarget2;

    private float speed, stepCycle, nextStep;

    private bool isCrouch;

    private RaycastHit raycastHit;

    private bool nextCrouch;

    private float cacheChangePositionDelay;

    private GameObject player;

    private bool targeting;

    private GameObject enemyT;

    private bool reloadOnce;

    private int monstLen;

    private GameObject area;

    private int hpDummy;

    private int monstLen2, monstLen3;

    private float tmpDis, tmpDis2, tmpDis4;

    private float nearDis2, nearDis4;

    private float nearDis;

    private GameObject targetObj;

    private bool isGrounded;

    private GameObject enemyMaster;
    public AudioClip footSound;

    public GameObject clawL, clawR, clawU;

    public AudioClip swordSwingSound;

    private GameObject gameManager;

    private GameManager1 manager;

    private bool gameStart;

    private BoxCollider boxL, boxR, boxU;

    private Animator anim;

    private bool attackOK;

    private float searchCounter;

    private UnityEngine.Rigidbody rigid;

    private float enemyDistance;

    private bool soundOK;

    private bool clearOK;

    private UnityEngine.CharacterController chara;
    private UnityEngine.Vector3 mov;

    private float distance;

    private UnityEngine.Vector3 dia;
    private float diz;

    private float enemyPos;

    private bool stop;

    private float distanceToPlayer;

    private PlayerAction playerA;

    private bool killOnce;

    /// <summary>
    /// Starts at 0, so the first attack can happen once Time.time exceeds attackCooldown.
    /// </summary>
    private float lastAttackTime;

    private GameObject master;

    public GameObject bladeEffect;

    public AudioClip blockSound;

    public AudioClip groundSound;

    public GameObject groundEffect;

    public GameObject groundPos;

    /// <summary>
    /// Set by ShieldOn and cleared only when a particle BSword hit is blocked; while it is set,
    /// trigger BSword hits are blocked instead of dealing damage.
    /// </summary>
    private bool shieldOK;

    public GameObject shield;

    public GameObject stopEffect;

    public AudioClip stopSound;

    public GameObject[] bodyParts1;
    public GameObject bodyParts2;

    /// <summary>
    /// Lockout shared by every damage path; once set, further hits are ignored until DamageDelay
    /// runs.
    /// </summary>
    private bool damageOnce;

    /// <summary>
    /// Refreshed from GameManager1 statics on each active Update; damage is an attack point minus
    /// enemyDP.
    /// </summary>
    private float playerAP1, playerAP2, enemyDP;

    private bool divisionOK;

    protected virtual void Awake()
    {
        // Claw colliders start disabled and are enabled only through the On methods further down.
        boxL = clawL.GetComponent<BoxCollider>();
        boxR = clawR.GetComponent<BoxCollider>();
        boxU = clawU.GetComponent<BoxCollider>();

        boxL.enabled = false;
        boxR.enabled = false;
        boxU.enabled = false;

        rigid = this.GetComponent<UnityEngine.Rigidbody>();

        chara = this.GetComponent<UnityEngine.CharacterController>();

        // Needs an active scene object named GameManager carrying GameManager1, because Update
        // reads manager every frame.
        gameManager = UnityEngine.GameObject.Find("GameManager");

        manager = gameManager.GetComponent<GameManager1>();

        anim = this.GetComponent<Animator>();

        navMeshAgent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();

        stepCycle = 0;
        // stepCycle is 0 here, so nextStep also starts at 0.
        nextStep = stepCycle / 2;

        cacheChangePositionDelay = changePositionDelay;

        // Per-prefab overrides chosen by clone name: Enemy6 clones attack every 2.7 s, Enemy5
        // clones reach 7 units.
        if (this.gameObject.name == "Enemy6(Clone)")
        {
            attackCooldown = 2.7f;
        }
        if (this.gameObject.name == "Enemy5(Clone)")
        {
            attackRange = 7f;
        }
    }

    protected virtual void Update()
    {
        gameStart = manager.GameStart();

        // Nothing moves before the game starts, after clear, or while a TSword hit keeps stop set.
        if (gameStart == false || clearOK == true || stop == true)
        {
            return;
        }

        // The agent is switched off while the controller falls, so the NavMeshAgent does not hold
        // the body in place; it is switched back on once grounded.
        if (chara.isGrounded == false && chara.enabled == true)
        {
            mov = Vector3.zero;
            mov.y -= gravity;
            chara.Move(mov * Time.deltaTime);
            navMeshAgent.enabled = false;
        }

        if (chara.isGrounded == true)
        {
            navMeshAgent.enabled = true;
        }

        playerAP1 = GameManager1.attackPoint;
        playerAP2 = GameManager1.defensePoint;

        enemyDP = GameManager1.enemyDefensePoint;

        EnemyHealth enemyH = GetComponent<EnemyHealth>();

        // A dead creature retriggers Death on each frame and returns before any movement or attack
        // logic.
        killOnce = enemyH.KillOnce();

        if (killOnce)
        {

            anim.SetTrigger("Death");

            return;
        }
        // The player is looked up every frame; if none is found, enemyTarget keeps the transform
        // found earlier.
        player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {

            playerA = player.GetComponent<PlayerAction>();
            enemyTarget = player.transform;

        }

        if (enemyTarget == null)
        {
            // The coroutine searches synchronously before its first yield, so enemyTarget is
            // already set in the same frame when a Player exists.
            StartCoroutine("SearchEnemy2");
        }

        // Calculate the distance between the player and the enemy
        if (player != null)
        {
            dia = player.transform.position - transform.position;
            diz = UnityEngine.Vector3.SqrMagnitude(dia);
            // The square root of the squared magnitude is the plain distance to the player.
            distanceToPlayer = Mathf.Sqrt(diz);
        }

        // Check if the player is within the detection range
        if (player != null && distanceToPlayer < detectionRange)
        {


            // Example: at distance 10 the creature chases; at 4 with the cooldown elapsed it turns
            // and attacks; at 4 during the cooldown it chases.
            Debug.Log("PLAYER1");
            // Check if the player is within attack range
            if (distanceToPlayer < attackRange)
            {

                Debug.Log("PLAYER2");


                // Check if enough time has passed since the last attack
                if (Time.time - lastAttackTime > attackCooldown)
                {
                    // Check if the player is within melee attack range
                    if (distanceToPlayer < attackRange &&  enemyTarget != null && enemyTarget.tag == "Player")
                    {
                        // Slerp turns only a fraction of the way each call, rotateSpeed ×
                        // deltaTime, about 5 × 0.016 ≈ 0.08 at 60 fps.
                        UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.LookRotation(enemyTarget.position - transform.position);
                        transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);

                        AttackPlayer();
                        // The cooldown restarts even when AttackPlayer does nothing because
                        // attackOK is still set.
                        lastAttackTime = Time.time;
                    }
                    else
                    {
                        MoveTowardsPlayer();
                    }
                }
                else
                {
                    MoveTowardsPlayer();
                }
            }
            else
            {
                MoveTowardsPlayer();
            }
        }
        else
        {
            RandomMovement();
        }
    }


    public void FireDelay()
    {


    }

    public void ShieldE()
    {
    }

    private void MoveTowardsPlayer()
    {
        anim.SetBool("Walk", true);

        // The agent is disabled while airborne, so SetDestination is called only when the agent is
        // on the mesh.
        if (navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.SetDestination(enemyTarget.position);
        }
    }


    public void GroundSound()
    {
        audioSource.PlayOneShot(groundSound);
        // The ground effect clone is destroyed after 2 seconds.
        Destroy(UnityEngine.Object.Instantiate(groundEffect, groundPos.transform.position, transform.rotation), 2f);
    }

    private void AttackPlayer()
    {
        // Attack the player
        if (attackOK == false)
        {
            // attackOK blocks new attacks until the invoked AttackDelay clears it.
            attackOK = true;

            // The int overload of Random.Range excludes the upper bound, so attackType is 0 or 1
            // and exactly one of the two attacks plays.
            int attackType = UnityEngine.Random.Range(0, 2);

            if (attackType == 0 ){
                anim.CrossFade("Attack1", 0.2f);
            }

            if (attackType == 1)
            {
                anim.CrossFade("Attack2", 0.2f);
            }

            // Creature1 clones stay locked in their attack for 3 s, every other object for 1.5 s.
            if (this.gameObject.name == "Creature1(Clone)")
            {
                Invoke("AttackDelay", 3f);
            }
            else
            {
                Invoke("AttackDelay", 1.5f);
            }
        }

    }

    public void DodgeA()
    {
    }

    /// <summary>
    /// A random point within a radius of 10 around the enemy is snapped to the nearest NavMesh
    /// position within 10 units. The destination is set only when the sample succeeds, the last
    /// destination is reached, and the agent is on the mesh, so SetDestination is never called
    /// off-mesh.
    /// </summary>
    private void RandomMovement()
    {
        // insideUnitSphere also offsets the point vertically; SamplePosition's 10-unit search
        // pulls it back onto the mesh or reports no hit.
        UnityEngine.Vector3 randomDir = UnityEngine.Random.insideUnitSphere * 10f + transform.position;
        anim.SetBool("Walk", true);
        UnityEngine.AI.NavMeshHit hit;
        bool found = NavMesh.SamplePosition(randomDir, out hit, 10f, NavMesh.AllAreas);
        if (found && navMeshAgent.isOnNavMesh && !navMeshAgent.pathPending && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
        {
            navMeshAgent.SetDestination(hit.position);
        }
    }


    private void FixedUpdate()
    {
    }

    private System.Collections.IEnumerator SearchEnemy()
    {
        // Picks the nearest Dummy-tagged object as enemyTarget2, keeps it for 7 seconds, then
        // clears it.
        nearDis = 0;


        GameObject[] monsters = UnityEngine.GameObject.FindGameObjectsWithTag("Dummy");

        monstLen = monsters.Length;


        if (monstLen != 0)
        {
            foreach (UnityEngine.GameObject dummy in UnityEngine.GameObject.FindGameObjectsWithTag("Dummy"))
            {
                tmpDis = UnityEngine.Vector3.Distance(dummy.transform.position, transform.position);

                // A nearDis of 0 counts as "no nearest yet", so the first object found is always
                // taken.
                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = dummy;
                }

            }
            // Reached only when at least one Dummy was found, so targetObj is set by the loop
            // above.
            enemyTarget2 = targetObj.transform;
        }

        yield return new WaitForSeconds(7f);

        enemyTarget2 = null;


    }

    private System.Collections.IEnumerator SearchEnemy2()
    {
        // Same nearest-object search as SearchEnemy, over Player-tagged objects, writing
        // enemyTarget; the 15-second wait that follows changes no state.
        nearDis = 0;


        GameObject[] monsters = UnityEngine.GameObject.FindGameObjectsWithTag("Player");

        monstLen = monsters.Length;


        if (monstLen != 0)
        {
            foreach (UnityEngine.GameObject foundPlayer in UnityEngine.GameObject.FindGameObjectsWithTag("Player"))
            {
                tmpDis = UnityEngine.Vector3.Distance(foundPlayer.transform.position, transform.position);

                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = foundPlayer;

                }

            }
            enemyTarget = targetObj.transform;
        }

        yield return new WaitForSeconds(15f);


    }

    private void BackEnd()
    {

        // Resets both strafe flags and the Back float together with backWalk, so the animator and
        // the flag return to idle in one call.
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetFloat("Back", 0f);

        backWalk = false;
    }

    public void AttackDelay()
    {

        // Ends an attack and also disables all three claw colliders, so a collider left on by an
        // interrupted animation does not keep dealing hits.
        fireOK = false;
        attackOK = false;

        clawR.GetComponent<BoxCollider>().enabled = false;
        clawL.GetComponent<BoxCollider>().enabled = false;

        clawU.GetComponent<BoxCollider>().enabled = false;
    }

    private void RightEnd()
    {
        // RightEnd and LeftEnd clear both strafe flags; they differ only in which walk flag they
        // reset.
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



    public void SwordP()
    {

        // soundOK is true only while OnTriggerStay is reporting a Rader trigger, so the swing is
        // audible only then.
        if (soundOK == true){

            audioSource.PlayOneShot(swordSwingSound);

        }
    }

    public void FootP()
    {
        // Plays at the creature's position with volume 2, independent of the AudioSource.
        UnityEngine.AudioSource.PlayClipAtPoint(footSound, transform.position, 2f);


    }




    public void RBoxOff()
    {
        // Each claw has an On/Off pair; a claw hurts only between its On and Off calls, or until
        // AttackDelay switches it off.
        clawR.GetComponent<BoxCollider>().enabled = false;
    }

    public void RBoxOn()
    {
        clawR.GetComponent<BoxCollider>().enabled = true;
    }


    public void LBoxOn()
    {
        clawL.GetComponent<BoxCollider>().enabled = true;

    }

    public void LBoxOff()
    {
        clawL.GetComponent<BoxCollider>().enabled = false;

    }

    public void UBoxOn()
    {
        clawU.GetComponent<BoxCollider>().enabled = true;

    }

    public void UBoxOff()
    {
        clawU.GetComponent<BoxCollider>().enabled = false;

    }





    //적 인식 => 추적

    protected virtual void UpdateAIStates()
    {


        if (enemyTarget == null)
        {

            if (enemyTarget != null)
            {
                UpdateFollow();
            }
            else
            {
                // ai is just patroling around and looking for the player

                navMeshAgent.speed = runSpeed;
            }

            return;
        }
    }

    protected virtual void UpdateFollow()
    {
        // Nothing happens without a target or while the agent is disabled, such as when airborne
        // or frozen.
        if (enemyTarget == null || navMeshAgent.enabled == false)
        {
            return;
        }


        UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.LookRotation(enemyTarget.position - transform.position);
        transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);


        distance = UnityEngine.Vector3.Distance(transform.position, enemyTarget.position);

            // keep following the other object until it gets close enough
            // then it gets control again closer to the character

            navMeshAgent.stoppingDistance = stoppingFollowDistance;

            // Thresholds are checked in walk, run, sprint order; a distance beyond all three
            // leaves the speed unchanged.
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

        // A Friend stops here while player is the object currently tagged Player, and an Enemy
        // stops when player is tagged Dummy; only other cases reach UpdateAttack.
        if (this.gameObject.tag == "Friend" && player == foundPlayer)
        {

            return;

        }

        if (this.gameObject.tag == "Enemy" && player.tag == "Dummy")
        {
            return;
        }

        UpdateAttack();


        if (player == null && this.gameObject.tag == "Friend")
        {
            StartCoroutine("SearchEnemy3");
        }

    }

    public void JumpA()
    {
        anim.SetTrigger("Jump2");
    }

    protected virtual void UpdateAttack()
    {
        // Strafing, a missing target, or an agent that is off or not on the mesh skips the attack
        // logic.
        if (enemyTarget == null || navMeshAgent.enabled == false || leftWalk == true || rightWalk == true || navMeshAgent.isOnNavMesh == false)
        {
            return;
        }


        EnemyHealth enemyH = GetComponent<EnemyHealth>();

        killOnce = enemyH.KillOnce();

        if (killOnce)
        {

            anim.SetTrigger("Death");

            return;
        }

        distance = UnityEngine.Vector3.Distance(transform.position, enemyTarget.position);

        // A 1-in-50 roll per call makes the creature pause for this call instead of moving.
        if (UnityEngine.Random.Range(0, 50) == 0)
        {
            navMeshAgent.isStopped = true;
            anim.SetBool("Walk", false);
            walkOK = false;
        }

        else
        {
            // Chases between 1.5 and 25 units unless a fire is pending; closer than 1.5 it stops,
            // and at exactly 1.5 the previous state is kept.
            if (distance < 25f && distance > 1.5f &&  fireOK == false)
            {
                walkOK = true;

                navMeshAgent.isStopped = false;

                anim.SetBool("Walk", true);

                navMeshAgent.SetDestination(enemyTarget.position);
            }
            else
            {
                if (distance < 1.5f)
                {
                    walkOK = false;

                    anim.SetBool("Walk", false);
                    navMeshAgent.isStopped = true;



                }

            }

            
        }




        // Random.Range(0, 10) < 5 gives a 50% roll. Either branch then fires on nowSkill < 40 out of
        // 70, which is about 57%, and only if no fire is already pending.
        if (UnityEngine.Random.Range(0, 10) < 5 && distance > 0f && distance < maxShoothingDistance)
        {



            // Values 0–39 of 0–69 fire, one of two triggers at random, and the agent halts so the
            // animation plays in place.
            int nowSkill = UnityEngine.Random.Range(0, 70);

            anim.SetBool("Walk", true);


            if (nowSkill < 40 && fireOK == false)
            {
                navMeshAgent.isStopped = true;

                if(UnityEngine.Random.Range(0, 2) == 0)
                {
                    anim.SetTrigger("Fire");
                }
                else
                {
                    anim.SetTrigger("Fire2");
                }
                
                fireOK = true;
            }


            //사격 구현

            UnityEngine.Quaternion targetRotation = UnityEngine.Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = UnityEngine.Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        }
        else
        {
            // When the 50% roll fails, firing is still tried within range, but without turning
            // toward the target.
            if(distance <= maxShoothingDistance)
            {
                anim.SetBool("Walk", true);

                int nowSkill = UnityEngine.Random.Range(0, 70);

                if (nowSkill < 40 && fireOK == false)
                {
                    navMeshAgent.isStopped = true;

                    if (UnityEngine.Random.Range(0, 2) == 0)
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

    }

    private void OnTriggerEnter(UnityEngine.Collider other)
    {


        
        // An unshielded BSword hit deals playerAP2 − enemyDP through TakeDamage3; a shielded one
        // only plays block effects; both lock damage for 0.2 s.
        if (other.gameObject.tag == "BSword")
        {
            if(damageOnce == false && shieldOK == false)
            {
                damageOnce = true;

                GetComponent<EnemyHealth>().TakeDamage3(other.transform.position, other.transform.position, playerAP2 - enemyDP, other, null);

                Invoke("DamageDelay", 0.2f);


            }
            else if (damageOnce == false && shieldOK == true)
            {

                damageOnce = true;

                Destroy(UnityEngine.Object.Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation), 0.8f);
                anim.SetTrigger("SDamage");
                audioSource.PlayOneShot(blockSound);

                Invoke("DamageDelay", 0.2f);
            }

        }

        if (other.gameObject.tag == "Mine")
        {

            if(damageOnce == false)
            {
                damageOnce = true;

                anim.SetTrigger("Damage");

                // Destroy is deferred to the end of the frame, so other.transform is still
                // readable on the next line.
                Destroy(other.gameObject);

                GetComponent<EnemyHealth>().TakeDamage2(other.transform.position, other.transform.position, playerAP2 - enemyDP, other, null);

                Invoke("DamageDelay", 0.4f);
            }

            
        }

        // A TSword hit freezes the creature: animator and agent are off and stop halts Update
        // until the Stop coroutine undoes it.
        if (other.gameObject.tag == "TSword")
        {
            if(damageOnce == false)
            {
                damageOnce = true;

                Destroy(other.gameObject);

                audioSource.PlayOneShot(stopSound);

                anim.enabled = false;

                stopEffect.SetActive(true);

                navMeshAgent.enabled = false;

                stop = true;

                StartCoroutine("Stop");

                Invoke("DamageDelay", 0.4f);

            }

        }

    }

    private System.Collections.IEnumerator Stop()
    {


        // After 5 seconds the freeze is lifted and movement resumes on the next Update.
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
    public void PlayerTarget()
    {
        // Uses the player found by the most recent Update.
        enemyTarget = player.transform;
    }

    /// <summary>
    /// Any trigger other than Rader that reports a stay clears soundOK, so with several overlapping
    /// triggers the last one reported decides.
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

    public void EnemyHit2(UnityEngine.Vector3 other2, UnityEngine.GameObject other)
    {
        // A melee hit switches the target to the player, turns off the hitting trail, gives the
        // player stamina and deals playerAP1 − enemyDP.
        if (damageOnce == false)
        {
            damageOnce = true;

            other.gameObject.GetComponent<TrailCollider>().Off();

            enemyTarget = player.transform;


            playerA.SwordDamageGunStaminaPlus();

            GetComponent<EnemyHealth>().TakeDamage(other2, other2, playerAP1 - enemyDP, other.gameObject.GetComponent<MeshCollider>(), null);

            Invoke("DamageDelay", 0.25f);
        }

    }

    private void OnParticleCollision(GameObject other)
    {
        

        // Shielded: the shield is used up, the effect's parent object is destroyed and no damage
        // is dealt.
        if (other.gameObject.CompareTag("BSword"))
        {
            if (damageOnce == false && shieldOK == true)
            {

                damageOnce = true;

                shieldOK = false;

                Destroy(UnityEngine.Object.Instantiate(bladeEffect, transform.position, transform.rotation), 0.8f);

                EnemyHealth enemyH = GetComponent<EnemyHealth>();

                Destroy(other.gameObject.transform.parent.gameObject);

                audioSource.PlayOneShot(blockSound);

                Invoke("DamageDelay", 0.45f);



            }

        }
        // Runs after the block above; since that block set damageOnce, one particle hit is either
        // blocked or deals damage, never both. Damage is 10% of playerAP1, e.g. 50 × 0.1 = 5.
        if (other.gameObject.CompareTag("BSword"))
        {

            if (damageOnce == false && shieldOK == false)
            {
                damageOnce = true;

                Destroy(other.gameObject.transform.parent.gameObject);

                GetComponent<EnemyHealth>().TakeDamage(other.gameObject.transform.position, other.gameObject.transform.position, playerAP1 * 0.1f, null, null);

                Invoke("DamageDelay", 0.45f);


            }

        }
    }

    private void DamageDelay()
    {
        // Invoked after 0.2–0.45 s depending on the hit type, reopening the creature to damage.
        damageOnce = false;
    }
}
