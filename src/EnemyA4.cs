/*
 * Drives a melee fighter on a NavMesh that is tagged either "Enemy" or "Friend", using a
 * CharacterController, an Animator and EnemyAI.EnemyHealth. Start finds the weapon hit boxes and
 * trails by the instance's prefab name or tag. Update handles falling, timed side-runs and
 * game-state gating, and copies attack and guard flags from the player's or ally's script.
 * FixedUpdate steers the timed side and back steps, picks and approaches a target, and then calls
 * UpdateAIStates, which leads to UpdateFollow and UpdateAttack, where random rolls choose attacks,
 * guards, dodges and steps. Invoke callbacks and public methods such as BoxOn, BoxOff and
 * AttackDelay clear the flags those rolls set, and incoming hits go to EnemyHealth behind the
 * damageOnce lockout.
 */
using UnityEngine.AI;
using System.Collections;
using UnityEngine;

public class EnemyA4 : MonoBehaviour
{
    private NavMeshAgent navMeshAgent;
    private AudioSource audioSource;
    private Animator anim;
    private Transform enemyTarget;
    private GameObject player;
    /// <summary>
    /// True while an attack is committed. It blocks new attack rolls in UpdateAttack, freezes the
    /// agent in FixedUpdate, and is exposed through FireOK and Attack. AttackDelay and FireDelay
    /// clear it.
    /// </summary>
    private bool fireOK; 
    private float distance;
    /// <summary>
    /// True while guarding. It is set by the shield rolls and SBoxOn and cleared by SBoxOff,
    /// ShieldE, ShieldDelay and a guarded particle hit. FixedUpdate also clears it whenever an
    /// attack, dodge, step or lunge is active. While it is set, sword hits play a block or deal
    /// half damage.
    /// </summary>
    private bool shieldOK;
    private GameObject gameManager;
    /// <summary>
    /// Cached GameManager1 from the object named GameManager; its GameStart and GameOverOK results
    /// gate both update loops.
    /// </summary>
    private GameManager1 manager;
    private GameObject rooter;
    public AudioClip walkSound;
    public AudioClip swordSwingSound;
    public AudioClip blockSound;
    public AudioClip footSound;
    /// <summary>
    /// Prefab spawned for 0.8 seconds where a guarded sword hit lands.
    /// </summary>
    public GameObject bladeEffect;
    public MeshCollider meshC;
    public GameObject swordMesh;
    public AudioClip effectSound;
    public GameObject effectPoint;
    /// <summary>
    /// Prefab that Effect spawns at effectPoint and destroys after 2 seconds.
    /// </summary>
    public GameObject crackEffect;
    /// <summary>
    /// Child object shown during the five-second freeze that a TSword trigger starts, and hidden
    /// again by Stop.
    /// </summary>
    public GameObject stopEffect;
    public AudioClip stopSound;
    private float playerAP;
    private float playerDP;
    /// <summary>
    /// Per-hit lockout. The first accepted hit sets it, and DamageDelay clears it 0.2 to 0.45
    /// seconds later, or DamageOff clears it at once, so overlapping colliders in that window deal
    /// no extra damage.
    /// </summary>
    private bool damageOnce;
    private GameObject sword;
    private GameObject shield;
    /// <summary>
    /// Hit box of the main weapon. Start disables it, BoxOn and BoxOff toggle it, and a kill
    /// detected in Update turns it off.
    /// </summary>
    private BoxCollider swordB;
    private GameObject sword2;
    /// <summary>
    /// Hit box of the left-hand sword. Only the Enemy1 branch of Start assigns it, so BoxOn2 and
    /// BoxOff2 do nothing on other prefabs.
    /// </summary>
    private BoxCollider swordB2;
    /// <summary>
    /// Returned by ShieldB; ShieldE disables it when it is set.
    /// </summary>
    private BoxCollider shieldB;
    private bool gameBegin;
    private bool deathOK;
    private bool walkOK;
    /// <summary>
    /// Straight-back dodge in progress; DodgeDelay clears it 1.3 seconds after the dodge starts.
    /// </summary>
    private bool dodgeOK;


    /// <summary>
    /// Closest distance seen during a Search pass; each pass resets it to 0 before scanning.
    /// </summary>
    private float nearDis;
    private float tmpDis;
    private Transform aimTarget;
    /// <summary>
    /// UpdateFollow gives the agent walkSpeed, runSpeed or sprintSpeed according to the follow
    /// distance band the target falls in.
    /// </summary>
    [SerializeField] private float walkSpeed = 1f;
    [SerializeField] private float walkStepLength = 1.5f;
    [SerializeField] private float runSpeed = 3f;
    [SerializeField] private float runStepLength = 1.2f;
    [SerializeField] private float sprintSpeed = 5f;
    [SerializeField] private float sprintStepLength = 1f;
    [SerializeField] private float stepInterval = 5f;
    /// <summary>
    /// Turn rate used as a Slerp factor per second. At 5 and 60 frames per second, each frame
    /// closes about 8 percent (5 / 60) of the remaining angle to the target.
    /// </summary>
    [SerializeField] private float rotateSpeed = 5f;
    [SerializeField] private bool canCrouch = true;
    [SerializeField] private float crouchSpeed = 1.5f;
    [SerializeField] private float crouchStepLength = 2f;


    [SerializeField] private float changePositionDelay = 3f;
    /// <summary>
    /// UpdateFollow writes this into the agent's stoppingDistance, replacing the 2.1 that the Enemy
    /// approach in FixedUpdate sets earlier in the same step.
    /// </summary>
    [SerializeField] private float stoppingFollowDistance = 3f;
    /// <summary>
    /// Speed bands in UpdateFollow with these defaults: up to 5 units walk, up to 7 run, up to 11
    /// sprint. Beyond 11 the speed is left as it was.
    /// </summary>
    [SerializeField] private float followWalkDistance = 5f;
    [SerializeField] private float followRunDistance = 7f;
    [SerializeField] private float followSprintDistance = 11f;
    /// <summary>
    /// FixedUpdate overwrites this with 4 every physics step, so in UpdateAttack the outer band
    /// covers distances above 1.7 and up to 4, whatever the Inspector holds.
    /// </summary>
    [SerializeField] private float maxShoothingDistance = 10f;
    /// <summary>
    /// Also reset, to 0, every physics step.
    /// </summary>
    [SerializeField] private float minShoothingDistance = 3f;
    private Vector3 mov;
    private float attackPoint2;


    private bool gameOver;
    private Transform aimTarget2;
    private Transform enemyTarget2;
    /// <summary>
    /// Flags for the timed side and back steps chosen in UpdateAttack. While any of them is set,
    /// FixedUpdate keeps steering to the step's point and skips targeting. Each is cleared by its
    /// matching End method through Invoke, or all together by BackA.
    /// </summary>
    private bool rightWalk;
    private bool leftWalk;
    private bool backWalk;
    private bool backWalkL;
    private bool backWalkR;
    /// <summary>
    /// Destination points for those steps, computed from position and facing at the moment of the
    /// roll.
    /// </summary>
    private Vector3 rightPos;
    private Vector3 leftPos;
    private Vector3 backPos;
    private Vector3 backPosR;
    private Vector3 backPosL;
    /// <summary>
    /// Set for 0.4 seconds after the lunge roll in the outer band. While set, it blocks guards,
    /// dodges and most step rolls.
    /// </summary>
    private bool foward;
    private CharacterController chara;
    /// <summary>
    /// Copied each Update from the player's PlayerAction.AttackOK (Enemy tag) or from the EnemyA3
    /// on the current target (Friend tag). The guard and straight-dodge rolls in UpdateAttack need
    /// it set.
    /// </summary>
    private bool attackOK;
    private bool dodgeLOK;
    private bool dodgeROK;
    private bool shieldState;
    private bool kickOK;
    private GameObject foot;
    private SphereCollider footB;
    private bool killOnce;
    private GameObject actor;
    private float playerDistance;
    /// <summary>
    /// Ally object that SearchEnemy2 may pick as the target; Update reads its EnemyA4 flags into
    /// attackOK2, shieldState and friendBreaker.
    /// </summary>
    private GameObject friend;
    private float friendDistance;
    private Transform friendTransform;
    private bool equipOff;
    /// <summary>
    /// Trail component switched on and off with the hit box. On Enemy1 prefabs it sits on the
    /// display sword under SwordD, not on the collider sword.
    /// </summary>
    private Tiny.Trail trails;
    private Tiny.Trail trails2;
    /// <summary>
    /// PlayerAction of the Player-tagged object, cached in FixedUpdate. EnemyHit and EnemyHit2 call
    /// SwordDamageGunStaminaPlus on it, so a hit before the first FixedUpdate finds it unset.
    /// </summary>
    private PlayerAction playerA;
    private GameObject master;
    /// <summary>
    /// Downward speed in units per second while not grounded. At 60 frames per second the character
    /// moves about 16.7 units per frame.
    /// </summary>
    private float gravity = 1000;
    /// <summary>
    /// Rolled once in Start and returned by AttackReturn.
    /// </summary>
    private float enemyAttackPoint;
    private EnemyAI.EnemyHealth ene;
    private float enemyDefenseP;

    private GameObject houseTarget;
    private bool leftRun;
    private bool rightRun;
    /// <summary>
    /// Point 10 units to one side, set when a wall side-run starts. The agent heads there for at
    /// most about 3 seconds.
    /// </summary>
    private Vector3 runningPosition;
    /// <summary>
    /// While true, Update rolls a side and starts a run toward runningPosition. The run's arrival
    /// or timeout clears it.
    /// </summary>
    private bool wallStop;
    /// <summary>
    /// Seconds spent in the current side-run. Once it passes 3, the run is abandoned and the
    /// counter reset.
    /// </summary>
    private float avoidTime;
    private int damageTime;
    private float defenseP;
    private bool attackOK2;
    private bool wallCol1;
    private bool wallCol2;
    private Vector3 bloodPos;
    private float enemyPos;
    private float enemyPos2;
    private float enemyPos3;
    private Vector3 dia;
    private float diz;
    private Vector3 dia2;
    private float diz2;
    private Vector3 dia3;
    private float diz3;
    /// <summary>
    /// Selects deathAP: 9999 when true, 1 otherwise. deathAP multiplies the damage in EnemyHit.
    /// </summary>
    private bool deathTime;
    private float deathAP;
    /// <summary>
    /// Raised by BBoxOn and lowered by BBoxOff; other EnemyA4 instances read it through Breaker.
    /// </summary>
    private bool enemyBreaker;
    private bool breaker;
    private bool friendBreaker;
    private bool colA;
    private Transform p1;
    private Transform p2;
    private Transform p3;
    private Transform p4;
    private GameObject trailCollider;
    private int debugSword;
    private bool debugBool;
    private bool way1;
    private bool way2;
    private EnemyAI.EnemyHealth eneHealth1;
    private bool way3;
    private bool way4;
    private bool turning;
    private float idleTime;
    private float damOne;
    private bool bigDamage;
    private float fallTime;
    private GameObject dummySword1;
    private GameObject dummySword2;
    /// <summary>
    /// Per-frame copies of GameManager1 statics used as damage inputs. playerAP1 and playerAP come
    /// from currentAttackPoint, playerAP2 from defensePoint, and enemyDP from enemyDefensePoint.
    /// </summary>
    private float playerAP1;
    private float playerAP2;
    private float enemyDP;
    /// <summary>
    /// True during a TSword freeze. Update and UpdateAttack return early and the fall recovery
    /// waits until the Stop coroutine clears it.
    /// </summary>
    private bool stop;

    // Start is called before the first frame update
    protected virtual void Start()
    {

        // All components are looked up on this object, and GameManager is found by name. The next
        // line calls GetComponent on the result, so an object named GameManager must exist when
        // this runs.
        eneHealth1 = GetComponent<EnemyAI.EnemyHealth>();
        // Attack strength is a random float between 2 and 30 plus the global
        // GameManager1.enemyAttackPoint. For example, a roll of 10 with a global value of 5 gives
        // 15.
        enemyAttackPoint = UnityEngine.Random.Range(2f,30f) + GameManager1.enemyAttackPoint;
        // Defense factor between 0.2 and 1, returned by DefenseReturn.
        enemyDefenseP =  UnityEngine.Random.Range(0.2f, 1f);
        chara = GetComponent<CharacterController>();
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
        anim = GetComponent<Animator>();
       
        navMeshAgent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
       


        

        // Weapon parts are found by their full hierarchy path under the rig. Each branch matches
        // one prefab clone name, or the Friend tag. A failed Find returns null and the following
        // .gameObject throws, so these paths must match the model exactly. An instance matching no
        // branch keeps sword, swordB and trails unset.
        if (gameObject.name == "EnemyWarriorA(Clone)" || gameObject.name == "EnemyWarriorAD(Clone)")
        {
            // The hit box lives on Sword/Box, while the trail lives on a separate object,
            // SwordD/SwordD2.
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword/Box").gameObject;
            shield = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_l/upperarm_l/lowerarm_l/hand_l/Shield").gameObject;
            sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordD/SwordD2").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            swordB.enabled = false;
            // Stores the sword's four child markers P1 to P4.
            p1 = sword.transform.Find("P1").gameObject.transform;
            p2 = sword.transform.Find("P2").gameObject.transform;
            p3 = sword.transform.Find("P3").gameObject.transform;
            p4 = sword.transform.Find("P4").gameObject.transform;
            trails = sword2.GetComponent<Tiny.Trail>();
            trails.enabled = false;
        }


        // Enemy1 holds a sword in each hand. The collider swords get the hit boxes, while separate
        // display copies under SwordD carry the two trails.
        if (gameObject.name == "Enemy1(Clone)")
        {
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword/Sword").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
           dummySword1 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordD/Sword").gameObject;
            swordB.enabled = false;
            sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_l/upperarm_l/lowerarm_l/hand_l/Sword/Sword").gameObject;
            swordB2 = sword2.GetComponent<BoxCollider>();
            swordB2.enabled = false;
            dummySword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_l/upperarm_l/lowerarm_l/hand_l/SwordD/Sword").gameObject;
            trails = dummySword1.GetComponent<Tiny.Trail>();
            trails.enabled = false;
            trails2 = dummySword2.GetComponent<Tiny.Trail>();
            trails2.enabled = false;
        }

        // Enemy1B uses only the right-hand pair, so swordB2 and trails2 stay null and the methods
        // for the second sword skip.
        if (gameObject.name == "Enemy1B(Clone)")
        {
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword/Sword").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            dummySword1 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordD/Sword").gameObject;
            swordB.enabled = false;
           
            
            trails = dummySword1.GetComponent<Tiny.Trail>();
            trails.enabled = false;
           
        }

        if (gameObject.name == "BossA(Clone)")
        {
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordA").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            swordB.enabled = false;
            sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordB").gameObject;
            p1 = sword.transform.Find("P1").gameObject.transform;
            p2 = sword.transform.Find("P2").gameObject.transform;
            p3 = sword.transform.Find("P3").gameObject.transform;
            p4 = sword.transform.Find("P4").gameObject.transform;
            trails = sword2.GetComponent<Tiny.Trail>();
            trails.enabled = false;
        }
        if (gameObject.name == "EnemyWarriorAC(Clone)" )
        {
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword/Box").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            swordB.enabled = false;
            sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordD/Box").gameObject;
            p1 = sword.transform.Find("P1").gameObject.transform;
            p2 = sword.transform.Find("P2").gameObject.transform;
            p3 = sword.transform.Find("P3").gameObject.transform;
            p4 = sword.transform.Find("P4").gameObject.transform;
            trails = sword2.GetComponent<Tiny.Trail>();
            trails.enabled = false;
        }

        // Friend-tagged instances use a rig whose bone names start with Bip001, so they are
        // matched by tag instead of by name.
        if (gameObject.tag == "Friend")
        {
            
            sword = transform.Find("Blader_Body_003_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/Sword").gameObject;
            shield = transform.Find("Blader_Body_003_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_L_Clavicle/Bip001_L_UpperArm/Bip001_L_Forearm/Bip001_L_Hand/Shield").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            swordB.enabled = false;
            sword2 = transform.Find("Blader_Body_003_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/SwordD").gameObject;
            p1 = sword.transform.Find("P1").gameObject.transform;
            p2 = sword.transform.Find("P2").gameObject.transform;
            p3 = sword.transform.Find("P3").gameObject.transform;
            p4 = sword.transform.Find("P4").gameObject.transform;
            trails = sword2.GetComponent<Tiny.Trail>();
            trails.enabled = false;
            
        }

        if (gameObject.name == "Boss3(Clone)")
        {
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword").gameObject;
            sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/HalberdB").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            swordB.enabled = false;
            p1 = sword.transform.Find("P1").gameObject.transform;
            p2 = sword.transform.Find("P2").gameObject.transform;
            p3 = sword.transform.Find("P3").gameObject.transform;
            p4 = sword.transform.Find("P4").gameObject.transform;
            trails = sword2.GetComponent<Tiny.Trail>();
            trails.enabled = false;
        }
        if( gameObject.name == "Boss52(Clone)" )
        {
            sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword").gameObject;
            sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/Sword2").gameObject;
            swordB = sword.GetComponent<BoxCollider>();
            swordB.enabled = false;
            p1 = sword.transform.Find("P1").gameObject.transform;
            p2 = sword.transform.Find("P2").gameObject.transform;
            p3 = sword.transform.Find("P3").gameObject.transform;
            p4 = sword.transform.Find("P4").gameObject.transform;
            trails = sword2.GetComponent<Tiny.Trail>();
            trails.enabled = false;
        }
    }

    public void ThrowOff()
    {
    }
    // Update is called once per frame
    void Update()
    {

        // Each frame that wallStop is set, a side is rolled. A side whose run flag is already set
        // is not restarted.
        if (wallStop)
        {
            
            // The integer Random.Range excludes its upper bound, so side is 0 or 1. Each side is
            // picked half the time.
            int side = UnityEngine.Random.Range(0, 2);
            if (side == 0 && !leftRun)
            {
                anim.SetBool("Walk", false);
                leftRun = true;
                // The point is 10 units along the local left. For example, at the origin facing
                // +Z, transform.right is +X, so the point is (-10, 0, 0).
                runningPosition = transform.position - transform.right * 10;
                anim.SetTrigger("TurnL");
            }
            if (side == 1 && !rightRun)
            {
                anim.SetBool("Walk", false);
                rightRun = true;
                runningPosition = transform.position + transform.right * 10;
                anim.SetTrigger("TurnR");
            }
        }

        // Side-run steering only happens when the agent is on a NavMesh, since SetDestination
        // needs one.
        if( navMeshAgent.isOnNavMesh)
        {
            if( leftRun || rightRun)
            {
                avoidTime += Time.deltaTime;
                // Both targets are cleared on every frame of the run, and FixedUpdate skips
                // SearchEnemy2 while either run flag is set.
                enemyTarget = null;
                enemyTarget2 = null;
                anim.SetBool("Walk", true);
                
                navMeshAgent.SetDestination(runningPosition);

                // The run ends when the position equals the destination exactly, or after more
                // than 3 seconds.
                if ( transform.position == runningPosition)
                {
                    leftRun = false;
                    rightRun = false;
                    wallStop = false;
                }
                // avoidTime resets only on this timeout path, so after an arrival its count
                // carries into the next run.
                if (avoidTime > 3)
                {
                    avoidTime = 0;
                    leftRun = false;
                    rightRun = false;
                    wallStop = false;
                }
            }
        }
        // While airborne, a fixed downward move is applied through the CharacterController and the
        // agent is disabled. The grounded block below re-enables it once grounded time passes 6
        // seconds.
        if ( !chara.isGrounded)
        {
            mov = Vector3.zero;
            mov.y = mov.y - gravity;
            chara.Move(mov * Time.deltaTime);
            navMeshAgent.enabled = false;
        }

        if ( chara.isGrounded)
        {
            // fallTime counts only grounded time and is clamped at 6. After 6 grounded seconds,
            // this block runs on every grounded frame outside a TSword freeze: it keeps the
            // Rigidbody kinematic and turns the agent back on.
            fallTime += Time.deltaTime;
            if( fallTime > 6 && !stop)
            {
                fallTime = 6;
                // The Rigidbody must be present. Its gravity is switched off and it is made
                // kinematic, so that the agent and the CharacterController do the moving.
                Rigidbody body = GetComponent<Rigidbody>();
                body.useGravity = false;
                body.isKinematic = true;
                navMeshAgent.enabled = true;
            }
        }



            // Game state is refreshed before the early returns below, so they act on this frame's
            // values.
            if ( gameManager != null)
        {
            gameBegin = manager.GameStart();
            gameOver = manager.GameOverOK();

        }

        // One unit above the pivot; EnemyHit reports its hits at this point.
        bloodPos = transform.position + new Vector3(0, 1, 0);

        playerAP1 = GameManager1.currentAttackPoint;
        playerAP = GameManager1.currentAttackPoint;
        // With deathTime set, any EnemyHit hit becomes overwhelming. For example, 20 * 9999 gives
        // 199980.
        deathAP = deathTime ? 9999 : 1;
        playerAP2 = GameManager1.defensePoint;
        enemyDP = GameManager1.enemyDefensePoint;
        // The Player-tagged object is looked up every frame. actor is null when none exists, and
        // the code below checks for that.
        actor = GameObject.FindGameObjectWithTag("Player");

        ene = GetComponent<EnemyAI.EnemyHealth>();
        // Once EnemyHealth reports a kill, only the Death trigger is set and the rest of Update is
        // skipped.
        killOnce = ene.KillOnce();
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }

        // Any instance that rises above y = 8 is destroyed.
        if (transform.position.y > 8)
        {
            Destroy(gameObject);
        }

        // Before the game starts, an instance within 3 units of the player is destroyed. For
        // example, one 2.5 units away is removed.
        if (!gameBegin)
        {
            if (actor != null)
            {
                dia = actor.transform.position - transform.position;
                diz = Vector3.SqrMagnitude(dia);
                // The square root of the squared magnitude is the plain distance, the same value
                // Vector3.Distance gives.
                enemyPos = Mathf.Sqrt(diz);
                if (enemyPos < 3)
                {
                    Destroy(gameObject);
                }
            }
        }

        // Nothing past this point runs before the start, after game over, or during a freeze.
        if (gameManager != null)
        {
            if (!gameBegin || gameOver)
            {
                return;
            }
            if ( stop)
            {
                return;
            }
        }

        

        // An Enemy mirrors the player's attack flag and the ally's attack, guard and breaker flags
        // every frame. UpdateAttack reads attackOK to decide whether to guard or dodge.
        if (gameObject.CompareTag("Enemy"))
        {
            if (actor != null)
            {
                PlayerAction playerA = actor.GetComponent<PlayerAction>();
                if (playerA != null)
                {
                    attackOK = playerA.AttackOK();

                 
                }
            }

            if( friend != null)
            {
                EnemyA4 friendAI = friend.GetComponent<EnemyA4>();
                if ( friendAI !=  null)
                {
                    attackOK2 = friendAI.FireOK();
                    shieldState = friendAI.ShieldOK();
                    friendBreaker = friendAI.Breaker();
                }
            }
        }
        // A Friend reads the same flags from an EnemyA3 on its current target instead.
        if (gameObject.CompareTag("Friend"))
        {
            if (player != null)
            {
                EnemyA3 master = player.GetComponent<EnemyA3>();


                if (master != null)
                {
                    attackOK = master.FireOK();
                    shieldState = master.ShieldOK();
                }
            }
        }

        // Repeats the kill query at the end of the frame, and switches the sword hit box off if it
        // now reports a kill.
        ene = GetComponent<EnemyAI.EnemyHealth>();
        killOnce = ene.KillOnce();
        if (killOnce)
        {
            swordB.enabled = false;
        }
    }

    /// <summary>
    /// Runs movement and targeting on the physics step. It refreshes game state and exits on death
    /// or outside play, steers any active side or back step, then selects a target and approaches
    /// or halts by distance. It then turns toward the target and finally calls UpdateAIStates.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (gameManager != null)
        {
            gameBegin = manager.GameStart();
            gameOver = manager.GameOverOK();

        }

        EnemyAI.EnemyHealth health = GetComponent<EnemyAI.EnemyHealth>();
        killOnce = health.KillOnce();
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }


        if (gameManager != null)
        {
            if (!gameBegin || gameOver)
            {
                return;
            }
        }

        

        // Each active step re-issues its destination and faces the current player on every physics
        // step. Invoke is scheduled again on every step while the flag holds, so the first
        // callback, 2 seconds after the step began, ends it. The later queued callbacks still run
        // and reset all five step bools.
        if (navMeshAgent.isOnNavMesh)
        {
            if (rightWalk)
            {
                
                navMeshAgent.SetDestination(rightPos);
      
                if (player != null)
                {
                    transform.LookAt(player.transform);
                }
                anim.SetBool("Right", true);
                Invoke("RightEnd", 2f);
                
            }
            if (leftWalk)
            {
                navMeshAgent.SetDestination(leftPos);
                if (player != null)
                {
                    transform.LookAt(player.transform);
                }
                anim.SetBool("Left", true);
                Invoke("LeftEnd", 2f);
                

            }

            if (backWalk)
            {
                navMeshAgent.SetDestination(backPos);
                if (player != null)
                {
                    transform.LookAt(player.transform);
                }
                anim.SetBool("Back", true);
                Invoke("BackEnd", 3f);
            }
            if (backWalkL)
            {
                navMeshAgent.SetDestination(backPosL);
                if (player != null)
                {
                    transform.LookAt(player.transform);
                }
                anim.SetBool("BackL", true);
                // Back-diagonal steps last a random 2 to 3 seconds.
                Invoke("BackEndL", Random.Range(2f, 3f));
            }
            if (backWalkR)
            {
                navMeshAgent.SetDestination(backPosR);
                if (player != null)
                {
                    transform.LookAt(player.transform);
                }
                anim.SetBool("BackR", true);
                Invoke("BackEndR", Random.Range(2f, 3f));
            }
        }
        // While any step is active, targeting and attack rolls are skipped for this physics step.
        if (rightWalk || leftWalk || backWalk || backWalkR || backWalkL)
        {
            return;
        }
        actor = GameObject.FindGameObjectWithTag("Player");

        if ( actor != null)
        {
            player = actor;
            // playerA is cached here, and EnemyHit and EnemyHit2 depend on it.
            playerA = player.GetComponent<PlayerAction>();
        }
        if( friend != null)
        {
            friendTransform = friend.transform;
        }
        if (!leftRun && !rightRun)
        {
            // Because && binds tighter than ||, this reads: an Enemy with no enemyTarget2 searches
            // whenever enemyTarget, aimTarget or player is missing.
            if (enemyTarget == null && gameObject.CompareTag("Enemy") && enemyTarget2 == null || aimTarget == null && gameObject.CompareTag("Enemy") && enemyTarget2 == null || player == null && gameObject.CompareTag("Enemy") && enemyTarget2 == null)
            {
                SearchEnemy2();
            }
        }

        // A Friend with no player picks a new target through SearchEnemy3.
        if (gameObject.CompareTag("Friend"))
        {
            if (player == null)
            {
                SearchEnemy3();
            }
        }
        if (player != null)
        {
            // The Enemy approach measures distance to the Player object, not to the current
            // target. Within 25 units it switches its target to the player, whatever SearchEnemy2
            // picked.
            if (navMeshAgent.enabled && gameObject.CompareTag("Enemy") && navMeshAgent.isOnNavMesh)
            {
                if (actor != null)
                {
                    dia = actor.transform.position - transform.position;
                    diz = Vector3.SqrMagnitude(dia);
                    enemyPos = Mathf.Sqrt(diz);



                    // Between 1.9 and 25 units the Enemy chases. For example, at 10 units the
                    // agent heads for a point 1.7 units behind the player's facing, with a
                    // stopping distance of 2.1.
                    if (enemyPos <= 25 && enemyPos > 1.9f)
                    {
                        navMeshAgent.isStopped = false;
                        aimTarget2 = null;
                        enemyTarget2 = null;

                        player = actor;
                        aimTarget = player.transform;


                        enemyTarget = aimTarget;
                        anim.SetBool("Walk", true);
                        navMeshAgent.stoppingDistance = 2.1f;
                        Vector3 target = enemyTarget.position - enemyTarget.forward * 1.7f;
                        navMeshAgent.SetDestination(target);
                        UpdateAttack();
                    }
                }

                // Within 2.1 units, and only once the agent has slowed below 2 units per second,
                // the Enemy halts and attack rolls run. If actor is missing, enemyPos keeps its
                // last value.
                if ( enemyPos <= 2.1f)
                {
                    if( navMeshAgent.velocity.magnitude < 2)
                    {
                        navMeshAgent.isStopped = true;
                        navMeshAgent.ResetPath();
                        navMeshAgent.velocity = Vector3.zero;

                        anim.SetBool("Walk", false);
                        UpdateAttack();
                    }
                }
                // Beyond 25 units the Enemy stands idle.
                if (enemyPos > 25)
                {
                    anim.SetBool("Walk", false);
                    navMeshAgent.isStopped = true;

                }
            }



            if (navMeshAgent.enabled && gameObject.CompareTag("Friend"))
            {
                if (enemyTarget != null)
                {
                    // When the target is Enemy-tagged, distance is measured to it; within 2.3
                    // units the Friend halts and rolls attacks.
                    if (player.CompareTag("Enemy"))
                    {
                        dia3 = transform.position - enemyTarget.transform.position;
                        diz3 = Vector3.SqrMagnitude(dia3);
                        enemyPos3 = Mathf.Sqrt(diz3);
                        if (!navMeshAgent.enabled)
                        {
                            if (enemyPos3 < 10 && enemyPos3 > 2.3f)
                            {
                                navMeshAgent.enabled = true;

                                anim.SetBool("Walk", true);
                                navMeshAgent.SetDestination(enemyTarget.position);
                                UpdateAttack();
                            }
                        }

                        if (enemyPos3 <= 2.3f)
                        {
                            walkOK = false;
                            navMeshAgent.isStopped = true;

                            anim.SetBool("Walk", false);
                            UpdateAttack();
                        }
                    }
                }
                // When fighting something other than the player, the Friend closes in between 2.3
                // and 10 units and halts within 2.3. At 10 or more it drops the target and
                // searches again.
                if (player != actor && enemyTarget != null)
                {
                    if (navMeshAgent.isOnNavMesh)
                    {
                        if (enemyPos3 <= 2.3f)
                        {
                            walkOK = false;
                            navMeshAgent.isStopped = true;

                            anim.SetBool("Walk", false);
                            UpdateAttack();
                        }


                        if (enemyPos3 < 10 && enemyPos3 > 2.3f)
                        {
                            anim.SetBool("Walk", true);
                            navMeshAgent.SetDestination(enemyTarget.position);
                            UpdateAttack();
                        }
                        else if (enemyPos3 >= 10)
                        {
                            player = null;
                            aimTarget = null;
                            enemyTarget = null;
                            walkOK = false;
                            navMeshAgent.isStopped = true;
                            anim.SetBool("Walk", false);
                            UpdateAttack();
                            SearchEnemy3();
                        }

                        if (enemyPos3 <= 2.3f)
                        {
                            walkOK = false;
                            navMeshAgent.isStopped = true;

                            anim.SetBool("Walk", false);
                            UpdateAttack();
                        }

                        // A Friend within 7 units of the player switches its target to the player,
                        // and the escort block below handles that in the same step.
                        if (actor != null)
                        {
                            dia2 = actor.transform.position - transform.position;
                            diz2 = Vector3.SqrMagnitude(dia2);
                            enemyPos2 = Mathf.Sqrt(diz2);
                            if (enemyPos2 < 7)
                            {
                                player = null;
                                aimTarget = null;
                                enemyTarget = null;
                                player = actor;
                                aimTarget = player.transform;
                                enemyTarget = aimTarget;
                            }
                        }
                    }
                }
                // In escort mode the Friend stops within 4 units of the player and walks back
                // beyond 15; between 4 and 15 it keeps its state. It then scans all Enemy-tagged
                // objects and switches to any closer than the player but more than 2.3 units away.
                // Later matches overwrite earlier ones, so the last qualifying one in the array
                // wins, not the nearest.
                if (player == actor && player != null)
                {
                    if (actor != null)
                    {
                        dia2 = actor.transform.position - transform.position;
                        diz2 = Vector3.SqrMagnitude(dia2);
                        enemyPos2 = Mathf.Sqrt(diz2);

                        if (enemyPos2 <= 4)
                        {
                            walkOK = false;
                            anim.SetBool("Walk", false);
                            navMeshAgent.isStopped = true;
                        }
                        else if (enemyPos2 > 15)
                        {
                            walkOK = true;
                            navMeshAgent.isStopped = false;
                            anim.SetBool("Walk", true);
                            navMeshAgent.SetDestination(actor.transform.position);
                        }
                        GameObject[] array = GameObject.FindGameObjectsWithTag("Enemy");
                        foreach (GameObject go in array)
                        {
                            dia3 = go.transform.position - transform.position;
                            diz3 = Vector3.SqrMagnitude(dia3);
                            enemyPos3 = Mathf.Sqrt(diz3);

                            if (enemyPos3 < enemyPos2 && enemyPos3 > 2.3f)
                            {

                                player = go;
                                aimTarget = player.transform;
                                enemyTarget = aimTarget;
                                navMeshAgent.SetDestination(enemyTarget.transform.position);
                            }
                        }

                    }
                }
            }
        }

        // While layer 0 plays a clip named FightIdle, a zero move is issued and attack rolls run
        // on each physics step, so an idle fighter keeps choosing actions.
        AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
        if (clipInfo.Length != 0)
        {
            if (clipInfo[0].clip.name == "FightIdle")
            {
                if (navMeshAgent.isOnNavMesh)
                {
                    chara.Move(Vector3.zero);
                    UpdateAttack();
                }
            }
        }


        // When not attacking, the body turns gradually toward the target. During an attack the
        // facing is left to the animation.
        if (!fireOK)
        {
            if(enemyTarget != null)
            {
                Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
            }
        }

        if (gameObject.CompareTag("Friend"))
        {
            if (player == null || aimTarget == null || enemyTarget == null)
            {
                SearchEnemy3();
            }
        }

        // Any attack, dodge, step or lunge ends a guard in the same step.
        if( fireOK || dodgeOK || dodgeROK || dodgeLOK || backWalkR || backWalkL ||backWalk || foward  || rightWalk || leftWalk)
        {
            shieldOK = false;
        }
        // These two values are reset on every physics step, overriding the Inspector values.
        maxShoothingDistance = 4f;
        minShoothingDistance = 0f;

        // A reference to itself is never kept as the target.
        if( enemyTarget == gameObject.transform)
        {
            enemyTarget = null;
        }
        // While attacking or guarding, the agent is frozen in place and the walk animation is
        // stopped.
        if (navMeshAgent.enabled)
        {
            if (fireOK || shieldOK)
            {
                navMeshAgent.isStopped = true;
                navMeshAgent.velocity = Vector3.zero;
                anim.SetBool("Walk", false);

            }
        }
        // Runs last, after this step's targets and flags are settled.
        UpdateAIStates();
       

        
    }

   
    /// <summary>
    /// Spawns crackEffect at effectPoint and removes it after 2 seconds, unless the hit lockout is
    /// active.
    /// </summary>
    public void Effect()
    {

        if (damageOnce)
        {
            return;
        }
        GameObject fx2 = Instantiate(crackEffect, effectPoint.transform.position, effectPoint.transform.rotation);
        Destroy(fx2, 2);
        
    }

    /// <summary>
    /// Reports colA, which BBoxOn sets and BBoxOff clears.
    /// </summary>
    public bool Sword1()
    {
        return colA;
    }

    public GameObject Rooter()
    {
        return rooter;
    }

    /// <summary>
    /// Reports enemyBreaker; other EnemyA4 instances read it each Update into friendBreaker.
    /// </summary>
    public bool Breaker()
    {
        return enemyBreaker;
    }
    public void Reaction()
    {
        anim.SetTrigger("React");
    }

    public float AttackReturn()
    {
        return enemyAttackPoint;
    }

    /// <summary>
    /// Raises the breaker flag and colA together; BBoxOff lowers both.
    /// </summary>
    public void BBoxOn()
    {
        enemyBreaker = true;
        colA = true;
    }

    public void BBoxOff()
    {
        enemyBreaker= false;
        colA = false;
    }
    public float DefenseReturn()
    {
        return enemyDefenseP;
    }

    /// <summary>
    /// Only Friend-tagged instances record the collision state; for others the call has no effect.
    /// </summary>
    public void WallStop1(bool colliding)
    {
        if( gameObject.tag == "Friend")
        {
            wallCol1 = colliding;
        }
    }

    public void WallStop2(bool colliding)
    {
        

            
        
    }

    public void DamageAnim()
    {
        anim.SetTrigger("Damage");
    }

    /// <summary>
    /// Ends an attack. It clears fireOK so UpdateAttack can roll again, and disables both hit boxes
    /// and trails. trails must already be set, which depends on Start having matched this prefab.
    /// </summary>
    public void AttackDelay()
    {
        fireOK = false;
        BoxOff();
        BoxOff2();
        trails.enabled = false;
        if( trails2 != null)
        {
            trails2.enabled = false;
        }
    }

    /// <summary>
    /// Each End callback resets all five step animator bools, not only its own, and clears only its
    /// own flag.
    /// </summary>
    void RightEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetBool("Back", false);
        anim.SetBool("BackL", false);
        anim.SetBool("BackR", false);
        rightWalk = false;
    }

    void LeftEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetBool("Back", false);
        anim.SetBool("BackL", false);
        anim.SetBool("BackR", false);
        leftWalk = false;
    }

    void BackEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetBool("Back", false);
        anim.SetBool("BackL", false);
        anim.SetBool("BackR", false);
        backWalk = false;
    }
    void BackEndR()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetBool("Back", false);
        anim.SetBool("BackL", false);
        anim.SetBool("BackR", false);
        backWalkR = false;
    }
    void BackEndL()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetBool("Back", false);
        anim.SetBool("BackL", false);
        anim.SetBool("BackR", false);
        backWalkL = false;
    }

    public void BlockAnim()
    {
        anim.SetTrigger("Block");
    }

    /// <summary>
    /// Exposes fireOK; other EnemyA4 instances read it as attackOK2.
    /// </summary>
    public bool FireOK()
    {
        return fireOK;
    }

    public bool ShieldOK()
    {
        return shieldOK;
    }

    public void SwordP()
    {
        audioSource.PlayOneShot(swordSwingSound);
    }

    /// <summary>
    /// Plays the footstep clip at this position at volume 2 through PlayClipAtPoint instead of
    /// audioSource.
    /// </summary>
    public void FootP()
    {
        AudioSource.PlayClipAtPoint(footSound, transform.position, 2F);
    }

    public void SBoxOff()
    {
        shieldOK = false;
    }

    public void SBoxOn()
    {
        shieldOK = true;
    }
    /// <summary>
    /// Disables the main hit box and its trail. The check on sword means prefabs that matched no
    /// branch in Start do nothing here.
    /// </summary>
    public void BoxOff()
    {
        
        if( sword != null)
        {
            swordB.enabled = false;


            if( trails != null)
            {
                trails.enabled = false;
            }
        }
        
    }
    public void EFF3()
    {

    }

    public void BashReact()
    {
        anim.SetTrigger("BashR");
    }
    /// <summary>
    /// Enables the main hit box and its trail. There is no null check, so both must have been
    /// assigned in Start.
    /// </summary>
    public void BoxOn()
    {
       
        swordB.enabled = true;
        trails.enabled = true;
        
    }

    /// <summary>
    /// Only prefabs with a second sword react, that is, those where Start set swordB2; trails2 is
    /// switched along with it.
    /// </summary>
    public void BoxOn2()
    {
        if( swordB2 != null)
        {
        swordB2.enabled = true;
            trails2.enabled = true;
            
        }
    }

    public void BoxOff2()
    {
        if (swordB2 != null)
        {
            trails2.enabled = false;
            swordB2.enabled = false;
        }
    }

    void ShieldDelay()
    {
        shieldOK = false;
    }

    void KickDelay()
    {
        kickOK = false;
    }

    /// <summary>
    /// Toggles footB, which must be set before these are called.
    /// </summary>
    public void FootBOff()
    {
        footB.enabled = false ;
    }

    public void FootBOn()
    {
        footB.enabled = true ;
    }

    public void JumpA()
    {
        anim.SetTrigger("Jump2");
    }

    /// <summary>
    /// Ends the hit lockout at once, with the same effect as DamageDelay.
    /// </summary>
    public void DamageOff()
    {
        damageOnce = false;
    }

    void DamageDelay()
    {
        
        damageOnce = false;
    }

    public  BoxCollider ShieldB()
    {
        return shieldB;
    }

    /// <summary>
    /// Ends a guard: clears shieldOK and, for the Enemy or Friend tag, disables shieldB when it is
    /// set.
    /// </summary>
    public void ShieldE()
    {
        shieldOK = false;
        if (shieldB != null)
        {
            if (gameObject.CompareTag("Enemy") || gameObject.CompareTag("Friend")) {
                shieldB.enabled = false;
            }
        }

        SBoxOff();
        

    }

    void DodgeDelayR()
    {
        dodgeROK = false;
    }

    void DodgeDelayL()
    {
        dodgeLOK = false;
    }

    void FowardDelay()
    {
        foward = false;
    }

    public bool Attack()
    {
        return fireOK;
    }

    void DodgeDelay()
    {
        dodgeOK = false;
    }

    void FireDelay()
    {
        
        fireOK = false;
    }

    public bool Shield()
    {
        return shieldOK;
    }

    /// <summary>
    /// Cancels all side and back steps at once. End callbacks already queued still fire later and
    /// reset the animator bools.
    /// </summary>
    public void BackA()
    {
        backWalk = false;
        backWalkL= false;
        backWalkR = false;
        leftWalk = false;  
        rightWalk = false;
    }

   

    /// <summary>
    /// Picks the nearest Dummy-tagged object into aimTarget2 and enemyTarget2, but only when the
    /// roll from 0 to 29 is not 0, which is 29 times in 30. On 0 nothing changes.
    /// </summary>
    void SearchEnemy()
    {
        nearDis = 0;
        if ( Random.Range(0, 30) != 0)
        {
            GameObject[] array = GameObject.FindGameObjectsWithTag("Dummy");
            if( array != null)
            {
                
                foreach (GameObject go in array)
                {

                    if (go != null)
                    {
                        tmpDis = Vector3.Distance(go.transform.position, transform.position);
                    }

                    // nearDis starts each search at 0, which works as "no candidate yet".
                    if (nearDis == 0 || nearDis > tmpDis)
                    {
                        nearDis = tmpDis;
                        aimTarget2 = go.transform;
                        enemyTarget2 = aimTarget2;

                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs the same nearest-object scan over House-tagged objects, but writes the result into
    /// aimTarget and enemyTarget.
    /// </summary>
    void SearchHouse()
    {
        nearDis = 0;
        if ( Random.Range(0, 30) != 0)
        {
            GameObject[] array = GameObject.FindGameObjectsWithTag("House");
            if (array != null)
            {
                foreach (GameObject go in array)
                {

                    if (go != null)
                    {
                        tmpDis = Vector3.Distance(go.transform.position, transform.position);
                    }

                    if (nearDis == 0 || nearDis > tmpDis)
                    {
                        nearDis = tmpDis;
                        aimTarget = go.transform;
                        enemyTarget = aimTarget;

                    }
                }
            }
        }
    }
    

    /// <summary>
    /// Chooses an Enemy's target between the Player object and friend. When friend is null, the
    /// 9-in-10 branch sets player to null and copies whatever aimTarget already held into
    /// enemyTarget.
    /// </summary>
    void SearchEnemy2()
    {
        // roll is 0 to 9. There is a 1-in-10 chance of targeting the player and 9-in-10 of targeting
        // the friend.
        int roll = Random.Range(0, 10);
       
        if ( roll == 0)
        {
            player = actor;
            if (player != null)
            {
                aimTarget = player.transform;
                enemyTarget = aimTarget;
            }
            
        }
        else if ( roll >= 1)
        {

            
            player = friend;
            if (player != null)
            {
                aimTarget = player.transform;
            }
            
                enemyTarget = aimTarget;
            
        }
        
    }

    /// <summary>
    /// Chooses a Friend's target. On 7 of 10 rolls (0 to 6) it scans Enemy-tagged objects for the
    /// nearest; otherwise it targets the player. Whenever the scan finds a new nearest enemy, it
    /// switches to the player if enemyPos2, the last measured player distance, is smaller. For
    /// example, with enemyPos2 at 5 and the nearest enemy 8 away the player is chosen, while an
    /// enemy 3 away is kept.
    /// </summary>
    void SearchEnemy3()
    {
        nearDis = 0;
        int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;

        if ( Random.Range(0,10) < 7)
        {
            // With no Enemy-tagged objects, the 7-in-10 branch changes nothing.
            if( enemyCount != 0)
            {
            GameObject[] array = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject go in array)
            {

                tmpDis = Vector3.Distance(go.transform.position, transform.position);
                    if (actor != null)
                    {
                        playerDistance = Vector3.Distance(actor.transform.position, transform.position);
                    }

                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    player = go;
                    aimTarget = player.transform;
                    enemyTarget = aimTarget;

                        if( enemyPos2 < tmpDis)
                        {
                            player = actor;
                            if (player != null)
                            {
                                aimTarget = player.transform;
                                enemyTarget = aimTarget;
                            }
                        }
                }
                }
            }
        }
        else
        {
            player = actor;
            if (player != null)
            {
                aimTarget = player.transform;
                }
                enemyTarget = aimTarget;
        }
    }

    /// <summary>
    /// With a target, speed and attack go through UpdateFollow. Without one, the agent speed is set
    /// to runSpeed. A Friend with no player also searches again.
    /// </summary>
    protected virtual void UpdateAIStates()
    {
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
       

        if (enemyTarget != null)
        {
            UpdateFollow();
        }
        else
        {
            navMeshAgent.speed = runSpeed;
        }

        if (player == null)
        {
            if (gameObject.CompareTag("Friend"))
            {

                SearchEnemy3();
            }
        }
    }

    /// <summary>
    /// Sets the stopping distance and picks a speed by distance band. With the defaults, a target 6
    /// units away gives runSpeed 3, and one 12 units away keeps the previous speed. A Friend
    /// escorting the player, or an Enemy aimed at a Dummy, returns before the attack step.
    /// </summary>
    protected virtual void UpdateFollow()
    {
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }

        

        if ( enemyTarget == null)
        {
            return;
        }

        if( !navMeshAgent.enabled )
        {
            return;
        }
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

        
        if (gameObject.CompareTag("Friend"))
        {
            if (player == actor)
            {
                return;
            }
        }

        if( player != null)
        {
            if (gameObject.CompareTag("Enemy"))
            {
                if (player.CompareTag("Dummy"))
                {
                    return;
                }
            }
        }

        {
            if (player == null)
            {
                if (gameObject.CompareTag("Friend"))
                {

                    SearchEnemy3();
                }
            }
        }
        UpdateAttack();
    }

    public void DodgeDelay1()
    {
    }

    public void BodyA()
    {
    }

    public void DodgeN()
    {
    }

    /// <summary>
    /// Rolls one action per call from the distance to enemyTarget. In the close band, a from 0 to
    /// 134 picks: under 40 attack, 40-44 guard, 45-49 dodge, 50-69 side steps, 70-79 back step,
    /// 90-99 and 110-119 back diagonals, 120-129 lunge, and 130 or more a second roll. The values
    /// 80-89 and 100-109 do nothing. Each choice also needs the current flags clear, so an attack
    /// in progress blocks most others.
    /// </summary>
    public void UpdateAttack()
    {
        if( gameObject.tag == "Friend")
        {
            if( player == actor)
            {
                return;
            }
        }
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        
        if (enemyTarget == null)
        {
            return;
        }

        if( !navMeshAgent.enabled)
        {
            return;
        }

        if( !navMeshAgent.isOnNavMesh)
        {
            return;
        }
        if( stop)
        {
            return;
        }

        // enemyPos3 is refreshed here; the Friend logic in FixedUpdate reads it as well.
        if (enemyTarget != null)
        {
            dia3 = enemyTarget.position - transform.position;
            diz3 = Vector3.SqrMagnitude(dia3);
            enemyPos3 = Mathf.Sqrt(diz3);
        }

        Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
        // Close band, within 1.7 units. For example, at 1.5 units with a at 30 and no guard or
        // attack active, the agent stops and attacks.
        if (enemyPos3 <= 1.7)
        {
            int a = Random.Range(0, 135);

            // The attack branch covers 40 of the 135 values, about 30 percent of calls when
            // nothing blocks it.
            if ( a < 40 && !shieldOK && !fireOK)
            {
                
               
                    navMeshAgent.isStopped = true;
                    navMeshAgent.velocity = Vector3.zero;

                    // Enemy1 splits its attacks by b from 0 to 9: 0-4 Fire (50 percent), 5-6 Combo
                    // (20 percent), 7-9 Combo2 (30 percent).
                    if (gameObject.name == "Enemy1(Clone)")
                    {
                        int b = Random.Range(0, 10);
                        if (b < 5)
                        {
                            anim.SetTrigger("Fire");
                            fireOK = true;
                        }
                        if (b >= 5 && b < 7)
                        {
                            anim.SetTrigger("Combo");
                        fireOK = true;
                        }
                        if (b >= 7)
                        {
                            anim.SetTrigger("Combo2");
                        fireOK = true;
                        }
                    }
                    else
                    {
                        anim.SetTrigger("Fire");
                        fireOK = true;
                    }
              
                
            }
            if ( a >= 40 && a < 45 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
            {
                navMeshAgent.isStopped = true;
                anim.SetTrigger("Shield");
                shieldOK = true;
            }
            if ( a >= 45 && a < 50 && !dodgeOK && enemyPos3 < 2f && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
            {
                dodgeOK = true;
                navMeshAgent.isStopped = true;
                walkOK = false;
                anim.SetBool("Walk", false);
                anim.SetTrigger("Dodge");
                Invoke("DodgeDelay", 1.3f);
            }
            if ( a >= 50 && a < 60 && !rightWalk && !leftWalk && !fireOK && !shieldOK && !backWalk && !backWalkL && !backWalkR && !foward)
            {
                // The integer Random.Range(1, 2) is always 1, so the point lies 1 unit to the
                // right and 5 forward.
                rightPos = transform.position + transform.right * Random.Range(1, 2) + transform.forward * 5;
                anim.SetBool("Walk", false);
                walkOK = false;
                rightWalk = true;
            }
            if (a >= 60 && a < 70 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && !backWalkL && !backWalkR && !foward)
            {
                leftPos = transform.position - transform.right * Random.Range(1, 2) + transform.forward * 5;
                anim.SetBool("Walk", false);
                walkOK = false;
                leftWalk = true;
            }

            // This close-band back step needs foward set, whereas the other steps need it clear,
            // and foward lasts only 0.4 seconds after a lunge.
            if (a >= 70 && a < 80 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos3 < 2.5f && !backWalkL && !backWalkR && foward)
            {
                // The integer Random.Range(2, 4) gives 2 or 3 units back.
                backPos = transform.position - transform.forward * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalk = true;
            }
            if (a >= 90 && a < 100 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos3 < 2.5f && !backWalkL && !backWalkR && !foward)
            {
                backPosL = transform.position - transform.forward * Random.Range(2, 4) - transform.right *Random.Range(2,4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalkL = true;
            }
            if (a >= 110 && a < 120 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos3 < 2.5f && !backWalkL && !backWalkR && !foward)
            {
                backPosR = transform.position - transform.forward * Random.Range(1, 2) + transform.right * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalkR = true;
            }

            if (a >= 120 && a < 130 && !fireOK && !shieldOK  && enemyPos3 > 2.5f && enemyPos3 < 5)
            {
                fireOK = true;
                anim.SetTrigger("Foward");
            }

            // For a from 130 to 134, a second roll b from 0 to 79 picks a reactive move. Guard
            // (0-9) and straight dodge (10-19) need the opponent attacking. Left dodge is 20-39,
            // right dodge 40-59, Combo 60-69 and Combo2 70-79.
            if (gameObject.CompareTag("Friend"))
            {
                if (a >= 130)
                {
                    int b = Random.Range(0, 80);


                    if (attackOK && b < 10 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
                    {

                        navMeshAgent.isStopped = true;
                        anim.SetTrigger("Shield");
                        shieldOK = true;
                    }
                    if (attackOK && b >= 10 && b < 20 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("Dodge");
                        // Each dodge flag clears itself 1.3 seconds later through Invoke.
                        Invoke("DodgeDelay", 1.3f);
                    }
                    if (b >= 20 && b < 40 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeLOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeL");
                        Invoke("DodgeDelayL", 1.3f);
                    }
                    if (b >= 40 && b < 60 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeROK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeR");
                        Invoke("DodgeDelayR", 1.3f);
                    }
                    if (b >= 60 && b < 70 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo");
                    }
                    if (b >= 70 && b < 80 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo2");
                    }
                }
            }
            // Enemy-tagged instances use the same b table.
            if (gameObject.CompareTag("Enemy"))
            {
                if (a >= 130)
                {
                    int b = Random.Range(0, 80);


                    if (attackOK && b < 10 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
                    {
                        
                            navMeshAgent.isStopped = true;
                        anim.SetTrigger("Shield");
                        shieldOK = true;
                    }
                    if (attackOK && b >= 10 && b < 20 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("Dodge");
                        Invoke("DodgeDelay", 1.3f);
                    }
                    if (b >= 20 && b < 40 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeLOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeL");
                        Invoke("DodgeDelayL", 1.3f);
                    }
                    if (b >= 40 && b < 60 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeROK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeR");
                        Invoke("DodgeDelayR", 1.3f);
                    }
                    if (b >= 60 && b < 70 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo");
                    }
                    if (b >= 70 && b < 80 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo2");
                    }
                }
            }
        }
        else if (enemyPos3 <= maxShoothingDistance)
        {

            // Outer band, above 1.7 and up to maxShoothingDistance, which is 4 after FixedUpdate.
            // It uses the same a table as the close band, but the attack branch also stops the
            // walk animation, and the side steps ignore foward.
            int a = Random.Range(0, 135);
            if (a < 40 && !fireOK && !shieldOK && !fireOK)
            {
               
                
                    navMeshAgent.isStopped = true;
               
                    anim.SetBool("Walk", false);

                    if (gameObject.name == "Enemy1(Clone)")
                    {
                        int b = Random.Range(0, 10);
                        if (b < 5)
                        {
                            anim.SetTrigger("Fire");
                            fireOK = true;
                        }
                        if (b >= 5 && b < 7)
                        {
                            anim.SetTrigger("Combo");
                        fireOK = true;
                        }
                        if (b >= 7)
                        {
                            anim.SetTrigger("Combo2");
                        fireOK = true;
                        }
                    }
                    else
                    {
                        anim.SetTrigger("Fire");
                        fireOK = true;
                    }
                
            }
         
            if (a >= 40 && a < 45 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
                {
                    navMeshAgent.isStopped = true;
                    anim.SetTrigger("Shield");
                    shieldOK = true;
                }
            if ( a >= 45 && a < 50 && !dodgeOK && enemyPos3 < 2f && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
            {
                dodgeOK = true;
                navMeshAgent.isStopped = true;
                walkOK = false;
                anim.SetBool("Walk", false);
                anim.SetTrigger("Dodge");
                Invoke("DodgeDelay", 1.3f);
            }
            if (a >= 50 && a < 60 && !rightWalk && !leftWalk && !fireOK && !shieldOK && !backWalk && !backWalkR && !backWalkL)
            {
                walkOK = false;
                    rightPos = transform.position + transform.right * Random.Range(1, 2) + transform.forward * 5;
                    anim.SetBool("Walk", false);
                    rightWalk = true;
            }
            if (a >= 60 && a < 70 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && !backWalkL && !backWalkR )
            {
                walkOK = false;
                leftPos = transform.position - transform.right * Random.Range(1, 2) + transform.forward * 5;
                anim.SetBool("Walk", false);
                leftWalk = true;
            }

            // These back steps test enemyPos, the player distance measured in FixedUpdate or
            // Update, not enemyPos3.
            if (a >= 70 && a < 80  && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk  && enemyPos < 2.5f && !backWalkL && !backWalkR)
            {
                backPos = transform.position - transform.forward * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalk = true;
            }
            if (a >= 90 && a < 100 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos < 2.5f && !backWalkL && !backWalkR)
            {
                backPosL = transform.position - transform.forward * Random.Range(2, 4) - transform.right * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalkL = true;
            }
            if (a >= 110 && a < 120 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos < 2.5f && !backWalkL && !backWalkR)
            {
                backPosR = transform.position - transform.forward * Random.Range(2, 4) + transform.right * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalkR = true;
            }
            // In this band the lunge only happens between 2.5 and 4 units. Like the attack branch,
            // it sets fireOK with no timer, so AttackDelay or FireDelay must clear it.
            if (a >= 120 && a < 130 && !fireOK && !shieldOK  && enemyPos3 > 2.5f && enemyPos3 < 5)
                {
                    fireOK = true;
                    anim.SetTrigger("Foward");
                }
            if (gameObject.CompareTag("Friend"))
            {
                if (a >= 130 )
                {
                    int b = Random.Range(0, 80);


                    if (attackOK && b < 10 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
                    {
                        navMeshAgent.isStopped = true;
                        anim.SetTrigger("Shield");
                        shieldOK = true;
                    }
                    if (attackOK && b >= 10 && b < 20 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("Dodge");
                        Invoke("DodgeDelay", 1.3f);
                    }
                    // In this band the side dodges also need attackOK, unlike in the close band.
                    if (attackOK && b >= 20 && b < 40 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeLOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeL");
                        Invoke("DodgeDelayL", 1.3f);
                    }
                    if (attackOK && b >= 40 && b < 60 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK  && !foward)
                    {
                        dodgeROK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeR");
                        Invoke("DodgeDelayR", 1.3f);
                    }
                    if (b >= 60 && b < 70 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo");
                    }
                    if (b >= 70 && b < 80 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo2");
                    }
                }
            }
            if (gameObject.CompareTag("Enemy"))
            {
                if (a >= 130)
                {
                    int b = Random.Range(0, 80);


                    if (attackOK && b < 10 && !shieldOK && !fireOK && !dodgeLOK && !dodgeROK && !dodgeOK && !backWalk && !backWalkL && !backWalkR && !foward)
                    {
                        navMeshAgent.isStopped = true;
                        anim.SetTrigger("Shield");
                        shieldOK = true;
                    }
                    if (attackOK && b >= 10 && b < 20 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("Dodge");
                        Invoke("DodgeDelay", 1.3f);
                    }
                    if (attackOK && b >= 20 && b < 40 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeLOK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeL");
                        Invoke("DodgeDelayL", 1.3f);
                    }
                    if (attackOK && b >= 40 && b < 60 && !dodgeROK && !shieldOK && !fireOK && !dodgeLOK && !dodgeOK && !foward)
                    {
                        dodgeROK = true;
                        navMeshAgent.isStopped = true;
                        walkOK = false;
                        anim.SetBool("Walk", false);
                        anim.SetTrigger("DodgeR");
                        Invoke("DodgeDelayR", 1.3f);
                    }
                    if (b >= 60 && b < 70 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo");
                    }
                    if (b >= 70 && b < 80 && !shieldOK && !fireOK)
                    {
                        fireOK = true;
                        anim.SetTrigger("Combo2");
                    }
                }
            }
            // A third roll c from 0 to 149 adds more moves. Under 20 gives a forward lunge at a
            // Player-tagged target between 1.5 and 6 units, and 20-29 a back step. The 30-39 range
            // starts a back-left step; the back-right test that follows in the same range then
            // sees backWalkL set and does not start.
            int c = Random.Range(0, 150);
            if ( c < 20 && !foward && !fireOK && !shieldOK   && enemyPos3 > 1.5f && enemyPos3 < 6 && player != null && player.tag == "Player" && !leftWalk && !rightWalk && !backWalk && !backWalkL && !backWalkR)
            {
                foward = true;
                anim.SetTrigger("Foward");
                // foward holds for 0.4 seconds and blocks most other rolls meanwhile.
                Invoke("FowardDelay", 0.4f);
            }
            if (c >= 20 && c < 30 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos < 2.5f && !backWalkL && !backWalkR && !foward)
            {
                backPos = transform.position - transform.forward * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalk = true;
            }
            if (c >= 30 && c < 40 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos < 2.5f && !backWalkL && !backWalkR && !foward)
            {
               backPosL= transform.position - transform.forward * Random.Range(2, 4) -transform.right * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalkL = true;
            }
            if (c >= 30 && c < 40 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !backWalk && enemyPos < 2.5f && !backWalkL && !backWalkR && !foward)
            {
                backPosR = transform.position - transform.forward * Random.Range(2, 4) + transform.right * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalkR = true;
            }
        }
    }
    /// <summary>
    /// Handles three trigger tags, each behind the damageOnce lockout. BSword deals damage, or
    /// plays a block when guarding. Mine deals half of attack minus defense and is consumed. TSword
    /// freezes this character for 5 seconds.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // A dead Enemy only replays Death; Friend-tagged instances carry on.
        if ( gameObject.CompareTag("Enemy") && killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        if ( other.gameObject.tag == "BSword")
        {

            
            if (!damageOnce && !shieldOK)
            {
                damageOnce = true;
                EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();


                // Damage is the global defensePoint minus enemyDefensePoint. For example, 25 - 10
                // gives 15.
                ene.TakeDamage3(other.transform.position, other.transform.position, playerAP2 - enemyDP, other, null);
                way1 = false;

                Invoke("DamageDelay", 0.2f);
            }
            else if (!damageOnce && shieldOK)
            {
                damageOnce = true;

                GameObject fx2 = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
                Destroy(fx2, 0.8f);


                anim.SetTrigger("SDamage");
                audioSource.PlayOneShot(blockSound);
                way1 = false;
                Invoke("DamageDelay", 0.2f);
            }
        }

        if (other.gameObject.tag == "Mine")
        {


            if (!damageOnce)
            {
                damageOnce = true;
                anim.SetTrigger("Damage");
                EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();


                Destroy(other.gameObject);
                // Damage is (playerAP - enemyDP) * 0.5, for example (30 - 10) * 0.5 = 10. Destroy
                // takes effect at the end of the frame, so other.transform can still be read here.
                ene.TakeDamage2(other.transform.position, other.transform.position, (playerAP-enemyDP)*0.5f, other, null);

                Invoke("DamageDelay", 0.4f);
            }
        }
        if( other.gameObject.tag == "TSword")
        {
            if ( !damageOnce)
            {
                damageOnce = true;

                audioSource.PlayOneShot(stopSound);

                Destroy(other.gameObject);
                // Freeze: the animator and agent are switched off and stop is set, so Update,
                // UpdateAttack and the fall recovery wait. The Stop coroutine, started by name,
                // restores them.
                anim.enabled = false;
                stop = true;
                stopEffect.SetActive(true);
                navMeshAgent.enabled = false;
                StartCoroutine("Stop");
                Invoke("DamageDelay", 0.4f);
            }
        }
    }

    /// <summary>
    /// After 5 seconds, clears stop and turns the animator, the agent and the freeze effect back to
    /// their normal state.
    /// </summary>
    IEnumerator Stop()
    {
        yield return new WaitForSeconds(5);
        stop = false;
        anim.enabled = true;
        navMeshAgent.enabled = true;
        stopEffect.SetActive(false);
    }

    /// <summary>
    /// An Enemy dodges when it bumps a body-tagged collider; a Friend dodges on any collision. The
    /// dodge lockout lasts 1.3 seconds.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if ( gameObject.CompareTag("Enemy"))
        {
            if (collision.gameObject.CompareTag("body"))
            {
                if (!dodgeOK)
                {
                    dodgeOK = true;
                    navMeshAgent.isStopped = true;
                    walkOK = false;
                    anim.SetBool("Walk", false);
                    anim.SetTrigger("Dodge");
                    Invoke("DodgeDelay", 1.3f);
                }
            }
        }

        if (gameObject.CompareTag("Friend"))
        {
            if (!dodgeOK)
            {
                dodgeOK = true;
                navMeshAgent.isStopped = true;
                walkOK = false;
                anim.SetBool("Walk", false);
                anim.SetTrigger("Dodge");
                Invoke("DodgeDelay", 1.3f);
            }
        }
    }

    /// <summary>
    /// Handles BSword particle hits. A guarded hit uses up the guard and destroys the particle's
    /// parent without damage. An unguarded hit deals 10 percent of GameManager1.attackPoint, for
    /// example 50 * 0.1 = 5, and also destroys the parent. The particle object must have a parent.
    /// </summary>
    private void OnParticleCollision(GameObject other)
    {
        
        if (other.gameObject.CompareTag("BSword"))
        {

            
            if (!damageOnce && shieldOK)
            {
                damageOnce = true;
                shieldOK = false;

                GameObject fx2 = Instantiate(bladeEffect, transform.position, transform.rotation);
                Destroy(fx2, 0.8f);
                EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();
                Destroy(other.gameObject.transform.parent.gameObject);
                audioSource.PlayOneShot(blockSound);
                Invoke("DamageDelay", 0.45f);
            }
            else if (!damageOnce && !shieldOK)
            {
                damageOnce = true;
                Destroy(other.gameObject.transform.parent.gameObject);
                EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();
                ene.TakeDamage3(other.gameObject.transform.position, other.gameObject.transform.position, GameManager1.attackPoint * 0.1f, null, null);
                Invoke("DamageDelay", 0.45f);
            }
        }
    }



    public void Mat()
    {
    }

    /// <summary>
    /// Reports bigDamage, which BigDOn sets and BigDOff clears.
    /// </summary>
    public bool BigDamage()
    {
        return bigDamage;
    }
    public void BigDOn()
    {
        bigDamage = true;
    }

    public void BigDOff()
    {
          bigDamage = false;

    }

    /// <summary>
    /// Clears every dodge flag and the lunge flag at once; pending DodgeDelay callbacks still run
    /// later.
    /// </summary>
    public void DodgeA()
    {
        dodgeLOK = false; 
        dodgeROK = false;
        dodgeOK = false;
        foward = false;
    }

    public void Slash1()
    {
    }

    public void Dodge1()
    {
     
    }
    public void Dodge2()
    {

    }

    public void Dodge3()
    {
     
    }

    public void Dodge4()
    {
        
    }

    public void AnimE()
    {

    }

    public void StaminaMinus()
    {

    }
    public void FootL()
    {

    }
    public void FootR()
    {

    }
    public void FootS()
    {

    }
    public void Land()
    {

    }

    public void EraseEnd()
    {

    }

    public void AttackMinus()
    {

    }

    public void DefenseMinus()
    {

    }

    public void AvoidanceMinus1()
    {

    }

    public void AvoidanceMinus2()
    {
        
    }
    public void AvoidanceMinus3()
    {
        
    }

    /// <summary>
    /// Applies a sword hit from other and makes the attacker the new target, so this character
    /// turns on whoever struck it. playerA must have been cached by FixedUpdate.
    /// </summary>
    public void EnemyHit(GameObject other)
    {
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        if (!damageOnce && !shieldOK)
        {
            damageOnce = true;
            player = null;
            enemyTarget = null;
            // transform.root is the topmost object, so a hit from a child weapon targets the whole
            // character.
            player = other.gameObject.transform.root.gameObject;
            enemyTarget = player.transform;
            anim.SetTrigger("Damage");
            // Damage is playerAP times deathAP. For example, 20 * 1 gives 20.
            eneHealth1.TakeDamage(bloodPos, bloodPos, playerAP * deathAP, other.gameObject.GetComponent<MeshCollider>(), null);
            playerA.SwordDamageGunStaminaPlus();
            Invoke("DamageDelay", 0.2f);


            way2 = false;

        }
        else if (!damageOnce && shieldOK)
        {
            damageOnce = true;
            player = other.gameObject.transform.root.gameObject;
            enemyTarget = player.transform;

            GameObject fx2 = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
            Destroy(fx2, 0.8f);
            // A guarded hit takes half damage. For example, 20 / 2 * 1 gives 10.
            eneHealth1.TakeDamage(bloodPos, bloodPos, playerAP / 2 * deathAP, other.gameObject.GetComponent<MeshCollider>(), null);


            anim.SetTrigger("SDamage");
            audioSource.PlayOneShot(blockSound);
            way2 = false;
            Invoke("DamageDelay", 0.2f);
        }
    }

    /// <summary>
    /// Applies a trail hit. The TrailCollider on other names its owner through Rooter, which
    /// becomes the target, and Off is called on that collider. Damage is playerAP1 minus enemyDP,
    /// for example 30 - 10 = 20, reported half a unit above hitPoint.
    /// </summary>
    public void EnemyHit2(Vector3 hitPoint,GameObject other)
    {
        if (killOnce)
        {
            anim.SetTrigger("Death");
            return;
        }
        if (!damageOnce && !shieldOK)
        {
            damageOnce = true;
            // other must carry a TrailCollider.
            TrailCollider tr = other.gameObject.GetComponent<TrailCollider>();
            player = tr.Rooter();
            tr.Off();
        
            enemyTarget = player.transform;
            playerA.SwordDamageGunStaminaPlus();
            anim.SetTrigger("Damage");
            
            EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();
            ene.TakeDamage(hitPoint + new Vector3(0,0.5f,0), hitPoint, playerAP1 - enemyDP, other.gameObject.GetComponent<MeshCollider>(), null);
            way2 = false;
            Invoke("DamageDelay", 0.25f);

        }
        else if (!damageOnce && shieldOK)
        {
            damageOnce = true;
            TrailCollider tr = other.gameObject.GetComponent<TrailCollider>();

            player = tr.Rooter();
            tr.Off();
            
            enemyTarget = player.transform;
            // When guarding, the target from Rooter is then replaced by the hit object's root. No
            // damage is dealt; only the block effect, animation and sound play.
            player = other.gameObject.transform.root.gameObject;
            enemyTarget = player.transform;

            GameObject fx2 = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
            Destroy(fx2, 0.8f);
            
            anim.SetTrigger("SDamage");
            audioSource.PlayOneShot(blockSound);
            way2 = false;
            Invoke("DamageDelay", 0.25f);
        }
    }
}
