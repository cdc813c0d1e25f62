/*
 * Drives a third-person player character from joystick input: attacks that warp behind a far
 * lock-on target, a sine-curve jump, a held shield, gun aiming, four directional dodges and
 * hovering. Each frame, Update reads the camera's lock-on target and GameManager1's static stats.
 * Most actions set a busy flag, fire an animator trigger and clear the flag later through a timed
 * Invoke callback. FixedUpdate regains stamina and slides the body during side and back dodges.
 * Trigger, collision and particle callbacks apply enemy damage, collect items and track whether
 * the player is inside the base, while public methods let other code toggle colliders, play sounds
 * and change stamina.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ThirdPersonCameraWithLockOn;
using UnityEngine.UI; // UIを扱うのに必要。 
using Tiny;

/// <summary>
/// Start expects an Animator, AudioSource, Rigidbody, CharacterController, CapsuleCollider and
/// PlayerController on this object, a scene object named GameManager, and a MainCamera-tagged
/// camera with ThirdPersonCamera; the hit handlers also fetch SimplePlayerHealth from this object.
/// </summary>
public class PlayerAction : MonoBehaviour
{
    Animator anim;
    /// <summary>
    /// Busy flag for attack and jump presses. While set, it blocks new attack and jump input, stops
    /// FixedUpdate from counting regain time (unless stamina is 0) and scales the jump height by
    /// 0.6. AttackDelay clears it.
    /// </summary>
    bool attackOK;
    GameObject sword;
    GameObject sword2;
    BoxCollider swordB;
    BoxCollider swordB2;
    public AudioClip swordSwingSound;
    private AudioSource audioSource;
    public AudioClip dodgeSound;
    public AudioClip damageSound;
    public AudioClip blockSound;
    public GameObject bloodEffect;
    private GameObject gameManager;
    private GameManager1 manager;
    public RuntimeAnimatorController animController1;
    public RuntimeAnimatorController animController2;
    public RuntimeAnimatorController animController3;

    public SimpleHealthBar staminaBar;
    public SimpleHealthBar gunStaminaBar;

    public GameObject missle1;
    public GameObject missile2;
    public GameObject trailObject;
    public AudioClip shootSound;
    public GameObject firePoint;
    public GameObject gunWeapon;
    public GameObject swordWeapon;
    public AudioClip noBulletSound;

    public AudioClip deathVoice;
    public GameObject swordSlash;
    CharacterController controller;
    PlayerController playerC;
    public GameObject[] playerObject;
    bool shieldOK;
    bool dodgeOK;
    public AudioClip warpSound;
    public GameObject footEffect1;
    public GameObject footEffect2;
    public AudioClip warpSound2;

    CapsuleCollider capA;
    GameObject shield;
    BoxCollider shieldB;
    /// <summary>
    /// Hit lock set by the first damaging contact and cleared by DamageDelay 0.3 or 0.7 s later, so
    /// further contacts in that window deal nothing.
    /// </summary>
    bool damageOnce;
    int monstLen;
    float tmpDis;
    float nearDis;
    GameObject targetObj;
    GameObject nearEnemy;
    int enemyLength;
    int apMax;

    Vector3 bloodPos;
    bool breakOK;
    bool death;
    CharacterController giantChara;
    ThirdPersonCamera thirdC;
    GameObject mainCam;
    GameObject lockOnTarget;
    bool lockOn;
    bool buttonDelay;
    bool dodgeROK;
    bool dodgeLOK;
    bool dodgeBOK;
    ThirdPersonCamera.CamStates camstate;
    bool inBase;
    int statusP;
    bool gameStart;
    bool ghostOK;
    bool buttonOnce;
    float animSpeed;
    bool shieldOn;
    bool oneKill;


    float gravity = 900;
    bool nearEnemy2;
    bool nearEnemyOnce;
    int currentSword;
    float stamina = 100;
    float gunStamina = 100;
    bool whichCamA;
    float defenseP;
    int attackNumber;
    int defenseNumber;
    int avoidanceNumber;
    bool turnNumber;
    int turnFirst;
    bool once;
    int turnPlus;
    float shieldMg;
    bool cardOnce;
    int currentSword2;
    float regainTime2;
    /// <summary>
    /// Seconds counted toward stamina regain; attacks, Shoot and RegainZero reset it to 0, and
    /// regain begins once it passes 2 s in FixedUpdate.
    /// </summary>
    float regainTime;
    float staminaMax;
    float gunStaminaMax;
    float playerDP;
    bool bonFireOnce;
    Vector3 ido;
    bool shooting;
    TrailCollider trailCollider;
    Trail trailM;
    SphereCollider spi;
    ThirdPersonCamera thirdCam;
    GameObject dummySword;
    public AudioClip[] battleVoice;
    public GameObject voice;
    AudioSource voiceA;
    /// <summary>
    /// Pickup lock shared by the Gem, Flag, Heal and Bat triggers, so only one pickup is taken per
    /// window; ItemDelay clears it.
    /// </summary>
    bool itemGet;
    bool updateOnce;
    /// <summary>
    /// True while TeleportAndAttack runs. It blocks a second warp and keeps the attack branch from
    /// re-enabling the CharacterController mid-warp.
    /// </summary>
    bool warpOK;
    bool consoleOn;
    SphereCollider spi2;
    public GameObject teleportEffectPrefab;
    bool warpToBase;
    float enemyAttackPoint;
    float enemyAddAttackPoint;
    Rigidbody rigid;
    /// <summary>
    /// Distance to the lock target at or beyond which an attack press warps. Update sets it to 6
    /// for Enemy6 variants and to 3 for other targets, and keeps the last value while no target is
    /// locked.
    /// </summary>
    float teleportDistanceThreshold = 3f;
    bool jumpOK;

    /// <summary>
    /// Caches components and scene objects. The real sword and the dummy sword carrying the Trail
    /// are found by fixed bone paths, so a renamed bone makes Find return null and the .gameObject
    /// access throw. Stamina starts at GameManager1.staminaMax, and lockOn starts true.
    /// </summary>
    void Start()
    {
        swordSlash.SetActive(false);
        rigid = GetComponent<Rigidbody>();
        voiceA = voice.GetComponent<AudioSource>();
        trailCollider = trailObject.GetComponent<TrailCollider>();
        staminaMax = GameManager1.staminaMax;
        gunStaminaMax = GameManager1.gunStaminaMax;
        stamina = staminaMax;
        lockOn = true;
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        playerC = GetComponent<PlayerController>();
        controller = GetComponent<CharacterController>();
        sword = transform.Find("Blader_Body_002_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/Sword/Sword").gameObject;
        swordB = sword.GetComponent<BoxCollider>();
        // The sword hit box and its trail stay off until BoxOn enables them during a swing.
        swordB.enabled = false;
        dummySword = transform.Find("Blader_Body_002_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/DummySword/Sword").gameObject;
        trailM = dummySword.GetComponent<Trail>();
        trailM.enabled = false;
        capA = GetComponent<CapsuleCollider>();
        mainCam = GameObject.FindGameObjectWithTag("MainCamera");
        thirdCam = mainCam.GetComponent<ThirdPersonCamera>();
        thirdC = mainCam.GetComponent<ThirdPersonCamera>();
    }

    public void DodgeA()
    {
    }

    public void BackA()
    {
    }

    bool isHovering = false;
    public float hoverTime = 0.1f; // この時間だけ浮かんでいる
    float idleTimer = 0f;
    float jumpHeight = 5f; // 高く飛ぶ場合は数値を上げる
    float jumpDuration = 0.7f; // 滞空時間も長めに

    /// <summary>
    /// Jump2 starts the jump by saving the start height and zeroing jumpTime; Update then moves the
    /// body along the arc.
    /// </summary>
    bool isJumping = false;
    float jumpStartY;
    float jumpTime;

    bool inQuitGame;

    /// <summary>
    /// Order matters within a frame: hover and stats first, then the lock-on facing and the jump
    /// arc, then input handling, and finally the animator controller choice.
    /// </summary>
    void Update()
    {
        // Hovering lasts while the player is idle. Non-idle frames add up time, and an idle frame
        // resets it to 0, so hoverTime of continuous input (0.1 s) ends the hover.
        if (isHovering)
        {
            if (!IsPlayerIdle())
            {
                idleTimer += Time.deltaTime;
                if (idleTimer >= hoverTime)
                {
                    StartFalling();
                }
            }
            else
            {
                idleTimer = 0f;
            }
        }

        // These values are re-read from the manager and GameManager1 statics every frame, so stat
        // changes elsewhere apply on the next frame.
        inQuitGame = manager.QuitOn();

        bloodPos = transform.position + new Vector3(0, 1f, 0);
        enemyLength = GameObject.FindGameObjectsWithTag("Enemy").Length;
        lockOnTarget = thirdC.LockTarget();
        camstate = thirdC.Camstate;
        staminaMax = GameManager1.staminaMax;
        gunStaminaMax = GameManager1.gunStaminaMax;
        playerDP = GameManager1.defensePoint;
        gameStart = manager.GameStart();
        enemyAttackPoint = GameManager1.enemyAttackPoint;
        // While the pickup lock is set, every frame schedules another ItemDelay 0.8 s out. The
        // lock clears at whichever pending call runs first.
        if (itemGet)
        {
            Invoke("ItemDelay", 0.8f);
        }

        // The extra enemy damage depends on the clone name of the locked target. A name that
        // matches none of these keeps the previous value, and no target resets it to 0.
        if(lockOnTarget != null) {

            if(lockOnTarget.name == "Enemy1(Clone)" || lockOnTarget.name == "Enemy1B(Clone)" || lockOnTarget.name == "BossA(Clone)" ) {
                enemyAddAttackPoint = GameManager1.soldierAddAttack;
            }
            if(lockOnTarget.name == "Enemy2B(Clone)") {
                enemyAddAttackPoint = GameManager1.dogAddAttack;
            }
            if(lockOnTarget.name == "Enemy3(Clone)") {
                enemyAddAttackPoint = GameManager1.robotAddAttack;
            }
            if(lockOnTarget.name == "Enemy5(Clone)" || lockOnTarget.name == "Boss(Clone)" || lockOnTarget.name == "BossEnemy(Clone)") {
                enemyAddAttackPoint = GameManager1.monsterAddAttack;
            }
            if(lockOnTarget.name == "Enemy6(Clone)" || lockOnTarget.name == "Enemy6B(Clone)" || lockOnTarget.name == "Enemy6C(Clone)") {
                enemyAddAttackPoint = GameManager1.elephantAddAttack;
            }
        } else {
            enemyAddAttackPoint = 0;
        }

        float x;
        float z;

        // The player yaws toward the target only in the camera's LockOn state. Copying the
        // player's own y keeps the body upright.
        if (camstate == ThirdPersonCamera.CamStates.LockOn && lockOnTarget != null)
        {
            Vector3 LookAt = lockOnTarget.transform.position;
            LookAt.y = this.transform.position.y; // Makes sure the player doesn't look down or up when aiming at the target
            transform.LookAt(LookAt);
        }

        if (lockOnTarget != null) {
            // Within 6 units of an Enemy6 variant, the target's CharacterController is turned off;
            // it is turned back on at 6 or more.
            if(lockOnTarget.name == "Enemy6(Clone)" || lockOnTarget.name == "Enemy6B(Clone)" || lockOnTarget.name == "Enemy6C(Clone)") {

                giantChara = lockOnTarget.GetComponent<CharacterController>();
                if(Vector3.Distance(transform.position, lockOnTarget.transform.position) < 6) {
                    giantChara.enabled = false;
                } else {
                    giantChara.enabled = true;
                }
                    teleportDistanceThreshold = 6f; 
            
            } else {
                teleportDistanceThreshold = 3f; 
            }
        }

        // 攻撃時は3/5の高さでジャンプ
        const float attackHeightMultiplier = 0.6f; // 3/5
        
        
        // Height follows sin(t·π)·jumpHeight over jumpDuration. For example, at jumpTime 0.35 s, t
        // = 0.5 gives the full 5 units, or 3 units while attackOK is set. Because attackOK is read
        // each frame, attacking mid-jump drops the player straight to the scaled height.
        if (isJumping)
        {
            jumpTime += Time.deltaTime;
            float t = Mathf.Clamp01(jumpTime / jumpDuration);

            // 上昇 → 下降をsinで滑らかに
            float height = Mathf.Sin(t * Mathf.PI) * jumpHeight;

            // 攻撃中は攻撃高さ（3/5など）に切り替え
            float multiplier = attackOK ? attackHeightMultiplier : 1f;
            float heightOffset = height * multiplier;

            // Y座標を更新（徐々に下げつつ）
            Vector3 pos = transform.position;
            pos.y = jumpStartY + heightOffset;
            transform.position = pos;

            // 着地したらジャンプ終了
            if (jumpTime >= jumpDuration)
            {
                isJumping = false;
                Vector3 finalPos = transform.position;
                finalPos.y = jumpStartY; // 着地位置に戻す
                transform.position = finalPos;
            }
        }

        // The jump press is ignored in the quit menu, while attacking and while already jumping.
        // The attack lock is released and the arc started 0.1 s later.
        if (!inQuitGame && Input.GetKeyDown(KeyCode.Joystick1Button1) && !attackOK && !isJumping)
        {
            attackOK = true;
            anim.SetTrigger("Jump");
            Invoke("AttackDelay", 0.1f);
            Invoke("Jump2", 0.1f);
        }
        // An attack press is ignored while attackOK is set, so at most one attack runs per 0.4 s
        // AttackDelay window.
        if (Input.GetKeyDown(KeyCode.Joystick1Button0) && !attackOK)
        {
            if(lockOnTarget != null) {
                // A warp starts only when the target is at least the threshold away and no warp is
                // running. The CharacterController is turned off first so the coroutine can set
                // the position directly.
                if(Vector3.Distance(transform.position, lockOnTarget.transform.position) >= teleportDistanceThreshold && !warpOK) {
                    if(teleportDistanceThreshold == 3.5f) {
                    rigid.constraints = RigidbodyConstraints.None;
                    rigid.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
                    }
                warpOK = true;
                controller.enabled = false;
                StartCoroutine(TeleportAndAttack());
                }
            }
            // These steps run whether or not a warp started. Regain time is reset, and root motion
            // with a kinematic body drives the swing.
            regainTime = 0;
            attackOK = true;
            anim.applyRootMotion = true;
            rigid.isKinematic = true;
            // During a warp, the controller stays off; TeleportAndAttack turns it back on after
            // landing.
            if (!warpOK)
            {
                controller.enabled = true;
            }

            anim.SetTrigger("Attack");
            Invoke("AttackDelay", 0.4f);
        }

        // The shield holds only while the button is held down; releasing it lowers the shield on
        // the same frame.
        if (Input.GetKey(KeyCode.Joystick1Button2))
        {
            shieldOK = true;
            anim.SetBool("Shield", true);
        }
        else
        {
            shieldOK = false;
            anim.SetBool("Shield", false);
        }

        // Aiming needs at least 5 gun stamina. ShootDelay clears shooting after 0.8 s, so holding
        // the aim axis re-runs this block about every 0.8 s.
        if (Input.GetAxisRaw("Aim") < 0 && !shooting && gunStamina >= 5)
        {
            shooting = true;
            gunWeapon.transform.localRotation = Quaternion.Euler(-115f, -298f, 232f);
            swordWeapon.SetActive(false);
            anim.SetBool("Aim", true);
            Invoke("ShootDelay", 0.8f);

        }

        // An aim axis of exactly 0 restores the sword, the resting gun rotation and the camera.
        // Any positive value changes neither state.
        if (Input.GetAxisRaw("Aim") == 0)
        {
            shooting = false;
            //ここに回転デフォルトを入力。
            gunWeapon.transform.localRotation = Quaternion.Euler(-205f, 4.5f, 22.7f);
            anim.SetBool("Aim", false);
            mainCam.SetActive(true);
            swordWeapon.SetActive(true);
        }

        x = Input.GetAxisRaw("Horizontal");
        z = Input.GetAxisRaw("Vertical");

        // Front and side dodges hand movement to root motion on a kinematic body until their delay
        // callbacks undo it; the back dodge is not included here.
        if (dodgeOK || dodgeLOK || dodgeROK)
        {
            rigid.isKinematic = true;
            anim.applyRootMotion = true;
        }

        // Each dodge check is separate, so one press with x > 0 and z > 0 starts both the right
        // and the front dodge.
        if (Input.GetKeyDown(KeyCode.Joystick1Button3) && !dodgeROK && x > 0)
        {
            dodgeROK = true;
            anim.SetTrigger("DodgeR");
            Invoke("DodgeDelay2", 0.3f);
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button3) && !dodgeOK && z > 0)
        {
            dodgeOK = true;
            anim.SetTrigger("Front");
            Invoke("DodgeDelay", 0.3f);
        }

        if (Input.GetKeyDown(KeyCode.Joystick1Button3) && !dodgeLOK && x < 0)
        {
            dodgeLOK = true;
            anim.SetTrigger("DodgeL");
            Invoke("DodgeDelay3", 0.3f);
        }

        // The back dodge needs no forward input and no side dodge in progress. It is tested after
        // the side dodges, so a press with x ≠ 0 has already set dodgeROK or dodgeLOK and skips
        // this one.
        if (Input.GetKeyDown(KeyCode.Joystick1Button3) && !dodgeBOK && !dodgeROK && !dodgeLOK && z <= 0)
        {
            dodgeBOK = true;
            anim.SetTrigger("DodgeB");
            Invoke("DodgeDelay4", 0.3f);
        }

        // The animator controller is chosen every frame from inBase: animController2 inside the
        // base and animController1 outside.
        if (!inBase)
        {
            anim.runtimeAnimatorController = animController1;
        }

        if (inBase)
        {
            anim.runtimeAnimatorController = animController2;
        }
    }

    /// <summary>
    /// Piecewise ease with a fast rise and then a slow one. For example, 0.25 gives 0.3, 0.5 gives
    /// 0.6 from both pieces so the curve has no jump, and 1 gives 0.8.
    /// </summary>
    float EaseOutHold(float t)
    {
        if (t < 0.5f)
            return t * 1.2f; // 最初に素早く上昇
        else
            return 0.6f + (t - 0.5f) * 0.4f; // 後半で浮かせ続ける（滞空感）
    }

    /// <summary>
    /// Ends the jump after 0.7 s, the same length as jumpDuration, so it lands together with
    /// Update's own end-of-arc check.
    /// </summary>
    void JDelay()
    {
        anim.SetBool("Jump2", false);
        isJumping = false;
    }


    /// <summary>
    /// Saving the current y before setting isJumping false again keeps Update's arc anchored to the
    /// take-off height.
    /// </summary>
    void Jump2()
    {
        
        isJumping = true;
        jumpStartY = transform.position.y;        // 現在のY座標を保存
        jumpTime = 0f;                            // タイマー初期化
        anim.SetBool("Jump2", true);
        Invoke("JDelay", 0.7f);
    }
    public GameObject LockOnTargetR()
    {
        return lockOnTarget;
    }

    public void IdleOK()
    {

    }

    public bool InBase()
    {
        return inBase;
    }

    /// <summary>
    /// Only the second assignment stays in effect: position y and all rotation end up frozen.
    /// </summary>
    public void RotateOff()
    {
        Rigidbody rigid = GetComponent<Rigidbody>();
        rigid.constraints = RigidbodyConstraints.None;
        rigid.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
    }

    /// <summary>
    /// Turning gravity off and zeroing velocity holds the body in place until StartFalling turns
    /// gravity back on.
    /// </summary>
    public void StartHovering()
    {
        isHovering = true;
        rigid.useGravity = false;
        rigid.linearVelocity = Vector3.zero;
    }

    void StartFalling()
    {
        isHovering = false;
        rigid.useGravity = true;
        anim.SetTrigger("StartFalling");
    }

/// <summary>
/// Uses smoothed axes with a 0.1 dead zone, so easing back to rest can count as input for a few
/// frames after the stick is released.
/// </summary>
bool IsPlayerIdle()
{
    return Mathf.Abs(Input.GetAxis("Horizontal")) < 0.1f &&
           Mathf.Abs(Input.GetAxis("Vertical")) < 0.1f &&
           !Input.GetKeyDown(KeyCode.Joystick1Button0); // ワープなどを除外可能
}


    /// <summary>
    /// Spawns a 0.7 s effect and hides the playerObject parts. It waits 0.2 s, moves the player
    /// next to the target and turns toward it, then shows the parts and restores the controller and
    /// warpOK.
    /// </summary>
    IEnumerator TeleportAndAttack()
    {
        Destroy(Instantiate(teleportEffectPrefab, transform.position, transform.rotation),0.7f);
        for (int i = 0; i < playerObject.Length; i++)
        {
            playerObject[i].SetActive(false);
        }

        
       
        // lockOnTarget is read again after the wait. If the target is cleared during those 0.2 s,
        // the player still lands at the position taken before the wait, without turning.
        if(lockOnTarget.name != "Enemy6(Clone)") {
        // The landing point is 0.7 units behind the target along its facing, taken before the
        // wait; a target that moves during the wait is not followed.
        Vector3 targetPosition = lockOnTarget.transform.position - lockOnTarget.transform.forward * 0.7f;  // ターゲットの少し後ろにワープ
        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(warpSound);
        transform.position = targetPosition;  // ワープ！
        if (lockOnTarget != null)
        {
            transform.LookAt(lockOnTarget.transform.position);  // ターゲットの方向を見る
        }

        warpOK = false;
        for (int i = 0; i < playerObject.Length; i++)
        {
            playerObject[i].SetActive(true);
        }
        controller.enabled = true;
        } else {
        // For Enemy6, the landing point is also 5 to 8 units up along the player's up axis. The
        // LookAt then pitches the player down toward the target.
        Vector3 targetPosition = lockOnTarget.transform.position + (transform.up) * Random.Range(5f,8f) - lockOnTarget.transform.forward * 0.7f;
        yield return new WaitForSeconds(0.2f);
        audioSource.PlayOneShot(warpSound);
        transform.position = targetPosition;  // ワープ！
        if (lockOnTarget != null)
        {
            transform.LookAt(lockOnTarget.transform.position);  // ターゲットの方向を見る
        }

        warpOK = false;
        for (int i = 0; i < playerObject.Length; i++)
        {
            playerObject[i].SetActive(true);
        }
        controller.enabled = true;
        }
    }

    public void EFF2()
    {
    }

    public void SEFF1() {

    }

    void EFFD()
    {
    }

    void ShootDelay()
    {
        shooting = false;
    }


    public void Slide()
    {
        AudioSource.PlayClipAtPoint(dodgeSound, transform.position); //効果音流す。
    }

    /// <summary>
    /// Needs at least 5 gun stamina; otherwise only the empty sound plays. The missile is destroyed
    /// after 0.7 s. Gun stamina is lowered by StaminaMinus2, not here.
    /// </summary>
    public void Shoot()
    {
        if (gunStamina >= 5)
        {
            regainTime = 0;
            GameObject missle = Instantiate(missle1, firePoint.transform.position, transform.rotation);
            audioSource.PlayOneShot(shootSound);
            Destroy(missle, 0.7f);

        }
        else
        {
            audioSource.PlayOneShot(noBulletSound);
        }
    }

    public float StaminaPass()
    {
        return stamina;
    }

    /// <summary>
    /// Each call removes 5, and the value is clamped at 0. For example, from 3 it goes to −2, is
    /// set to 0, and the bar is drawn again.
    /// </summary>
    public void StaminaMinus()
    {
        stamina -= 5;
        staminaBar.UpdateBar(stamina, staminaMax);

        if (stamina <= 0)
        {
            stamina = 0;
            staminaBar.UpdateBar(stamina, staminaMax);
        }
    }

    public void StaminaMinus2() //GUNを使う時の項目。
    {
        gunStamina -= 5;
        gunStaminaBar.UpdateBar(gunStamina, gunStaminaMax);
        if (gunStamina <= 0)
        {
            gunStamina = 0;
            gunStaminaBar.UpdateBar(gunStamina, gunStaminaMax);

        }
    }

    /// <summary>
    /// Always sets stamina to 100, whatever staminaMax is.
    /// </summary>
    public void StaminaReset()
    {
        stamina = stamina - stamina + 100;
    }

    public void RegainZero()
    {
        regainTime = 0;
    }

    /// <summary>
    /// Regain time counts when stamina is empty or neither flag is set; after 1.5 s it adds 20 per
    /// second, measured against a fixed 100 rather than staminaMax.
    /// </summary>
    public void StaminaOn(bool attack, bool shi)
    {
        if (stamina <= 0 || !attack && !shi)
        {

            regainTime += Time.deltaTime;
        }

        if (regainTime > 1.5f)
        {

            stamina += 20 * Time.deltaTime;
            staminaBar.UpdateBar(stamina, 100f);
            if (stamina >= 100)
            {
                staminaBar.UpdateBar(stamina, 100f);
                regainTime = 0;
                stamina = 100;
            }
        }
    }

    void LateUpdate()
    {
    }

    public void StaminaOff()
    {
    }

    public void AT1()
    {
    }

    public void AttackMinus()
    {
    }

    public void AT3()
    {
    }

    public void AT2()
    {
    }

    /// <summary>
    /// Adds 10 and clamps at gunStaminaMax. For example, with a max of 100, 95 becomes 100.
    /// </summary>
    public void SwordDamageGunStaminaPlus()
    {
        gunStamina += 10;
        if(gunStamina >= gunStaminaMax) {
            gunStamina = gunStaminaMax;
            gunStaminaBar.UpdateBar(gunStamina, gunStaminaMax);
        } 
        gunStaminaBar.UpdateBar(gunStamina, gunStaminaMax);
    }

    /// <summary>
    /// After 2 s of regain time, stamina grows by 20 per second. For example, from 0 to a max of
    /// 100 takes 5 s, and the timer resets when the max is reached.
    /// </summary>
    void FixedUpdate()
    {
        if (stamina <= 0 || !attackOK)
        {

            regainTime += Time.deltaTime;
        }

        if (regainTime > 2f)
        {

            stamina += 20 * Time.deltaTime;
            staminaBar.UpdateBar(stamina, staminaMax);
            if (stamina >= staminaMax)
            {
                regainTime = 0;
                stamina = staminaMax;
            }
        }

        // Side dodges move 30 units per second and the back dodge 10, so their 0.3 s windows cover
        // about 9 and 3 units.
        if (dodgeROK)
        {
            transform.position += transform.right * 30f * Time.deltaTime;
        }

        if (dodgeLOK)
        {
            transform.position -= transform.right * 30f * Time.deltaTime;
        }

        if (dodgeBOK)
        {
            transform.position -= transform.forward * 10f * Time.deltaTime;
        }
    }

    public void ShieldE()
    {
    }

    public int CurrentSwordNumber()
    {
        return currentSword;
    }

    public string SwordName() //アイテムガット時の名前
    {
        return sword.name;
    }

    public void SwordNumSet(int num)
    {
        currentSword = num;
    }

    void ButtonDelay()
    {
        buttonOnce = false;
    }

    void LockDelay() {
    	buttonDelay = false;
    }

    public bool LockStatus() {
    	return lockOn;
    }

    public bool AttackB()
    {
        return attackOK;
    }

    /// <summary>
    /// nearDis carries over between calls, with 0 meaning none yet, so a later call only switches
    /// target to a monster nearer than the best distance seen so far. With no enemies, nearEnemy
    /// stays unchanged.
    /// </summary>
    IEnumerator SearchEnemy()
    {
        monstLen = GameObject.FindGameObjectsWithTag("Enemy").Length;
        if (monstLen != 0)
        {
            foreach (GameObject monster in GameObject.FindGameObjectsWithTag("Enemy"))
            {
                tmpDis = Vector3.Distance(monster.transform.position, transform.position);
                if (nearDis == 0 || nearDis > tmpDis)
                {
                    nearDis = tmpDis;
                    targetObj = monster;
                }
            }
            nearEnemy = targetObj;
        }

        yield return new WaitForSeconds(0.05f);
    }

    public void CapOff()
    {
        capA.enabled = false;
    }

    public void CapOn()
    {

        capA.enabled = true;
    }

    /// <summary>
    /// Turns on the sword hit box and trail together. The TrailCollider is optional, so its toggle
    /// is skipped when trailObject has none.
    /// </summary>
    public void BoxOn()
    {
        swordB.enabled = true;
        trailM.enabled = true;

        if(trailCollider != null) {
            trailCollider.SetSwordCollider(true);
        }


    }

    public void BoxOff()
    {
        swordB.enabled = false;
        trailM.enabled = false;

        if(trailCollider != null){
        trailCollider.SetSwordCollider(false);

        }


    }

    public void BoxOn2()
    {
        swordB2.enabled = true;
    }

    public void BoxOff2()
    {
        swordB2.enabled = false;
    }

    public void SBoxOn()
    {
        if (shieldB != null)
        {
            shieldB.enabled = true;
        }

    }

    public void SBoxOff()
    {
        if (shieldB != null)
        {
            shieldB.enabled = false;
        }
    }

    /// <summary>
    /// Ends an attack or jump lock. The body becomes non-kinematic only outside the base. With a
    /// lock target, the CharacterController is turned off again.
    /// </summary>
    void AttackDelay()
    {
        anim.applyRootMotion = false;
        if (!inBase)
        {
            rigid.isKinematic = false;
        }
        playerC.enabled = true;
        trailM.enabled = false;
        attackOK = false;
        if (lockOnTarget != null)
        {
            controller.enabled = false;
        }
    }

    void DodgeDelay()
    {
        anim.applyRootMotion = false;
        rigid.isKinematic = false;
        dodgeOK = false;
    }

    void DodgeDelay2()
    {
        rigid.isKinematic = false;
        anim.applyRootMotion = false;
        dodgeROK = false;
    }

    void DodgeDelay3()
    {
        rigid.isKinematic = false;
        anim.applyRootMotion = false;
        dodgeLOK = false;
    }

    /// <summary>
    /// Clears only the flag, because the back dodge never made the body kinematic or turned on root
    /// motion.
    /// </summary>
    void DodgeDelay4()
    {

        dodgeBOK = false;
    }

    void ShieldDelay()
    {
        shieldOK = false;
    }

    /// <summary>
    /// Plays a random battle voice on the voice source and the swing sound on the player's own
    /// source, so the two can overlap.
    /// </summary>
    public void SwordP() //剣を振る音、鳴き声
    {
        int rand = Random.Range(0, battleVoice.Length);
        voiceA.PlayOneShot(battleVoice[rand]);
    
        audioSource.PlayOneShot(swordSwingSound);
    }

    
    
    public void Land()
    {
    }

    public bool DeathTrue()
    {
        return death;
    }

    /// <summary>
    /// Runs only once; later calls do nothing because death stays true.
    /// </summary>
    public void DeathAnim()
    {
        if (!death)
        {
            death = true;
            Rigidbody rigid = GetComponent<Rigidbody>();
            rigid.linearVelocity = Vector3.zero;
            rigid.angularVelocity = Vector3.zero;
            anim.SetTrigger("Death");
        }
    }

    public void DodgeP()
    {
        audioSource.PlayOneShot(dodgeSound);
    }

    void DamageDelay()
    {
        damageOnce = false;
    }


    public bool AttackOK()
    {
        return attackOK;
    }

    public void PotionAnim()
    {
        anim.SetTrigger("Potion");
    }

    /// <summary>
    /// Before the game starts, contacts are cleared instead of handled. After the start, the
    /// handlers run in order, and the first one to set damageOnce or itemGet blocks the later ones
    /// on the same contact.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (!gameStart)
        {
            // Before the game starts, anything touching the player is destroyed except ground,
            // head and GSword objects; a heal item goes with its parent.
            if (other.gameObject.tag != "Ground" && other.gameObject.tag != "head" && other.gameObject.tag != "GSword" && other.gameObject.tag != "Heal")
            {
                Destroy(other.gameObject);
                return;
            }
            else if (other.gameObject.tag == "Heal")
            {
                Destroy(other.gameObject.transform.parent.gameObject);
                return;
            }
        }


        // A shielded hit deals half damage with a 0.7 s lock. For example, an attack point of 10
        // plus 4 gives 7, against 14 when unshielded with a 0.3 s lock.
        if (other.gameObject.tag == "GSword" && !damageOnce && shieldOK)
        {
            damageOnce = true;
            audioSource.PlayOneShot(blockSound);
            anim.SetTrigger("SDamage");
            gameObject.GetComponent<SimplePlayerHealth>().TakeDamage2(other.transform.position, other.transform.position, (enemyAttackPoint + enemyAddAttackPoint)*0.5f, other, null);
            Invoke("DamageDelay", 0.7f);
        }


        if (other.gameObject.tag == "GSword" && !damageOnce && !shieldOK)//盾での防御中はダメージが減る。
        {
            damageOnce = true;
            gameObject.GetComponent<SimplePlayerHealth>().TakeDamage(other.transform.position, other.transform.position, 
            enemyAttackPoint + enemyAddAttackPoint, other, null);
            anim.SetTrigger("Damage");
            Invoke("DamageDelay", 0.3f);
        }

        // EShield contact deals a flat 5, and the hit lock clears 0.3 s later as for GSword.
        if (other.gameObject.tag == "EShield" && !damageOnce && !shieldOK)
        {
            damageOnce = true;

            gameObject.GetComponent<SimplePlayerHealth>().TakeDamage2(transform.position, transform.position, 5f, other, null);
            anim.SetTrigger("Damage");
            Invoke("DamageDelay", 0.3f);
        }

        // The console's sphere collider is turned off and consoleOn stays set until ConsoleOff,
        // ConsoleA or ConsoleB clears it.
        if (other.gameObject.tag == "Console" && !consoleOn)
        {
            consoleOn = true;
            Debug.Log("CONSOLE");
            spi2 = other.gameObject.GetComponent<SphereCollider>();
            spi2.enabled = false;
            manager.ConsoleOn();
        }

        if (other.gameObject.tag == "Gem" && !itemGet)
        { //アイテムゲットタグ
            itemGet = true;
            Destroy(other.gameObject);
            manager.CollectGem();
            Invoke("ItemDelay", 0.6f);
        }

        // The flag's parent must have a WaveMiniGame/Main Camera child, or Find returns null and
        // the .gameObject access throws.
        if (other.gameObject.tag == "Flag" && !itemGet)
        { //アイテムゲットタグ
            Debug.Log("RADERON");
            itemGet = true;

            GameObject otherChildCamera;
            otherChildCamera = other.gameObject.transform.parent.Find("WaveMiniGame/Main Camera").gameObject;
            spi = other.gameObject.GetComponent<SphereCollider>();
            manager.InPuzzle(otherChildCamera, spi, other.gameObject.transform.parent.gameObject);
            Invoke("ItemDelay", 1.2f);
        }

        // After the start, a heal box calls HealBox and removes the whole parent object, as it
        // does before the start but with the heal applied.
        if (other.gameObject.tag == "Heal" && !itemGet)
        { //アイテムゲットタグ
            itemGet = true;
            manager.HealBox();
            Destroy(other.gameObject.transform.parent.gameObject);
            Invoke("ItemDelay", 0.8f);
        }

        if (other.gameObject.tag == "Bat" && !itemGet)
        { //アイテムゲットタグ
            itemGet = true;
            manager.GetBattery();
            Destroy(other.gameObject);
            Invoke("ItemDelay", 0.8f);
        }
    }

    /// <summary>
    /// Re-arms the console trigger 3 s later by calling Console.
    /// </summary>
    public void ConsoleOff()
    {
        Invoke("Console", 3f);
    }

    void Console()
    {
        Debug.Log("CONSOLEREVIVE");
        spi2.enabled = true;
        consoleOn = false;
    }

    public void ConsoleA()
    {
        spi2.enabled = true;
        consoleOn = false;
    }

    /// <summary>
    /// Re-enables the Flag's stored sphere collider, not the console's, and clears consoleOn.
    /// </summary>
    public void ConsoleB()
    {
        spi.enabled = true;
        consoleOn = false;
    }

    void ItemDelay()
    {
        itemGet = false;
    }

    IEnumerator FireDelay()
    {
        yield return new WaitForSeconds(180);
        bonFireOnce = false;
    }

    /// <summary>
    /// Particle hits mirror the trigger hits with positions 0.5 units above the player. Both cases
    /// lock for 0.3 s, and an unshielded hit also destroys the particle's owner object.
    /// </summary>
    void OnParticleCollision(GameObject other)
    {
        if (other.gameObject.tag == "GSword" && !damageOnce && shieldOK) //Rigidbodyをつけないで、EmissionをオフにしてからParticleCollisionをやればOnTriggerEnter持たせて確認が不要。
        {
            damageOnce = true;
            audioSource.PlayOneShot(blockSound);
            anim.SetTrigger("SDamage");
            gameObject.GetComponent<SimplePlayerHealth>().TakeDamage2(transform.position + new Vector3(0, 0.5f, 0), transform.position + new Vector3(0, 0.5f, 0), (enemyAttackPoint + enemyAddAttackPoint)*0.5f,null,null);
            Invoke("DamageDelay", 0.3f);
        }


        if (other.gameObject.tag == "GSword" && !damageOnce && !shieldOK)//盾での防御中はダメージが減る。
        {
            damageOnce = true;
            Destroy(other.gameObject);
            gameObject.GetComponent<SimplePlayerHealth>().TakeDamage(transform.position + new Vector3(0, 0.5f, 0) + new Vector3(0, 0.5f, 0), transform.position, enemyAttackPoint + enemyAddAttackPoint,null,null);
            anim.SetTrigger("Damage");
            Invoke("DamageDelay", 0.3f);
        }
    }

    void BreakDelay()
    {
        breakOK = false;
    }

    public bool GhostOK()
    {
        return ghostOK;
    }

    public bool Attack()
    {
        return attackOK;
    }

    /// <summary>
    /// Zeroing angular velocity on enemy contact stops the bump from spinning the player.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Rader" && !gameStart)
        {
            Destroy(collision.gameObject.transform.parent.gameObject);
        }

            // 回転を制限して石のように動かないように
            if (collision.gameObject.tag == "Enemy")
            {
            rigid.angularVelocity = Vector3.zero;
            }
        }

        /// <summary>
        /// inBase is set on any frame spent inside a Base trigger, so it stays true while the
        /// player remains inside.
        /// </summary>
        void OnTriggerStay(Collider other)
        {
        // 基地
        if (other.gameObject.tag == "Base" && !inBase)
        {
            Debug.Log("INBASE");
            inBase = true;
        }
    }

    /// <summary>
    /// Leaving the base also makes the body non-kinematic, which AttackDelay skips while inside.
    /// </summary>
    void OnTriggerExit(Collider other) {
        if(other.gameObject.tag == "Base") {
            inBase = false;
            rigid.isKinematic = false;
        }
    }
    }
