/*
 * Drives one melee NPC, either an Enemy or a Friend by its tag, through a Unity NavMeshAgent, a
 * CharacterController and an Animator. Start picks the weapon and shield colliders from the
 * spawned instance's name. Each FixedUpdate applies gravity and clamps the position to the arena.
 * It then runs the timed poison, stun, flame and sidestep states and picks a target from the
 * Player, SubPlayer, friend, a Dummy or the nearest Enemy through the SearchEnemy coroutines. Last
 * it calls UpdateAIStates, which leads to UpdateFollow and UpdateAttack, where random rolls choose
 * attacks, blocks, dodges and sidesteps, gated by shared busy flags that the Invoke-based delay
 * methods and public callbacks clear. Hits arrive through OnTriggerEnter from friendly swords and
 * through EnemyHit2, and are passed on to EnemyHealth.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemyA3 : MonoBehaviour {

	/// <summary>
	/// Turned off while airborne and back on at landing in FixedUpdate; most movement paths check
	/// enabled and isOnNavMesh before using it.
	/// </summary>
	NavMeshAgent navMeshAgent;

	AudioSource audioSource;
	Animator anim;
	/// <summary>
	/// enemyTarget, aimTarget and player normally change together: player is the target object, and
	/// the two transforms give its position. UpdateFollow and UpdateAttack do nothing while
	/// enemyTarget is null.
	/// </summary>
	Transform enemyTarget;
	GameObject player;
	/// <summary>
	/// fireOK marks an attack in progress. While it is set, FixedUpdate holds the agent still and
	/// UpdateAttack starts no other action. AttackDelay clears it.
	/// </summary>
	bool fireOK;
	/// <summary>
	/// Distance to enemyTarget as UpdateFollow last measured it. UpdateAttack reads it, so a call
	/// made straight from FixedUpdate uses the previous value.
	/// </summary>
	float distance;
	Transform currentTarget;
	/// <summary>
	/// shieldOK marks a block in progress. It has the same gating effect as fireOK and is cleared
	/// by ShieldDelay or ShieldE.
	/// </summary>
	bool shieldOK;
	bool backMove;
	GameObject gameManager;
	GameManager1 manager;
	[SerializeField] float walkSpeed = 1f;
	[SerializeField] float walkStepLength = 1.5f;
	[SerializeField] float runSpeed = 3f;
	[SerializeField] float runStepLength = 1.2f;
	[SerializeField] float sprintSpeed = 5f;
	[SerializeField] float sprintStepLength = 1f;
	[SerializeField] float stepInterval = 5f;
	[SerializeField] float rotateSpeed = 5f;
	[SerializeField] bool canCrouch = true;
	[SerializeField] float crouchSpeed = 1.5f;
	[SerializeField] float crouchStepLength = 2f;
	[SerializeField] float changePositionDelay = 3f;
	/// <summary>
	/// Distance bands for UpdateFollow. Up to followWalkDistance the NPC walks, up to
	/// followRunDistance it runs, and up to followSprintDistance it sprints; beyond that the
	/// previous speed stays. stoppingFollowDistance becomes the agent's stopping distance.
	/// </summary>
	[SerializeField] float stoppingFollowDistance = 3f;
	[SerializeField] float followWalkDistance = 5f;
	[SerializeField] float followRunDistance = 7f;
	[SerializeField] float followSprintDistance = 11f;
	/// <summary>
	/// FixedUpdate overwrites both values with 3 and 0 on every normal tick, so the inspector
	/// values do not last.
	/// </summary>
	[SerializeField] float maxShoothingDistance = 10f;
	[SerializeField] float minShoothingDistance = 3f;
	float damageTime;
	Rigidbody rigid;
	/// <summary>
	/// Selects the status EnemyHit2 applies on an unblocked hit: 1 poison, 2 electric stun, 3
	/// flame.
	/// </summary>
	int specialEffect;
	bool poisionEffect;
	bool electricEffect;
	GameObject haloPoint;
	GameObject electPoint;
	/// <summary>
	/// Set when a status starts and cleared by its delay method. EnemyHit2 starts no new status
	/// while it is set.
	/// </summary>
	bool effectON;
	GameObject firePoint;
	public bool flameEffect;
	public GameObject tresure;
	public GameObject fireEffect;
	public AudioClip walkSound;
	public AudioClip swordSwingSound;
	public AudioClip blockSound;
	public AudioClip kickSound;
	public GameObject smokeEffect;
	public AudioClip footSound;
	public GameObject bladeEffect;
	public AudioClip dodgeSound;
	public GameObject damageNumber1;
	public GameObject damageNumber2;
	public GameObject trailColliderE;
	public AudioClip blockSound2;
	public GameObject leftClaw;
	public GameObject rightClaw;
	bool marking;
	GameObject swordSource;
	float playerAP;
	float playerDP;
	float maxHP;
	/// <summary>
	/// Set by every accepted hit so that one weapon pass counts once. DamageOff and DamageDelay
	/// clear it.
	/// </summary>
	bool damageOnce;
	GameObject sword;
	GameObject shield;
	BoxCollider swordB;
	GameObject sword2;
	BoxCollider swordB2;
	BoxCollider shieldB;
	bool deathOnce;
	bool gameBegin;
	bool deathOK;
	Vector3 bloodPos;
	bool walkOK;
	bool breakOn;
	bool dodgeOK;
	float nearDis;
	float tmpDis;
	Transform aimTarget;
	GameObject objA;
	Vector3 mov;
	float attackPoint2;
	bool gameOver;
	/// <summary>
	/// aimTarget2 and enemyTarget2 hold the Dummy picked by SearchEnemy. The NPC wanders toward it
	/// when no fighter is within 25 units.
	/// </summary>
	Transform aimTarget2;
	Transform enemyTarget2;
	/// <summary>
	/// Subtracted from mov.y once per airborne FixedUpdate. With a 0.02 s step, mov.y reaches -150
	/// after three steps, and the body then drops 3 units in that step.
	/// </summary>
	float gravity = 50f;
	/// <summary>
	/// A sidestep toward rightPos or leftPos is in progress. UpdateAttack sets these flags, and
	/// RightEnd or LeftEnd clears them two seconds after FixedUpdate first sends the agent off.
	/// </summary>
	bool rightWalk;
	bool leftWalk;
	Vector3 rightPos;
	Vector3 leftPos;
	/// <summary>
	/// Set for the forward lunge and cleared by FowardDelay 0.4 s later. Every other action in
	/// UpdateAttack waits for it.
	/// </summary>
	bool foward;
	CharacterController chara;
	/// <summary>
	/// For a Friend, copied each FixedUpdate from its target's EnemyA2.FireOK. The reactive block,
	/// dodge and combo rolls in UpdateAttack need it to be true. FireDelay clears it.
	/// </summary>
	bool attackOK;
	bool dodgeLOK;
	bool dodgeROK;
	/// <summary>
	/// Refreshed from EnemyHealth.KillOnce each FixedUpdate. Once it is true, every update path
	/// only sets the Death trigger.
	/// </summary>
	bool killOnce;
	GameObject actor;
	float playerDistance;
	/// <summary>
	/// Set by SearchEnemy4 to the nearest Friend. A non-Friend NPC switches to it when it is within
	/// 25 units.
	/// </summary>
	GameObject friend;
	float friendDistance;
	Transform friendTransform;
	float realDamage;
	GameObject master;
	float attackPoint = 10f;
	float enemyAttackPoint;
	float enemyDP;
	/// <summary>
	/// Lets only one SearchEnemy run at a time. It is set just before the coroutine starts and
	/// cleared when the coroutine ends.
	/// </summary>
	bool enemyS;
	float goblinDP;
	float goblinAP;
	bool firstAttack;
	GameObject pos1;
	GameObject pos2;
	GameObject pos3;
	GameObject pos4;
	/// <summary>
	/// friendAP and playerAP both copy GameManager1.currentAttackPoint each FixedUpdate.
	/// </summary>
	float friendAP;
	float friendDP;
	bool shieldState;
	bool inEffect;
	GameObject nowWeapon;

	/// <summary>
	/// Caches the components and the GameManager1 found by object name, then wires the weapons from
	/// the instance name. Any other name leaves swordB, shieldB and the P1 to P4 points null. Every
	/// collider found here starts disabled, so hits only register after BoxOn, BoxOn2 or SBoxOn
	/// turn it on.
	/// </summary>
	protected virtual void Start () 
	{
        rigid = GetComponent<Rigidbody>();
        chara = GetComponent<CharacterController>();
        gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<GameManager1>();
        anim = GetComponent<Animator>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        audioSource = GetComponent<AudioSource>();
        // The Boss uses its right claw as swordB and its left claw as the second weapon. sword2
        // being non-null is what makes FixedUpdate disable swordB2 as well.
        if (gameObject.name == "Boss(Clone)") {
			swordB = rightClaw.GetComponent<BoxCollider>();
			swordB.enabled = false;
			sword2 = leftClaw;
			swordB2 = leftClaw.GetComponent<BoxCollider>();
			swordB2.enabled = false;
		}
		if (gameObject.name == "OrcEnemy(Clone)")
		{
			// The bone path must match the model hierarchy exactly: transform.Find returns null on
			// a mismatch, and .gameObject on null then throws.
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
		if (gameObject.name == "Juggernaut(Clone)")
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
	/// marking is read back through MarkingEnemy and MarkingReturn, and OnDisable clears it.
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
	/// Goblin instances report goblinAP; every other name reports the value set through
	/// AttackPointSet.
	/// </summary>
	public float EnemyAP()
	{
		if (gameObject.name != "Goblin(Clone)")
		{
			return enemyAttackPoint;
		}
		else
		{
			return goblinAP;
		}
	}
	public void AttackPointSet(float at)
	{
		enemyAttackPoint = at;
	}
	public void DefesenPointSet(float de)
    {
		enemyDP = de;
    }



	/// <summary>
	/// Drops the mark so a disabled NPC no longer reports as marked, and destroys swordSource along
	/// with it.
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
	/// Runs the whole loop for one physics step in a fixed order. First come falling and landing,
	/// contact with the player, target and damage bookkeeping and the arena clamp. Then it either
	/// sets the death trigger or runs status effects, target choice and UpdateAIStates. killOnce is
	/// read before any AI step, and an electric stun returns before targeting.
	/// </summary>
	void FixedUpdate()
	{
		// While airborne, gravity builds up in mov.y and the agent is turned off so it does not
		// snap the body back to the mesh. Landing turns the agent back on, makes the rigidbody
		// kinematic and ends the fall speed.
		if (!chara.isGrounded)
		{
			mov.y -= gravity;
			chara.Move(mov * Time.deltaTime);
			navMeshAgent.enabled = false;
		}
		if (chara.isGrounded)
		{
			rigid.useGravity = false;
			rigid.isKinematic = true;
			navMeshAgent.enabled = true;
			mov.y = 0;
		}

		RaycastHit hit;
		// Casts a ray 1.3 units straight ahead. A Player hit turns the CharacterController off,
		// and no hit turns it back on; a hit on anything else leaves it as it was.
		if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.forward), out hit, 1.3f))
		{
			if (hit.collider.tag == "Player") 
			{
				chara.enabled = false;
			}
		}
		else
		{
			chara.enabled = true;
		}
		// A target object retagged Respawn is dropped, so the searches below pick a new one.
		if (player != null && player.tag == "Respawn")
		{
			player = null;
			aimTarget = null;
			enemyTarget = null;
		}
		playerAP = GameManager1.currentAttackPoint;
		friendAP = GameManager1.currentAttackPoint;
		master = GameObject.FindGameObjectWithTag("Player");
		// A Friend reads its target's attack and block state so that UpdateAttack can react to
		// incoming swings.
		if (gameObject.tag == "Friend" && player != null)
		{
			EnemyA2 target = player.GetComponent<EnemyA2>();
			if (target != null)
			{
				attackOK = target.FireOK();
				shieldState = target.ShieldOK();
			}
		}

		// Retags swordSource by instance name and role. The Friend check runs last, so it decides
		// the tag for a friendly Orc or Draugr.
		if (swordSource != null)
		{
			if (gameObject.name == "OrcEnemy(Clone)") {
				swordSource.tag = "BSword";
			}
			if (gameObject.name == "Draugr(Clone)") {
				swordSource.tag = "Punch";
			}
			if (gameObject.tag == "Friend") {
				swordSource.tag = "SwordF";
			}
		}



		// Damage has a floor of 5. attackPoint2 of 8 against playerDP of 10 gives -2, which
		// becomes 5.
		realDamage = attackPoint2 - playerDP;
		if (realDamage <= 0)
		{
			realDamage = 5;
		}

		EnemyAI.EnemyHealth health = GetComponent<EnemyAI.EnemyHealth>();
		killOnce = health.KillOnce();
		if (killOnce)
		{
			swordB.enabled = false;
			if (sword2 != null)
			{
				swordB2.enabled = false;
			}
		}

		master = GameObject.FindGameObjectWithTag("Player");
		killOnce = health.KillOnce();
		// Keeps the body inside x 45..455 and z 65..450; for example, x = 30 is moved to 45.
		Vector3 clampPos = transform.position;
		clampPos.x = Mathf.Clamp(clampPos.x, 45, 455);
		clampPos.z = Mathf.Clamp(clampPos.z, 65, 450);
		transform.position = clampPos;
		// A dead NPC sets Death on every step and skips all the AI below.
		if (killOnce)
		{
			anim.SetTrigger("Death");
		}
		else
		{
			// Statuses and sidesteps run only on the NavMesh. While a flag holds, each step queues
			// another delay call, so the first call ends the effect 8 seconds after it started.
			// The later queued calls clear the flags again when they fire.
			if (navMeshAgent.isOnNavMesh)
			{
				if (electricEffect) {
					walkOK = false;
					anim.SetBool("Stun", true);
					this.Invoke("ElectDelay", 8.0f);
					// The stun returns here, skipping sidesteps, targeting and attacks for this
					// step.
					return;
				}
				else if (poisionEffect) {
					anim.SetBool("PoisonWalk", true);
					this.Invoke("PoisonDelay", 8.0f);
				}
				else if (!poisionEffect) {
					anim.SetBool("PoisonWalk", false);
				}

				if (flameEffect)
				{
					anim.SetBool("FireWalk", true);
					this.Invoke("FlameDelay", 8.0f);
				}
				else if (!flameEffect)
				{
					anim.SetBool("FireWalk", false);
				}
				

				// A sidestep re-aims the agent every step. The first RightEnd or LeftEnd, two
				// seconds later, ends it.
				if (rightWalk)
				{
					navMeshAgent.SetDestination(rightPos);
					anim.SetBool("Right", true);
					this.Invoke("RightEnd", 2.0f);
				}
				if (leftWalk)
				{
					navMeshAgent.SetDestination(leftPos);
					anim.SetBool("Left", true);
					this.Invoke("LeftEnd", 2.0f);
				}
			}
			// Normal behaviour runs only when no sidestep or status is active.
			if (!(rightWalk || leftWalk || poisionEffect || electricEffect || flameEffect))
			{

				// The Player is preferred and the SubPlayer is the fallback. If neither exists,
				// playerDistance keeps its last value.
				actor = GameObject.FindGameObjectWithTag("Player");
				if (actor != null)
				{
					playerDistance = Vector3.Distance(actor.transform.position, transform.position);
				}
                else
                {
					actor = GameObject.FindGameObjectWithTag("SubPlayer");
					if (actor != null)
					{
						playerDistance = Vector3.Distance(actor.transform.position, transform.position);
					}
				}
                // While any of the three target fields is empty, a new SearchEnemy2 starts on
                // every step. Each copy clears the target 10 s after it began.
                if (((enemyTarget == null && gameObject.tag == "Enemy" && enemyTarget2 == null || aimTarget == null && gameObject.tag == "Enemy" && enemyTarget2 == null || player == null && gameObject.tag == "Enemy" && enemyTarget2 == null)))
				{
					StartCoroutine("SearchEnemy2");
				}
				// The Friend counterpart: while a target field is empty, SearchEnemy3 restarts
				// each step to take the nearest Enemy.
				if (((enemyTarget == null && gameObject.tag == "Friend" && enemyTarget2 == null || aimTarget == null && gameObject.tag == "Friend" && enemyTarget2 == null || player == null && gameObject.tag == "Friend" && enemyTarget2 == null)))
				{
					StartCoroutine("SearchEnemy3");
				}
				// Target choice for non-Friends. A friend and the player within 25 units are both
				// candidates, and when both are in range the nearer one wins. Player at 10 and
				// friend at 12 ends on the player; player at 15 and friend at 8 ends on the
				// friend.
				if (player != null && navMeshAgent.enabled && gameObject.tag != "Friend" && navMeshAgent.isOnNavMesh)
				{
					// An object retagged Enemy is no longer a valid target, so all three fields
					// are cleared and the search restarts.
					if (player.tag == "Enemy")
					{
						player = null;
						aimTarget = null;
						enemyTarget = null;
						StartCoroutine("SearchEnemy2");
					}
					if (friend != null)
					{
						friendTransform = friend.transform;
						friendDistance = Vector3.Distance(friend.transform.position, transform.position);
						if (friendDistance < 25)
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
					if (actor != null)
					{
						playerDistance = Vector3.Distance(actor.transform.position, transform.position);
						if (playerDistance < 25)
						{
							anim.SetBool("Walk2", true);
							aimTarget2 = null;
							enemyTarget2 = null;
							player = actor;
							aimTarget = player.transform;
							enemyTarget = aimTarget;
							navMeshAgent.SetDestination(enemyTarget.position);
							
						}
						if (friend != null)
						{
							if (playerDistance < friendDistance && playerDistance < 25 && friendDistance < 25)
							{
								anim.SetBool("Walk2", true);
								aimTarget2 = null;
								enemyTarget2 = null;
								player = actor;
								aimTarget = player.transform;
								enemyTarget = aimTarget;
								navMeshAgent.SetDestination(enemyTarget.position);
								UpdateAttack();
							}
							if (playerDistance > friendDistance && friendDistance < 25)
							{
								anim.SetBool("Walk2", true);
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
					// 25 units is the engagement radius; beyond it the NPC switches from the chase
					// animation back to Walk.
					if (playerDistance >= 25)
					{
						anim.SetBool("Walk", true);
						anim.SetBool("Walk2", false);
					}
					if (playerDistance <= 0.5f)
					{
						anim.SetBool("Walk", false);
						UpdateAttack();

					}
					// Re-enables the agent and resumes the chase if the agent was off while the
					// target is within range.
					if (playerDistance > 0.5f && player != null && !navMeshAgent.enabled && playerDistance < 25)
					{
						aimTarget = player.transform;
						enemyTarget = aimTarget;
						navMeshAgent.enabled = true;
						anim.SetBool("Walk2", true);
						navMeshAgent.SetDestination(enemyTarget.position);
					}
					else if (playerDistance >= 25 && navMeshAgent.isOnNavMesh)
					{
						// Out of range, the target is dropped and the NPC wanders toward a Dummy
						// from SearchEnemy. It gives the Dummy up within 6 units, which empties
						// player and lets the searches above run again.
						anim.SetBool("Walk2", false);
						aimTarget = null;
						enemyTarget = null;
						if (enemyTarget2 == null && enemyS == false)
						{
							enemyS = true;
							// enemyS stops a second SearchEnemy from starting while one waits out
							// its 10 s.
							StartCoroutine("SearchEnemy");
						}
						enemyTarget2 = aimTarget2;
						navMeshAgent.enabled = true;
						anim.SetBool("Walk", true);
						if (enemyTarget2 != null)
						{
							navMeshAgent.SetDestination(enemyTarget2.position);
							if (Vector3.Distance(transform.position, enemyTarget2.position) < 6)
							{
								player = null;
								aimTarget2 = null;
								enemyTarget2 = null;
							}
						}
					}

				}
				// A Friend chases its enemy between 0.5 and 10 units away. It stops walking when
				// playerDistance, measured to the Player or SubPlayer, is 0.5 or less. At 10 units
				// or more it gives the enemy up and wanders like an Enemy does.
				if (gameObject.tag == "Friend" && navMeshAgent.isOnNavMesh && enemyTarget != null)
                {
					float enemyDistance = Vector3.Distance(transform.position, enemyTarget.transform.position);
					if (enemyTarget != null && player.tag == "Enemy" && enemyDistance >0.5f && enemyDistance < 10f)
                    {
						anim.SetBool("Walk", true);
						transform.LookAt(enemyTarget.position);
						navMeshAgent.SetDestination(enemyTarget.position);
					}
					if (playerDistance <= 0.5f)
					{
						walkOK = false;
						anim.SetBool("Walk", false);

					}
					if (enemyDistance >= 10 && navMeshAgent.isOnNavMesh)
					{
						aimTarget = null;
						enemyTarget = null;
						if (enemyTarget2 == null && enemyS == false)
						{
							enemyS = true;
							StartCoroutine("SearchEnemy");
						}
						enemyTarget2 = aimTarget2;
						navMeshAgent.enabled = true;
						anim.SetBool("Walk", true);
						if (enemyTarget2 != null)
						{
							navMeshAgent.SetDestination(enemyTarget2.position);
							if (Vector3.Distance(transform.position, enemyTarget2.position) < 6)
							{
								player = null;
								aimTarget2 = null;
								enemyTarget2 = null;
							}
						}
					}
				}
                maxShoothingDistance = 3;
				minShoothingDistance = 0;

				// An NPC never keeps itself as a target.
				if (enemyTarget == gameObject.transform)
				{
					enemyTarget = null;
				}

				if (navMeshAgent.enabled)
				{
					// An attack or block in progress holds the agent still until AttackDelay,
					// ShieldDelay or ShieldE clears the flag.
					if (fireOK || shieldOK)
					{
						navMeshAgent.isStopped = true;
						anim.SetBool("Walk", false);
					}
				}

				UpdateAIStates();

				if (killOnce)
				{
					swordB.enabled = false;

					if (sword2 != null)
					{
						swordB2.enabled = false;
					}
				}
			}
		}
    }
    public void AttackDelay2()
    {
    }
    /// <summary>
    /// Ends poison: it hides the halo object and lets EnemyHit2 apply a new status again.
    /// </summary>
    void PoisonDelay()
    {
		effectON = false;
		haloPoint.SetActive(false);
		poisionEffect = false;
    }
	/// <summary>
	/// Ends the stun, which also lets FixedUpdate reach targeting again.
	/// </summary>
	void ElectDelay()
    {
		effectON = false;
		electricEffect = false;
		electPoint.SetActive(false);
		anim.SetBool("Stun", false);
	}
	/// <summary>
	/// Ends burning and hides the fire object.
	/// </summary>
	void FlameDelay()
	{
		effectON = false;
		firePoint.SetActive(false);
		flameEffect = false;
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
	/// Ends the current attack: it clears fireOK so UpdateAttack can roll again, and it turns
	/// swordB off.
	/// </summary>
	public void AttackDelay()
	{
		fireOK = false;
		BoxOff();

	}
	/// <summary>
	/// Clears both sidestep animator flags but only the rightWalk field.
	/// </summary>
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
	public bool FireOK()
	{

		return fireOK;
	}
	public bool ShieldOK()
	{
		return shieldOK;
	}

	/// <summary>
	/// Does nothing when no swing clip is assigned.
	/// </summary>
	public void AttackSound()
	{
		if (swordSwingSound != null)
		{
			audioSource.PlayOneShot(swordSwingSound);

		}

	}
	/// <summary>
	/// Plays the clip at volume 2 through a temporary source at the NPC's position, not through
	/// audioSource.
	/// </summary>
	public void FootP()
	{
		AudioSource.PlayClipAtPoint(footSound, this.transform.position, 2);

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
	/// The null checks cover instances without a shield, where shieldB stays null from Start.
	/// </summary>
	public void SBoxOff()
	{
		if (shieldB != null)
		{
			shieldB.enabled = false;
		}
	}
	public void SBoxOn()
	{
		if (shieldB != null)
		{
			shieldB.enabled = true;
		}

	}
	/// <summary>
	/// swordB is the main weapon collider from Start: a claw, a sword or a club. It is null for
	/// other names.
	/// </summary>
	public void BoxOff()
	{
		if (swordB != null)
		{
			swordB.enabled = false;
		}
	}
	public void BoxOn()
	{
		if (swordB != null)
		{
			swordB.enabled = true;
		}
	}
	/// <summary>
	/// Sets the flame state directly; FixedUpdate then queues FlameDelay to end it. Unlike
	/// EnemyHit2, it neither checks nor sets effectON.
	/// </summary>
	public void FlameOn()
    {
		flameEffect = true;
		firePoint.SetActive(true);

	}
	/// <summary>
	/// The second weapon; only a Boss has one.
	/// </summary>
	public void BoxOn2()
	{
		if (swordB2 != null)
		{
			swordB2.enabled = true;
		}
	}
	public void BackA()
	{
	}
	/// <summary>
	/// Clears attackOK, the copy of the target's FireOK that allows reactive moves.
	/// </summary>
	public void FireDelay()
	{
		attackOK = false;
	}
	public void BoxOff2()
	{
		if (swordB2 != null)
		{
			swordB2.enabled = false;
		}
	}


	void ShieldDelay()
	{
		shieldOK = false;
	}


	IEnumerator SearchEnemy()
	{
		nearDis = 0;
		// Roughly 29 in 30 calls pick the nearest Dummy. The choice clears after 10 seconds, and
		// enemyS is released then, or at once when no Dummy was picked.
		if (UnityEngine.Random.Range(0, 30) != 0 && GameObject.FindGameObjectsWithTag("Dummy").Length != 0)
		{
			// nearDis 0 means nothing has been picked yet, so the first Dummy is always taken and
			// nearer ones replace it. Distances 8, 3 and 5 end on the one at 3.
			foreach (GameObject target in GameObject.FindGameObjectsWithTag("Dummy"))
			{
				if (target != null)
				{
					tmpDis = Vector3.Distance(target.transform.position, this.transform.position);
				}
				if (nearDis == 0 || nearDis > tmpDis)
				{
					nearDis = tmpDis;
					aimTarget2 = target.transform;
					enemyTarget2 = aimTarget2;
				}
			}
			yield return new WaitForSeconds(10.0f);
			aimTarget2 = null;
			enemyTarget2 = null;

		}
		enemyS = false;
	}
	/// <summary>
	/// Locks onto the Player, or the SubPlayer if there is none, for 10 seconds. It then clears all
	/// three target fields, whatever was chosen in the meantime. If neither object exists, the
	/// fields stay null.
	/// </summary>
	IEnumerator SearchEnemy2() 
	{
		player = GameObject.FindGameObjectWithTag("Player");
		if (player != null)
        {
			aimTarget = player.transform;
			enemyTarget = aimTarget;

		}
        else
        {
			player = GameObject.FindGameObjectWithTag("SubPlayer");
			if (player != null)
			{
				aimTarget = player.transform;
				enemyTarget = aimTarget;
			}

		}
		yield return new WaitForSeconds(10.0f);
		player = null;
		aimTarget = null;
		enemyTarget = null;

	}

	/// <summary>
	/// Makes the nearest Enemy this NPC's target. The 20 s wait at the end changes nothing
	/// afterwards.
	/// </summary>
	IEnumerator SearchEnemy3()
	{
		nearDis = 0;
		// Random.Range(0, 0) returns 0, so this branch runs whenever any Enemy exists.
		int enemyCount = GameObject.FindGameObjectsWithTag("Enemy").Length;
		if (UnityEngine.Random.Range(0, 0) == 0 && enemyCount != 0)
		{
			foreach (GameObject target in GameObject.FindGameObjectsWithTag("Enemy"))
			{

				tmpDis = Vector3.Distance(target.transform.position, this.transform.position);

				if (nearDis == 0 || nearDis > tmpDis)
				{
					nearDis = tmpDis;
					player = target;
					aimTarget = player.transform;
					enemyTarget = aimTarget;
				}
			}
		}
		yield return new WaitForSeconds(20.0f);

	}

	/// <summary>
	/// Range(0, 10) gives 0..9, so 4 calls in 10 pick the nearest Friend as friend. After 20 s it
	/// clears the current target. actor is read inside the loop, so actor must already be set.
	/// </summary>
	IEnumerator SearchEnemy4()
	{
		nearDis = 0;
		int friendCount = GameObject.FindGameObjectsWithTag("Friend").Length;
		if (UnityEngine.Random.Range(0, 10) < 4 && friendCount != 0)
		{
			foreach (GameObject target in GameObject.FindGameObjectsWithTag("Friend"))
			{

				tmpDis = Vector3.Distance(target.transform.position, this.transform.position);
				playerDistance = Vector3.Distance(actor.transform.position, this.transform.position);
				if (nearDis == 0 || nearDis > tmpDis)
				{
					nearDis = tmpDis;
					friend = target;
				}
			}
		}
		yield return new WaitForSeconds(20.0f);
		player = null;
		aimTarget = null;
		enemyTarget = null;


	}

	/// <summary>
	/// With a target and backMove false, hands over to UpdateFollow. With no target, it only sets
	/// runSpeed, so the next chase starts at that speed. A Friend without a target starts
	/// SearchEnemy3.
	/// </summary>
	protected virtual void UpdateAIStates()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");

		}
		else
		{
			if (enemyTarget == null || backMove == false)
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

			if (player == null && gameObject.tag == "Friend")
			{
				StartCoroutine("SearchEnemy3");
			}
		}
	}

	/// <summary>
	/// Turns toward the target and sets the speed from distance. Then it runs UpdateAttack, unless
	/// the target is one this NPC should only follow.
	/// </summary>
	protected virtual void UpdateFollow()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");
			return;
		}
		else
		{
			if (enemyTarget == null || backMove == true || !navMeshAgent.enabled || deathOK)
			{
				return;
			}

			Quaternion newRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
			// Slerps by deltaTime * rotateSpeed. With a 0.02 s step and rotateSpeed 5, each step
			// covers a tenth of the remaining angle.
			transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotateSpeed);

			distance = Vector3.Distance(transform.position, enemyTarget.position);
			navMeshAgent.stoppingDistance = stoppingFollowDistance;

			// A distance of 6 falls past followWalkDistance 5 into the run band, giving speed 3.
			// Past 11, the speed is left as it was.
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
				GameObject master = GameObject.FindGameObjectWithTag("Player");
				// A Friend escorting the Player, and an Enemy heading for a Dummy, only follow and
				// never attack.
				if (gameObject.tag == "Friend" && player == master)
				{
					return;
				}
				if (gameObject.tag == "Enemy" && player.tag == "Dummy")
				{
					return;
				}
			}

			UpdateAttack();

			if (player == null && gameObject.tag == "Friend")
			{
				StartCoroutine("SearchEnemy3");
			}
		}
	}

	/// <summary>
	/// Rolls actions from distance and the busy flags. Each action first checks that none of
	/// fireOK, shieldOK, the three dodges or foward is set, so one action runs until its delay or
	/// callback clears it. Within 1 to 3 units, two separate rolls can happen in one call.
	/// </summary>
	protected virtual void UpdateAttack()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");

		}
		else
		{
			if (enemyTarget == null || !navMeshAgent.enabled || leftWalk || rightWalk || !navMeshAgent.isOnNavMesh)
			{
				return;
			}

			// Random.Range(0, 0) returns 0, so the approach branch below is the one taken.
			if (UnityEngine.Random.Range(0, 0) == 0)
			{
				// When idle, the NPC approaches between 1 and 9 units and stops under 0.5.
				if (distance < 9 && distance > 1 && fireOK == false && shieldOK == false && dodgeOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					walkOK = true;
					navMeshAgent.isStopped = false;
					anim.SetBool("Walk", true);
					navMeshAgent.SetDestination(enemyTarget.position);
				}
				else if (distance < 0.5f)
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
			// Range(0, 5) is always below 5, so this runs whenever distance is between 1 and 3.
			// ranMove splits 0..99 into bands: under 40 attack, 40..44 block, 45..54 dodge if
			// closer than 2, 60..64 right sidestep, 65..69 left sidestep, and 75 and up a
			// reaction. 55..59 and 70..74 only set Walk.
			if (UnityEngine.Random.Range(0, 5) < 5 && distance > 1 && distance < 3)
			{
				int ranMove = UnityEngine.Random.Range(0, 100);
				anim.SetBool("Walk", true);

				if (ranMove < 40 && fireOK == false && dodgeOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					navMeshAgent.isStopped = true;
					anim.SetTrigger("Fire");
					fireOK = true;
				}

				if (gameObject.tag == "Enemy" && ranMove >= 40 && ranMove < 45 && shieldOK == false && dodgeOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					navMeshAgent.isStopped = true;
					anim.SetTrigger("Shield");
					shieldOK = true;
				}
				if (gameObject.tag == "Friend" && ranMove >= 40 && ranMove < 45 && shieldOK == false && dodgeOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					navMeshAgent.isStopped = true;
					anim.SetTrigger("Shield");
					shieldOK = true;
				}

				if (ranMove >= 45 && ranMove < 55 && dodgeOK == false && distance < 2 && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					dodgeOK = true;
					walkOK = false;
					anim.SetBool("Walk", false);
					anim.SetTrigger("Dodge");
					this.Invoke("DodgeDelay", 0.4f);
				}
				if (ranMove >= 60 && ranMove < 65 && !rightWalk && !leftWalk && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && foward == false)
				{
					// The sidestep point lies 2 or 3 units to the side (integer Range excludes 4)
					// and 5 ahead; FixedUpdate walks there on the next step.
					rightPos = transform.position + transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
					anim.SetBool("Walk", false);
					walkOK = false;
					rightWalk = true;
				}
				if (ranMove >= 65 && ranMove < 70 && !leftWalk && !rightWalk && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeOK == false && dodgeROK == false && foward == false)
				{
					leftPos = transform.position - transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
					anim.SetBool("Walk", false);
					walkOK = false;
					leftWalk = true;
				}

				if (ranMove >= 75)
				{

					// bMove 0..9 picks a reaction to the target's swing. 0 blocks, 1 dodges back,
					// 2 dodges left, 3 dodges right, 4 and 5 start combos, and 6..9 stand still.
					// Only 6..9 runs without attackOK.
					int bMove = UnityEngine.Random.Range(0, 10);
					// Block

					if (gameObject.tag == "Friend" && attackOK && bMove == 0 && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						navMeshAgent.isStopped = true;
						anim.SetTrigger("Shield");
						shieldOK = true;
					}

					if (gameObject.tag == "Enemy" && attackOK && bMove == 0 && !shieldB.enabled && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						navMeshAgent.isStopped = true;
						anim.SetTrigger("Shield");
						shieldOK = true;
					}
					// Dodge
					if (attackOK && bMove == 1 && dodgeOK == false && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
					{
						dodgeOK = true;
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("Dodge");
						this.Invoke("DodgeDelay", 0.4f);
					}
					if (attackOK && bMove == 2 && dodgeLOK == false && shieldOK == false && fireOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						dodgeLOK = true;
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("DodgeL");
						this.Invoke("DodgeDelayL", 0.4f);
					}
					if (attackOK && bMove == 3 && dodgeROK == false && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeOK == false && foward == false)
					{
						dodgeROK = true;
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("DodgeR");
						this.Invoke("DodgeDelayR", 0.4f);
					}

					//Combo
					if (attackOK && bMove == 4 && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false && shieldOK == false && dodgeOK == false)
					{
						fireOK = true;
						anim.SetTrigger("Combo");
					}

					if (attackOK && bMove == 5 && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false && shieldOK == false && dodgeOK == false)
					{
						fireOK = true;
						anim.SetTrigger("Combo2");
					}

					if (bMove >= 6)
					{
						navMeshAgent.isStopped = true;
						walkOK = false;
						anim.SetBool("Walk", false);
					}
				}

				


				// After the roll, the NPC faces the target. If nothing started, it backs off 2
				// units at runSpeed.
				Quaternion newRotation = Quaternion.LookRotation(enemyTarget.position - transform.position);
				transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotateSpeed);

				if (shieldOK == false && fireOK == false && dodgeOK == false)
				{
					Vector3 backPoint = transform.position - transform.forward * 2;
					anim.SetBool("Walk", true);
					navMeshAgent.SetDestination(backPoint);
					navMeshAgent.speed = runSpeed;
				}
			}

			// Foward
			if (UnityEngine.Random.Range(0, 1050) < 10 && foward == false && fireOK == false && shieldOK == false && distance > 2.5f && distance < 10 && dodgeLOK == false && dodgeROK == false && dodgeOK == false)
			{
				// The lunge fires on 10 calls in 1050, about 1%, when the NPC is idle and 2.5 to
				// 10 units away. FowardDelay clears foward 0.4 s later.
				foward = true;
				anim.SetTrigger("Foward");
				this.Invoke("FowardDelay", 0.4f);
			}
			else if (distance <= 3)
			{
				anim.SetBool("Walk", true);
				// The close-range roll runs within 3 units when no lunge started. Its bands match
				// the ones above, except the right sidestep is 55..59, 60..64 only sets Walk, and
				// reactions start at 70 and need breakOn false.
				int randomMove = UnityEngine.Random.Range(0, 100);


				if (randomMove < 40 && fireOK == false && dodgeOK == false && dodgeLOK == false && dodgeROK == false && foward == false && shieldOK == false)
				{
					navMeshAgent.isStopped = true;
					anim.SetTrigger("Fire");
					fireOK = true;
				}

				if (gameObject.tag == "Enemy" && randomMove >= 40 && randomMove < 45 && shieldOK == false && dodgeOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					navMeshAgent.isStopped = true;
					anim.SetTrigger("Shield");
					shieldOK = true;
				}
				if (gameObject.tag == "Friend" && randomMove >= 40 && randomMove < 45 && shieldOK == false && dodgeOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					navMeshAgent.isStopped = true;
					anim.SetTrigger("Shield");
					shieldOK = true;
				}

				if (randomMove >= 45 && randomMove < 55 && dodgeOK == false && distance < 2 && fireOK == false && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false)
				{
					dodgeOK = true;
					walkOK = false;
					anim.SetBool("Walk", false);
					anim.SetTrigger("Dodge");
					this.Invoke("DodgeDelay", 0.4f);
				}

				if (randomMove >= 55 && randomMove < 60 && !rightWalk && !leftWalk && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
				{
					walkOK = false;
					rightPos = transform.position + transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
					anim.SetBool("Walk", false);
					rightWalk = true;
				}
				if (randomMove >= 65 && randomMove < 70 && !leftWalk && !rightWalk && fireOK == false && shieldOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
				{
					walkOK = false;
					leftPos = transform.position - transform.right * UnityEngine.Random.Range(2, 4) + transform.forward * 5;
					anim.SetBool("Walk", false);
					leftWalk = true;
				}
				if (randomMove >= 70 && breakOn == false)
				{
					int bMove = UnityEngine.Random.Range(0, 10);

					//Block

					if (gameObject.tag == "Friend" && attackOK && bMove == 0 && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						navMeshAgent.isStopped = true;
						anim.SetTrigger("Shield");
						shieldOK = true;
					}

					if (gameObject.tag == "Enemy" && attackOK && bMove == 0 && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						navMeshAgent.isStopped = true;
						anim.SetTrigger("Shield");
						shieldOK = true;
					}

					//Dodge
					if (attackOK && bMove == 1 && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						dodgeOK = true;
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("Dodge");
						this.Invoke("DodgeDelay", 0.4f);
					}
					if (attackOK && bMove == 2 && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						dodgeLOK = true;
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("DodgeL");
						this.Invoke("DodgeDelayL", 0.4f);
					}
					if (attackOK && bMove == 3 && shieldOK == false && fireOK == false && dodgeLOK == false && dodgeROK == false && dodgeOK == false && foward == false)
					{
						dodgeROK = true;
						walkOK = false;
						anim.SetBool("Walk", false);
						anim.SetTrigger("DodgeR");
						this.Invoke("DodgeDelayR", 0.4f);
					}

					//Combo
					if (attackOK && bMove == 4 && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false && shieldOK == false && dodgeOK == false)
					{
						fireOK = true;
						anim.SetTrigger("Combo");

					}

					if (attackOK && bMove == 5 && fireOK == false && dodgeLOK == false && dodgeROK == false && foward == false && shieldOK == false && dodgeOK == false)
					{
						fireOK = true;
						anim.SetTrigger("Combo2");

					}
					if (bMove >= 6)
					{
						navMeshAgent.isStopped = true;
						walkOK = false;
						anim.SetBool("Walk", false);
					}
				}
			}
		}
    }

    /// <summary>
    /// Ends a block: it clears shieldOK, and an Enemy also turns its shield collider off. A
    /// Friend's shieldB is left as it is.
    /// </summary>
    public void ShieldE()
	{
		shieldOK = false;
		if (gameObject.tag == "Enemy" && shieldB != null)
		{
			shieldB.enabled = false;
		}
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
	/// <summary>
	/// Same value as FireOK.
	/// </summary>
	public bool Attack()
	{
		return fireOK;
	}
	void DodgeDelay()
	{
		dodgeOK = false;
	}
	/// <summary>
	/// Same value as ShieldOK.
	/// </summary>
	public bool Shield()
	{
		return shieldOK;
	}


	/// <summary>
	/// Only Enemy-tagged NPCs take hits here, only from SwordF colliders, and only while damageOnce
	/// is clear. The attacker is taken as the object ten parents above the sword collider, so the
	/// friend's hierarchy must keep that depth.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		// A dead NPC re-sends Death and keeps swordB off.
		if (killOnce)
		{
			anim.SetTrigger("Death");
			swordB.enabled = false;
		}
        else
        {
			if (gameObject.tag == "Enemy")
            {
				// A friend's sword deals friendAP - enemyDP, with the same floor of 5 as in
				// FixedUpdate when the defence meets or beats the attack.
				float friendDamage = friendAP - enemyDP;
				// friendAP 20 against enemyDP 8 gives 12, or 6 while blocking. enemyDP 25 gives
				// the floor of 5, or 2.5 while blocking.
				if (friendDamage <= 0)
				{
					friendDamage = 5;
				}
				// Hit by a friend's sword while blocking takes half of that. The attacker becomes
				// this enemy's target.
				if (other.gameObject.tag == "SwordF" && damageOnce == false && shieldOK)
				{
					damageOnce = true;
					GameObject attacker;
					attacker = other.transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.parent.gameObject;
					player = null;
					enemyTarget = null;
					aimTarget = null;
					player = attacker;
					enemyTarget = attacker.transform;
					aimTarget = enemyTarget;
					GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
					Destroy(blade, 0.8f);
					GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(transform.position, transform.position, friendDamage / 2, other, null);
					anim.SetTrigger("SDamage");
					audioSource.PlayOneShot(blockSound);
				}
				// Unblocked friend hit takes all of it.
				if (other.gameObject.tag == "SwordF" && damageOnce == false && shieldOK == false)
				{
					damageOnce = true;
					GameObject attacker;
					attacker = other.transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.parent.gameObject;
					player = null;
					enemyTarget = null;
					aimTarget = null;
					player = attacker;
					enemyTarget = attacker.transform;
					aimTarget = enemyTarget;
					anim.SetTrigger("Damage");
					GetComponent<EnemyAI.EnemyHealth>().TakeDamage2(transform.position, transform.position, friendDamage, other, null);
				}
			}
		}
	}


    /// <summary>
    /// A burning NPC that bumps an Enemy sets that Enemy burning through its EnemyA2, so that
    /// component must be present.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Enemy")
        {
			EnemyA2 enemyFlame = collision.gameObject.GetComponent<EnemyA2>();

			if (flameEffect)
			{
				enemyFlame.FlameOn();
			}
		}
    }

    void OnParticleCollision(GameObject other)
    {
    }

    /// <summary>
    /// Reopens this NPC to the next hit.
    /// </summary>
    public void DamageOff()
	{
		damageOnce = false;
	}

	/// <summary>
	/// Reopens damage unless the NPC is dead; a dead NPC keeps damageOnce set.
	/// </summary>
	public void DamageDelay()
	{
		if (killOnce)
		{
			anim.SetTrigger("Death");
			
			
		}
		else
		{
			damageOnce = false;
		}
	}
	/// <summary>
	/// Null for instances without a shield.
	/// </summary>
	public BoxCollider ShieldB()
	{
		
		return shieldB;
	}
	/// <summary>
	/// Handles a hit from the player's weapon, using shieldOK and the clip on animator layer 0. In
	/// any of the four block clips, the hit deals playerAP / 2 whatever shieldOK is; playerAP 20 in
	/// BlockIdle gives 10. Outside them with shieldOK false, it deals the full playerAP and may
	/// start a status. shieldOK true outside the block clips matches no branch, and the hit is
	/// ignored.
	/// </summary>
	public void EnemyHit2(Vector3 other2, GameObject other)
	{
		// Indexing clipInfo[0] needs a clip playing on layer 0.
		AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0); 
		if (damageOnce == false && shieldOK && clipInfo[0].clip.name == "NPS_Warr_shield_block" || damageOnce == false && shieldOK && clipInfo[0].clip.name == "Block" || damageOnce == false && shieldOK && clipInfo[0].clip.name == "BlockIdle" || damageOnce == false && shieldOK && clipInfo[0].clip.name == "ARPG_Halberd_Guard")
		{
			damageOnce = true;
			// Clears player but keeps the previous target's transform as enemyTarget; useTarget
			// must be non-null here.
			GameObject useTarget = player;
			player = null;
			enemyTarget = null;
			enemyTarget = useTarget.transform;
			GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
			GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other.gameObject.transform.position, bloodPos, playerAP/2, other.gameObject.GetComponent<MeshCollider>(), null);
			Destroy(blade, 0.8f);

			anim.SetTrigger("SDamage");
			audioSource.PlayOneShot(blockSound);
		}

		else if (damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "NPS_Warr_shield_block" || damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "Block" || damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "BlockIdle" || damageOnce == false && shieldOK == false && clipInfo[0].clip.name == "ARPG_Halberd_Guard")
		{
			
			damageOnce = true;
			GameObject useTarget = player;
			player = null;
			enemyTarget = null;
			enemyTarget = useTarget.transform;
			GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
			GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other.gameObject.transform.position, bloodPos, playerAP / 2, other.gameObject.GetComponent<MeshCollider>(), null);
			Destroy(blade, 0.8f);

			anim.SetTrigger("SDamage");
			audioSource.PlayOneShot(blockSound);
		}


		else if (damageOnce == false && shieldOK == false && clipInfo[0].clip.name != "NPS_Warr_shield_block" && clipInfo[0].clip.name != "Block" && clipInfo[0].clip.name != "BlockIdle" && clipInfo[0].clip.name != "ARPG_Halberd_Guard")
		{
			
			damageOnce = true;
			// Only one status can be active at a time, and specialEffect decides which one starts.
			if (!poisionEffect && !electricEffect && !flameEffect)
			{
				if (specialEffect == 1 && !effectON)
				{
					anim.SetBool("Walk", false);
					effectON = true;
					haloPoint.SetActive(true);
					poisionEffect = true;
				}
				if (specialEffect == 2 && !effectON)
				{
					anim.SetBool("Walk", false);
					effectON = true;
					electPoint.SetActive(true);
					anim.SetBool("Stun", true);
					electricEffect = true;
				}
				if (specialEffect == 3 && !effectON)
				{
					anim.SetBool("Walk", false);
					effectON = true;
					firePoint.SetActive(true);
					flameEffect = true;
				}
			}

			// The blade effect is removed 0.8 s after it spawns.
			GameObject blade = Instantiate(bladeEffect, other.gameObject.transform.position, transform.rotation);
			GetComponent<EnemyAI.EnemyHealth>().TakeDamage(other.gameObject.transform.position, bloodPos, playerAP, other.gameObject.GetComponent<MeshCollider>(), null);
			Destroy(blade, 0.8f);
			anim.SetTrigger("Damage");
		}
	}
}
