/*
 * Drives a NavMesh melee enemy on each physics step. It finds the "Player"-tagged object and
 * chases it when 7 to 25 units away. Within 7 units it rolls an attack, dodge, side dodge or
 * forward step; each is locked by a flag that an Invoke clears shortly afterwards. Beyond 25 units
 * it wanders toward a random "SpawnPoint" within 50 units. Public box on/off methods switch weapon
 * hit colliders, and the trigger, particle and direct-hit handlers pass damage to EnemyHealth,
 * with damageOnce allowing one accepted hit per short window. Awake must run first to cache the
 * components and weapon colliders.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using System.Collections;
using EnemyAI;

public class EnemyA5 : MonoBehaviour
{
	/// <summary>
	/// Switched on by FixedUpdate whenever the CharacterController is grounded and no freeze is
	/// active; switched off only by the TSword freeze.
	/// </summary>
	private NavMeshAgent navMeshAgent;

	[SerializeField]
	private float walkSpeed = 1f;

	[SerializeField]
	private float walkStepLength = 1.5f;

	[SerializeField]
	private float runSpeed = 3f;

	[SerializeField]
	private float runStepLength = 1.2f;

	[SerializeField]
	private float sprintSpeed = 5f;

	[SerializeField]
	private float sprintStepLength = 1f;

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

	private AudioSource audioSource;

	[SerializeField]
	private float changePositionDelay = 3f;

	/// <summary>
	/// Written into the agent's stoppingDistance on every UpdateFollow call.
	/// </summary>
	[SerializeField]
	private float stoppingFollowDistance = 3f;

	/// <summary>
	/// With the run and sprint limits below, UpdateFollow picks walk at 5 or less, run at 7 or less
	/// and sprint at 11 or less; beyond 11 the agent speed is left as it was.
	/// </summary>
	[SerializeField]
	private float followWalkDistance = 5f;

	[SerializeField]
	private float followRunDistance = 7f;

	[SerializeField]
	private float followSprintDistance = 11f;

	[SerializeField]
	private float maxShoothingDistance = 10f;

	[SerializeField]
	private float minShoothingDistance = 3f;

	private Animator anim;

	private Transform enemyTarget;

	private GameObject player;

	/// <summary>
	/// True while an attack or boss combo plays; it blocks turning toward the target and new
	/// UpdateAttack rolls until AttackDelay clears it.
	/// </summary>
	private bool fireOK;

	private float distance;

	private Transform currentTarget;

	/// <summary>
	/// When true, BSword hits play the block reaction instead of dealing damage, and SwordP
	/// particles are ignored.
	/// </summary>
	private bool shieldOK;

	private bool backMove;

	private GameObject gameManager;

	private GameManager1 manager;

	private float damageTime;

	private Rigidbody rigid;
	/// <summary>
	/// Downward speed applied for one step by AttackDelay when the enemy is airborne.
	/// </summary>
	private float gravity = 50f;

	private float attackPoint = 10f;

	private float damageMG = 1f;

	public AudioClip walkSound;

	public AudioClip swordSwingSound;

	public AudioClip footSound;

	private bool effectOn;

	public float fieldOfViewAngle = 45f;

	public float attackRange = 5f;

	public float rotationSpeed = 5f;

	public float dodgeDistance = 3f;

	public float obstacleCheckDistance = 2f;

	public float dodgeSpeed = 5f;

	private int swordType;

	private bool marking;

	private GameObject swordSource;

	private float playerAP;

	private float playerDP;

	private float maxHP;

	/// <summary>
	/// One-hit latch: any accepted hit sets it, and DamageDelay (0.2 to 0.4 s later) or DamageOff
	/// clears it, so overlapping hits in that window are dropped.
	/// </summary>
	private bool damageOnce;

	private GameObject sword;
	private GameObject shield;
	private BoxCollider swordB;
	private GameObject sword2;
	private GameObject sword3;
	private BoxCollider swordB3;

	private BoxCollider swordB2;

	private BoxCollider shieldB;

	private GameObject bodyCol;

	private BoxCollider bodyCollider;

	private bool deathOnce;

	/// <summary>
	/// Refreshed from the manager every FixedUpdate; OnCollisionEnter reads the last stored value.
	/// </summary>
	private bool gameBegin;

	private bool deathOK;

	private Vector3 bloodPos;

	private bool walkOK;

	private bool breakOn;

	private bool dodgeOK;

	/// <summary>
	/// Running minimum for the nearest-object scans, where 0 means nothing has been found yet.
	/// </summary>
	private float nearDis;

	private float tmpDis;

	private Transform aimTarget;

	private GameObject objA;

	private Vector3 mov;

	private float attackPoint2;

	private bool gameOver;

	private Transform aimTarget2;

	private Transform enemyTarget2;

	private bool rightWalk;

	private bool leftWalk;

	private Vector3 rightPos;

	private Vector3 leftPos;

	private bool foward;

	private CharacterController chara;

	private bool attackOK;

	private bool dodgeLOK;

	private bool dodgeROK;

	private bool killOnce;

	private GameObject actor;

	private float playerDistance;

	private GameObject friend;

	private float friendDistance;

	private Transform friendTransform;

	private float realDamage;

	private GameObject master;

	private float enemyAttackPoint;

	private float enemyDP;

	private bool enemyS;

	private EnemyAI.EnemyHealth enemyHealth;

	private float goblinDP;

	private float goblinAP;

	private bool firstAttack;

	private GameObject pos1;

	private GameObject pos2;

	private GameObject pos3;

	private GameObject pos4;

	private float friendAP;

	private float friendDP;

	private bool shieldState;

	private bool inEffect;

	private bool fireEffectOn;

	private bool electricEffectOn;

	private bool poisonEffectOn;

	/// <summary>
	/// Distance to the actor, refreshed in FixedUpdate only when the actor exists and the agent is
	/// enabled; otherwise it keeps the last value.
	/// </summary>
	private float enemyPos;

	private float enemyPos2;

	private float enemyPos3;

	private Vector3 dia;

	private float diz;

	private Vector3 dia2;

	private float diz2;

	private Vector3 dia3;

	private float diz3;

	private float attackDuration;

	private bool isAttacking;

	private Transform playerT;

	private float playerAP2;

	private bool useMagic;

	private int enemyLevel;

	private BoxCollider bodyCol1;

	private CapsuleCollider bodyCol2;

	/// <summary>
	/// Set when a boss combo starts; while it is true, body colliders are not re-enabled each step.
	/// JumpOff clears it a second later.
	/// </summary>
	private bool jumpAttack;

	/// <summary>
	/// Accumulates while wandering and wraps at 8 s, clearing enemyS each time it wraps.
	/// </summary>
	private float searchTime;

	private bool statusOnce;

	private bool actorOnce;

	/// <summary>
	/// Collected once in Awake; spawn points created later are not in this array.
	/// </summary>
	private GameObject[] spawnPoints;

	private int levelLimit;

	public LayerMask obstacleLayer;

	private bool stop;

	public GameObject stopEffect;

	public GameObject bladeEffect;

	public AudioClip blockSound;

	public AudioClip stopSound;

	private bool way1;

	public GameObject groundImage;

	public GameObject groundHit;

	public AudioClip groundSound;

	private PlayerAction playerA;

	/// <summary>
	/// Game time until which the enemy may not turn toward its target; pushed forward while a
	/// non-locomotion clip plays.
	/// </summary>
	private float lastNoRotationTime;

	private void Awake()
	{	
		// Effect objects start hidden and are shown only by GHit or the TSword freeze.
		groundImage.SetActive(false);
		groundHit.SetActive(false);
		stopEffect.SetActive(false);
		spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		bloodPos = this.transform.position + new Vector3(0f, 1f, 0f);
		enemyHealth = GetComponent<EnemyAI.EnemyHealth>();
		rigid = GetComponent<Rigidbody>();
		chara = GetComponent<CharacterController>();
		gameManager = GameObject.Find("GameManager");
		manager = gameManager.GetComponent<GameManager1>();
		anim = GetComponent<Animator>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		audioSource = GetComponent<AudioSource>();
		// Random.Range with ints excludes the upper bound, so enemyLevel falls in 0..levelLimit-1;
		// for example m_level 3 gives a limit of 7 and levels 0 to 6, and the cap of 20 gives at
		// most 19.
		levelLimit = GameManager1.m_level + 4;
		
		if (levelLimit > 20 ){
			
			levelLimit = 20 ;
		}
		

		
		
		
		// Each prefab branch finds its weapon colliders by a fixed bone path and disables them, so
		// weapons deal hits only between the matching BoxOn and BoxOff calls. A path that does not
		// match the rig makes Find return null, and .gameObject then throws.
		if (this.gameObject.name == "BossEnemy(Clone)")
		{	
			
			enemyLevel = UnityEngine.Random.Range(0, levelLimit);
			
			sword = transform.Find("root/Gasterobrach_/Gasterobrach_ Pelvis/Gasterobrach_ Spine/Gasterobrach_ Spine1/Gasterobrach_ Spine2/Gasterobrach_ R Clavicle/Gasterobrach_ R UpperArm/Gasterobrach_ R Forearm/Gasterobrach_ R Hand/Cube").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;
			sword2 = transform.Find("root/Gasterobrach_/Gasterobrach_ Pelvis/Gasterobrach_ Spine/Gasterobrach_ Spine1/Gasterobrach_ Spine2/Gasterobrach_ L Clavicle/Gasterobrach_ L UpperArm/Gasterobrach_ L Forearm/Gasterobrach_ L Hand/Cube").gameObject;
			swordB2 = sword2.GetComponent<BoxCollider>();
			swordB2.enabled = false;
			bodyCol2 = GetComponent<CapsuleCollider>();
			
		}

		if (this.gameObject.name == "BossEnemy2(Clone)")
		{	
		
			enemyLevel = UnityEngine.Random.Range(0, levelLimit);

			sword = transform.Find("root/Onyscidus_Pelvis/Onyscidus_Pelvis2/Onyscidus_UpperSpine1/Onyscidus_LegFontRight1/Onyscidus_LegFontRight2/Onyscidus_LegFontRight3/Cube").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;
			sword2 = transform.Find("root/Onyscidus_Pelvis/Onyscidus_Pelvis2/Onyscidus_UpperSpine1/Onyscidus_LegFontLeft1/Onyscidus_LegFontLeft2/Onyscidus_LegFontLeft3/Cube").gameObject;
			swordB2 = sword2.GetComponent<BoxCollider>();
			swordB2.enabled = false;
			// Only this prefab has a separate body collider; BoxOn and BoxOn2 enable it together
			// with the weapon.
			bodyCol = transform.Find("root/Onyscidus_Pelvis/Cube").gameObject;
			bodyCollider = bodyCol.GetComponent<BoxCollider>();
			bodyCollider.enabled = false;
			bodyCol1 = GetComponent<BoxCollider>();
			

		}

		if (this.gameObject.name == "Boss(Clone)")
		{	
			enemyLevel = UnityEngine.Random.Range(0, levelLimit);

			sword = transform.Find("root/Gorhorrid_/Gorhorrid_ Pelvis/Gorhorrid_ Spine/Gorhorrid_ Spine1/Gorhorrid_ Spine2/Gorhorrid_ R Clavicle/Gorhorrid_ R UpperArm/Gorhorrid_ R Forearm/Gorhorrid_ R Hand/Cube").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;
			sword2 = transform.Find("root/Gorhorrid_/Gorhorrid_ Pelvis/Gorhorrid_ Spine/Gorhorrid_ Spine1/Gorhorrid_ Spine2/Gorhorrid_ L Clavicle/Gorhorrid_ L UpperArm/Gorhorrid_ L Forearm/Gorhorrid_ L Hand/Cube").gameObject;
			swordB2 = sword2.GetComponent<BoxCollider>();
			swordB2.enabled = false;
			sword3 = transform.Find("root/Gorhorrid_/Gorhorrid_ Pelvis/Gorhorrid_ Spine/Gorhorrid_ Spine1/Gorhorrid_ Spine2/Gorhorrid_ Neck/Gorhorrid_ Neck1/Gorhorrid_ Neck2/Gorhorrid_ Head/Gorhorrid_Tongue_1/Gorhorrid_Tongue_2/Gorhorrid_Tongue_3/Gorhorrid_Tongue_4/Gorhorrid_Tongue_5/Gorhorrid_Tongue_6/Gorhorrid_Tongue_7/Gorhorrid_Tongue_8/Cube").gameObject;
			swordB3 = sword3.GetComponent<BoxCollider>();
			swordB3.enabled = false;
			bodyCol2 = GetComponent<CapsuleCollider>();

		}

		
		if (this.gameObject.name == "OrcEnemy(Clone)")
		{
			

			sword = transform.Find("ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/ORK_RightShoulder/ORK_RightArm/ORK_RightForeArm/ORK_RightHand/Sword/Sword").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;
			shield = transform.Find("ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/ORK_LeftShoulder/ORK_LeftArm/ORK_LeftForeArm/ORK_LeftHand/Shield").gameObject;
			shieldB = shield.GetComponent<BoxCollider>();
			shieldB.enabled = false;

			// The P1 to P4 children must exist under the sword object, or these lookups throw.
			pos1 = sword.transform.Find("P1").gameObject;
			pos2 = sword.transform.Find("P2").gameObject;
			pos3 = sword.transform.Find("P3").gameObject;
			pos4 = sword.transform.Find("P4").gameObject;
		
		}

		if (this.gameObject.name == "Juggernaut(Clone)")
		{
			

			sword = transform.Find("Juggernaut_Reference/Juggernaut_Hips/Juggernaut_Spine/Juggernaut_Spine1/Juggernaut_Spine2/Juggernaut_RightShoulder/Juggernaut_RightArm/Juggernaut_RightForeArm/Juggernaut_RightHand/transform1/Juggernaut_Club1/Juggernaut_Club2/Cube").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;

			pos1 = sword.transform.Find("P1").gameObject;
			pos2 = sword.transform.Find("P2").gameObject;
			pos3 = sword.transform.Find("P3").gameObject;
			pos4 = sword.transform.Find("P4").gameObject;
		
		}





	}

/// <summary>
/// Plays the ground sound and shows the hit effects, then GDelay hides them after 0.6 s; Invoke
/// calls by name, so renaming GDelay breaks the hide step.
/// </summary>
public void GHit()
{
    audioSource.PlayOneShot(groundSound);
	
    groundHit.SetActive(true);
    groundImage.SetActive(true);
    Invoke("GDelay",0.6f);
}

private void GDelay()
{
groundImage.SetActive(false);
    groundHit.SetActive(false);
}

		/// <summary>
		/// The marking flag is read through MarkingEnemy and MarkingReturn, and OnDisable resets
		/// it.
		/// </summary>
		public void MarkOn()
	{
		marking = true;
	}

	public void MarkOff()
	{
		marking = false;
	}
	public bool MarkingEnemy()
	{
		return marking;
	}

	/// <summary>
	/// Only the Boss(Clone) branch in Awake assigns swordB3.
	/// </summary>
	public void UBoxOn()
	{
		swordB3.enabled = true;
	}

	public void UBoxOff()
	{
				swordB3.enabled = false;
		
	}

	/// <summary>
	/// Goblin(Clone) objects return goblinAP; every other name returns the value stored by
	/// AttackPointSet.
	/// </summary>
	public float EnemyAP()
	{
		if (this.gameObject.name != "Goblin(Clone)")
		{
			return enemyAttackPoint;
		}
		return goblinAP;
	}

	public void AttackPointSet(float at)
	{
		enemyAttackPoint = at;
	}

	/// <summary>
	/// Stored defence is subtracted from the player's attack values in the trigger and particle
	/// damage handlers.
	/// </summary>
	public void DefesenPointSet(float de)
	{
		enemyDP = de;
	}

	/// <summary>
	/// Resets per-life flags so that a re-enabled object starts unmarked.
	/// </summary>
	private void OnDisable()
	{
		marking = false;
		actorOnce = false;
		statusOnce = false;
		Destroy(swordSource);
	}

	public bool MarkingReturn()
	{
		return marking;
	}

	public float EnemyAPReturn()
	{
		return enemyAttackPoint;
	}

	public void AT1()
	{
	}

	public void AT2()
	{

	}

	public void AT3()
	{
		
	}

	public float PlayerAP()
	{
		return playerAP;
	}

	public float EnemyDP()
	{
		return enemyDP;
	}
	/// <summary>
	/// Lazy lookup that repeats on every step until an object tagged Player exists.
	/// </summary>
	private void UpdateTarget()
    {
        if (actor == null)
        {
            actor = GameObject.FindGameObjectWithTag("Player");
        }
    }

	/// <summary>
	/// Housekeeping runs first on every step, even before the game starts: target lookup, the
	/// height limit, stat refresh and death collider shutdown. The guard then stops the chase,
	/// attack, wander and facing logic while the game has not started, is over, or is frozen.
	/// </summary>
	private void FixedUpdate()
	{	UpdateTarget();
		// The agent is only turned back on once the CharacterController reports ground and no
		// freeze is on, so it is never enabled while airborne or frozen.
		if (chara.isGrounded && !stop){
			
			navMeshAgent.enabled = true;
		}
		
		
		
		// An enemy that rises above a height of 8 is destroyed.
		if (transform.position.y > 8f){
			
			Destroy(this.gameObject);
		}
		
		bloodPos = this.transform.position + new Vector3(0f, 1f, 0f);
		// Player stats are copied from GameManager1's static fields each step; playerAP2 holds
		// defensePoint and is the base damage of BSword hits.
		playerAP = GameManager1.currentAttackPoint;
		playerAP2 = GameManager1.defensePoint;
		// attackOK is copied from PlayerAction only for Enemy-tagged objects once a player has
		// been assigned.
		if (this.gameObject.tag == "Enemy" && actor != null && player != null)
		{
			if (actor.tag == "Player")
				
			{	playerA = actor.GetComponent<PlayerAction>();
				
				attackOK = playerA.AttackOK();
			}
		}

		// Once EnemyHealth reports a kill, the weapon colliders are turned off so a dying enemy
		// cannot land hits.
		killOnce = enemyHealth.KillOnce();

		if (killOnce)
		{
			swordB.enabled = false;

			if (sword2 != null)
			{
				swordB2.enabled = false;
			}
		}
		
		// Before the game starts, an enemy closer than 3 units to the actor is destroyed; for
		// example, a spawn 2.5 units away is removed on its first step.
		gameBegin = manager.GameStart();
		if (!gameBegin && (actor != null)){
			
			dia = actor.transform.position - this.transform.position;
					diz = Vector3.SqrMagnitude(dia);
					enemyPos = Mathf.Sqrt(diz);
					if (enemyPos < 3f){
						Destroy(this.gameObject);
					}
		
		}

		// Nothing below runs until GameStart is true, the game is not over and no freeze is on.
		if (!gameBegin || gameOver || stop)
		{
			return;
		}
		// While dead, the Death trigger is set again every step and nothing else runs.
		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}

		if (actor != null)
		{
			
		playerT = actor.transform;

		}


		// Body colliders are re-enabled every step except during a boss jump attack.
		if (!jumpAttack)
		{
			if (bodyCol1 != null){

				bodyCol1.enabled = true;

			}
			if (bodyCol2 != null){

				bodyCol2.enabled = true;
				
			}
		}

// If any of the three target references is missing on an Enemy, all three are pointed at the
// actor.
if ((enemyTarget == null && this.gameObject.tag == "Enemy") || (aimTarget == null && this.gameObject.tag == "Enemy") || (player == null && this.gameObject.tag == "Enemy"))
{
	if (actor != null){
		
		player = actor;
		enemyTarget = player.transform;
		aimTarget = enemyTarget;
	
	}
}




		if (actor != null && this.navMeshAgent.enabled == true && this.gameObject.tag == "Enemy")
		{
			
			Vector3 direction = -transform.forward; 

            // Rare back-dodge: no obstacle within obstacleCheckDistance on a ray cast backward
            // from 1 unit behind, enemyPos at most 6 (the value from the previous step), and a
            // roll of 0 from 0..2049, so roughly one step in 2050 qualifies.
            if (!Physics.Raycast(transform.position + direction * 1f, direction, obstacleCheckDistance) && enemyPos <= 6f  && UnityEngine.Random.Range(0,2050) == 0)
            {	
				anim.SetBool("Walk", false);
				dodgeOK = true;
				walkOK = false;
				anim.SetTrigger("Dodge");
				
				Invoke("DodgeDelay", 0.4f);
			}
			// Chasing the actor drops any wander target.
			enemyTarget2 = null;
			aimTarget2 = null;
			dia = actor.transform.position - this.transform.position;
					diz = Vector3.SqrMagnitude(dia);
					enemyPos = Mathf.Sqrt(diz);

			// At exactly 7 units both this branch and the chase branch below run in the same step.
			if (enemyPos <= 7f)
			{
				UpdateAttack();
			}
				
			
			if (enemyPos <= 25f && enemyPos >= 7f)
				{
					
					anim.SetBool("Walk", true);
					
					
					
						if (enemyTarget != null)
						{
						navMeshAgent.isStopped = false;
						navMeshAgent.SetDestination(enemyTarget.position);
						}
						
					
					
					
					// For the two boss prefabs in the 7 to 9 band, each step has a 1 in 30 chance
					// to start the combo. AttackDelay clears fireOK 0.6 s later, but jumpAttack
					// stays set until JumpOff.
					if(this.gameObject.name == "BossEnemy(Clone)" || this.gameObject.name == "Boss(Clone)")
					{
						
						if (enemyPos <= 9f && enemyPos > 7f && UnityEngine.Random.Range(0, 30) == 0 && fireOK == false && !jumpAttack)
						{
							
							jumpAttack = true;
							anim.SetBool("Walk", false);
							fireOK = true;
							anim.SetTrigger("Combo");					
							Invoke("AttackDelay", 0.6f);
						}
					
					if (enemyPos < 7f)
					{
						anim.SetBool("Walk", false);
						UpdateAttack();
					}
					
					if (enemyPos >= 7f && player != null && navMeshAgent.enabled == false && enemyPos < 25f)
					{
					navMeshAgent.isStopped = false;
					aimTarget = player.transform;
					enemyTarget = aimTarget;
					
					navMeshAgent.enabled = true;
					anim.SetBool("Walk", true);
					navMeshAgent.SetDestination(enemyTarget.position);
					}
					}
					
				}
				
					
			
		}



		// Wandering mode: the actor targets are dropped, and a spawn point within 50 units becomes
		// the destination.
		if (enemyPos >= 25f)
		{	
			
			aimTarget = null;
			enemyTarget = null;


			

			// enemyTarget2 carries over between wandering steps, so a new spawn point is drawn
			// only when none is held.
			if (enemyTarget2 == null)
			{enemyS = true;
			SearchEnemy();
			}
			enemyTarget2 = aimTarget2;
			navMeshAgent.enabled = true;
			anim.SetBool("Walk", true);
			
				if(enemyTarget2 != null)
				{
					// Off the NavMesh, the enemy slides straight toward the point at walkSpeed;
					// inside FixedUpdate, Time.deltaTime returns the fixed step.
					if (navMeshAgent.isOnNavMesh)
					{
						
						navMeshAgent.SetDestination(enemyTarget2.position);
					}
					
					else
					{
						transform.position = Vector3.MoveTowards(transform.position, enemyTarget2.position, walkSpeed * Time.deltaTime);
					}
				}

			// A wander point more than 50 units away is abandoned, so the next wandering step
			// draws another.
			if (enemyTarget2 != null && Vector3.Distance(transform.position, enemyTarget2.position) > 50)
			{enemyS = false;
			enemyTarget2 = null;

			}
			
			if (searchTime < 8f)
			{
				searchTime += Time.deltaTime;
				if (searchTime >= 8f)
                {
                    searchTime = 0f;
	
					enemyS = false;
                }
			}
			
		}
		
		
				
				
					

		// Facing: any clip outside the locomotion and idle list pushes lastNoRotationTime to now
		// plus the clip length plus 0.5 s. For example, a 1.2 s attack seen at t=10 blocks turning
		// until 11.7. The push repeats on every step the clip is current, so turning resumes 0.5 s
		// after the clip's length has passed from the last step it was seen.
		if (enemyTarget != null && enemyPos > 3f)
		{
		
					AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);

					if (clipInfo.Length > 0)

						{	
							string currentClipName = clipInfo[0].clip.name;
							
							if (currentClipName != "Run_RM" &&
								currentClipName != "IdleSniffleAround" &&
								currentClipName != "StrafeLeft_RM" &&
								currentClipName != "StrafeRight_RM" &&
								currentClipName != "Idle" &&
								currentClipName != "WalkRight_RM" &&
								currentClipName != "WalkLeft_RM")
							{			

							lastNoRotationTime = Time.time + clipInfo[0].clip.length + 0.5f;
							
							}
						}
						
						if (Time.time > lastNoRotationTime && !fireOK){
							
						// Slerp moves a fraction rotationSpeed*dt of the way each step; with 5 and
						// a 0.02 s step, that is 10% of the remaining angle.
						Quaternion targetRotation = Quaternion.LookRotation((enemyTarget.position - transform.position).normalized);
						transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
						}
			
		}	
		if (killOnce)
		{

			swordB.enabled = false;

			if (sword2 != null)
			{
				swordB2.enabled = false;
			}
		}
	}
	public float EnemyAttackP()
	{
		return enemyAttackPoint;
	}

	public void GroundHit1()
	{

	}

	public int EnemyLV()
	{
		return enemyLevel;
	}

	public void GroundHit2()
	{
		
	}

	public void DodgeA()
	{

	}

	public void BBoxOn()
	{
	}

	public void BBoxOff()
	{
	}

	public void Land()
	{

	}

	public void AnimE()
	{

	}

	public void Slash1()
	{
	}

	public void StaminaMinus()
	{

	}

	/// <summary>
	/// Started by name, so the coroutine name must stay "JumpS".
	/// </summary>
	public void JumpOff()
	{
		StartCoroutine("JumpS");
	}

	private IEnumerator JumpS()
	{
		yield return new WaitForSeconds(1f);
		
		jumpAttack = false;
		
	}

	/// <summary>
	/// Ends an attack window: an airborne enemy gets one step of downward movement, both weapon
	/// colliders are disabled, and fireOK is cleared so UpdateAttack may roll again.
	/// </summary>
	public void AttackDelay()
	{
		if (!chara.isGrounded)
			{mov = Vector3.zero;
				mov.y -= gravity;
				chara.Move(mov * Time.deltaTime);}
				
		BoxOff();
		BoxOff2();
		fireOK = false;

	}

	/// <summary>
	/// Clears both strafe bools; leftWalk or rightWalk being true makes UpdateAttack return early.
	/// </summary>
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
		if (swordSwingSound != null)
				{
					audioSource.PlayOneShot(swordSwingSound);
				}
	}

	/// <summary>
	/// PlayClipAtPoint plays the clip at full volume from a temporary source at the enemy's
	/// position, not through audioSource.
	/// </summary>
	public void FootP()
	{
		AudioSource.PlayClipAtPoint(footSound, transform.position, 1f);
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

	

	/// <summary>
	/// Only the OrcEnemy prefab assigns shieldB, so this does nothing for the other prefabs.
	/// </summary>
	public void SBoxOff()
	{
		if (shieldB != null)
	
		shieldB.enabled = false;
	}

	

	public void SBoxOn()
	{
		if (shieldB != null)
	
		shieldB.enabled = true;
	}

	/// <summary>
	/// Checks the GameObject fields and then toggles the cached colliders, which Awake assigns in
	/// the same branches as those GameObjects.
	/// </summary>
	public void BoxOff()
	{
		if (sword != null)
		swordB.enabled = false;

		if (bodyCol != null)
		bodyCollider.enabled = false;

	}

	/// <summary>
	/// Enables the first weapon and, on BossEnemy2, the body collider; AttackDelay turns both off
	/// again through BoxOff.
	/// </summary>
	public void BoxOn()
	{
		if (sword != null)
		swordB.enabled = true;

		if (bodyCol != null)
		bodyCollider.enabled = true;
	}

	public void BoxOn2()
	{
		if (sword2 != null)
		swordB2.enabled = true;

		if (bodyCol != null)
		bodyCollider.enabled = true;
	}

	public void BackA()
	{

	}

	public void FireDelay()
	{
		attackOK = false;
	}

	/// <summary>
	/// Unlike BoxOff, this leaves the body collider alone.
	/// </summary>
	public void BoxOff2()
	{
		if (swordB2 != null)
		swordB2.enabled = false;

	}

	

	private void ShieldDelay()
	{
		shieldOK = false;
	}


/// <summary>
/// Draws one random spawn point per call and accepts it only within 50 units, comparing squared
/// lengths against 2500. A point 60 units away gives 3600 and is rejected, leaving the target null
/// so the next wandering step draws again.
/// </summary>
private void SearchEnemy()
{

if (spawnPoints.Length == 0)
    return;
else

  {
    int randomIndex = UnityEngine.Random.Range(0, spawnPoints.Length);
    GameObject randomPoint = spawnPoints[randomIndex];
	if (randomPoint == null)
    return;
	else

	
	
	if ((transform.position - randomPoint.transform.position).sqrMagnitude <= 50f * 50f)
	{	
		aimTarget2 = randomPoint.transform;
		enemyTarget2 = aimTarget2;
	}

	
  }
	
}

	

/// <summary>
/// Points player, aimTarget and enemyTarget at the actor when one exists.
/// </summary>
private void SearchEnemy2()
{	
		
		
		player = actor;
		
		
				if (player != null )
        {
            aimTarget = player.transform;
            enemyTarget = aimTarget;
        }
	
	
	
}

	/// <summary>
	/// Selects the nearest Enemy-tagged object as the target. Random.Range(0, 0) returns 0, so only
	/// the enemy count gates the scan; after the scan the coroutine waits 20 s and ends.
	/// </summary>
	private IEnumerator SearchEnemy3()
	{
		nearDis = 0f;
		
		int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
		
		if (UnityEngine.Random.Range(0, 0) == 0 && enemyCount!=0)
			{

				foreach (GameObject checkEnemy in GameObject.FindGameObjectsWithTag("Enemy"))
				
				{
					tmpDis = Vector3.Distance(checkEnemy.transform.position, transform.position);
					if (nearDis == 0f || nearDis > tmpDis)
						{
							nearDis = tmpDis;
							player = checkEnemy;
							aimTarget = player.transform;
							enemyTarget = aimTarget;
						}
				}

			}
		
		
		

		yield return new WaitForSeconds(20f);
		
	}

	/// <summary>
	/// With a 4 in 10 chance, records the nearest Friend-tagged object; after 20 s it clears all
	/// three target fields. The loop reads actor's position, so actor must be set.
	/// </summary>
	private IEnumerator SearchEnemy4()
	{
		nearDis = 0f;

		int friendCount = GameObject.FindGameObjectsWithTag("Friend").Length;


		
		if (UnityEngine.Random.Range(0, 10) < 4 && friendCount != 0)
			{

				foreach (GameObject checkFriend in GameObject.FindGameObjectsWithTag("Friend"))
				
				{
					
					
					tmpDis = Vector3.Distance(checkFriend.transform.position, transform.position);
					playerDistance = Vector3.Distance(actor.transform.position, transform.position);
					if (nearDis == 0f || nearDis > tmpDis)
						{
							nearDis = tmpDis;
							friend = checkFriend;
						}
				}
			}

		yield return new WaitForSeconds(20f);
		player = null;
		aimTarget = null;
		enemyTarget = null;
		
	}










	/// <summary>
	/// With no target it sets run speed; with a target, and backMove off, it defers to
	/// UpdateFollow. A Friend without a player starts another SearchEnemy3 coroutine on every call.
	/// </summary>
	protected virtual void UpdateAIStates()
	{	

			if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		if (enemyTarget == null || !backMove)
		{
			if (enemyTarget != null)
			{
				UpdateFollow();
			}
			else
			{
				navMeshAgent.speed = runSpeed;
			}
		}

		if (player == null && this.gameObject.tag == "Friend")
		{
			StartCoroutine("SearchEnemy3");
		}
	}

	/// <summary>
	/// Sets the agent speed tier from the distance to the target; for example, 6 units gives
	/// runSpeed and 12 units keeps the previous speed. A Friend following the Player, or an Enemy
	/// targeting a Dummy, stops before UpdateAttack.
	/// </summary>
	protected virtual void UpdateFollow()
	{	

		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		if (enemyTarget == null || backMove || !navMeshAgent.enabled || deathOK)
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

		if (player != null)
			{
				GameObject playerTemp = GameObject.FindGameObjectWithTag("Player");
			      if (this.gameObject.tag == "Friend" && player == playerTemp)
                {
                    return;
                }
				else if (this.gameObject.tag == "Enemy" && player.tag == "Dummy")
				{return;}
              
			}

		

	UpdateAttack();

		if (player == null && this.gameObject.tag == "Friend")
		{
			StartCoroutine("SearchEnemy3");
		}

	}

	/// <summary>
	/// distance here is the value last stored by UpdateFollow, not enemyPos, so calls from
	/// FixedUpdate roll on whatever UpdateFollow last measured.
	/// </summary>
	protected virtual void UpdateAttack()
	{	
		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}

		if (enemyTarget == null || leftWalk || rightWalk){
			
			return;
		}
		anim.SetBool("Walk", false);

		// Each flag set below is cleared by its Invoke after this delay, so no new action starts
		// for 0.4 s.
		float interval = 0.4f; // 조건 체크 시간 간격 (초)

		// Only one action runs at a time: any active action flag skips the roll.
		if (fireOK || dodgeOK || dodgeLOK || dodgeROK || foward || shieldOK){
			return;
			
		}
		float distanceFactor = Mathf.Clamp01((10f - distance) / 10f);
		// Clear path means no obstacle within obstacleCheckDistance on a ray cast backward from
		// half a unit behind the enemy.
		bool isPathClear = !Physics.Raycast(transform.position + -transform.forward * 0.5f, -transform.forward, obstacleCheckDistance);
		
		float attackProbability = distance < 3f ? 0.7f : 0.2f;
		float dodgeProbability = distance < 2.5f && isPathClear ? 0.6f : 0.1f;
		float dodgeLRProbability = distance < 3f ? 0.4f : 0.1f;
		float walkProbability = distance >= 3f && distance < 10f ? 0.5f : 0.1f;

		// Each branch draws a fresh Random.value, so the chances multiply. At distance 2 with a
		// clear path: attack 0.7, dodge 0.18, side dodge 0.048, forward 0.0072, none about 0.065.
		// At distance 5: attack 0.2, dodge 0.08, side 0.072, forward 0.324, none 0.324.
		if (UnityEngine.Random.value < attackProbability)
		{
			fireOK = true;
			anim.SetTrigger("Fire");
			Invoke("AttackDelay", interval);
		}
		else if (UnityEngine.Random.value < dodgeProbability)
		{
			dodgeOK = true;
			anim.SetTrigger("Dodge");
			Invoke("DodgeDelay", interval);
		}
		else if (UnityEngine.Random.value < dodgeLRProbability)
		{
			if (UnityEngine.Random.value < 0.5f)
			{
				dodgeLOK = true;
				anim.SetTrigger("DodgeL");
				Invoke("DodgeDelayL", interval);
			}
			else
			{
				dodgeROK = true;
				anim.SetTrigger("DodgeR");
				Invoke("DodgeDelayR", interval);
			}
		}
		else if (UnityEngine.Random.value < walkProbability)
		{
			foward = true;
			anim.SetTrigger("Foward");
			Invoke("FowardDelay", interval);
		}
}

	

	/// <summary>
	/// Clears the shield state and, on Enemy-tagged objects, disables the shield collider.
	/// </summary>
	public void ShieldE()
	{
		
	shieldOK = false;
		if (this.gameObject.tag == "Enemy" && shieldB != null)
		{
			
		
		shieldB.enabled = false;
		}
	
	}

	private void DodgeDelayR()
	{
		dodgeROK = false;
	}

	private void DodgeDelayL()
	{
		dodgeLOK = false;
	}

	private void FowardDelay()
	{
		foward = false;
	}


	public bool Attack()
	{
		return fireOK;
	}

	private void DodgeDelay()
	{
		dodgeOK = false;
	}

	public bool Shield()
	{
		return shieldOK;
	}

	/// <summary>
	/// Handles three hit kinds, each guarded by damageOnce: BSword deals damage or is blocked, a
	/// Mine deals half damage, and a TSword freezes the enemy.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (this.gameObject.CompareTag("Enemy") && killOnce)
			{	
				
				anim.SetTrigger("Death");
				return;
				
			}
		if (other.gameObject.tag == "BSword")
		{
			Debug.Log("HIT");
			if (!damageOnce && !shieldOK)
			{
				damageOnce = true;
				// BSword damage is playerAP2 minus enemyDP; for example, 30 - 10 deals 20.
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage3(other.transform.position, other.transform.position, playerAP2-enemyDP, other, null);
				way1 = false;
				
				Invoke("DamageDelay", 0.2f);
			}
			else
			{
				if (!damageOnce && shieldOK)
				{	
					damageOnce = true;
				Destroy(Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation), 0.8f);
                anim.SetTrigger("SDamage");
                audioSource.PlayOneShot(blockSound);
				way1 = false;
				
				Invoke("DamageDelay", 0.2f);
				
				}
			}
		}
		// Mine damage is half of playerAP minus enemyDP; for example, (40 - 10) * 0.5 = 15. Unity
		// defers Destroy to the end of the frame, so other.transform is still valid on the next
		// line.
		if (other.gameObject.tag == "Mine")
		{	
			if (!damageOnce)
			{
				damageOnce = true;
				anim.SetTrigger("Damage");

				EnemyAI.EnemyHealth health = GetComponent<EnemyAI.EnemyHealth>();
				Destroy(other.gameObject);
				health.TakeDamage2(other.transform.position, other.transform.position, (playerAP-enemyDP)*0.5f, other, null);
				Invoke("DamageDelay", 0.4f);
			}
		}

		// A TSword hit freezes the enemy for 5 s. The animator and agent are off, FixedUpdate
		// holds still, and the stop effect shows until the Stop coroutine restores them.
		if (other.gameObject.tag == "TSword" && !damageOnce)
		{	
			damageOnce = true;
				
				

				audioSource.PlayOneShot(stopSound);
				Destroy(other.gameObject);
				anim.enabled = false;
				stop = true;
				stopEffect.SetActive(true);
				navMeshAgent.enabled = false;
				StartCoroutine("Stop");
				Invoke("DamageDelay", 0.4f);
		}

		
		
	}

	/// <summary>
	/// After 5 s it undoes the freeze; FixedUpdate then resumes because stop is false.
	/// </summary>
	IEnumerator Stop()
	{
		yield return new WaitForSeconds(5f);
		stop = false;
				anim.enabled = true;
				navMeshAgent.enabled = true;
						stopEffect.SetActive(false);


	}



	/// <summary>
	/// Before the game starts, touching the Player removes this enemy.
	/// </summary>
	void OnCollisionEnter(Collision collision)
	{
		if (!gameBegin)
		{
			if (collision.gameObject.tag == "Player")
		{
			Destroy(this.gameObject);
		}
		
		}
		
	}

	/// <summary>
	/// Deals 20% of playerAP minus enemyDP and destroys the particle system's parent object, which
	/// must exist.
	/// </summary>
	private void OnParticleCollision(GameObject other)
	{
		if (other.gameObject.tag == "SwordP" && !damageOnce && !shieldOK)
		{
			damageOnce = true;
			GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(transform.position, transform.position, (playerAP - enemyDP)*0.2f, null, null);
			Destroy(other.gameObject.transform.parent.gameObject);
			Invoke("DamageDelay", 0.2f);
		}
	}

	public void DamageOff()
	{
		damageOnce = false;
	}

	public void DamageDelay()
	{
		damageOnce = false;
	}

	public BoxCollider ShieldB()
	{
		return shieldB;
	}

	/// <summary>
	/// Direct hit from an object carrying a TrailCollider: its Rooter becomes the enemy's player
	/// and target, and the trail is switched off. The actor's PlayerAction gets a stamina refill,
	/// and damage is the full playerAP, with no enemyDP subtracted, applied at bloodPos.
	/// </summary>
	public void EnemyHit2(Vector3 other2, GameObject other)
	{	
		Debug.Log("HITHIT");
		killOnce = enemyHealth.KillOnce();
		if (killOnce)
			{	
				
				anim.SetTrigger("Death");
				return;
				
			}

		if (!damageOnce)
		{	
			

				damageOnce = true;

				TrailCollider trail = other.gameObject.GetComponent<TrailCollider>();

				player = trail.Rooter();
				

				trail.Off();
				

				enemyTarget = player.transform;

				if (actor != null)
						{
							playerA = actor.GetComponent<PlayerAction>();
							playerA.SwordDamageGunStaminaPlus();
						}

				GetComponent<EnemyAI.EnemyHealth>().TakeDamage(bloodPos, bloodPos, playerAP, other.gameObject.GetComponent<MeshCollider>(), null);
				
			Invoke("DamageDelay", 0.2f);

			return;
		}

	}


}
