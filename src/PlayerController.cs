/*
 * Moves the player through its Rigidbody on each physics step, using raw input axes taken relative
 * to the main camera's flattened forward and right. Awake caches the Animator, Rigidbody,
 * AudioSource and PlayerAction on this object, plus the ThirdPersonCamera on the MainCamera-tagged
 * object. FixedUpdate then asks PlayerAction for the death and base flags and the camera for its
 * state and lock target. When the player is alive and there is input, it sets speed and root
 * motion from the base flag, feeds clamped axes to the animator, turns toward the move direction
 * and writes the velocity. With no input, Zero2 stops the body.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    
    
    private float moveSpeed;
    public float rotateSpeed;
    public AudioClip footSounds;
    public static bool firstPersonOK;
    public bool walkOK;
    
    GameObject player;
    private float h;
    private float v;
    private float r;
    private float e;
    GameObject freeCam1;
    Transform camPos;
    Vector3 Camforward;
    private Vector3 ido;
    private Vector3 ido2;
    private Animator anim;
    private CharacterController controller;
    private AudioSource audioSource;
    private bool buttonOnce;
    private bool back;
    private PlayerAction playerA;
    private ThirdPersonCameraWithLockOn.ThirdPersonCamera thirdC;
    private bool lockOnTarget;
    private ThirdPersonCameraWithLockOn.ThirdPersonCamera.CamStates camstate;
    private bool gameStart;
    private float water;
    private GameObject lockTarget;

    private bool battleBegin;
    private GameObject battleCamera;
    private float gravity = 9.8f;
    private bool runOK;

    private bool inBase;

    private Rigidbody rb;

    public float turnSpeed = 200f; // 자연스럽게 회전하는 속도

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        playerA = GetComponent<PlayerAction>();
        player = GameObject.FindGameObjectWithTag("Player");
        controller = GetComponent<CharacterController>();
        freeCam1 = GameObject.FindGameObjectWithTag("MainCamera");
        anim = GetComponent<Animator>();
        freeCam1.SetActive(true);
        inBase = playerA.InBase();
        camPos = freeCam1.transform;
        audioSource = GetComponent<AudioSource>();
        thirdC = freeCam1.GetComponent<ThirdPersonCameraWithLockOn.ThirdPersonCamera>();
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void FixedUpdate()
    {
        Physics.Simulate(Time.fixedDeltaTime);
        h = Input.GetAxisRaw("Horizontal");
        v = Input.GetAxisRaw("Vertical");
        r = Input.GetAxisRaw("Horizontal2");
        // Raw keyboard axes are -1, 0 or 1, so the animator receives ±0.8, while the unclamped h
        // and v still drive the move direction.
        float hh = Mathf.Clamp(h, -0.8f, 0.8f);
        float vv = Mathf.Clamp(v, -0.8f, 0.8f);
        firstPersonOK = true;
        bool DeathOK = playerA.DeathTrue();
        lockOnTarget = playerA.LockStatus();
        camstate = thirdC.CamS();
        inBase = playerA.InBase();
        lockTarget = thirdC.LockTarget();
        runOK = false;

        
        // && binds tighter than ||, so this reads as (hh or vv nonzero) and not dead.
        if (hh != 0f && DeathOK == false || vv != 0 && DeathOK == false)
        {
            if (inBase == false)
            {
                // Out of base the speed is 30 units/s with physics-only motion; in base, root
                // motion is on and the speed is 13.
                moveSpeed = 30f;
                anim.applyRootMotion = false;
            }
            else
            {
                anim.applyRootMotion = true;
                moveSpeed = 13f;
            }
            walkOK = true;
            
            anim.SetFloat("Direction_X", hh);
            anim.SetFloat("Direction_Y", vv);
            Vector3 camForward = Vector3.Scale(camPos.forward, new Vector3(1, 0, 1)).normalized;
            // dir is not normalized: h = v = 1 gives a length of about 1.41, so diagonal speed
            // outside base is about 42.4 instead of 30.
            Vector3 dir = v * camForward + h * camPos.right;
            

            // 입력 방향이 있을 때만 회전
            if (dir != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(dir, Vector3.up);
                // Inside FixedUpdate, Time.deltaTime equals the fixed step, so with turnSpeed 200
                // and a 0.02 s step the body turns at most 4 degrees per step.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, turnSpeed * Time.deltaTime);
            }

            // 이동 velocity 설정 (중력 적용)
            Vector3 move = dir * moveSpeed;
            // Velocity is overwritten every step, so this is a constant downward speed of 9.8
            // units/s, not an accumulating acceleration.
            move.y -= gravity;
            rb.linearVelocity = move;           
        }
        if (firstPersonOK == true)
        {
            camPos = freeCam1.transform;
            Vector3 vec = ido2;
        }
        // Velocity is cleared with no input, in every camera state.
        if (hh == 0 && vv == 0)
        {
            Zero2();
        }

    }
    public bool RunOK()
    {
        return runOK;
    }

    private void ButtonDelay()
    {
        buttonOnce = false;
    }

    public void FootP()
    {
        // Plays at the player's position through a temporary source at half volume, not through
        // the attached AudioSource.
        AudioSource.PlayClipAtPoint(footSounds, transform.position, 0.5f);
    }
    public void FootP2()
    {
        audioSource.volume = 0.7f;
        audioSource.PlayOneShot(footSounds);
        audioSource.volume = 0.8f;
    }
    /// <summary>
    /// Zero and Zero2 both keep only the yaw and stop the body; Zero resets the Walk and WalkB
    /// parameters, while Zero2 resets the Direction parameters and does so only on a Player-tagged
    /// object.
    /// </summary>
    public void Zero()
    {
        transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        walkOK = false;
        anim.SetFloat("Walk", 0);
        anim.SetFloat("WalkB", 0);

    }
    public void Zero2()
    {
        transform.rotation = Quaternion.Euler(0, transform.localEulerAngles.y, 0);
        rb.linearVelocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        walkOK = false;
        if (gameObject.tag == "Player")
        {
            anim.SetFloat("Direction_X", 0);
            anim.SetFloat("Direction_Y", 0);
        }
    }

}
