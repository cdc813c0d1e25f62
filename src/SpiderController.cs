// ============================================================================
// SpiderController.cs
// Main AI controller for enemy "BattleMech" (spider-like) units.
// Responsible for: movement, NavMesh navigation, walk animations,
// dual-machine-gun firing, shield deployment, homing-missile salvos, player
// tracking / trailing, fuel and stamina resource management, jump attacks,
// front dash and backward-dash evasion.
//
// NOTE: Inspector fields are exposed via [SerializeField]:
//   walkSpeed, walkStepLength, runSpeed, runStepLength, sprintSpeed,
//   sprintStepLength, stepInterval, rotateSpeed, canCrouch, crouchSpeed,
//   crouchStepLength, changePositionDelay, stoppingFollowDistance,
//   followWalkDistance, followRunDistance, followSprintDistance,
//   maxShoothingDistance, minShoothingDistance
// ============================================================================

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// BattleMech spider enemy behaviour.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class SpiderController : MonoBehaviour
{
    #region Fields & Properties

    // ------------------------------------------------------------------------
    // Inspector-controlled locomotion / AI parameters
    // ------------------------------------------------------------------------
    [SerializeField] private float   walkSpeed = 3f;              // Normal walking speed (m/s)
    [SerializeField] private float   walkStepLength = 1.3f;       // Footstep interval while walking
    [SerializeField] private float   runSpeed = 8f;               // Chase speed
    [SerializeField] private float   runStepLength = 1.5f;        // Footstep interval while running
    [SerializeField] private float   sprintSpeed = 9f;            // Sprint speed
    [SerializeField] private float   sprintStepLength = 1f;       // Footstep interval while sprinting
    [SerializeField] private float   stepInterval = 5f;           // Unused legacy parameter
    [SerializeField] private float   rotateSpeed = 5f;            // Turn-towards-target speed
    [SerializeField] private bool    canCrouch = true;            // Enables crouch state
    [SerializeField] private float   crouchSpeed = 1.5f;          // Movement speed while crouching
    [SerializeField] private float   crouchStepLength = 2f;       // Unused legacy parameter
    [SerializeField] private float   changePositionDelay = 3f;    // Seconds before choosing a new reposition target
    [SerializeField] private float   stoppingFollowDistance = 3f; // NavMeshAgent stopping distance
    [SerializeField] private float   followWalkDistance = 5f;     // Switch to walking below this distance
    [SerializeField] private float   followRunDistance = 7f;      // Switch to running below this distance
    [SerializeField] private float   followSprintDistance = 11f;  // Switch to sprinting below this distance
    [SerializeField] private float   maxShoothingDistance = 10f;  // Engage fire at or inside this range
    [SerializeField] private float   minShoothingDistance = 3f;   // Unused legacy parameter

    // Runtime resources
    private float   gravity  = 1500f; // Downward acceleration when airborne
    private float   stamina  = 100f;  // Shared stamina for fire / shield actions
    private float   fuel     = 100f;  // Fuel – consumed continuously, regenerated when empty

    /// <summary>First sweep direction of the sweeping fire sequence is active.</summary>
    private bool firstSweep = true;
    /// <summary>Return sweep direction of the sweeping fire sequence is active.</summary>
    private bool returnSweep = true;

    /// <summary>Navigation component cached from the GameObject (RequireComponent).</summary>
    private NavMeshAgent navMeshAgent;
    /// <summary>3D audio source on the root – plays shield / homing / attack sfx.</summary>
    private AudioSource  audioSource;
    /// <summary>Animator driving walk/run/fire animations.</summary>
    private Animator     anim;

    /// <summary>Current transform target (the player); null when no valid target.</summary>
    private Transform    enemyTarget;

    /// <summary>True while currently crouched.</summary>
    private bool         isCrouch;
    /// <summary>Accumulated walk-cycle value (kept for potential legacy usage).</summary>
    private float        stepCycle;
    /// <summary>World-space position used when repositioning around target.</summary>
    private Vector3      chPosition;
    /// <summary>Crouch toggle applied when the agent reaches its next waypoint.</summary>
    private bool         nextCrouch;
    /// <summary>Countdown before picking a new reposition waypoint.</summary>
    private float        cacheChangePositionDelay;

    /// <summary>Cached reference to the currently acquired player GameObject.</summary>
    private GameObject   player;
    /// <summary>Left machine-gun muzzle.</summary>
    private GameObject   firePointA;
    /// <summary>Right machine-gun muzzle.</summary>
    private GameObject   firePointB;
    /// <summary>True while the gun-fire animation/cooldown window is active.</summary>
    private bool         fireOK;
    /// <summary>Distance to the current target or player.</summary>
    private float        distance;
    /// <summary>Distance to the chase target, recomputed in FixedUpdate.</summary>
    private float        distance2;
    /// <summary>Target saved during the backward dash, restored afterwards.</summary>
    private Transform    currentTarget;
    /// <summary>Point used as the backward-dash navigation destination.</summary>
    private Vector3      backPos;

    /// <summary>True while shield FX is active.</summary>
    private bool  shieldOK;
    /// <summary>True while mid backward-dash navigation.</summary>
    private bool  backMove;
    private bool  deathOK;

    /// <summary>Shield mesh renderer (for colour flash on hit).</summary>
    private Renderer mesh;

    /// <summary>Global GameManager GameObject (singleton-style lookup).</summary>
    private GameObject gameManager;
    /// <summary>GameManager component interface.</summary>
    private GameManager1 manager;

    /// <summary>Homing launch point 1.</summary>
    private GameObject hFirePoint1;
    /// <summary>Homing launch point 2.</summary>
    private GameObject hFirePoint2;
    /// <summary>Homing launch point 3.</summary>
    private GameObject hFirePoint3;
    /// <summary>Homing launch point 4.</summary>
    private GameObject hFirePoint4;
    /// <summary>Homing launch point 5.</summary>
    private GameObject hFirePoint5;
    /// <summary>Homing launch point 6.</summary>
    private GameObject hFirePoint6;

    /// <summary>Root GameObject of this spider.</summary>
    private GameObject   rooter;
    /// <summary>Temporary distance varible for nearest-player scanning.</summary>
    private float        tmpDis;
    /// <summary>Running minimum distance during nearest-player scan.</summary>
    private float        nearDis;
    /// <summary>Distance from spider to player (used during pursuit).</summary>
    private float        playerDistance;

    /// <summary>Cached root player GameObject found in the scene.</summary>
    private GameObject actor;
    /// <summary>Trail target (random Dummy-tagged object).</summary>
    private Transform  enemyTarget2;
    /// <summary>Trail aim transform.</summary>
    private Transform  aimTarget2;
    /// <summary>Aim transform of the current target.</summary>
    private Transform  aimTarget;
    /// <summary>CharacterController used while falling to the ground.</summary>
    private CharacterController chara;
    /// <summary>Walk flag checked before a backward dash.</summary>
    private bool walkOK;
    /// <summary>Movement vector used while falling.</summary>
    private Vector3 mov;

    /// <summary>Guard so the hit-damage callback runs only once per 0.25 s.</summary>
    private bool damageOnce;
    /// <summary>True while mid right-strafe move.</summary>
    private bool rightWalk;
    /// <summary>True while mid left-strafe move.</summary>
    private bool leftWalk;
    /// <summary>Target position for right-strafe.</summary>
    private Vector3 rightPos;
    /// <summary>Target position for left-strafe.</summary>
    private Vector3 leftPos;
    /// <summary>Footstep audio source on the Foot child.</summary>
    private AudioSource  audioSource2;

    /// <summary>True while trailing/searching behind a decoy target.</summary>
    private bool trailOn;
    /// <summary>Cached alternate navigation position (unused).</summary>
    private Vector3 pos;
    /// <summary>Accumulated Y-axis rotation of the mech body.</summary>
    private float rotate;
    /// <summary>True while a jump is queued / active.</summary>
    private bool jumpOK;

    /// <summary>Range finder: world-space offset to the target.</summary>
    private Vector3 dia;
    /// <summary>Range finder: squared magnitude.</summary>
    private float diz;
    /// <summary>Range finder: second world-space offset.</summary>
    private Vector3 dia2;
    /// <summary>Range finder: second squared magnitude.</summary>
    private float diz2;

    // ------------------------------------------------------------------------
    // Public inspector references (weapons, shield, homing, SFX, rigs)
    // ------------------------------------------------------------------------
    /// <summary>Footstep clip on right foot marker.</summary>
    public AudioClip walkSound;
    /// <summary>Footstep clip on left foot marker.</summary>
    public AudioClip walkSound2;
    /// <summary>Machine-gun fire SFX.</summary>
    public AudioClip attackSound;
    /// <summary>Bullet prefab spawned from both hardpoints when firing.</summary>
    public GameObject missile;

    /// <summary>Shield-deploy SFX.</summary>
    public AudioClip shieldSound;
    /// <summary>Shield child object.</summary>
    public GameObject shield;
    /// <summary>Shield impact SFX played when the shield absorbs damage.</summary>
    public AudioClip shieldDamageSound;

    /// <summary>Homing-missile-ready SFX played on each animation event.</summary>
    public AudioClip homingSound;
    /// <summary>Homing missile prefab.</summary>
    public GameObject ehMissile;

    /// <summary>Mech body rotated toward the target when firing.</summary>
    public GameObject mechBody;
    /// <summary>Right hand weapon holder.</summary>
    public GameObject rightHand;
    /// <summary>Left hand weapon holder.</summary>
    public GameObject leftHand;

    /// <summary>
    /// Jump indicator object activated when the jump-attack animation
    /// begins and deactivated after landing.
    /// </summary>
    public GameObject jumpSound;

    /// <summary>True while executing the frontal dash.</summary>
    private bool frontDash;

    /// <summary>Hand animator for the fire animation on the left hand.</summary>
    private Animator leftHandAnim;
    /// <summary>Hand animator for the fire animation on the right hand.</summary>
    private Animator rightHandAnim;

    /// <summary>Main camera (not used).</summary>
    private GameObject mainCam;
    private bool isGrounded;
    /// <summary>True while the shared stamina pool is regenerating.</summary>
    private bool staminaFull;
    /// <summary>True while the homing launch sequence is running.</summary>
    private bool homingOK;
    /// <summary>True while fuel is regenerating.</summary>
    private bool inFuel;
    /// <summary>Game over state from the manager.</summary>
    private bool gameOverOK;
    /// <summary>Game start state from the manager.</summary>
    private bool gameBegin;
    /// <summary>Enables the homing alert sound.</summary>
    private bool soundOK = true;
    private int whichMech;
    /// <summary>Guards a single SearchEnemy coroutine restart.</summary>
    private bool searchOnce;
    /// <summary>Mech body mesh, hidden until the spider is grounded.</summary>
    private GameObject bodyMech;
    private bool enableOnce;

    private bool inBase;
    /// <summary>Player GameObject found on Awake.</summary>
    private GameObject playerA;
    /// <summary>PlayerAction component on the player.</summary>
    private PlayerAction playerAction;
    /// <summary>Cached rigidbody (isKinematic toggled on ground contact).</summary>
    private Rigidbody rigid2;

    /// <summary>Guards a single TrailDelay invoke per trail.</summary>
    private bool trailOnce;
    /// <summary>EnemyAI.EnemyHealth component reference.</summary>
    private EnemyAI.EnemyHealth health;
    /// <summary>True while the sweeping fire sequence runs.</summary>
    private bool whileShooting;
    private bool rotateOnce = false;
    /// <summary>True once grounding has been handled.</summary>
    private bool onGroundOnce = false;
    /// <summary>Set after the first sweep of the sweeping fire sequence.</summary>
    private bool firstShot = false;
    /// <summary>Guards a single Jump2 invoke per jump.</summary>
    private bool jumpOnce;
    /// <summary>Guards a single running Fire2 coroutine.</summary>
    private bool fireOnce;

    #endregion

    #region Unity Lifecycle

    /// <summary>
    /// Caches references, hides the body, shield and jump indicator,
    /// and finds the fire points of the BattleMech.
    /// Called once before any Start/Update frame.
    /// </summary>
    protected virtual void Awake()
    {
        // Hide jump indicator and cache hand animators
        jumpSound.SetActive(false);
        leftHandAnim  = leftHand.GetComponent<Animator>();
        rightHandAnim = rightHand.GetComponent<Animator>();

        health    = GetComponent<EnemyAI.EnemyHealth>();
        mainCam   = GameObject.FindGameObjectWithTag("MainCamera");

        rigid2    = GetComponent<Rigidbody>();

        bodyMech = transform.Find("BH_Mech-LP").gameObject;
        bodyMech.SetActive(false);

        audioSource2 = transform.Find("Foot").GetComponent<AudioSource>();

        chara = GetComponent<CharacterController>();

        gameManager = GameObject.Find("GameManager");
        manager     = gameManager.GetComponent<GameManager1>();

        mesh    = shield.GetComponent<Renderer>();
        shield.SetActive(false);

        anim          = GetComponent<Animator>();
        navMeshAgent  = GetComponent<NavMeshAgent>();
        audioSource   = GetComponent<AudioSource>();

        // Resolve player target
        actor = GameObject.FindGameObjectWithTag("Player");

        stepCycle = 0f;
        cacheChangePositionDelay = changePositionDelay;

        rooter = gameObject;

        if (gameObject.name == "BattleMech(Clone)")
        {
            hFirePoint1 = rooter.transform.Find("BH-Mech_Root/Dummy090/HFirePoint1").gameObject;
            hFirePoint2 = rooter.transform.Find("BH-Mech_Root/Dummy090/HFirePoint2").gameObject;
            hFirePoint3 = rooter.transform.Find("BH-Mech_Root/Dummy090/HFirePoint3").gameObject;
            hFirePoint4 = rooter.transform.Find("BH-Mech_Root/Dummy090/HFirePoint4").gameObject;
            hFirePoint5 = rooter.transform.Find("BH-Mech_Root/Dummy090/HFirePoint5").gameObject;
            hFirePoint6 = rooter.transform.Find("BH-Mech_Root/Dummy090/HFirePoint6").gameObject;

            firePointA = transform.Find("BH-Mech_Root/Dummy090/Dummy092/Dummy091/Dummy175/Dummy180/Dummy181/Dummy182/Dummy183/FirePointA").gameObject;
            firePointB = transform.Find("BH-Mech_Root/Dummy090/Dummy092/Dummy091/Dummy175/Dummy192/Dummy196/Dummy193/Dummy194/FirePointB").gameObject;
        }

        playerA      = GameObject.FindGameObjectWithTag("Player");
        playerAction = playerA.GetComponent<PlayerAction>();
    }

    private void Start()
    {
    }

    /// <summary>
    /// Main per-frame loop: grounding, death detection, front dash, jump,
    /// sweeping fire, trailing, strafing, targeting, fire/shield rolls,
    /// fuel use and player pursuit.
    /// </summary>
    void Update()
    {
        // ---------------------------------------------------------------
        // GROUND / AIR CHECK
        // Pulls the spider down with the CharacterController while it is
        // airborne, then enables the NavMeshAgent on grounding.
        // ---------------------------------------------------------------
        if (!chara.isGrounded) {
            mov = Vector3.zero;
            mov.y -= gravity;
            chara.Move(mov * Time.deltaTime);
            navMeshAgent.enabled = false;
        }
        // Runs only once: the first grounding shows the body, enables the agent and makes the
        // rigidbody kinematic so that physics no longer moves it.
        if (chara.isGrounded && !onGroundOnce) {
            onGroundOnce = true;
            navMeshAgent.enabled = true;
            bodyMech.SetActive(true);
            rigid2.isKinematic = true;
            rigid2.useGravity = false;
        }

        // Death invoke – triggers death animation when health reaches zero
        if (health.KillOnce())
        {
            anim.SetTrigger("Death");
            return;
        }

        // ---------------------------------------------------------------
        // FRONT DASH
        // ---------------------------------------------------------------
        if (frontDash && enemyTarget != null)
        {
            anim.SetBool("Run", true);
            transform.position = Vector3.MoveTowards(transform.position, enemyTarget.position, runSpeed * Time.deltaTime);
            // Invoke is queued again on every frame of the dash; the first frontDelay, about 4 s
            // after the dash starts, ends the dash and cancels the calls still queued.
            Invoke("frontDelay", 4);
        }

        // ---------------------------------------------------------------
        // JUMP ATTACK – stop the sweeping fire coroutine
        // ---------------------------------------------------------------
        if (jumpOK) {
            // Fire2 is stopped by name, which only stops coroutines that were started with the
            // string overload, as they are here.
            StopCoroutine("Fire2");
            fireOnce = false;
        }

        // ---------------------------------------------------------------
        // SWEEPING FIRE SEQUENCE
        // ---------------------------------------------------------------
        if (whileShooting)
        {
            anim.SetBool("Walk", false);
            // The Animator is disabled during the sweep so that it does not overwrite the mechBody
            // rotation set by hand below.
            anim.enabled = false;

            if (enemyTarget != null) {
                Quaternion look = Quaternion.LookRotation(enemyTarget.transform.position - mechBody.transform.position);
                // The body pitches toward the target while its yaw follows the sweep in rotate.
                mechBody.transform.localRotation = Quaternion.Euler(look.eulerAngles.x, rotate, look.eulerAngles.z);
            }

            navMeshAgent.enabled = false;

            // First sweep while firing
            if (firstSweep) {
                // Only one Fire2 runs at a time; it fires after its 1.3 s wait and holds 2 s more,
                // so a sweep fires a burst about every 3.3 s.
                if (!fireOnce) {
                    StartCoroutine("Fire2");
                }
                returnSweep = false;
                // At 25 degrees per second the sweep goes from 0 to 35 in about 1.4 s, and then
                // from 35 back to -35 in about 2.8 s.
                rotate += 25f * Time.deltaTime;
                if (enemyTarget != null) {
                    Quaternion look = Quaternion.LookRotation(enemyTarget.transform.position - mechBody.transform.position);
                    mechBody.transform.localRotation = Quaternion.Euler(look.eulerAngles.x, rotate, look.eulerAngles.z);
                }
                // Once rotate reaches 35, returnSweep turns on; returnSweep also clears firstSweep,
                // so from the next frame only the return sweep runs.
                if (rotate >= 35f) {
                    returnSweep = true;
                    firstShot = true;
                }
            }

            // Return sweep while firing
            if (returnSweep) {
                firstSweep = false;
                if (!fireOnce) {
                    StartCoroutine("Fire2");
                }
                rotate -= 25f * Time.deltaTime;
                if (enemyTarget != null) {
                    Quaternion look = Quaternion.LookRotation(enemyTarget.transform.position - mechBody.transform.position);
                    mechBody.transform.localRotation = Quaternion.Euler(look.eulerAngles.x, rotate, look.eulerAngles.z);
                }
                if (rotate <= -35f) {
                    // Ends the sweep and gives control back to the animator and the agent; rotate
                    // stays at about -35, so the next sweep starts from there.
                    whileShooting = false;
                    anim.enabled = true;
                    navMeshAgent.enabled = true;
                    anim.SetBool("Walk", true);
                    fireOK = false;
                    returnSweep = false;
                    firstSweep = true;
                }
            }
        }

        // Combat animation controller – re-enable animator when gun is idle
        if (!whileShooting)
        {
            firstShot = false;
            anim.enabled = true;
        }

        // ---------------------------------------------------------------
        // GAME STATE GATES
        // ---------------------------------------------------------------
        gameBegin  = manager.GameStart();
        gameOverOK = manager.GameOverOK();

        // ---------------------------------------------------------------
        // TRAIL SEQUENCE
        // ---------------------------------------------------------------
        if (trailOn && enemyTarget2 != null)
        {
            // The trail point is raised 8 units above the Dummy object, and the body moves by
            // direct position steps rather than through the NavMeshAgent.
            transform.position = Vector3.MoveTowards(transform.position, enemyTarget2.transform.position + new Vector3(0, 8f, 0), walkSpeed * Time.deltaTime);
            Quaternion look = Quaternion.LookRotation((enemyTarget2.position + new Vector3(0, 8f, 0)) - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
            anim.SetBool("Walk", true);
            // TrailDelay runs after 10 s and SearchEnemy clears the same flags after 15 s;
            // whichever comes first ends the trail.
            if (!trailOnce) {
                trailOnce = true;
                Invoke("TrailDelay", 10);
            }
        }

        // Early exit: no movement while trailing / refueling / game over / shooting / dashing
        if (trailOn || inFuel || gameOverOK || whileShooting || frontDash) return;

        // Right sidestep while moving
        if (rightWalk && !backMove)
        {
            navMeshAgent.enabled = false;
            transform.position = Vector3.MoveTowards(transform.position, rightPos, walkSpeed * Time.deltaTime);
            anim.SetBool("Walk", false);
            anim.SetBool("Right", true);
            // Queued on every sidestep frame, like frontDelay; the first RightEnd about 4 s after
            // the step starts clears rightWalk and cancels the later calls.
            Invoke("RightEnd", 4);
        }

        // Left sidestep while moving
        if (leftWalk && !backMove)
        {
            navMeshAgent.enabled = false;
            transform.position = Vector3.MoveTowards(transform.position, leftPos, walkSpeed * Time.deltaTime);
            anim.SetBool("Walk", false);
            anim.SetBool("Left", true);
            // Same pattern as the right sidestep, with LeftEnd clearing leftWalk.
            Invoke("LeftEnd", 4);
        }

        // Jump attack forward
        if (jumpOK && !backMove) {
            anim.SetBool("Walk", false);
            navMeshAgent.enabled = false;
            chara.enabled = false;
            // Moves forward at 21 units per second with the CharacterController and agent off, so
            // gravity and navigation do not apply during the jump.
            transform.position = transform.position + transform.forward * 21 * Time.deltaTime;
            if (!jumpOnce) {
                jumpOnce = true;
                // jumpOnce keeps Jump2 to one call per jump; it is cleared only in JumpDelay,
                // which is public and is expected to be called when the landing animation ends.
                Invoke("Jump2", .3f);
            }
        }

        // ---------------------------------------------------------------
        // BASIC PURSUIT / COMBAT AI EACH FRAME
        // ---------------------------------------------------------------
        if (rightWalk || leftWalk) return;
        if (jumpOK) return;

        // This distance to the target is overwritten a few lines below by the distance to the
        // Player-tagged actor whenever one exists, so later checks use the actor distance.
        if (enemyTarget != null) {
            dia = transform.position - enemyTarget.position;
            diz = Vector3.SqrMagnitude(dia);
            distance = Mathf.Sqrt(diz);
        }

        // With the maximum forced to 50, UpdateAttack fires only below 50 units, and Update's own
        // fire/shield roll covers 50 to 65 units (maxShoothingDistance + 15).
        maxShoothingDistance = 50f;
        // Overwrites the Inspector values on every frame, so range checks always see 50 and 10;
        // editing these fields in the Inspector has no effect once Update has run past this point.
        minShoothingDistance = 10f;

        actor = GameObject.FindGameObjectWithTag("Player");

        // Backward-dash destination behind the spider
        backPos = transform.position - transform.forward * 7;

        // Facing lock-on and combat logic if a target exists
        if (enemyTarget != null && !backMove)
        {
            Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);

            UpdateAttack();
        }

        // If nothing to target, start proximity player search
        if ((enemyTarget == null && gameObject.tag == "Enemy") ||
            (aimTarget == null && gameObject.tag == "Enemy") ||
            (player == null && gameObject.tag == "Enemy"))
        {
            StartCoroutine("SearchEnemy2");
        }

        // Prevents the spider from targeting itself.
        if (enemyTarget == gameObject.transform) {
            enemyTarget = null;
        }

        // Distance to the player
        if (actor != null)
        {
            dia = transform.position - actor.transform.position;
            diz = Vector3.SqrMagnitude(dia);
            distance = Mathf.Sqrt(diz);
        }

        // When the player is closer than 100 units, this branch is taken and the following else-if
        // roll never runs; that roll is only reached at distances of 100 or more, where 100 < 65
        // is false.
        if (distance < 100f && navMeshAgent.isOnNavMesh) {
            // Backward dash
            if (backMove) {
                navMeshAgent.SetDestination(backPos);
                anim.SetBool("Walk", false);
                anim.SetBool("Back", true);
                transform.LookAt(currentTarget);
                // Queued on every backward-dash frame; the first BackDelay about 3 s later
                // restores currentTarget, clears backMove and cancels the later calls.
                Invoke("BackDelay", 3);
            }
        }
        else if (distance < maxShoothingDistance + 15f) {
            // In-range: roll for fire / shield
            int actionRoll = UnityEngine.Random.Range(0, 50);

            // Machine-gun burst
            if (actionRoll < 20 && fireOK == false && !staminaFull) {
                // Each burst costs 10 stamina, so starting from 100 the tenth burst reaches 0 and
                // begins regeneration.
                stamina -= 10f;
                if (stamina <= 0f && !staminaFull) {
                    stamina = 0f;
                    StartCoroutine("StaminaRegain");
                }
                fireOK = true;
                leftHandAnim.SetTrigger("Fire");
                rightHandAnim.SetTrigger("Fire");
            }
            // Shield deployment
            if (!shieldOK && actionRoll >= 20 && actionRoll <= 22 && !staminaFull) {
                stamina -= 15f;
                if (stamina <= 0f && !staminaFull) {
                    stamina = 0f;
                    StartCoroutine("StaminaRegain");
                }
                shieldOK = true;
                audioSource.PlayOneShot(shieldSound);
                shield.SetActive(true);
                Invoke("ShieldDelay", 2.0f);
            }
        }

        // Fuel drain + regeneration loop
        if (!inFuel)
            FuelUse();
        // FuelUse already starts FuelRegain when fuel is empty, but inFuel is set on the
        // coroutine's first step, which runs at once, so this check is false by the time it is
        // reached; it only catches fuel that is already empty while FuelUse is skipped.
        if (fuel <= 0f && !inFuel)
        {
            anim.SetBool("Walk", false);
            anim.SetBool("Fuel", true);
            navMeshAgent.enabled = false;
            StartCoroutine("FuelRegain");
        }

        // Player targeting during patrol search
        dia2 = transform.position - actor.transform.position;
        diz2 = Vector3.SqrMagnitude(dia2);
        playerDistance = Mathf.Sqrt(diz2);

        // Pursuit only runs after a player has been acquired, either by a scan or by a hit in
        // EnemyHit2.
        if (player != null && gameObject.tag == "Enemy")
        {
            if (!inFuel && !backMove && !rightWalk && !leftWalk)
            {
                if (actor != null)
                {
                    dia2 = transform.position - actor.transform.position;
                    diz2 = Vector3.SqrMagnitude(dia2);
                    playerDistance = Mathf.Sqrt(diz2);

                    // Under 100 the actor becomes the target, and the spider moves toward it by
                    // direct position steps on top of any agent path.
                    if (playerDistance < 100f)
                    {
                        player = actor;
                        aimTarget = player.transform;
                        enemyTarget = aimTarget;

                        anim.SetBool("Walk", true);
                        transform.position = Vector3.MoveTowards(transform.position, enemyTarget.position, walkSpeed * Time.deltaTime);
                    }
                }
                if (playerDistance <= 0.5f)
                {
                    anim.SetBool("Walk", false);
                }
                // Below 80 the position step runs again after the one above, so this frame's
                // movement toward the player doubles.
                if (playerDistance > 0.5f && player != null && playerDistance < 80f)
                {
                    aimTarget = player.transform;
                    enemyTarget = aimTarget;

                    navMeshAgent.enabled = true;
                    anim.SetBool("Walk", true);
                    transform.position = Vector3.MoveTowards(transform.position, enemyTarget.position, walkSpeed * Time.deltaTime);
                }
            }
        }

        // Player out of range: trail a random waypoint instead
        if (playerDistance >= 100f && !searchOnce)
        {
            // searchOnce stays set until SearchEnemy or TrailDelay clears it, so only one trail
            // starts per search; trailOn then makes Update return early until that happens.
            searchOnce = true;
            trailOn = true;
            navMeshAgent.enabled = false;
            StartCoroutine("SearchEnemy");
        }

        // Speed state update
        UpdateAIStates();

        // Face the target
        if (enemyTarget != null)
        {
            Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
        }
    }

    /// <summary>
    /// Second jump stage: triggers Jump2 and schedules Jump3.
    /// </summary>
    private void Jump2() {
        anim.SetTrigger("Jump2");
        Invoke("Jump3", UnityEngine.Random.Range(1.2f, 1.8f));
    }

    /// <summary>
    /// Final jump stage: triggers Jump3.
    /// </summary>
    private void Jump3() {
        anim.SetTrigger("Jump3");
    }

    /// <summary>
    /// Trail timeout callback: clears the trail target and resets the
    /// search/trail flags.
    /// </summary>
    private void TrailDelay() {
        enemyTarget2 = null;
        aimTarget2 = null;
        searchOnce = false;
        trailOn = false;
        trailOnce = false;
    }

    /// <summary>
    /// Right-strafe completion callback: restores NavMeshAgent control and
    /// releases sidewalk flag states.
    /// </summary>
    private void RightEnd()
    {
        CancelInvoke("RightEnd");
        navMeshAgent.enabled = true;
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        rightWalk = false;
    }

    /// <summary>
    /// Left-strafe completion callback: restores NavMeshAgent control and
    /// releases sidewalk flag states.
    /// </summary>
    private void LeftEnd()
    {
        CancelInvoke("LeftEnd");
        navMeshAgent.enabled = true;
        anim.SetBool("Left", false);
        anim.SetBool("Right", false);
        leftWalk = false;
    }

    /// <summary>
    /// Consumes one fuel point per second. When the tank is empty the mech
    /// stops walking, plays the fuel animation and starts regenerating.
    /// </summary>
    private void FuelUse()
    {
        // Drains 1 point per second, so a full tank of 100 lasts about 100 s of active frames.
        fuel -= 1f * Time.deltaTime;
        if (fuel <= 0f && !inFuel)
        {
            anim.SetBool("Walk", false);
            anim.SetBool("Fuel", true);
            StartCoroutine("FuelRegain");
        }
    }

    /// <summary>
    /// Coroutine that locks the mech in place while regenerating fuel at a
    /// constant 0.5 points per 0.05 s tick until the tank is full, then
    /// releases movement control and resets the fuel cycle.
    /// </summary>
    private IEnumerator FuelRegain()
    {
        inFuel = true;
        while (true)
        {
            // Set again on every tick because other code may re-enable the agent while refueling.
            navMeshAgent.enabled = false;
            // Refill takes 0.5 per 0.05 s tick, which is 10 per second, so an empty tank takes
            // about 10 s to refill.
            fuel += 0.5f;
            if (fuel >= 100)
            {
                navMeshAgent.enabled = true;
                fuel = 100f;
                anim.SetBool("Fuel", false);
                inFuel = false;
                navMeshAgent.isStopped = false;
                break;
            }
            yield return new WaitForSeconds(0.05f);
            continue;
        }
        yield break;
    }

    /// <summary>
    /// Clears the homing flag.
    /// </summary>
    private void HomingDelay() {
        homingOK = false;
    }

    /// <summary>
    /// Front-dash completion callback: zeroes the dash flag and Run bool.
    /// </summary>
    private void frontDelay() {
        CancelInvoke("frontDelay");
        frontDash = false;
        anim.SetBool("Run", false);
    }

    /// <summary>
    /// Physics-step checks: target distance, front dash and backward dash
    /// triggers, and facing correction.
    /// </summary>
    private void FixedUpdate()
    {
        gameBegin = manager.GameStart();
        bool killOnce = health.KillOnce();

        // Composite freeze gate – combat AI locked out while attacking
        if (inFuel || killOnce || whileShooting || trailOn || frontDash || jumpOK) return;

        // Distance to chase target
        if (enemyTarget != null) {
            dia   = transform.position - enemyTarget.position;
            diz   = Vector3.SqrMagnitude(dia);
            distance2 = Mathf.Sqrt(diz);
        }

        // Close-range front dash
        if (actor != null)
        {
            dia   = transform.position - actor.transform.position;
            diz   = Vector3.SqrMagnitude(dia);

            // Runs on the physics step, so the 20% chance per step starts a front dash almost at
            // once when the actor is within 25 units.
            if (Mathf.Sqrt(diz) <= 25f && !rightWalk && !leftWalk && !backMove && fireOK == false && !whileShooting && !jumpOK && UnityEngine.Random.Range(0, 100) < 20 && !frontDash)
            {
                frontDash = true;
                anim.SetBool("Walk", false);
                navMeshAgent.enabled = false;
            }
        }

        if (rightWalk || leftWalk || jumpOK) return;

        // Backward dash at mid-range
        if (UnityEngine.Random.Range(0, 500) < 10 && !backMove && distance2 < 50f && distance2 > 25f && !rightWalk && !leftWalk && !walkOK) {
            navMeshAgent.enabled = true;
            backMove = true;
            anim.SetBool("Walk", false);
            currentTarget = enemyTarget;
            enemyTarget = null;
        }

        // Face the target
        if (enemyTarget != null)
        {
            Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
        }
    }

    /// <summary>
    /// Backward-dash completion callback: restores the saved target and
    /// disables the NavMeshAgent.
    /// </summary>
    private void BackDelay() {
        CancelInvoke("BackDelay");
        anim.SetBool("Back", false);
        enemyTarget = currentTarget;
        navMeshAgent.enabled = false;
        backMove = false;
    }

    /// <summary>
    /// Coroutine that trails a random Dummy-tagged GameObject for 15 s.
    /// </summary>
    private IEnumerator SearchEnemy()
    {
        // Pick a random Dummy-tagged object to trail
        if (UnityEngine.Random.Range(1, 30) != 0) {
            GameObject[] dummyObject = GameObject.FindGameObjectsWithTag("Dummy");
            if (dummyObject.Length != 0) {
                int index = UnityEngine.Random.Range(0, dummyObject.Length);
                aimTarget2 = dummyObject[index].transform;
                enemyTarget2 = aimTarget2;

                // If no Dummy objects exist, the flags are not cleared here; only TrailDelay can
                // clear them, and its Invoke needs enemyTarget2, which remains null.
                yield return new WaitForSeconds(15);

                aimTarget2 = null;
                enemyTarget2 = null;
                searchOnce = false;
                trailOn = false;
            }
        }
        yield break;
    }

    /// <summary>
    /// Player acquisition: 7/10 chance to pick the nearest Player-tagged
    /// object; otherwise the first Player-tagged object found.
    /// </summary>
    private IEnumerator SearchEnemy2()
    {
        nearDis = 0f;
        int number = UnityEngine.Random.Range(0, 10);

        // Primary: nearest-player sweep
        if (number < 7)
        {
            GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
            if (players.Length != 0) {
                foreach (GameObject candidate in players) {
                    tmpDis = Vector3.Distance(candidate.transform.position, transform.position);
                    if (nearDis == 0 || nearDis > tmpDis) {
                        nearDis = tmpDis;
                        player = candidate;
                        aimTarget = candidate.transform;
                        enemyTarget = aimTarget;
                    }
                }
            }
        }
        // Fallback: first Player-tagged object
        else
        {
            player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                aimTarget = player.transform;
                enemyTarget = aimTarget;
            }
        }
        yield return new WaitForSeconds(.05f);
    }

    /// <summary>
    /// Applies follow speeds while a target exists; otherwise uses run speed.
    /// </summary>
    protected virtual void UpdateAIStates()
    {
        // While backing off with a target, the speed is left as it is.
        if (enemyTarget == null || !backMove)
        {
            if (enemyTarget != null) {
                UpdateFollow();
                return;
            }
            navMeshAgent.speed = runSpeed;
        }
    }

    /// <summary>
    /// Speed-ramping follow state applied by UpdateAIStates: smooth
    /// transitions between walkSpeed / runSpeed / sprintSpeed band thresholds.
    /// </summary>
    protected virtual void UpdateFollow()
    {
        if (enemyTarget == null) {
            return;
        }

        Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);

        distance = Vector3.Distance(transform.position, enemyTarget.position);

        navMeshAgent.stoppingDistance = stoppingFollowDistance;
        // Speed bands with the defaults: up to 5 units walk (3), up to 7 run (8), up to 11 sprint
        // (9); beyond 11 the previous speed is kept.
        if (distance <= followWalkDistance)
        {
            navMeshAgent.speed = walkSpeed;
            return;
        }
        if (distance <= followRunDistance)
        {
            navMeshAgent.speed = runSpeed;
            return;
        }
        if (distance <= followSprintDistance)
        {
            navMeshAgent.speed = sprintSpeed;
        }
    }

    /// <summary>
    /// Combat action selection.
    /// Rolls a random index into the available combat actions (hand MG, shield,
    /// right strafe, left strafe, power jump) and executes whichever is reachable
    /// given the current distance and animation/resource state.
    /// </summary>
    protected virtual void UpdateAttack()
    {
        if (enemyTarget == null || backMove) return;

        Quaternion look = Quaternion.LookRotation(enemyTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
        distance = Vector3.Distance(transform.position, enemyTarget.position);

        // ----------------------------------------------------------------
        // IN-RANGE SEQUENCE
        // ----------------------------------------------------------------
        if (UnityEngine.Random.Range(0, 50) < 30 && distance > 0 && distance < maxShoothingDistance)
        {
            int actionRoll = UnityEngine.Random.Range(0, 50);
            anim.SetBool("Walk", false);

            // 1A ▸ Machine-gun burst
            if (actionRoll < 20 && fireOK == false && !staminaFull && !shieldOK && !whileShooting && !leftWalk && !rightWalk && !jumpOK) {
                stamina -= 10f;
                if (stamina <= 0f && !staminaFull) {
                    stamina = 0f;
                    StartCoroutine("StaminaRegain");
                }

                // Range(0, 20) gives 0 to 19: in 15 of 20 cases (5 to 19) there is a hand-animator
                // burst, and in 5 of 20 (0 to 4) a sweeping fire sequence.
                int burstRoll = UnityEngine.Random.Range(0, 20);
                if (burstRoll > 4) {
                    fireOK = true;
                    leftHandAnim.SetTrigger("Fire");
                    rightHandAnim.SetTrigger("Fire");
                }
                if (burstRoll <= 4 && fireOK == false) {
                    whileShooting = true;
                }
            }
            // 1B ▸ Shield prepped
            if (!shieldOK && actionRoll >= 20 && actionRoll <= 22 && !staminaFull && !fireOK && !homingOK && !whileShooting && !leftWalk && !rightWalk && !jumpOK) {
                stamina -= 15f;
                if (stamina <= 0f && !staminaFull) {
                    stamina = 0f;
                    StartCoroutine("StaminaRegain");
                }
                shieldOK = true;
                audioSource.PlayOneShot(shieldSound);
                shield.SetActive(true);
                Invoke("ShieldDelay", 2.0f);
            }

            // 1C ▸ Right sidestep roll
            if (actionRoll >= 27 && actionRoll < 32 && !rightWalk && !leftWalk && !fireOK && !homingOK && !whileShooting && !jumpOK && !shieldOK) {
                // The target is 2 or 3 units sideways (the integer Range excludes 4) and 5 units
                // forward.
                rightPos = transform.position + transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
                anim.SetBool("Walk", false);
                walkOK = false;
                navMeshAgent.enabled = false;
                rightWalk = true;
            }
            // 1D ▸ Left sidestep roll
            if (actionRoll >= 32 && actionRoll < 37 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !homingOK && !whileShooting && !jumpOK) {
                leftPos = transform.position - transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
                anim.SetBool("Walk", false);
                walkOK = false;
                navMeshAgent.enabled = false;
                leftWalk = true;
            }
            // 1E ▸ Power jump
            if (actionRoll >= 37 && !leftWalk && !rightWalk && !fireOK && !homingOK && !shieldOK && !jumpOK && !whileShooting) {
                jumpOK = true;
                jumpSound.SetActive(true);
                anim.SetTrigger("Jump");
            }

            // Face the target and back off
            look = Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
            if (navMeshAgent.isOnNavMesh && navMeshAgent.enabled)
            {
                // Each frame the destination is set 2 units behind the current facing, so the mech
                // keeps backing off while attacking.
                Vector3 move = transform.position - transform.forward * 2;
                anim.SetBool("Walk", true);
                navMeshAgent.SetDestination(move);
                navMeshAgent.speed = runSpeed;
                return;
            }
        }
        // ----------------------------------------------------------------
        // HUNT SEQUENCE
        // ----------------------------------------------------------------
        else
        {
            // Approach open target
            if (distance > maxShoothingDistance && navMeshAgent.isOnNavMesh && navMeshAgent.enabled)
            {
                anim.SetBool("Walk", true);
                navMeshAgent.SetDestination(enemyTarget.position);
                navMeshAgent.speed = walkSpeed;
                return;
            }

            // In-range combat ▸ face the target
            if (distance <= maxShoothingDistance)
            {
                look = Quaternion.LookRotation(enemyTarget.position - transform.position);
                transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
                anim.SetBool("Walk", false);
                int actionRoll = UnityEngine.Random.Range(0, 50);

                // 2A ▸ Machine-gun burst
                if (actionRoll < 20 && fireOK == false && !staminaFull && !shieldOK && !whileShooting && !leftWalk && !rightWalk && !jumpOK) {
                    stamina -= 10f;
                    if (stamina <= 0f && !staminaFull) {
                        stamina = 0f;
                        StartCoroutine("StaminaRegain");
                    }

                    int burstRoll = UnityEngine.Random.Range(0, 20);
                    if (burstRoll > 4) {
                        fireOK = true;
                        leftHandAnim.SetTrigger("Fire");
                        rightHandAnim.SetTrigger("Fire");
                    }
                    if (burstRoll <= 4 && fireOK == false) {
                        whileShooting = true;
                    }
                }
                // 2B ▸ Shield prepped
                if (!shieldOK && actionRoll >= 20 && actionRoll <= 22 && !staminaFull && !fireOK && !homingOK && !whileShooting && !leftWalk && !rightWalk && !jumpOK) {
                    stamina -= 15f;
                    if (stamina <= 0f && !staminaFull) {
                        stamina = 0f;
                        StartCoroutine("StaminaRegain");
                    }
                    shieldOK = true;
                    audioSource.PlayOneShot(shieldSound);
                    shield.SetActive(true);
                    Invoke("ShieldDelay", 2.0f);
                }
                // 2C ▸ Right sidestep roll
                if (actionRoll >= 27 && actionRoll < 32 && !rightWalk && !leftWalk && !fireOK && !shieldOK && !homingOK && !jumpOK && !whileShooting) {
                    rightPos = transform.position + transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
                    anim.SetBool("Walk", false);
                    walkOK = false;
                    // Unlike the in-range version, the agent is not disabled here; Update disables
                    // it when it runs the sidestep.
                    rightWalk = true;
                }
                // 2D ▸ Left sidestep roll
                if (actionRoll >= 32 && actionRoll < 37 && !leftWalk && !rightWalk && !fireOK && !shieldOK && !homingOK && !whileShooting && !jumpOK) {
                    leftPos = transform.position - transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
                    anim.SetBool("Walk", false);
                    walkOK = false;
                    leftWalk = true;
                }

                // 2E ▸ Power jump
                if (actionRoll >= 37 && !leftWalk && !rightWalk && !fireOK && !homingOK && !shieldOK && !jumpOK && !whileShooting) {
                    jumpOK = true;
                    jumpSound.SetActive(true);
                    anim.SetTrigger("Jump");
                }

                // Reposition timer
                cacheChangePositionDelay -= Time.deltaTime;
                if (cacheChangePositionDelay <= 0 && navMeshAgent.isOnNavMesh) {
                    navMeshAgent.isStopped = false;
                    nextCrouch = (canCrouch && UnityEngine.Random.Range(0, 2) == 1);
                    // The new reposition point is up to 10 units from the target, on its level.
                    chPosition = enemyTarget.position + UnityEngine.Random.insideUnitSphere * 10f;
                    chPosition.y = enemyTarget.position.y;
                    navMeshAgent.SetDestination(chPosition);
                    anim.SetBool("Walk", true);
                    cacheChangePositionDelay = changePositionDelay;
                }

                // Stop at the reposition point; apply crouch
                if (Vector3.Distance(transform.position, chPosition) <= 0.5f)
                {
                    isCrouch = nextCrouch;
                    if (isCrouch)
                    {
                        navMeshAgent.speed = crouchSpeed;
                    }
                    anim.SetBool("Walk", false);
                }
                // Face lock while moving
                else
                {
                    look = Quaternion.LookRotation(enemyTarget.position - transform.position);
                    transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * rotateSpeed);
                }
            }
        }
    }

    /// <summary>
    /// Jump-attack cleanup: hides the jump indicator, re-enables the
    /// CharacterController and restores the NavMeshAgent.
    /// </summary>
    public void JumpDelay() {
        jumpOK = false;
        jumpOnce = false;
        jumpSound.SetActive(false);
        chara.enabled = true;
        navMeshAgent.enabled = true;
    }

    /// <summary>
    /// Coroutine that blocks fire and shield actions and regenerates stamina
    /// at 2 points per 0.05 s tick until it is full again.
    /// </summary>
    private IEnumerator StaminaRegain()
    {
        staminaFull = true;
        while (true)
        {
            // Refill takes 2 per 0.05 s tick, about 40 per second, so going from 0 to 100 takes
            // about 2.5 s; until then staminaFull blocks fire and shield.
            stamina += 2f;
            if (stamina >= 100)
            {
                staminaFull = false;
                stamina = 100f;
                break;
            }
            yield return new WaitForSeconds(0.05f);
            continue;
        }
        yield break;
    }

    /// <summary>
    /// Deactivates the shield child object after the 2-second deploy animation.
    /// </summary>
    private void ShieldDelay() {
        shield.SetActive(false);
        shieldOK = false;
    }

    /// <summary>
    /// Re-arms the animator and restores the fire cooldown flag after the
    /// gun-fire burst animation window elapses.
    /// </summary>
    public void FireDelay() {
        anim.enabled = true;
        fireOK = false;
    }

    /// <summary>
    /// Animation-event target: rotates the mech body toward the target,
    /// plays attack SFX, spawns a bullet from each muzzle, and destroys
    /// them after 1.5 s.
    /// </summary>
    public void Fire()
    {
        // The Animator stays disabled until FireDelay runs, which must happen through a later
        // animation event or call.
        anim.enabled = false;

        // Rotate mech body towards the target
        if (enemyTarget != null)
        {
            Quaternion look = Quaternion.LookRotation(enemyTarget.transform.position - mechBody.transform.position);
            mechBody.transform.localRotation = Quaternion.Euler(look.x, 0, look.z);

            Quaternion look2 = Quaternion.LookRotation(enemyTarget.transform.position - transform.position);
            // The second assignment replaces the first; both pass raw quaternion components to
            // Euler.
            mechBody.transform.localRotation = Quaternion.Euler(look.x, look2.y, look.z);
        }

        audioSource.PlayOneShot(attackSound);
        GameObject FireRocket1 = Instantiate(missile, firePointA.transform.position, firePointA.transform.rotation);
        GameObject FireRocket2 = Instantiate(missile, firePointB.transform.position, firePointB.transform.rotation);
        Destroy(FireRocket1, 1.5f);
        Destroy(FireRocket2, 1.5f);
    }

    /// <summary>
    /// Coroutine: fires both machine guns after a 1.3 s delay,
    /// then holds for 2 s before coroutine exit.
    /// </summary>
    private IEnumerator Fire2()
    {
        if (whileShooting) {
            fireOnce = true;
            // Exits without firing if whileShooting was false when the coroutine started; a sweep
            // that ends during the 1.3 s wait still fires.
            yield return new WaitForSeconds(1.3f);

            audioSource.PlayOneShot(attackSound);
            GameObject FireRocket1 = Instantiate(missile, firePointA.transform.position, firePointA.transform.rotation);
            GameObject FireRocket2 = Instantiate(missile, firePointB.transform.position, firePointB.transform.rotation);
            Destroy(FireRocket1, 1.5f);
            Destroy(FireRocket2, 1.5f);

            yield return new WaitForSeconds(2f);
            fireOnce = false;
        }
    }

    /// <summary>
    /// Homing-salvo entry point. Triggers the homing animation and launches
    /// the salvo after 0.4 s unless the sweeping fire sequence is active.
    /// </summary>
    private void HFire() {
        if (whileShooting == false) {
            anim.SetTrigger("Homing");
            Invoke("HFire2", .4f);
        }
    }

    /// <summary>
    /// Homing-salvos animation event: spawns 6 homing missiles parented to the
    /// root, auto-destroys all after 15 s.
    /// </summary>
    private void HFire2() {
        GameObject FireRocket1 = Instantiate(ehMissile, hFirePoint1.transform.position, hFirePoint1.transform.rotation);
        GameObject FireRocket2 = Instantiate(ehMissile, hFirePoint2.transform.position, hFirePoint2.transform.rotation);
        GameObject FireRocket3 = Instantiate(ehMissile, hFirePoint3.transform.position, hFirePoint3.transform.rotation);
        GameObject FireRocket4 = Instantiate(ehMissile, hFirePoint4.transform.position, hFirePoint4.transform.rotation);
        GameObject FireRocket5 = Instantiate(ehMissile, hFirePoint5.transform.position, hFirePoint5.transform.rotation);
        GameObject FireRocket6 = Instantiate(ehMissile, hFirePoint6.transform.position, hFirePoint6.transform.rotation);

        // The missiles are parented to the spider, so they move with it and are destroyed along
        // with it.
        FireRocket1.transform.parent = transform;
        FireRocket2.transform.parent = transform;
        FireRocket3.transform.parent = transform;
        FireRocket4.transform.parent = transform;
        FireRocket5.transform.parent = transform;
        FireRocket6.transform.parent = transform;

        Destroy(FireRocket1, 15);
        Destroy(FireRocket2, 15);
        Destroy(FireRocket3, 15);
        Destroy(FireRocket4, 15);
        Destroy(FireRocket5, 15);
        Destroy(FireRocket6, 15);
    }

    /// <summary>
    /// Hit-through damage reset flag cleanup after the 0.25 s lockout window.
    /// </summary>
    private void DamageDelay() {
        damageOnce = false;
    }

    /// <summary>
    /// Called when the shield absorbs an attack: plays the impact SFX,
    /// calls HealthUP and flashes the shield rim red.
    /// </summary>
    public void ShieldDamage()
    {
        audioSource.PlayOneShot(shieldDamageSound);
        // Called when the shield takes a hit; HealthUP is called on the health component.
        GetComponent<EnemyAI.EnemyHealth>().HealthUP();
        mesh.material.SetColor("_RimColor", Color.red);
        Invoke("SDamageDelay", .3f);
    }

    /// <summary>
    /// Shield-damage colour-restore callback.
    /// </summary>
    private void SDamageDelay()
    {
        mesh.material.SetColor("_RimColor", Color.green);
    }

    /// <summary>
    /// Footstep animation event: plays walkSound on the foot audio source.
    /// </summary>
    public void FootP() {
        audioSource2.PlayOneShot(walkSound);
    }

    /// <summary>
    /// Footstep animation event: plays walkSound2 on the foot audio source.
    /// </summary>
    public void FootP2() {
        audioSource2.PlayOneShot(walkSound2);
    }

    /// <summary>
    /// Attack preparation sound event: fires when the homing-missile
    /// pre-launch animation frame occurs while soundOK is enabled.
    /// </summary>
    public void AttackH()
    {
        if (soundOK == true) {
            audioSource.PlayOneShot(homingSound);
        }
    }

    /// <summary>
    /// Destroys the spider when it enters the base trigger.
    /// </summary>
    /// <param name="other">Collider tagged "Base".</param>
    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Base") {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Destroys the spider when it collides with a building before the game
    /// has started.
    /// </summary>
    /// <param name="collision">Collider tagged "Build".</param>
    private void OnCollisionEnter(Collision collision)
    {
        // gameBegin is refreshed in Update and FixedUpdate, so this check uses the last polled
        // game-start state.
        if (gameBegin == false && collision.gameObject.tag == "Build")
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Target accessor.
    /// </summary>
    /// <returns>The currently locked player transform, or null.</returns>
    public Transform Target()
    {
        return enemyTarget;
    }

    /// <summary>
    /// Hit callback. Without the shield it inflicts 5 damage; with the shield
    /// it inflicts 2.5 via TakeDamage2 and plays the shield SFX.
    /// </summary>
    /// <param name="hitPoint">World-space impact point (same vector passed twice).</param>
    /// <param name="other">Hitting GameObject (must carry a TrailCollider component).</param>
    public void EnemyHit2(Vector3 hitPoint, GameObject other)
    {
        // damageOnce limits hits to one per 0.25 s; hits inside that window are ignored
        // completely, not queued.
        if (!damageOnce && shieldOK == false)
        {
            damageOnce = true;
            // `other` must have a TrailCollider; without one, trail is null and the next line
            // throws.
            TrailCollider trail = other.gameObject.GetComponent<TrailCollider>();
            // The hitting object's owner becomes the player, which enables pursuit in Update.
            player = trail.Rooter();
            trail.Off();
            GetComponent<EnemyAI.EnemyHealth>().TakeDamage(hitPoint, hitPoint, 5f, other.gameObject.GetComponent<MeshCollider>(), null);
            Invoke("DamageDelay", 0.25f);
        }
        else if (!damageOnce && shieldOK == true)
        {
            damageOnce = true;
            TrailCollider trail = other.gameObject.GetComponent<TrailCollider>();
            player = trail.Rooter();
            trail.Off();
            // With the shield up, TakeDamage2 is called with 2.5 damage, half the unshielded 5.
            GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(hitPoint, hitPoint, 2.5f, other.gameObject.GetComponent<MeshCollider>(), null);
            audioSource.PlayOneShot(shieldSound);
            Invoke("DamageDelay", 0.25f);
        }
    }

    #endregion
}
