/*
 * Drives a NavMeshAgent character that falls under its own gravity, tracks the object tagged
 * Player, and chases, attacks or wanders depending on distance. Update handles grounding,
 * refreshes the player reference and picks between MoveTowardsPlayer, AttackPlayer and
 * RandomMovement. FixedUpdate starts a nearest-player search whenever no target is held. The
 * attackOK and fireOK latches and the three claw colliders are reset together by AttackDelay. The
 * public no-argument methods toggle colliders, play sounds or spawn projectiles when called from
 * outside. UpdateFollow and UpdateAttack form a separate chase-and-fire routine with its own
 * random pauses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]
public class FriendController2 : MonoBehaviour 
{
    public float detectionRange = 17f;
    public float attackRange = 6f;
    public float attackCooldown = 4f;
    /// <summary>
    /// Downward speed in units per second, passed to CharacterController.Move while airborne; at 60
    /// frames per second that is 1800/60 = 30 units per frame.
    /// </summary>
    private float gravity = 1800f;
    [SerializeField]
    private float walkSpeed = 1.7f;
    [SerializeField]
    private float walkStepLength = 1.5f;
    [SerializeField]
    private float runSpeed = 1.7f;
    [SerializeField]
    private float runStepLength = 1.5f;
    [SerializeField]
    private float sprintSpeed = 1.7f;
    [SerializeField]
    private float sprintStepLength = 1.5f;
    [SerializeField]
    private float stepInterval = 5f;
    [SerializeField]
    private float rotateSpeed = 5f;
    [SerializeField]
    private bool canCrouch = true;
    [SerializeField]
    private float crouchSpeed = 1.5f;
    [SerializeField]
    private float crouchStepLength = 2f;
    [SerializeField]
    private float changePositionDelay = 3f;
    /// <summary>
    /// UpdateFollow tests these three thresholds in the order walk, run, sprint; with all three at
    /// 500, any distance up to 500 picks walkSpeed, and a larger one leaves the speed unchanged.
    /// </summary>
    [SerializeField]
    private float followWalkDistance = 500f;
    [SerializeField]
    private float followRunDistance = 500f;
    [SerializeField]
    private float followSprintDistance = 500f;
    [SerializeField]
    private float stoppingFollowDistance;
    [SerializeField]
    private float minShoothingDistance;
    [SerializeField]
    private float maxShoothingDistance = 3f;
    [SerializeField]
    private Transform target = null;

    /// <summary>
    /// Fixed-size arrays of 30 and 50 empty slots, allocated when the component is created.
    /// </summary>
    GameObject[] monster3 = new GameObject [30];
    GameObject[] monster2 = new GameObject [50];
    private bool walkOK;
    private bool fireOK;
    private NavMeshAgent navMeshAgent;
    private AudioSource audioSource;
    private bool rightWalk = false;
    private bool leftWalk = false;
    private bool backWalk = false;
    private Vector3 rightPos;
    private Vector3 leftPos;
    private Vector3 backPos;

    private Transform enemyTarget = null;
    private Transform aimTarget = null;
    private Transform aimTarget2 = null;
    private Transform enemyTarget2 = null;
    private float speed;
    private bool isCrouch;
    private float stepCycle;
    private float nextStep;
    private RaycastHit raycastHit;
    private bool nextCrouch;
    private float cacheChangePositionDelay;
    private GameObject player;
    private bool targeting = false;
    GameObject enemyT = null;

    private bool reloadOnce;
    int monstLen = 0;
    GameObject area = null;

    int hpDummy = 0;
    int monstLen2 = 0;
    int monstLen3 = 0;

    float tmpDis = 0;
    float tmpDis2 = 0;
    float tmpDis4 = 0;

    float nearDis2 = 0;
    float nearDis4 = 0;
    float nearDis = 0;

    GameObject targetObj = null;
    private bool isGrounded;
    private GameObject enemyMaster;

    GameObject gameManager = null;
    GameManager1 manager = null;
    private bool gameStart = false;
    private Animator anim;
    private float searchCounter = 0f;
    private float enemyDistance = 0f;
    private bool soundOK = false;
    private bool clearOK = false;

    private CharacterController chara;
    private Vector3 mov;
    private float distance;
    private Vector3 dia;
    private float diz;
    private float enemyPos;
    private bool stop;
    private float distanceToPlayer;
    private PlayerAction playerA;
    private bool killOnce;
    private float lastAttackTime;
    public AudioClip footSound;
    public GameObject clawL;
    public GameObject clawR;
    public GameObject clawU;
    public AudioClip swordSwingSound;
    private BoxCollider boxL;
    private BoxCollider boxR;
    private BoxCollider boxU;
    private bool attackOK;
    private Rigidbody rigid;
    private bool shieldOK;
    private bool damageOnce;
    public GameObject blockEffect;
    public AudioClip blockSound;
    public GameObject demonAttack;
    public Transform firePos;
    public AudioClip demonSound;
    private float playerAP1;
    private float playerAP2;
    private float enemyDP;

    /// <summary>
    /// Caches components and turns the three claw colliders off until RBoxOn, LBoxOn or UBoxOn
    /// enables them. Expects clawL, clawR and clawU to be assigned and a GameObject named
    /// GameManager to be in the scene; if any is missing, this throws.
    /// </summary>
    protected virtual void Awake()
    {
        boxL = clawL.GetComponent<BoxCollider>();
        boxR = clawR.GetComponent<BoxCollider>();
        boxU = clawU.GetComponent<BoxCollider>();
        boxL.enabled = false;
        boxR.enabled = false;
        boxU.enabled = false;

        rigid = GetComponent<Rigidbody>();
        chara = GetComponent<CharacterController>();

        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();

        anim = GetComponent<Animator>();

        navMeshAgent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();

        stepCycle = 0f;
        // stepCycle starts at 0, so nextStep is 0 too.
        nextStep = stepCycle/2f;

        cacheChangePositionDelay = changePositionDelay;


        // Instantiated copies get the (Clone) suffix, so these name checks tune spawned instances
        // only: Enemy6 attacks every 2.7 s and Enemy5 reaches 7 units, whatever the inspector
        // says.
        if(this.gameObject.name == "Enemy6(Clone)")
        {
            attackCooldown = 2.7f; 
        }
        if(this.gameObject.name == "Enemy5(Clone)")
        {
            attackRange =  7f;
        }
    }
        
    protected virtual void Update()
    { 
        // While airborne the agent is disabled, so only the CharacterController moves the body. On
        // landing the agent comes back and the Rigidbody turns kinematic, so physics no longer
        // pushes it.
        if(!chara.isGrounded && chara.enabled)
        {
            mov = Vector3.zero;
            mov.y -= gravity;
            chara.Move(mov * Time.deltaTime);
            navMeshAgent.enabled = false;
        }
        if(chara.isGrounded)
        {
            rigid.useGravity = false;
            rigid.isKinematic = true;
            navMeshAgent.enabled = true;
        }
        // Reads the static attack point every frame; OnParticleCollision blocks magic only while
        // it is under 30.
        playerAP1 = GameManager1.currentAttackPoint;
        // Looked up every frame. player is null when no object is tagged Player, and playerA then
        // keeps its previous value.
        player = GameObject.FindGameObjectWithTag("Player");
        if(player != null)
        {
            playerA = player.GetComponent<PlayerAction>(); 
        }
        if(enemyTarget == null)
        {
            GameObject foundPlayer = GameObject.FindGameObjectWithTag("Player");
            if(foundPlayer != null)
            enemyTarget = foundPlayer.transform;
        }
        // Any rigidbody drift above 1 unit per second is cancelled outright rather than damped.
        if(rigid.linearVelocity.magnitude > 1)
        {

            rigid.linearVelocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;

        }
        if(enemyTarget != null)
        {   
        dia = enemyTarget.position - transform.position;
        distanceToPlayer = Vector3.Distance(transform.position, enemyTarget.position);
        }
        // distanceToPlayer keeps its last value when there is no target, so without one the
        // character wanders.
        if(enemyTarget != null && distanceToPlayer < detectionRange)
        {
            if(distanceToPlayer < attackRange)
            {
                    
                // lastAttackTime starts at 0, so the first attack can come once Time.time passes
                // attackCooldown, e.g. after 4 s. The Slerp turns only part of the way on each
                // attack frame: at 60 fps with rotateSpeed 5 that is about 0.083 of the remaining
                // angle.
                if(Time.time-lastAttackTime > attackCooldown && enemyTarget != null && enemyTarget.tag == "Player")
                {
                    var targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
                    AttackPlayer();
                    lastAttackTime = Time.time;
                }
                else
                {
                    // Inside attack range but still cooling down, the character wanders instead of
                    // standing still.
                    RandomMovement();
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



    /// <summary>
    /// Sets the destination on every frame the target is in detection range; when off the mesh it
    /// only plays the walk animation.
    /// </summary>
    void MoveTowardsPlayer()
    {
        anim.SetBool("Walk", true);
        if(navMeshAgent.isOnNavMesh)
        {
            navMeshAgent.SetDestination(enemyTarget.transform.position);
        }
    }

    void AttackPlayer()
    {
            Debug.Log("AttackPlayer called");
        // attackOK stays latched for 0.3 s until AttackDelay clears it, so repeated calls in that
        // window do nothing. Objects not named Boss(Clone) set no trigger here and only take the
        // latch.
        if(!attackOK)
        {
            attackOK = true;
        if(this.gameObject.name == "Boss(Clone)")
        {
            // Random.Range with ints excludes the upper bound, so attackType is 0 to 3 and each of
            // the four triggers has equal odds.
            int attackType = UnityEngine.Random.Range(0, 4);
            if(attackType == 0)
            {
                anim.SetTrigger("Attack1");
            }
            if(attackType == 1)
            {
                anim.SetTrigger("Attack2");
            }
            if(attackType == 2)
            {
                anim.SetTrigger("Attack3");
            }
            if(attackType == 3)
            {
                anim.SetTrigger("Attack4");
            }
        }

        Invoke("AttackDelay", 0.3f);
        }
    }

    public void BoxOff()
    {
    }
    /// <summary>
    /// Spawns demonAttack at firePos and plays the firing sound; each projectile is destroyed 2 s
    /// later.
    /// </summary>
    public void Shoot()
    {
        audioSource.PlayOneShot(demonSound);
        GameObject shot = Instantiate(demonAttack, firePos.position, firePos.rotation);
        Destroy(shot, 2f);
    }   

    public void ShieldE()
    {
    }

     public void BackA()
     {
     }
     public void DodgeA()
     {
     }
        
    /// <summary>
    /// Uses the player reference cached by Update, which is null if no Player-tagged object was
    /// found that frame.
    /// </summary>
    public void PlayerTarget()
    {
        enemyTarget = player.transform;
    }
    public bool ShieldOK()
    {
        return shieldOK;
    }

    public void ShieldOn()
    {
        shieldOK = true;
    }
    public void FireDelay()
    {
    }

    private void RandomMovement()
    {
        // Once the last destination is reached, picks a point within 10 units that SamplePosition
        // snaps onto the mesh; a failed sample sends the agent nowhere.
        Vector3 randomPosition = Random.insideUnitSphere * 10f + transform.position;
        anim.SetBool("Walk", true);
        bool found = NavMesh.SamplePosition(randomPosition, out NavMeshHit navMeshHit, 10f, NavMesh.AllAreas);
        if(found && navMeshAgent.isOnNavMesh && !navMeshAgent.pathPending && navMeshAgent.remainingDistance <= navMeshAgent.stoppingDistance)
        {
            navMeshAgent.SetDestination(navMeshHit.position); 
        }
    }
    /// <summary>
    /// Starts a new SearchEnemy2 coroutine on every physics step while enemyTarget is null. Each
    /// run sets the target at once if a Player exists and then idles for 15 s, so several runs can
    /// be alive at the same time.
    /// </summary>
    void FixedUpdate()
    {

            if(enemyTarget == null)
           StartCoroutine("SearchEnemy2");
            
    }

    /// <summary>
    /// Picks the nearest SpawnP object, holds it in enemyTarget2 for 7 s, then clears it. nearDis 0
    /// means nothing has been chosen yet, so with distances 8 then 3 the choice goes to 8, then to
    /// 3.
    /// </summary>
    IEnumerator SearchEnemy()
    {
        nearDis = 0;
        GameObject[] monster = GameObject.FindGameObjectsWithTag("SpawnP");
        monstLen = monster.Length;
        if(monstLen == 0)
        {
        }
        else{
      
       foreach(GameObject monst in GameObject.FindGameObjectsWithTag("SpawnP"))
       {
       tmpDis = Vector3.Distance(monst.transform.position, transform.position);

       if(nearDis == 0||nearDis > tmpDis)
       {
           nearDis = tmpDis;
           targetObj = monst;
       }
       }
        enemyTarget2 = targetObj.transform;
        }
        yield return new WaitForSeconds(7);
        enemyTarget2 = null;
    }
    /// <summary>
    /// Runs the same nearest-object search over Player-tagged objects and writes enemyTarget. If
    /// none is found, the target stays null and FixedUpdate tries again.
    /// </summary>
    IEnumerator SearchEnemy2()
    {
        nearDis = 0;
        GameObject[] monster = GameObject.FindGameObjectsWithTag("Player");
        monstLen = monster.Length;
        if(monstLen == 0)
        {
        }
        else
        {
         foreach(GameObject monst in GameObject.FindGameObjectsWithTag("Player"))
       {
       tmpDis = Vector3.Distance(monst.transform.position, transform.position);

       if(nearDis == 0||nearDis > tmpDis)
       {
           nearDis = tmpDis;
           targetObj = monst;
       }
       }
        enemyTarget = targetObj.transform;   
        }  
        yield return new WaitForSeconds(15);


    }    
    /// <summary>
    /// BackEnd, RightEnd and LeftEnd each clear the side-step animator flags and their own walk
    /// flag; BackEnd also zeroes the Back float.
    /// </summary>
    private void BackEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetFloat("Back", 0);
        backWalk = false;
    }
    /// <summary>
    /// Resets both latches and disables all three claw colliders; AttackPlayer schedules it 0.3 s
    /// after each attack starts.
    /// </summary>
    public void AttackDelay() {
        fireOK = false;
        attackOK = false;
        boxR.enabled = false;
        boxL.enabled = false;
        boxU.enabled = false;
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

    public void SwordP()
    {
        // The swing sound plays only while soundOK is true, i.e. the latest OnTriggerStay or
        // OnTriggerExit call left it set by a Rader-tagged collider.
        if(soundOK)
        {
        audioSource.PlayOneShot(swordSwingSound);
        }
    }
    
    public void FootP()
    {
        // Plays at the character's position with volume 2, through a temporary source rather than
        // audioSource.
        AudioSource.PlayClipAtPoint(footSound, this.transform.position, 2);
    }
    /// <summary>
    /// Each of these six methods toggles one claw collider; AttackDelay switches all three off
    /// together.
    /// </summary>
    public void RBoxOff()
    {
        boxR.enabled = false;
    }
    public void RBoxOn()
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
    /// With no target, sets the agent to run speed; with a target, it changes nothing.
    /// </summary>
    protected virtual void UpdateAIStates()
    {
        if(enemyTarget == null)
        {
             if(enemyTarget != null)
            {
           
            UpdateFollow();
            return;
            }
            navMeshAgent.speed = runSpeed;
        }
    }
    /// <summary>
    /// Turns toward the target, picks a speed band, then hands over to UpdateAttack unless an early
    /// return applies. A Friend stops here while player is the current Player-tagged object, and an
    /// Enemy stops when player is tagged Dummy.
    /// </summary>
    protected virtual void UpdateFollow()
    {
        if (enemyTarget == null || !navMeshAgent.enabled)
        {
            return;
        }
        var targetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
        distance = Vector3.Distance(this.transform.position, enemyTarget.position);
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
        if(gameObject.tag == "Friend" && player == foundPlayer)
        {
          
            return;
        }
        if(gameObject.tag == "Enemy" && player.tag == "Dummy")
        return;
        UpdateAttack();
        if(player == null && gameObject.tag == "Friend")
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
        // Returns early while sidestepping (leftWalk or rightWalk), off the mesh or with the agent
        // disabled, since SetDestination and isStopped need an active agent on a mesh.
        if(enemyTarget == null || !navMeshAgent.enabled || leftWalk || rightWalk || !navMeshAgent.isOnNavMesh)
        {
        return;
        } 
        // Requires an EnemyHealth on the same object. Once KillOnce reports true, the Death
        // trigger fires on every call and nothing else runs.
        EnemyAI.EnemyHealth enemyHealth = GetComponent<EnemyAI.EnemyHealth>();
         killOnce = enemyHealth.KillOnce();
        if(killOnce)
        {
        anim.SetTrigger("Death");
        return;
        }
        
        distance = Vector3.Distance(this.transform.position, enemyTarget.position);
       
        // Roughly one frame in fifty makes the character pause instead of chasing.
        if(Random.Range(0,50) != 0)
        {
      
           // Chases between 1.5 and 25 units unless a shot is in progress, and stops below 1.5. At
           // exactly 1.5, or at 25 and beyond, neither branch runs, so the agent keeps its
           // previous state.
           if(distance < 25f && distance > 1.5f && !fireOK)
           {
               walkOK = true;
                  navMeshAgent.isStopped = false;
                      anim.SetBool("Walk", true);
                     navMeshAgent.SetDestination(enemyTarget.position);
           }
           else if(distance < 1.5f )
           {
                walkOK = false;
                   anim.SetBool("Walk", false);
                navMeshAgent.isStopped = true;

            }

        }
        else
        {
              if(navMeshAgent.enabled)
              {
          navMeshAgent.isStopped = true;
         anim.SetBool("Walk", false);
        walkOK = false;
              }
         }


        // Half the time within maxShoothingDistance (default 3) it may fire and turns toward the
        // target. nowSkill under 40 out of 0..69 gives 40/70, about 57 % odds, and Fire and Fire2
        // are equally likely. fireOK then blocks further shots and chasing until AttackDelay
        // clears it.
        if(Random.Range(0, 10) < 5 && distance > 0f && distance < maxShoothingDistance)
        {
            
            int nowSkill = Random.Range(0, 70);
            anim.SetBool("Walk", true);
            if(nowSkill < 40 && !fireOK) { 
            navMeshAgent.isStopped = true;
            
            if(Random.Range(0, 2) == 0)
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
            // The other half fires with the same odds but without turning; distance 0 also counts
            // here, since only the upper bound is tested.
            if(distance <= maxShoothingDistance)
            {
                anim.SetBool("Walk", true);
            int nowSkill = Random.Range(0, 70);
         
            if(nowSkill < 40 && !fireOK) { 
            navMeshAgent.isStopped = true;
            
            if(Random.Range(0, 2) == 0)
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

    void OnTriggerEnter(Collider other)
    {
     
    }
    /// <summary>
    /// Five seconds after starting, turns the animator and agent back on and clears stop.
    /// </summary>
    IEnumerator Stop()
    {
        yield return new WaitForSeconds(5);
        stop = false;
        anim.enabled = true;
        navMeshAgent.enabled = true;
    }

    void OnParticleCollision(GameObject other)
    {
        // Blocks MagicP particle hits while the player's attack point is below 30, playing the
        // block sound and a 0.6 s effect 0.3 above the origin. damageOnce limits this to one block
        // per 0.4 s until DamageDelay clears it.
        if(other.gameObject.tag == "MagicP" && !damageOnce && playerAP1 < 30f)

        {    
            Debug.Log("BOSSMISS");
            damageOnce = true;
            audioSource.PlayOneShot(blockSound);
            Destroy(Instantiate(blockEffect, transform.position+new Vector3(0, 0.3f, 0), transform.rotation), 0.6f );
            Invoke("DamageDelay", 0.4f);

            return;
        }
    
    }


    void OnTriggerStay(Collider other )
    {

        // Any collider that stays in the trigger updates soundOK. With a Rader and another
        // collider overlapping, the value flips with each callback and ends on whichever reported
        // last.
        if(other.gameObject.tag == "Rader")
        {

            soundOK = true;

        }
        else
        {
            soundOK = false;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Rader")
        {
            soundOK = false;
        }

    }

    public void AttackDelay2() {
        // Clears only attackOK, leaving fireOK and the colliders as they are.
        attackOK = false;
    }

    void DamageDelay()
    {
        damageOnce = false;
    }


}
