/*
 * Controls a NavMesh melee creature that picks a target, chases it at a speed set by distance, and
 * at random attacks, side-steps or backs off. Enemy-tagged creatures hunt the Player, a nearby
 * Friend, or Dummy objects. Friend-tagged creatures hunt the nearest Enemy. FixedUpdate does the
 * main work each step: it handles falling, reads the attack values from GameManager1, checks
 * EnemyHealth for death, continues any side or back step, and retargets. It then calls
 * UpdateAIStates, which leads to UpdateFollow and then UpdateAttack. The SearchEnemy coroutines
 * set the shared target fields and clear them later. Invoke calls and public event methods switch
 * weapon colliders on and off and clear the action flags. The hit handlers work out damage and
 * pass it to EnemyHealth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using EnemyAI;
using UnityEngine.SceneManagement;


/// <summary>
/// Needs an Animator, NavMeshAgent, AudioSource, Rigidbody, CharacterController, EnemyHealth and a
/// child named firePoint on the same object, because Start and FixedUpdate fetch them without
/// checks.
/// </summary>
public class EnemyA2 : MonoBehaviour {
	private NavMeshAgent navMeshAgent;
	private AudioSource audioSource;
	private Animator anim;
	
	/// <summary>
	/// UpdateFollow gives the agent walkSpeed, runSpeed or sprintSpeed, depending on which follow
	/// distance band the target is in.
	/// </summary>
	[SerializeField]
	private float walkSpeed = 1.0f;
	[SerializeField]
	private float walkStepLength = 1.5f;
	[SerializeField]
	private float runSpeed = 3.0f;
	[SerializeField]
	private float runStepLength = 1.2f;
	[SerializeField]
	private float sprintSpeed = 5.0f;
	[SerializeField]
	private float sprintStepLength = 1.0f;
	
	[SerializeField]
	private float stepInterval = 5;		
	
	[SerializeField]
	private float rotateSpeed = 5;		
	
	[SerializeField]
	private bool canCrouch = true;		
	[SerializeField]
	private float crouchSpeed = 1.5f;		
	[SerializeField]
	private float crouchStepLength = 2.0f;		
	
	[SerializeField]
	private float changePositionDelay = 3;		
	
	/// <summary>
	/// stoppingFollowDistance becomes the agent's stopping distance. The three follow distances are
	/// upper limits: up to 5 walks, up to 7 runs, up to 11 sprints, and beyond 11 the speed is left
	/// as it was.
	/// </summary>
	[SerializeField]
	private float stoppingFollowDistance = 3;		
	[SerializeField]
	private float followWalkDistance = 5;		
	[SerializeField]
	private float followRunDistance = 7;		
	[SerializeField]
	private float followSprintDistance = 11;		
	
	/// <summary>
	/// FixedUpdate resets these every step to 3 and 0, so the Inspector values last only until the
	/// first step.
	/// </summary>
	[SerializeField]
	private float maxShoothingDistance = 10;		
	[SerializeField]
	private float minShoothingDistance = 3;		
	
	/// <summary>
	/// The transform the agent chases. aimTarget normally holds the same transform, and player
	/// holds its GameObject.
	/// </summary>
	private Transform enemyTarget;
	
	/// <summary>
	/// The current target object. It may be the Player, a Friend, a Body, an Enemy or whoever
	/// struck last, and it is dropped when it becomes tagged Respawn.
	/// </summary>
	private GameObject player;
	/// <summary>
	/// True while an attack is under way. UpdateAttack sets it, and AttackDelay clears it 0.6
	/// seconds later. While it is true, the claw colliders are on and the agent is stopped.
	/// </summary>
	private bool fireOK;
	private float distance;
	private Transform currentTarget;
	/// <summary>
	/// True while blocking. It stops the agent, and it halves damage from SwordF triggers.
	/// </summary>
	private bool shieldOK;
	/// <summary>
	/// Back-step flag. It is set in UpdateAttack and cleared by BackEnd.
	/// </summary>
	private bool backMove;
	private GameObject gameManager;
	private GameManager1 manager;
	private float damageTime;
	private Rigidbody rigid;
	
	/// <summary>
	/// Chooses the status effect EnemyHit2 applies to an unguarded hit: 1 shows haloPoint, 2 shows
	/// electPoint and starts the Stun animation, 3 shows firePoint.
	/// </summary>
	private int specialEffect;
	private bool poisionEffect;
	private bool electricEffect;
	private GameObject haloPoint;
	private GameObject electPoint;
	private bool effectON;
	public bool flameEffect;
	private GameObject firePoint;
	public GameObject tresure;
	public GameObject fireEffect;

	public AudioClip walkSound;
	public AudioClip swordSwingSound;
	public AudioClip blockSound;
	public AudioClip kickSound;
	public GameObject smokeEffect;
	public AudioClip footSound;
	
	public GameObject clawL;
	public GameObject clawR;
	
	/// <summary>
	/// Taken away from mov.y on every FixedUpdate step while the controller is airborne.
	/// </summary>
	private float gravity=50.0f;
	private float attackPoint=10;
	public GameObject bladeEffect;
	private bool marking = false;
	private GameObject swordSource;
	private float playerAP;
	private float playerDP;
	private float maxHP;
	/// <summary>
	/// Blocks any further hit from counting until DamageOff or DamageDelay clears it.
	/// </summary>
	private bool damageOnce;
	private GameObject sword;
	private GameObject shield;
	private BoxCollider swordB;
	private GameObject sword2;
	private BoxCollider swordB2;
	private BoxCollider shieldB;
	private bool deathOnce;
	
	private bool gameBegin;
	private bool deathOK;
	private Vector3 bloodPos;
	private bool walkOK;
	private bool breakOn;
	private bool dodgeOK;
	/// <summary>
	/// The nearest distance found so far during a search. A value of 0 means nothing has been found
	/// yet.
	/// </summary>
	private float nearDis = 0.0f;
	private float tmpDis;
	private Transform aimTarget;
	private GameObject objA;
	private Vector3 mov;
	private float attackPoint2;
	private bool gameOver;
	
	/// <summary>
	/// A secondary wander target, a Dummy object, used when no main target is within reach.
	/// </summary>
	private Transform aimTarget2;
	private Transform enemyTarget2;
	/// <summary>
	/// Side-step flags. While one is set, FixedUpdate keeps driving toward rightPos or leftPos and
	/// skips all retargeting.
	/// </summary>
	private bool rightWalk;
	private bool leftWalk;
	private Vector3 rightPos;
	private Vector3 leftPos;
	private Vector3 backPos;
	private bool foward;
	private CharacterController chara;
	private bool attackOK;
	/// <summary>
	/// Dodge flags. Any of them stops UpdateAttack from starting an attack or a step. They are
	/// cleared by DodgeDelay, DodgeDelayL and DodgeDelayR.
	/// </summary>
	private bool dodgeLOK;
	private bool dodgeROK;
	/// <summary>
	/// Copied from EnemyHealth every step. Once it is true, every AI method just fires the Death
	/// trigger and returns.
	/// </summary>
	private bool killOnce = false;
	private GameObject actor;
	private float playerDistance;
	
	/// <summary>
	/// The nearest Friend picked by SearchEnemy4. FixedUpdate can switch an Enemy's target to it.
	/// </summary>
	private GameObject friend;
	private float friendDistance;
	private Transform friendTransform;
	private float realDamage;
	private GameObject master;
	private float enemyAttackPoint;
	private float enemyDP;
	/// <summary>
	/// Set while FixedUpdate has a SearchEnemy run pending, so only one is started from there at a
	/// time.
	/// </summary>
	private bool enemyS;
	private float goblinDP;
	private float goblinAP;
	private bool firstAttack;
	/// <summary>
	/// Child points P1 to P4 of the weapon. They are found only for the Orc and Juggernaut prefabs.
	/// </summary>
	private GameObject pos1;
	private GameObject pos2;
	private GameObject pos3;
	private GameObject pos4;
	
	private float friendAP;
	private float friendDP;
	
	/// <summary>
	/// For Friend-tagged creatures, this is copied each step from the target's ShieldOK.
	/// </summary>
	private bool shieldState;
	private bool inEffect;
	
	/// <summary>
	/// Claw colliders. FixedUpdate turns them on only while fireOK is true.
	/// </summary>
	private BoxCollider boxL;
	private BoxCollider boxR;
	
	/// <summary>
	/// Caches components and finds the scene object named GameManager. It picks the weapon
	/// colliders by the spawned instance's name. For any other name, sword, swordB, shield and the
	/// P points stay null.
	/// </summary>
	protected virtual void Start()
	{
		boxL = clawL.GetComponent<BoxCollider>();
		boxR = clawR.GetComponent<BoxCollider>();
		
		rigid = GetComponent<Rigidbody>();
		chara = GetComponent<CharacterController>();
		gameManager = GameObject.Find("GameManager");
		manager = gameManager.GetComponent<GameManager1>();
		
		

		anim = GetComponent<Animator>();
		navMeshAgent = GetComponent<NavMeshAgent>();
		audioSource = GetComponent<AudioSource>();
		firePoint = transform.Find("firePoint").gameObject;
		
		// The Boss has one collider in each hand. Both start off and are turned on by BoxOn and
		// BoxOn2.
		if(gameObject.name == "Boss(Clone)")
		{
			sword = transform.Find("root/Crassorrid_/Crassorrid_ Pelvis/Crassorrid_ Spine/Crassorrid_ Spine1/Crassorrid_ Spine2/Crassorrid_ R Clavicle/Crassorrid_ R UpperArm/Crassorrid_ R Forearm/Crassorrid_ R Hand/Cube").gameObject;
			
			swordB = sword.GetComponent<BoxCollider>();
			
			swordB.enabled = false;
			
			sword2 = transform.Find("root/Crassorrid_/Crassorrid_ Pelvis/Crassorrid_ Spine/Crassorrid_ Spine1/Crassorrid_ Spine2/Crassorrid_ L Clavicle/Crassorrid_ L UpperArm/Crassorrid_ L Forearm/Crassorrid_ L Hand/Cube").gameObject;
			swordB2 = sword2.GetComponent<BoxCollider>();
			
			swordB2.enabled = false;
		}
		
		// The Orc's sword and shield colliders start off. BoxOn and SBoxOn turn them on when
		// needed.
		if(gameObject.name == "OrcEnemy(Clone)")
		{
			sword = transform.Find("ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/ORK_RightShoulder/ORK_RightArm/ORK_RightForeArm/ORK_RightHand/Sword/Sword").gameObject;
			
			swordB = sword.GetComponent<BoxCollider>();
			swordB.enabled = false;
			
			shield = transform.Find("ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/ORK_LeftShoulder/ORK_LeftArm/ORK_LeftForeArm/ORK_LeftHand/Shield").gameObject;
			
			shieldB = shield.GetComponent<BoxCollider>();
			shieldB.enabled = false;
			
			pos1 = sword.transform.Find("P1").gameObject;
			pos2 = sword.transform.Find("P2").gameObject;
			pos3 = sword.transform.Find("P3").gameObject;
			pos4 = sword.transform.Find("P4").gameObject;
		}
		
		if(gameObject.name == "Juggernaut(Clone)")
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
	/// The marking flag is read back through MarkingEnemy and MarkingReturn. OnDisable also clears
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
	/// Goblin instances report goblinAP. Every other name reports the value set by AttackPointSet.
	/// </summary>
	public float EnemyAP()
	{
		if(gameObject.name != "Goblin(Clone)")
		return enemyAttackPoint;
		
		else
		return goblinAP;
	}
	
	public void AttackPointSet(float at)
	{
		enemyAttackPoint = at;
	}
	
	/// <summary>
	/// enemyDP is taken off the incoming attack in the trigger and particle hit handlers.
	/// </summary>
	public void DefesenPointSet(float de)
	{
		enemyDP = de;
	}
	
	/// <summary>
	/// Clears the mark and destroys swordSource whenever the component is disabled.
	/// </summary>
	void OnDisable()
	{
		marking = false;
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
	
	public void AT1(){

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
	/// The order of steps matters. A death returns early after the Death trigger. An active side or
	/// back step returns before any retargeting, so the chase logic cannot cut the step short.
	/// </summary>
	void FixedUpdate()
	{
		// While airborne, mov.y grows by 50 each step, so the fall speeds up until landing. The
		// agent stays off meanwhile so it cannot pull the body back onto the NavMesh. A controller
		// switched off in front of the player is not falling.
		if(!chara.isGrounded && chara.enabled)
		{
			mov.y -= gravity;
		chara.Move(mov*Time.deltaTime);
			navMeshAgent.enabled= false;
		}
		
		if(chara.isGrounded)
		{
			// Once grounded, the rigidbody is made kinematic so physics does not fight the agent,
			// which takes over movement again, and the next fall starts from rest.
			rigid.useGravity = false;
		rigid.isKinematic = true;
			navMeshAgent.enabled = true;
			mov.y = 0;
		}
		
		// The ray checks 1.3 units straight ahead. If the Player is there, the controller is
		// turned off so it does not push into them. The controller only turns back on when the ray
		// hits nothing. A hit on anything else leaves it as it was.
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 1.3f))
		{
			if(hit.collider.tag == "Player")
			{
				chara.enabled = false;
				
			}
		}
		
		
		else
		{
		
		chara.enabled = true;
		}
		
		// Both values come from the static GameManager1.currentAttackPoint on every step, so
		// damage always uses the current figure.
		playerAP = GameManager1.currentAttackPoint;
		friendAP = GameManager1.currentAttackPoint;
		master = GameObject.FindGameObjectWithTag("Player");
		if(gameObject.tag == "Enemy")
		{
			GameObject player2 = GameObject.FindGameObjectWithTag("Player");
			if(player2 != null && player != null)
			{
				if(player2.tag == "Player")
				{
					
				}
			}
		}
		
		// A Friend copies its target's attack and block state, using the target's FireOK and
		// ShieldOK.
		if(gameObject.tag == "Friend" && player != null)
		{
			EnemyA2 target = player.GetComponent<EnemyA2>();
			if(target != null)
			{
				attackOK = target.FireOK();
				
				shieldState = target.ShieldOK();
			}
		}
			
		// The tag given to the spawned swordSource depends on the prefab name. A Friend tag is
		// applied last, so it overrides the others.
		if(swordSource != null)
		{
		if(gameObject.name == "OrcEnemy(Clone)")
		swordSource.tag = "BSword";
		
		if(gameObject.name == "Draugr(Clone)")
		swordSource.tag = "Punch";
		
		if(gameObject.tag == "Friend")
		swordSource.tag = "SwordF";
		}
		
		// Any result of zero or less becomes 5. For example, 8 - 12 = -4, so realDamage is 5.
		realDamage = attackPoint2 - playerDP;
		
		if(realDamage <= 0)
		realDamage = 5;
		
		// Needs an EnemyHealth on the same object. Its KillOnce result drives every death check in
		// this class.
		killOnce = GetComponent<EnemyHealth>().KillOnce();
		if(killOnce)
		{
		swordB.enabled = false;
	
		if(sword2 != null)
		swordB2.enabled = false;
		}
		
		master = GameObject.FindGameObjectWithTag("Player");
		
		Vector3 pos = transform.position;
	float x;
	float z;
	
	x = Mathf.Clamp(pos.x, 45, 455); 
	z = Mathf.Clamp(pos.z, 65, 450);
	
	transform.position = pos;
		
		
		if(killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		
		if(navMeshAgent.isOnNavMesh)
		{
			
		
			
			// While a side step is active, the destination is set again every step and another End
			// call is scheduled each time. The first scheduled call to fire clears the flag and
			// cancels the rest, so a step lasts about 2 seconds.
			if(rightWalk == true)
			{
				navMeshAgent.SetDestination(rightPos);
					if(player != null)
					{
					}
					anim.SetBool("Right", true);
					Invoke("RightEnd", 2f);
			}
			
			if(leftWalk == true)
			{
				navMeshAgent.SetDestination(leftPos);
					if(player != null)
					{
					}
					anim.SetBool("Left", true);
					Invoke("LeftEnd", 2f);
			}
			
			if(backMove == true)
			{
				navMeshAgent.SetDestination(backPos);
					if(player != null)
					{
					}
					anim.SetBool("Back", true);
					Invoke("BackEnd", 2f);
			}
		}
			
		
		// Waits until the End call clears the flag, so the chase and attack logic below cannot
		// override the step.
		if(rightWalk == true || leftWalk == true || backMove == true)
		return;
		
		
		actor = GameObject.FindGameObjectWithTag("Player");
		
		
		// An object that falls below y = -50 is destroyed. Unity destroys it at the end of the
		// frame, so the rest of this step still runs.
		if(transform.position.y < -50)
		{
		Destroy(gameObject);
		}
		
		if(actor != null)
		{
		playerDistance = Vector3.Distance(actor.transform.position, transform.position);
		}
		
		// Starts on each step that the condition holds. SearchEnemy2 sets player right away, which
		// normally ends the condition from the next step on.
		if(enemyTarget == null && gameObject.tag == "Enemy" && enemyTarget2 == null || aimTarget == null && gameObject.tag == "Enemy" && enemyTarget2 == null || player == null && gameObject.tag == "Enemy" && enemyTarget2 == null)
		{			
		StartCoroutine("SearchEnemy2");
		}	
		
		if(enemyTarget == null && gameObject.tag == "Friend" && enemyTarget2 == null || aimTarget == null && gameObject.tag == "Friend" && enemyTarget2 == null || player == null && gameObject.tag == "Friend" && enemyTarget2 == null)
		{			
		StartCoroutine("SearchEnemy3");
		}	
		
		// A target retagged Respawn is dropped. This lets the search conditions above pick a new
		// one.
		if(player != null)
		if(player.tag == "Respawn")
		{
			player = null;
			enemyTarget = null;
			aimTarget = null;
		}
		
		// For Enemy-tagged creatures only. A Friend within 25 takes the target first, and a Player
		// within 25 then overrides it. If both are within 25, the closer one wins. For example,
		// with the friend at 10 and the Player at 20, the last rule picks the friend.
		if(player !=null && navMeshAgent.enabled == true && gameObject.tag != "Friend" && navMeshAgent.isOnNavMesh)
		{
			
				if(friend != null)
				{
			friendTransform = friend.transform;
			friendDistance = Vector3.Distance(friend.transform.position, transform.position);
			
					if(friendDistance < 25)
					{
						anim.SetBool("Walk2", true);
						
						aimTarget2 = null;
						enemyTarget2 = null;
						player = friend;
						aimTarget = friendTransform;
						enemyTarget = aimTarget;
						
						navMeshAgent.SetDestination(enemyTarget.position);
						
						UpdateAttack();
					
					}
				}
				
				if(actor != null)
				{
			playerDistance = Vector3.Distance(actor.transform.position, transform.position);
			
			if(playerDistance < 25)
			{
				anim.SetBool("Walk2", true);
				
				aimTarget2 = null;
				enemyTarget2 = null;
				player = actor;
					aimTarget = player.transform;
					enemyTarget = aimTarget;
					
					navMeshAgent.SetDestination(enemyTarget.position);
					
				
			
			}
					
			if(friend != null)
			{
			if(playerDistance < friendDistance && playerDistance < 25 && friendDistance < 25)
			{
				anim.SetBool("Walk", true);
				aimTarget2 = null;
						enemyTarget2 = null;
					player = actor;
					aimTarget = player.transform;
					enemyTarget = aimTarget;
					
					navMeshAgent.SetDestination(enemyTarget.position);
					UpdateAttack();
			}
				
					
			if(playerDistance > friendDistance && friendDistance < 25)
			{
				anim.SetBool("Walk", true);
				aimTarget2 = null;
						enemyTarget2 = null;
					player = friend;
					aimTarget = player.transform;
					enemyTarget = aimTarget;
					
					navMeshAgent.SetDestination(enemyTarget.position);
					UpdateAttack();
			}
			}
			}
			
			
		// If the agent was turned off while falling, it is turned back on and sent at a target
		// that is between 0.5 and 25 away.
		if(playerDistance > 0.5f && player != null && navMeshAgent.enabled == false && playerDistance < 25)
		{
			aimTarget = player.transform;
				enemyTarget = aimTarget;
				navMeshAgent.enabled = true;				
				anim.SetBool("Walk", true);
				navMeshAgent.SetDestination(enemyTarget.position);			
		}
		
		else if(playerDistance >= 25 && navMeshAgent.isOnNavMesh)
		{
			aimTarget = null;
				enemyTarget = null;
			
			if(enemyTarget2 == null && enemyS == false)
			{			
			enemyS = true;
			StartCoroutine("SearchEnemy");
			}	
			
			enemyTarget2  = aimTarget2;
				
				navMeshAgent.enabled = true;				
				anim.SetBool("Walk", true);
				
				if(enemyTarget2 != null)
				{
				navMeshAgent.SetDestination(enemyTarget2.position);			
				
					if(Vector3.Distance(transform.position, enemyTarget2.position) < 6)
					{
						player = null;
						aimTarget2 = null;
						enemyTarget2 = null;
					}
				}
		}
		
		// The claws only hurt while an attack is under way.
		if(fireOK == false)
		{
			boxL.enabled = false;
			boxR.enabled = false;
		}
		
		if(fireOK == true)
		{
			boxL.enabled = true;
			boxR.enabled = true;
		}
		
		}
		
		
		
		
		// A Friend chases an Enemy-tagged target between 0.5 and 10 units away. At 10 or more it
		// drops the target and goes after a Dummy instead, clearing the Dummy once within 1 unit.
		if(gameObject.tag == "Friend" && navMeshAgent.isOnNavMesh && enemyTarget != null)
		{
			float dis = Vector3.Distance(transform.position, enemyTarget.transform.position);
			
			if(enemyTarget != null && player.tag == "Enemy")
			{
					if(dis > 0.5f &&	dis < 10)
				{
						anim.SetBool("Walk", true);
							transform.LookAt(enemyTarget.position);
							navMeshAgent.SetDestination(enemyTarget.position);
				}
			}
				
				// Uses the distance to the Player, not to the target. The Friend stops walking
				// once it is within 0.5 of the Player.
				if(playerDistance <= 0.5f)
				{
					walkOK = false;
					
					anim.SetBool("Walk", false);
				}
				
					if(dis >= 10 && navMeshAgent.isOnNavMesh)
					{
						player = null;
						aimTarget = null;
						enemyTarget = null;
						
						if(enemyTarget2 == null && enemyS == false)
						{			
						enemyS = true;
						StartCoroutine("SearchEnemy");
						}	
			
						enemyTarget2  = aimTarget2;
				
						navMeshAgent.enabled = true;				
						anim.SetBool("Walk", true);

						if(enemyTarget2 != null)
						{
						navMeshAgent.SetDestination(enemyTarget2.position);			
				
							if(Vector3.Distance(transform.position, enemyTarget2.position) < 1)
							{
								aimTarget2 = null;
								enemyTarget2 = null;
							}
						}
					}
				
		}
				
				
			
		maxShoothingDistance = 3f;
		minShoothingDistance = 0;
		
		// A creature that has picked itself as the target drops it.
		if(enemyTarget == transform)
		{
		enemyTarget = null;
		}
		
		// Attacking or blocking stops the agent for this step.
		if(navMeshAgent.enabled == true)
		{
		if(fireOK == true || shieldOK == true)
		{
		navMeshAgent.isStopped = true;
		anim.SetBool("Walk", false);
		}
		}
		
		
		
		UpdateAIStates();
		
		if(killOnce)
		{
		swordB.enabled = false;
	
		if(sword2 != null)
		swordB2.enabled = false;
		}
	}
	
	/// <summary>
	/// Ends the attack without switching off the weapon collider. AttackDelay does both.
	/// </summary>
	public void AttackDelay2()
	{
		fireOK = false;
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

	
	public void StaminaMinus(){
		
	}
	
	/// <summary>
	/// Invoked 0.6 seconds after UpdateAttack starts an attack. It ends the attack and switches the
	/// sword collider off.
	/// </summary>
	public void AttackDelay()
	{
		fireOK = false;
		BoxOff();
	
	}
	
	/// <summary>
	/// Cancels the RightEnd calls still queued from earlier steps. It clears all three direction
	/// flags on the Animator so the walk resumes cleanly.
	/// </summary>
	private void RightEnd()
	{
		CancelInvoke("RightEnd");
		anim.SetBool("Back", false);
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		
		rightWalk = false;
	}
	
	/// <summary>
	/// Does the same as RightEnd, for the left step.
	/// </summary>
	private void LeftEnd()
	{
		CancelInvoke("LeftEnd");
		anim.SetBool("Back", false);
		anim.SetBool("Left", false);
		anim.SetBool("Right", false);
		
		leftWalk = false;
	}
	
	/// <summary>
	/// Does the same as RightEnd, for the back step, and releases the hold that UpdateAIStates and
	/// UpdateFollow put on following.
	/// </summary>
	private void BackEnd()
	{
		CancelInvoke("BackEnd");
		anim.SetBool("Back", false);
		anim.SetBool("Right", false);
		anim.SetBool("Left", false);
		
		backMove = false;
	}
	
	/// <summary>
	/// Friend-tagged creatures read this through FixedUpdate to copy their target's attack state.
	/// </summary>
	public bool FireOK()
	{
		return fireOK;
	}
	
	public bool ShieldOK()
	{
		return shieldOK;
	}
	
	public void AttackSound()
	{
		if(swordSwingSound != null)
		audioSource.PlayOneShot(swordSwingSound);
	}
	
	/// <summary>
	/// PlayClipAtPoint creates a temporary source at the creature's position, with the volume set
	/// to 2.
	/// </summary>
	public void FootP()
	{
		AudioSource.PlayClipAtPoint(footSound, transform.position, 2f);
	}
	
	public void FootL(){
	}
	
	public void FootR()
	{
	}
	
	public void FootS()
	{
		
	}
	
	
	
	/// <summary>
	/// Only the Orc has a shield collider, so this and SBoxOn do nothing for other prefabs.
	/// </summary>
	public void SBoxOff(){
		
		if(shieldB != null)
		shieldB.enabled = false;
	}
	
	public void SBoxOn(){
		
		if(shieldB != null)
		shieldB.enabled = true;
	}

	/// <summary>
	/// Checks sword before touching swordB. Both are set together in Start.
	/// </summary>
	public void BoxOff(){
		if(sword != null)
		swordB.enabled = false;
	}
	
	public void BoxOn(){
		if(sword != null)
		swordB.enabled = true;
	}
	
	/// <summary>
	/// Also called by OnCollisionEnter on any burning creature that touches this one. While
	/// flameEffect is true, EnemyHit2 applies no other status effect.
	/// </summary>
	public void FlameOn()
	{
		flameEffect = true;
		firePoint.SetActive(true);		
	}
	
	/// <summary>
	/// Only the Boss has swordB2. For other prefabs this and BoxOff2 do nothing.
	/// </summary>
	public void BoxOn2(){
		if(swordB2 != null)
		swordB2.enabled = true;
	}
	
	public void BackA()
	{
	
	}


	/// <summary>
	/// Clears the copied attack flag that FixedUpdate fills for Friend creatures.
	/// </summary>
	public void FireDelay(){
		attackOK = false;
		

	}
	
	public void BoxOff2(){
		
		if(swordB2 != null)
		swordB2.enabled = false;
	}
	
	private void ShieldDelay(){
		
		shieldOK = false;
	}




	/// <summary>
	/// With a 29 in 30 chance, this picks the nearest Dummy, holds it for 5 seconds, then clears it
	/// so another search can start.
	/// </summary>
	IEnumerator SearchEnemy()
	{
		nearDis = 0;
		if(Random.Range(0,30) != 0)
		{
		
		if(GameObject.FindGameObjectsWithTag("Dummy").Length != 0)
		{
		
		foreach(GameObject nearTarget in GameObject.FindGameObjectsWithTag("Dummy"))
		{
			if(nearTarget != null)
			tmpDis = Vector3.Distance(nearTarget.transform.position, transform.position);
			
			// Keeps the smallest distance. For Dummy objects at 8, 3 and 5, nearDis becomes 8,
			// then 3, and stays at 3.
			if(nearDis == 0 || nearDis > tmpDis)
			{
			nearDis = tmpDis;
			aimTarget2 = nearTarget.transform;
			enemyTarget2  = aimTarget2;
			}
		}
		
		// enemyS is reset only on this path. If the random roll fails or no Dummy exists, it stays
		// true.
		yield return new WaitForSeconds(5);	

		aimTarget2 = null;
		enemyTarget2 = null;
		enemyS = false;
		}
		}				
	}
	
	/// <summary>
	/// Targets the Player, or a "Body" object if there is no Player, or nothing with neither. After
	/// 5 seconds the target is cleared, which makes FixedUpdate search again.
	/// </summary>
	IEnumerator SearchEnemy2()
	{		
	
		player = GameObject.FindGameObjectWithTag("Player");
			
		if(player == null)
		player = GameObject.FindGameObjectWithTag("Body");
			
		if(player != null)
		{
			aimTarget = player.transform;
			enemyTarget  = aimTarget;
		}
						
		// Until the 5 seconds are up, the fields stay on the picked object unless FixedUpdate
		// changes them.
		yield return new WaitForSeconds(5);	
		
		player = null;
		aimTarget = null;
		enemyTarget  = null;
	}
	
	/// <summary>
	/// Picks the nearest Enemy-tagged object as the target.
	/// </summary>
	IEnumerator SearchEnemy3()
	{
		nearDis = 0;
		int find = GameObject.FindGameObjectsWithTag("Enemy").Length;
		
		// Random.Range(0,0) with integers always returns 0, so only whether an Enemy exists
		// decides this.
		if(Random.Range(0,0) == 0 && find != 0)
		{
		foreach(GameObject nearTarget in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			tmpDis = Vector3.Distance(nearTarget.transform.position, transform.position);
			
			if(nearDis == 0 || nearDis > tmpDis)
			{
			nearDis = tmpDis;
			player = nearTarget;
			aimTarget = player.transform;
			enemyTarget  = aimTarget;
			}
		}
		}
		
		// Waits 20 seconds without clearing anything. The target stays until other FixedUpdate
		// rules drop it.
		yield return new WaitForSeconds(20);	
	
	}
	
	/// <summary>
	/// With a 4 in 10 chance (a roll of 0 to 3 out of 0 to 9), picks the nearest Friend into
	/// friend. It also updates playerDistance from actor, so actor must already be set. After 20
	/// seconds it clears the main target but keeps friend.
	/// </summary>
	IEnumerator SearchEnemy4()
	{
		nearDis = 0;
		int find = GameObject.FindGameObjectsWithTag("Friend").Length;
		
		
		if(Random.Range(0,10) < 4 && find != 0)
		{
		foreach(GameObject nearTarget in GameObject.FindGameObjectsWithTag("Friend"))
		{
			tmpDis = Vector3.Distance(nearTarget.transform.position, transform.position);
			playerDistance = Vector3.Distance(actor.transform.position, transform.position);
			
			if(nearDis == 0 || nearDis > tmpDis)
			{
			nearDis = tmpDis;
			friend = nearTarget;
			}
		}
		
		}
		
		yield return new WaitForSeconds(20);
		
		
			player = null;
		aimTarget = null;
		enemyTarget  = null;		
	}
	
	protected virtual void UpdateAIStates()	
	{		
		if(killOnce)
	{
		anim.SetTrigger("Death");
			return;
	}
		
		// With a target and no back step running, the creature follows. With no target, only the
		// agent speed is set to runSpeed. With a target during a back step, nothing happens.
		if(enemyTarget == null || backMove == false)
		{
			if(enemyTarget != null)
			{
				UpdateFollow();
			}
			
			else
			{
				
				navMeshAgent.speed = runSpeed;
			
			}
		}
		
		if(player == null && gameObject.tag == "Friend")
		{			
		StartCoroutine("SearchEnemy3");
		}	
		
		
	}
	
	/// <summary>
	/// Turns toward the target, then sets the speed by distance band. For example, a distance of 6
	/// gives runSpeed (3), and a distance of 12 leaves the speed unchanged.
	/// </summary>
	protected virtual void UpdateFollow()	
	{
			
		if(killOnce)
	{
		anim.SetTrigger("Death");
			return;
	}
		
		if(enemyTarget == null)
			return;
		
		if(backMove == true)
		return;
		
		if(navMeshAgent.enabled == false)
		return;
		
		
		
		if(deathOK == true)
		return;
		
		// rotate toward target
		Quaternion rotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
		
		distance = Vector3.Distance(transform.position, enemyTarget.position);
		navMeshAgent.stoppingDistance = stoppingFollowDistance;
		if(distance <= followWalkDistance)
		{
			navMeshAgent.speed = walkSpeed;

		}
		
		else if(distance <= followRunDistance)
		{
			navMeshAgent.speed = runSpeed;

		}
		
		else if(distance <= followSprintDistance)
		{
			navMeshAgent.speed = sprintSpeed;

		}
		
		// A Friend following the Player does not attack, and an Enemy heading for a Dummy does not
		// attack either.
		if(player != null)
		{
			GameObject player2 = GameObject.FindGameObjectWithTag("Player");
			if(gameObject.tag == "Friend" && player == player2)
			{
				return;
			}
			
			if(gameObject.tag == "Enemy" && player.tag == "Dummy")
			{
				return;
			}
		}
		
		
		
		UpdateAttack();
		
		if(player == null && gameObject.tag == "Friend")
		{			
		StartCoroutine("SearchEnemy3");
		}	
	}
	
	/// <summary>
	/// Random.Range(0,0) is always 0, so the first branch always runs. The outcome then rests on
	/// distance and the action flags.
	/// </summary>
	protected virtual void UpdateAttack()	
	{
		if(killOnce)
		{
		anim.SetTrigger("Death");
			return;
		}
		
		if(enemyTarget == null)
		return;
		
		if(navMeshAgent.enabled == false)
		return;
		
		if(leftWalk == true || rightWalk == true)
		return;
		
		if(!navMeshAgent.isOnNavMesh)
		return;
		
		int random = Random.Range(0,0);
		
		if(random == 0)
		{
			
			
			// Walks toward a target between 1 and 9 away, but only when not attacking, blocking,
			// dodging or moving forward.
			if(distance < 9 && distance > 1 && fireOK == false && shieldOK == false&& dodgeOK == false&& dodgeLOK == false && dodgeROK == false && foward == false)
			{
				
			walkOK = true;
				navMeshAgent.isStopped = false;
			anim.SetBool("Walk", true);
			navMeshAgent.SetDestination(enemyTarget.position);
			}
		
			else if(distance < 0.5f)
			{
		
			walkOK = false;
			
				anim.SetBool("Walk", false);
				navMeshAgent.isStopped = true;	
			}
		
		
		}
		
		else
		{
			if(navMeshAgent.enabled == true)
			{
			navMeshAgent.isStopped = true;	
			
			anim.SetBool("Walk", false);
			walkOK = false;
			}
		}
		
		// Random.Range(0,5) is always below 5, so only the distance matters. random2 then splits
		// as follows: 0 to 39 attack, 60 to 64 step right, 65 to 69 step left, 70 to 74 step back,
		// and any other roll does nothing.
		if(Random.Range(0,5) < 5 && distance > 1 && distance < 9)
		{
			int random2 = Random.Range(0, 100);
		
	anim.SetBool("Walk", true);
	
			
		
		if(random2 < 40 && fireOK == false && dodgeOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
		{
			
			navMeshAgent.isStopped = true;
			
			// Each attack animation has an even chance.
			if(Random.Range(0,2) == 0)
			{
				anim.SetTrigger("Attack1");
			}
			
			else
			{
				anim.SetTrigger("Attack2");
			}
			
			fireOK = true;
			Invoke("AttackDelay",0.6f);
		}
		
		if(random2 >= 60 && random2 < 65 && rightWalk == false && leftWalk == false && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && backMove == false)
		{
			
			// Sets the target point 2 or 3 units to the side (the integer range leaves out 4) and
			// 5 units forward. FixedUpdate drives toward it until RightEnd runs.
			rightPos = transform.position + transform.right*Random.Range(2, 4) + transform.forward*5;
		
			anim.SetBool("Walk", false);
			walkOK = false;
			rightWalk = true;
		}
		
		if(random2 >= 65 && random2 < 70 && leftWalk == false && rightWalk == false && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && backMove == false)
		{
			
			leftPos = transform.position - transform.right*Random.Range(2, 4)+ transform.forward*5;
			anim.SetBool("Walk", false);
			walkOK = false;
			leftWalk = true;
		}
		
		if(random2 >= 70 && random2 < 75 && leftWalk == false && rightWalk == false && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && backMove == false)
		{
			
			backPos = transform.position - transform.forward*5;
			anim.SetBool("Walk", false);
			walkOK = false;
			backMove = true;
		}
		
		
		Quaternion rotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * rotateSpeed);
		
		// When free, the destination is set to 2 units behind the creature, at runSpeed. This
		// replaces the destination set toward the target earlier in the same call.
		if(shieldOK == false && fireOK == false && dodgeOK == false)
		{
		anim.SetBool("Walk", true);
		Vector3 backPoint = transform.position - transform.forward*2 ;
		navMeshAgent.SetDestination(backPoint);
		
		navMeshAgent.speed = runSpeed;
		
		}
		}
		
		else if(distance <= 6)
		{
			anim.SetBool("Walk", true);
			int random2 = Random.Range(0, 100);
		
			
		
		if(random2 < 40 && fireOK == false && dodgeOK == false && dodgeLOK == false && dodgeROK == false && foward == false && shieldOK == false)
		{
			
			navMeshAgent.isStopped = true;
			
			if(Random.Range(0,2) == 0)
			{
				anim.SetTrigger("Attack1");
			}
			
			else
			{
				anim.SetTrigger("Attack2");
			}
			
			fireOK = true;
			Invoke("AttackDelay",0.6f);
		}
		
		if(random2 >= 60 && random2 < 65 && rightWalk == false && leftWalk == false && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && backMove == false)
		{
			rightPos = transform.position + transform.right*Random.Range(2, 4)+ transform.forward*5;
		
			anim.SetBool("Walk", false);
			walkOK = false;
			rightWalk = true;
		}
		
		if(random2 >= 65 && random2 < 70 && leftWalk == false && rightWalk == false && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && backMove == false)
		{
			leftPos = transform.position - transform.right*Random.Range(2, 4)+ transform.forward*5;
			anim.SetBool("Walk", false);
			walkOK = false;
			leftWalk = true;
		}
		
		if(random2 >= 70 && random2 < 75 && leftWalk == false && rightWalk == false && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && backMove == false)
		{
			backPos = transform.position - transform.forward*5;
			anim.SetBool("Walk", false);
			walkOK = false;
			backMove = true;
		}
	
		}
		
	}
	
	/// <summary>
	/// Ends a block. For Enemy-tagged creatures with a shield, the shield collider is also switched
	/// off.
	/// </summary>
	public void ShieldE()
	{
		shieldOK = false;
		if(gameObject.tag == "Enemy" && shieldB != null)
		shieldB.enabled = false;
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
	
	/// <summary>
	/// Gives the same result as FireOK. Shield does the same for ShieldOK.
	/// </summary>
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
	/// Handles hits from Friend weapons (tag SwordF) on an Enemy. The striker is found ten parents
	/// up from the weapon collider and becomes the new target. damageOnce stays set until DamageOff
	/// or DamageDelay clears it.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(killOnce)
		{
		anim.SetTrigger("Death");
		swordB.enabled = false;
			return;
		}
		
		if(gameObject.tag == "Enemy")
		{
			if(other.gameObject.tag == "SwordF" && !damageOnce && shieldOK)
			{
				damageOnce = true;
				
				GameObject useTarget = other.transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.parent.gameObject;
				player = null;
				enemyTarget = null;
				aimTarget = null;
				
				player = useTarget;
				enemyTarget	= useTarget.transform;
				aimTarget = enemyTarget;
				
				GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
				Destroy(blade, 0.8f);
				
				// A blocked hit takes half of friendAP - enemyDP.
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(transform.position, transform.position, (friendAP-enemyDP)/2, other, null);
				anim.SetTrigger("SDamage");
				
				audioSource.PlayOneShot(blockSound);
		
			}
			
			if(other.gameObject.tag == "SwordF" && !damageOnce && !shieldOK)
			{
				damageOnce = true;
				
				GameObject useTarget = other.transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.parent.gameObject;
				player = null;
				enemyTarget = null;
				aimTarget = null;
				
				player = useTarget;
				enemyTarget	= useTarget.transform;
				aimTarget = enemyTarget;
				
				anim.SetTrigger("Damage");
				
				// An open hit takes the full friendAP - enemyDP. For example, 30 - 10 does 20
				// damage, while a block of the same hit does 10.
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(transform.position, transform.position, (friendAP-enemyDP), other, null);
			}
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Enemy")
		{
			EnemyA2 touched = collision.gameObject.GetComponent<EnemyA2>();
			
			// A burning creature sets fire to any Enemy it touches that runs EnemyA2.
			if(flameEffect == true && touched != null)
			{
				touched.FlameOn();
			}
		}
	}
	/// <summary>
	/// Particles tagged SwordP deal 20% of playerAP - enemyDP. For example, (50 - 10) * 0.2 = 8.
	/// The hit guard is released 0.2 seconds later.
	/// </summary>
	void OnParticleCollision(GameObject other)
	{
		if(other.gameObject.tag == "SwordP" && !damageOnce)
		{
			damageOnce = true;
			
			anim.SetTrigger("Damage");
			GetComponent<EnemyHealth>().TakeDamage2(transform.position, transform.position, (playerAP - enemyDP)*0.2f, null, null);
			
			Invoke("DamageDelay", 0.2f);
			
		}
	}
	
	public void DamageOff()
	{
		damageOnce = false;
	}
	
	/// <summary>
	/// Clears the hit guard unless the creature is dead. In that case it only fires the Death
	/// trigger again.
	/// </summary>
	public void DamageDelay()
	{
		if(killOnce)
		{
		anim.SetTrigger("Death");
			return;
		}
		damageOnce = false;
		
	}
	
	public BoxCollider ShieldB()
	{		
		return shieldB;
	}
	
	/// <summary>
	/// Reads the first clip on animator layer 0, so a clip must be playing. Because &amp;&amp;
	/// binds tighter than ||, each clause is a full condition on its own. During a guard clip the
	/// hit does playerAP / 2, whether or not shieldOK is set. Otherwise it does the full playerAP.
	/// enemyDP is not taken off here.
	/// </summary>
	public void EnemyHit2(Vector3 other2, GameObject other)
	{
		AnimatorClipInfo[]animationinfo=anim.GetCurrentAnimatorClipInfo(0);
		
		if(!damageOnce && shieldOK && animationinfo[0].clip.name == "NPS_Warr_shield_block" || !damageOnce && shieldOK && animationinfo[0].clip.name == "Block" || !damageOnce && shieldOK && animationinfo[0].clip.name == "BlockIdle" ||!damageOnce && shieldOK && animationinfo[0].clip.name == "ARPG_Halberd_Guard")
		{
			damageOnce = true;
							// Retargets to the current player's transform, so player must not be
							// null when a guarded hit lands.
							GameObject useTarget = player;
				player = null;
				enemyTarget = null;
				enemyTarget	= useTarget.transform;
				GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other.gameObject.transform.position, bloodPos, playerAP/2, other.gameObject.GetComponent<MeshCollider>(), null);
				Destroy(blade, 0.8f);
				anim.SetTrigger("SDamage");
				
				audioSource.PlayOneShot(blockSound);	
		}
		
		else if(!damageOnce && !shieldOK && animationinfo[0].clip.name == "NPS_Warr_shield_block" || !damageOnce && !shieldOK && animationinfo[0].clip.name == "Block" || !damageOnce && !shieldOK && animationinfo[0].clip.name == "BlockIdle" || !damageOnce && !shieldOK && animationinfo[0].clip.name == "ARPG_Halberd_Guard")
		{
			damageOnce = true;
							GameObject useTarget = player;
				player = null;
				enemyTarget = null;
				enemyTarget	= useTarget.transform;
				GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other.gameObject.transform.position, bloodPos, playerAP/2, other.gameObject.GetComponent<MeshCollider>(), null);
				Destroy(blade, 0.8f);
				anim.SetTrigger("SDamage");
				
				audioSource.PlayOneShot(blockSound);	
		}
		
		else if(!damageOnce && !shieldOK && animationinfo[0].clip.name != "NPS_Warr_shield_block" && animationinfo[0].clip.name != "Block" && animationinfo[0].clip.name != "BlockIdle" && animationinfo[0].clip.name != "ARPG_Halberd_Guard")
		{
			damageOnce = true;
			
			// Applies at most one status effect. A creature already poisoned, stunned or burning
			// gets no new effect, and effectON has to be false as well.
			if(poisionEffect == false && electricEffect == false && flameEffect == false)
				{
			if(specialEffect == 1 && effectON == false)
			{
				anim.SetBool("Walk", false);
				effectON = true;
				haloPoint.SetActive(true);
				poisionEffect = true;
			}
			
			if(specialEffect == 2 && effectON == false)
			{
				anim.SetBool("Walk", false);
				effectON = true;
				electPoint.SetActive(true);
				anim.SetBool("Stun", true);
				electricEffect = true;
			}
			
			if(specialEffect == 3 && effectON == false)
			{
				anim.SetBool("Walk", false);
				effectON = true;
				firePoint.SetActive(true);
				flameEffect = true;
			}
			}
			
			
				GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
				// For example, with playerAP 40, an open hit passes 40 to TakeDamage and a guarded
				// hit passes 20.
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other.gameObject.transform.position, bloodPos, playerAP, other.gameObject.GetComponent<MeshCollider>(), null);
				Destroy(blade, 0.8f);
				anim.SetTrigger("Damage");
		}
		
	}
	
}
