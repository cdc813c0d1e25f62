/*
 * Drives an agent that chases and attacks the Player-tagged object, using a NavMeshAgent,
 * CharacterController and Rigidbody on the same object. Update waits for GameManager1.GameStart
 * and applies its own gravity while airborne. It chases the player between 6 and 30 units and
 * fires a clone-name-specific attack trigger within attackRange. Beyond 30 units it heads for the
 * nearest Dummy found by SearchEnemy. UpdateFollow and UpdateAttack form a separate speed and
 * skill routine. Trigger, particle and EnemyHit2 hits all pass damage to EnemyAI.EnemyHealth, and
 * the shared damageOnce lock blocks repeat hits until an Invoke of DamageDelay clears it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(AudioSource))]

public class FriendController : MonoBehaviour
{
    [SerializeField] float walkSpeed = 1.7f;
    [SerializeField] float walkStepLength = 1.5f;

    [SerializeField] float runSpeed = 1.7f;
    [SerializeField] float runStepLength = 1.5f;

    [SerializeField] float sprintSpeed = 1.7f;
    [SerializeField] float sprintStepLength = 1.5f;

    [SerializeField] float stepInterval = 5;
    [SerializeField] float rotateSpeed = 5f;

    [SerializeField] private bool canCrouch = true;
    [SerializeField] float crouchSpeed = 1.5f;
    [SerializeField] float crouchStepLength = 2f;

    [SerializeField] float changePositionDelay = 3;

    [SerializeField] private float followWalkDistance = 500;
    [SerializeField] private float followRunDistance = 500;
    [SerializeField] private float followSprintDistance = 500;
    [SerializeField] private float stoppingFollowDistance;
    [SerializeField] private float maxShoothingDistance = 3;
    [SerializeField] private float minShoothingDistance;

    [SerializeField] private Transform target;
    /// <summary>
    /// fireOK is set when UpdateAttack picks Fire. It blocks another Fire, both sidesteps and
    /// Update's turn toward the target until AttackDelay clears it.
    /// </summary>
    private bool walkOK, fireOK;
    private NavMeshAgent navMeshAgent;
    private AudioSource audioSource;
    private bool rightWalk;
    private bool leftWalk;
    private bool backWalk;
    private Vector3 rightPos;
    private Vector3 leftPos;
    private Vector3 backPos;
    /// <summary>
    /// enemyTarget is the player being chased or turned toward. enemyTarget2 is the nearest Dummy,
    /// used only while the player is 30 or more units away.
    /// </summary>
    private Transform enemyTarget;
    private Transform aimTarget;
    private Transform aimTarget2;
    private Transform enemyTarget2;

    private GameObject[] monster2 = new GameObject[50];
    private GameObject[] monster3 = new GameObject[30];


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
    private float nearDis;
    private GameObject targetObj;
    private bool isGrounded;
    private GameObject enemyMaster;
    private GameObject gameManager;
    private GameManager1 manager;
    private bool gameStart;
    private Animator anim;

    public float detectionRange = 17f; // 플레이어 감지 범위
    public float attackRange = 6f; // 공격 범위
    public float attackCooldown = 4f; // 공격 쿨다운

    private float searchCounter;
    private float enemyDistance;
    private bool soundOK, clearOK;
    private CharacterController chara;

    private Vector3 mov;
    private float distance;
    Vector3 dia;
    float diz;
    /// <summary>
    /// Distance to the player from the last frame a player existed. It is not refreshed when no
    /// player is found, so the range branches in Update keep acting on the old value.
    /// </summary>
    float enemyPos;
    /// <summary>
    /// Set by a TSword hit and cleared by Stop after 5 s.
    /// </summary>
    private bool stop;
    private float distanceToPlayer;
    private PlayerAction playerA;
    private bool killOnce;
    /// <summary>
    /// Downward speed in units per second, applied through chara.Move. At 60 fps that is 30 units
    /// per frame.
    /// </summary>
    private float gravity = 1800f;

    private float lastAttackTime = 0f;
    public AudioClip footSound;
    public GameObject clawL;
    public GameObject clawR;
    public GameObject clawU;
    public AudioClip swordSwingSound;
    BoxCollider boxL, boxR, boxU;

    /// <summary>
    /// Set by AttackPlayer and held until AttackDelay or AttackDelay2 clears it, so at most one
    /// attack trigger is chosen per clear.
    /// </summary>
    bool attackOK;
    Rigidbody rigid;
    /// <summary>
    /// Set by ShieldOn. While true, BSword triggers are blocked instead of damaging, and a BSword
    /// particle hit uses the shield up.
    /// </summary>
    bool shieldOK;
    /// <summary>
    /// Shared by every damage path: the first hit sets it and a delayed DamageDelay clears it, so
    /// hits arriving within 0.2–0.45 s of each other count once.
    /// </summary>
    bool damageOnce = false;
    public GameObject bladeEffect;
    public AudioClip blockSound;
    public AudioClip groundSound;
    public GameObject groundEffect;
    public GameObject groundPos;
    public GameObject shield;
    public GameObject stopEffect;
    public AudioClip stopSound;

    /// <summary>
    /// Copied from GameManager1's static fields on each active Update and used as damage amounts,
    /// each minus enemyDP.
    /// </summary>
    float playerAP1, playerAP2, enemyDP;

    float prevDistanceToPlayer = 0f; // 이전 플레이어와의 거리
    float movementLockTime = 0f; // 이동 고정 시간
    float lastNoRotationTime = 0f; // 마지막 회전 없는 시간
    /// <summary>
    /// Needs clawL, clawR and clawU to carry BoxColliders, and a GameObject named GameManager with
    /// GameManager1; otherwise these lookups throw.
    /// </summary>
    protected virtual void Awake() // 컴포넌트 초기화
    {
        boxL = clawL.GetComponent<BoxCollider>();
        boxR = clawR.GetComponent<BoxCollider>();
        boxU = clawU.GetComponent<BoxCollider>();

        // The claw colliders start off, so they only touch anything between an On call and the
        // matching Off or AttackDelay.
        boxL.enabled = false;
        boxR.enabled = false;
        boxU.enabled = false;

        rigid = GetComponent<Rigidbody>();
        chara = GetComponent<CharacterController>();
        gameManager = GameObject.Find("GameManager"); ;
        manager = gameManager.GetComponent<GameManager1>();
        anim = GetComponent<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>(); // 네비매쉬
        audioSource = GetComponent<AudioSource>(); // 소리
        stepCycle = 0;
        nextStep = stepCycle / 2;
        cacheChangePositionDelay = changePositionDelay;

        // Per-prefab tuning by clone name. Enemy5's longer reach also changes when Update chooses
        // to attack.
        if (gameObject.name == "Enemy6(Clone)")
            attackCooldown = 2.7f;
        if (gameObject.name == "Enemy5(Clone)")
            attackRange = 7f;
    }

    protected virtual void Update() // 매 프레임 호출
    {
        gameStart = manager.GameStart(); // 게임 시작
        player = GameObject.FindGameObjectWithTag("Player");

        // Before the game starts, an instance placed within 3 units of the player removes itself.
        if (gameStart == false && player != null)
        {
            dia = player.transform.position - transform.position;
            diz = Vector3.SqrMagnitude(dia);
            enemyPos = Mathf.Sqrt(diz);
            if (enemyPos < 3)
            {
                Destroy(this.gameObject);
            }
        }


        if (gameStart == false || clearOK == true) // 게임이 시작X 게임이 끝나면 실행X
            return;
        // Frozen by a TSword hit: all movement and AI are skipped until Stop clears the flag.
        if (stop)
            return;

        // While airborne the agent is off, so chara.Move alone moves the body down. Once grounded,
        // the Rigidbody is made kinematic and the agent is turned back on.
        if (chara.isGrounded == false && chara.enabled == true) // 캐릭터가 땅 위에 없으면
        {
            mov = Vector3.zero;
            mov.y -= gravity; // 위에서 설정한 중력을 캐릭터 y 이동에 -
            chara.Move(mov * Time.deltaTime);
            navMeshAgent.enabled = false;
        }
        if (chara.isGrounded == true)
        {
            rigid.useGravity = false;
            rigid.isKinematic = true;
            navMeshAgent.enabled = true;
        }

        playerAP1 = GameManager1.currentAttackPoint;
        playerAP2 = GameManager1.defensePoint;
        enemyDP = GameManager1.enemyDefensePoint;

        EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();

        // Once EnemyHealth reports a kill, the Death trigger is set every frame and nothing below
        // runs.
        killOnce = ene.KillOnce();

        if (killOnce == true)
        {
            anim.SetTrigger("Death");
            return;
        }

        if(transform.position.y > 20) // 너무 높이 올라가면 제거
        {
            Destroy(this.gameObject); 
        }

        player = GameObject.FindGameObjectWithTag("Player"); // 플레이어 고름
        if (player != null)
        {
            enemyTarget = player.transform;
            playerA = player.GetComponent<PlayerAction>();
        }

        // Any Rigidbody speed above 1 is zeroed, so physics pushes do not carry the body.
        if (rigid.linearVelocity.magnitude > 1)
        {
            rigid.linearVelocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;
        }


        // Chasing needs this object tagged Enemy, standing on a NavMesh, with the agent enabled.
        if ((player != null) && navMeshAgent.enabled == true && gameObject.CompareTag("Enemy") && navMeshAgent.isOnNavMesh) // 해당 타겟이 존재 하고 네브매쉬가 활성화일때
        {
            if (player != null) // 타겟이 존재하면
            {
                dia = player.transform.position - transform.position; // 플레이어와의 위치값
                diz = Vector3.SqrMagnitude(dia);
                enemyPos = Mathf.Sqrt(diz);

                // Between 6 and 30 units the agent chases. Closer than 6, no new destination is
                // sent.
                if (enemyPos < 30 && enemyPos > 6) // 단, 특정 거리 내에서만 추적
                {
                    aimTarget2 = null;
                    enemyTarget2 = null;
                    aimTarget = player.transform;
                    enemyTarget = aimTarget; // 플레이어 추적
                    anim.SetBool("Walk", true); // 애니메이션 걷기 실행
                    navMeshAgent.SetDestination(enemyTarget.position);
                }
            }
            // With attackRange 7 (Enemy5), a distance of 6.5 passes both tests: Walk is set and
            // the destination sent, then Walk is cleared and AttackPlayer runs in the same frame.
            if (enemyPos <= attackRange)
            {
                anim.SetBool("Walk", false);

                AttackPlayer(); // 플레이어 공격 실행
            }
        }
        // Runs outside the tag and agent checks above, using enemyPos from this frame or an
        // earlier one.
        if (enemyPos >= 30)
        {
            anim.SetBool("Walk", true);
            aimTarget = null;
            enemyTarget = null;
            // A new SearchEnemy starts on every frame with no Dummy target. Each run clears
            // enemyTarget2 seven seconds after it began, even if a newer run has set it since.
            if (enemyTarget2 == null)
                StartCoroutine("SearchEnemy"); // 적 찾음

            navMeshAgent.enabled = true;
            anim.SetBool("Walk", true); // 애니메이션 걷기 실행
            if (enemyTarget2 != null)
            {
                navMeshAgent.SetDestination(enemyTarget2.position);
                if (Vector3.Distance(transform.position, enemyTarget2.position) < 6) // 타겟에 6보다 가까워지면 다시 검색
                {
                    // Clearing player here only lasts until the next Update looks it up again.
                    player = null;
                    aimTarget2 = null;
                    enemyTarget2 = null;
                    StartCoroutine("SearchEnemy");
                }
            }
        }

        // Random.Range(0, 100) returns 0–99, so the turn happens on about 80% of frames. It needs
        // fireOK clear and a distance above attackRange - 1.5 (4.5 with the default 6).
        if ((enemyTarget != null) && (Random.Range(0, 100) < 80f) && !fireOK && enemyPos > attackRange - 1.5f)
        { // 적의 방향으로 돌기
            Quaternion aimTargetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, aimTargetRotation, Time.deltaTime * rotateSpeed);
        }
    }

    public void FireDelay()
    {

    }
    public void ShieldE()
    {

    }

    void MoveTowardsPlayer() // 플레이어 위치
    {
        anim.SetBool("Walk", true);

        // Needs enemyTarget to be set.
        if (navMeshAgent.isOnNavMesh)
            navMeshAgent.SetDestination(enemyTarget.position);
    }

    /// <summary>
    /// Plays groundSound and spawns groundEffect at groundPos, removing the effect after 2 s.
    /// </summary>
    public void GroundSound()
    {
        audioSource.PlayOneShot(groundSound);
        GameObject vfx = Instantiate(groundEffect, groundPos.transform.position, transform.rotation);
        Destroy(vfx, 2);
    }

    void AttackPlayer() // 플레이어 공격
    {
        // Only the names Enemy2B, Enemy5 and Enemy6/6B/6C pick a trigger. Any other clone name
        // sets the flag with no animation.
        if (attackOK == false)
        {
            attackOK = true;
            if (gameObject.name == "Enemy2B(Clone)")
            {
                // Integer Random.Range excludes the upper bound: 0 or 1 here, 0–2 for Enemy5 and
                // 0–4 for the Enemy6 family, each equally likely.
                if (Random.Range(0, 2) == 0)
                {
                    anim.SetTrigger("Attack1");
                }
                else
                    anim.SetTrigger("Attack2");
            }

            if (gameObject.name == "Enemy5(Clone)")
            {
                int randAttackAnimSelect = Random.Range(0, 3);
                if (randAttackAnimSelect == 0)
                {
                    anim.SetTrigger("Attack1");
                }
                if (randAttackAnimSelect == 1)
                {
                    anim.SetTrigger("Attack2");
                }
                if (randAttackAnimSelect == 2)
                {
                    anim.SetTrigger("Attack3");
                }
            }

            if (gameObject.name == "Enemy6(Clone)" || gameObject.name == "Enemy6B(Clone)" || gameObject.name == "Enemy6C(Clone)")
            {
                int randAttackAnimSelect = Random.Range(0, 5);
                if (randAttackAnimSelect == 0)
                {
                    anim.SetTrigger("Attack1");
                }
                if (randAttackAnimSelect == 1)
                {
                    anim.SetTrigger("Attack2");
                }
                if (randAttackAnimSelect == 2)
                {
                    anim.SetTrigger("Attack3");
                }
                if (randAttackAnimSelect == 3)
                {
                    anim.SetTrigger("Attack4");
                }
                if (randAttackAnimSelect == 4)
                {
                    anim.SetTrigger("Attack5");
                }
            }
        }
    }
    public void DodgeA()
    {
    }


    void RandomMovement() // 랜덤 무브 ( 적 자동 추적 )
    {
        if (distanceToPlayer > detectionRange) // 적의 감지범위보다 플레이어와의 거리가 길면
        {
            enemyTarget = null;
        }
        // The random point within 10 units is snapped to the nearest NavMesh point within 10 units
        // before it is sent to the agent.
        Vector3 randomPoint = Random.insideUnitSphere * 10f + transform.position; // 주어진 범위 내에서 무작위로 목적지 선택
        anim.SetBool("Walk", true); // 애니메이션 걷기 실행
        NavMeshHit hit;
        NavMesh.SamplePosition(randomPoint, out hit, 10f, NavMesh.AllAreas);
        if (navMeshAgent.isOnNavMesh)
            navMeshAgent.SetDestination(hit.position); // 무작위로 선택한 목적지로 이동 ( 실행되는 부분 )
    }


    private void FixedUpdate() // 평균적으로 0.02초마다 실행됨
    {
        // Every physics step without a target starts another SearchEnemy2 run.
        if (enemyTarget == null)
        {
            StartCoroutine("SearchEnemy2");
        }
    }

    /// <summary>
    /// Picks the closest Dummy-tagged object, with nearDis 0 meaning no candidate yet. For example,
    /// distances 12, 8 and 15 leave nearDis at 8 and that Dummy as enemyTarget2.
    /// </summary>
    IEnumerator SearchEnemy() // 적 검색
    {
        nearDis = 0;
        GameObject[] monsters3 = GameObject.FindGameObjectsWithTag("Dummy");
        monstLen = monsters3.Length;
        if (monstLen != 0)
        {
            foreach (var monster in GameObject.FindGameObjectsWithTag("Dummy"))
            {
                tmpDis = Vector3.Distance(monster.transform.position, this.transform.position);

                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = monster;
                }
            }
            enemyTarget2 = targetObj.transform;
        }

        yield return new WaitForSeconds(7f);
        enemyTarget2 = null;
    }
    /// <summary>
    /// Same nearest search over Player-tagged objects.
    /// </summary>
    IEnumerator SearchEnemy2()
    {
        nearDis = 0;
        GameObject[] monsters3 = GameObject.FindGameObjectsWithTag("Player");
        monstLen = monsters3.Length;
        if (monstLen != 0)
        {
            foreach (var monster in GameObject.FindGameObjectsWithTag("Player"))
            {
                tmpDis = Vector3.Distance(monster.transform.position, this.transform.position);

                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = monster;
                }
            }
            enemyTarget = targetObj.transform;
        }
        // The wait only delays the end of the coroutine; enemyTarget stays set afterwards.
        yield return new WaitForSeconds(15f);
    }

    void BackEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        anim.SetFloat("Back", 0);
        backWalk = false;
    }

    /// <summary>
    /// Clears both attack locks so AttackPlayer and UpdateAttack can start a new attack, and turns
    /// off all claw colliders.
    /// </summary>
    public void AttackDelay()
    {
        fireOK = false;
        attackOK = false;
        boxR.enabled = false;
        boxL.enabled = false;
        boxU.enabled = false;
    }

    void RightEnd()
    {
        anim.SetBool("Right", false);
        anim.SetBool("Left", false);
        rightWalk = false;
    }

    void LeftEnd()
    {
        anim.SetBool("Left", false);
        anim.SetBool("Right", false);
        leftWalk = false;
    }

    /// <summary>
    /// Plays only while soundOK is set, which OnTriggerStay ties to Rader-tagged colliders.
    /// </summary>
    public void SwordP() // 소리 재생
    {
        if (soundOK)
            audioSource.PlayOneShot(swordSwingSound);
    }

    public void FootP() // 소리 재생
    {
        AudioSource.PlayClipAtPoint(footSound, transform.position, 2f);
    }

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

    protected virtual void UpdateAIStates()
    {
        if (enemyTarget == null)
        {
            if (enemyTarget != null)
            {
                UpdateFollow(); // 타겟 추적
                return;
            }
            navMeshAgent.speed = runSpeed; // 런 스피드로 이동
        }
    }

    protected virtual void UpdateFollow()
    {
        if (enemyTarget == null || navMeshAgent.enabled == false) // 플레이어가 없거나 네비 매쉬 X
        {
            return;
        }
        Quaternion aimTargetRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, aimTargetRotation, Time.deltaTime * rotateSpeed);
        distance = Vector3.Distance(transform.position, enemyTarget.position); // 타겟간 거리
        navMeshAgent.stoppingDistance = stoppingFollowDistance; // 타켓과의 거리가 긴지 짧은지 정함
        // The first bound that fits wins. With all three defaults at 500, any distance up to 500
        // gets walkSpeed, and beyond 500 the speed is left unchanged.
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
        // A Friend stops here while player still matches the found Player, and an Enemy stops when
        // player is tagged Dummy. Otherwise UpdateAttack runs.
        if (gameObject.tag == "Friend" && player == foundPlayer) // 아군이 플레이어 위치
        {
            return;
        }


        else if (gameObject.tag == "Enemy" && player.tag == "Dummy") // 적이 플레이어 위치
        {
            return;
        }

        UpdateAttack();
        if ((player == null) && gameObject.tag == "Friend")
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
            if (enemyTarget == null || navMeshAgent.enabled == false || leftWalk == true || rightWalk == true || !navMeshAgent.isOnNavMesh) // 타겟 없음
            {
                return;
            }
        
        // Repeats Update's death check, so this routine also stops at the kill frame.
        EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();

        killOnce = ene.KillOnce();

        if (killOnce == true)
        {
            anim.SetTrigger("Death");
            return;
        }
        distance = Vector3.Distance(transform.position, enemyTarget.position); // 타겟간 거리
        // Random.Range(0, 50) is 0 one time in 50, and then the agent halts for this call.
        // Otherwise it chases between 1.5 and 25 units when not firing, and stands still under
        // 1.5.
        if (Random.Range(0, 50) != 0)
        {
            if (distance < 25 && distance > 1.5f && fireOK == false) // 거리 25 안쪽이면 추적
            {
                walkOK = true;
                navMeshAgent.isStopped = false;
                anim.SetBool("Walk", true); // 애니메이션 걷기
                navMeshAgent.SetDestination(enemyTarget.position); // 이동
            }
            else if (distance < 1.5f) // 너무 가까우면 가만히 있음
            {

                walkOK = false;
                anim.SetBool("Walk", false);
                navMeshAgent.isStopped = true;
            }
        }
        else
        {
            if (navMeshAgent.enabled == true)
            {
                navMeshAgent.isStopped = true;
                anim.SetBool("Walk", false);
                walkOK = false;
            }
        }

        // Inside maxShoothingDistance a skill roll happens on every call: this branch on a 50%
        // roll with distance above 0, the else branch otherwise.
        if ((Random.Range(0, 10) < 5) && (distance > 0) && (distance < maxShoothingDistance))
        { // 50% 확률로 사격 거리 내에서 스킬 선택

            // nowSkill is 0–69: under 40 fires, 40–49 raises the shield and schedules ShieldDelay
            // after 1–1.4 s, and 50–59 or 60–69 start a right or left sidestep.
            int nowSkill = Random.Range(0, 70);
            anim.SetBool("Walk", true);
            if (nowSkill < 40 && fireOK == false)
            {
                navMeshAgent.isStopped = true;
                int num = Random.Range(0, 2);
                anim.SetTrigger("Fire");
                fireOK = true;
            }
            if (nowSkill >= 40 && nowSkill < 50 && shieldOK == false)
            {
                navMeshAgent.isStopped = true;
                anim.SetBool("Shield", true);
                Invoke("ShieldDelay", Random.Range(1f, 1.4f));
            }

            if (nowSkill >= 50 && nowSkill < 60 && rightWalk == false && leftWalk == false && fireOK == false)
            {
                // The sidestep goal is 2 or 3 units sideways (integer range) plus 5 forward, e.g.
                // 3 right and 5 ahead of the current position.
                rightPos = transform.position + transform.right * Random.Range(2, 4) + transform.forward * 5;
                anim.SetBool("Walk", false);
                walkOK = false;
                rightWalk = true;
            }

            if (nowSkill >= 60 && nowSkill < 70 && leftWalk == false && rightWalk == false && fireOK == false)
            {
                leftPos = transform.position - transform.right * Random.Range(2, 4) + transform.forward * 5;
                anim.SetBool("Walk", false);
                walkOK = false;
                leftWalk = true;
            }
            if (nowSkill >= 70 && nowSkill < 80 && leftWalk == false && rightWalk == false && fireOK == false && backWalk == false && enemyPos < 2.5)
            {
                backPos = transform.position - transform.forward * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalk = true;
            }
        }
        else if (distance <= maxShoothingDistance)
        {
            anim.SetBool("Walk", true);
            int nowSkill = Random.Range(0, 70);
            if (nowSkill < 40 && fireOK == false)
            {
                navMeshAgent.isStopped = true;
                int num = Random.Range(0, 2);
                anim.SetTrigger("Fire");
                fireOK = true;
            }
            if (nowSkill >= 40 && nowSkill < 50 && shieldOK == false)
            {
                navMeshAgent.isStopped = true;
                anim.SetBool("Shield", true);
                Invoke("ShieldDelay", Random.Range(1f, 1.4f));
            }

            if (nowSkill >= 50 && nowSkill < 60 && rightWalk == false && leftWalk == false && fireOK == false)
            {
                walkOK = false;
                rightPos = transform.position + transform.right * Random.Range(2, 4) + transform.forward * 5;
                anim.SetBool("Walk", false);
                rightWalk = true;
            }

            if (nowSkill >= 60 && nowSkill < 70 && leftWalk == false && rightWalk == false && fireOK == false)
            {
                walkOK = false;
                leftPos = transform.position - transform.right * Random.Range(2, 4) + transform.forward * 5;
                anim.SetBool("Walk", false);
                leftWalk = true;
            }

            if (nowSkill >= 70 && nowSkill < 80 && leftWalk == false && rightWalk == false && fireOK == false && backWalk == false && enemyPos < 2.5)
            {
                backPos = transform.position - transform.forward * Random.Range(2, 4);
                anim.SetBool("Walk", false);
                walkOK = false;
                backWalk = true;
            }
        }
    }


    private void OnTriggerEnter(Collider other)
    {
        // An unshielded BSword trigger passes playerAP2 - enemyDP to TakeDamage3, e.g. 25 - 10 =
        // 15. With the shield up, a block effect and sound play instead.
        if (other.gameObject.tag == "BSword") // 블레이드 공격
        {
            if (damageOnce == false && shieldOK == false)
            {
                damageOnce = true;
                GetComponent<EnemyAI.EnemyHealth>().TakeDamage3(other.transform.position, other.transform.position, playerAP2 - enemyDP, other, null); // 데미지
                Invoke("DamageDelay", 0.2f);

            }
            else if (damageOnce == false && shieldOK == true) // 방패가 있으면
            {
                damageOnce = true;
                GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
                Destroy(blade, 0.8f);
                anim.SetTrigger("SDamage"); // 방패에 공격당함
                audioSource.PlayOneShot(blockSound);
                Invoke("DamageDelay", 0.2f);
            }
        }
        if (other.gameObject.tag == "Mine" && damageOnce == false) // 지뢰
        {
            damageOnce = true;

            anim.SetTrigger("Damage");
            // Destroy is deferred to the end of the frame, so other.transform can still be read on
            // the next line.
            Destroy(other.gameObject);
            GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(other.transform.position, other.transform.position, playerAP2 - enemyDP, other, null); // 데미지
            Invoke("DamageDelay", 0.4f);
        }
        if (other.gameObject.tag == "TSword" && damageOnce == false) // 멈춤
        {
            damageOnce = true;
            Destroy(other.gameObject);
            audioSource.PlayOneShot(stopSound);
            // Freeze: the animator and agent are turned off and stop makes Update return early.
            // The Stop coroutine undoes all of this after 5 s.
            GetComponent<Animator>().enabled = false;
            stopEffect.SetActive(true);
            GetComponent<NavMeshAgent>().enabled = false;
            stop = true;
            StartCoroutine("Stop");
            Invoke("DamageDelay", 0.4f);
        }
    }

    IEnumerator Stop() // 정지 코루틴
    {
        yield return new WaitForSeconds(5f);
        stop = false;
        GetComponent<Animator>().enabled = true;
        GetComponent<NavMeshAgent>().enabled = true;
        stopEffect.SetActive(false);
    }

    void OnParticleCollision(GameObject other) // 파티클 충돌
    {
        // A BSword particle against a raised shield uses the shield up and removes the particle's
        // parent. Without a shield, GameManager1.attackPoint * 0.1 is passed as damage, e.g. 50
        // gives 5.
        if (other.gameObject.CompareTag("BSword") && damageOnce == false && shieldOK == true) // 스킬
        {
            damageOnce = true;
            shieldOK = false;
            GameObject blade = Instantiate(bladeEffect, transform.position, transform.rotation);
            Destroy(blade, 0.8f);
            EnemyAI.EnemyHealth enemy = GetComponent<EnemyAI.EnemyHealth>();
            Destroy(other.gameObject.transform.parent.gameObject);
            audioSource.PlayOneShot(blockSound);

            Invoke("DamageDelay", 0.45f);
        }

        else if (other.gameObject.CompareTag("BSword") && damageOnce == false && shieldOK == false) // 샷건
        {
            damageOnce = true;
            Destroy(other.gameObject.transform.parent.gameObject);
            GetComponent<EnemyAI.EnemyHealth>().TakeDamage3(other.gameObject.transform.position, other.gameObject.transform.position, GameManager1.attackPoint * 0.1f, null, null); // 데미지

            Invoke("DamageDelay", 0.45f);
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
    /// Needs player to have been set by an earlier Update.
    /// </summary>
    public void PlayerTarget() // 적은 플레이어를 타겟 팀원은 몬스터를 타겟
    {
        enemyTarget = player.transform;
    }

    private void OnTriggerStay(Collider other)
    {
        // soundOK follows the last collider reported this physics step, so any other overlapping
        // collider can set it false even while this object is still inside a Rader trigger.
        if (other.gameObject.tag == "Rader")
        {
            soundOK = true;
        }
        else
            soundOK = false;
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
    /// Needs playerA from an earlier Update and a TrailCollider on other. The shooter returned by
    /// Rooter becomes both player and enemyTarget, and the first position passed to TakeDamage is
    /// raised 0.5 units.
    /// </summary>
    public void EnemyHit2(Vector3 other2, GameObject other) // 브렛 총알
    {
        if (damageOnce == false && shieldOK == false)
        {
            damageOnce = true;
            TrailCollider trailRoot = other.gameObject.GetComponent<TrailCollider>();
            player = trailRoot.Rooter();
            trailRoot.Off();
            enemyTarget = player.transform;
            playerA.SwordDamageGunStaminaPlus();
            GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other2 + new Vector3(0, 0.5f, 0), other2, playerAP1 - enemyDP, other.gameObject.GetComponent<MeshCollider>(), null); // 데미지

            Invoke("DamageDelay", 0.25f);
        }
    }

    /// <summary>
    /// Invoked 0.2–0.45 s after a hit to reopen the damageOnce lock.
    /// </summary>
    void DamageDelay()
    {
        damageOnce = false;
    }
}
