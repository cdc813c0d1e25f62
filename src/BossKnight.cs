/*
 * Drives a boss enemy in Unity. It falls under its own gravity until grounded and waits five
 * seconds after being enabled. It then chooses the player or a Friend-tagged object as its target,
 * moves a NavMeshAgent toward it, and rolls random numbers to fire Animator triggers for attacks,
 * blocks, dodges, strafes and back-steps. Boolean flags such as fireOK, shieldOK, the dodge flags,
 * foward and the walk flags act as a lock: most actions start only when the relevant flags are
 * clear, and they are cleared later by Invoke callbacks or by public methods called from outside.
 * Incoming hits arrive through EnemyHit and EnemyHit2, which pass damage to EnemyAI.EnemyHealth
 * unless the shield is up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Fetches all of its partners with GetComponent on the same object: CharacterController, Animator,
/// NavMeshAgent, AudioSource, Rigidbody and EnemyAI.EnemyHealth.
/// </summary>
public class BossKnight : MonoBehaviour {

	[SerializeField]
	private float walkSpeed = 1;
	[SerializeField]
	private float walkStepLength = 1.5f;
	[SerializeField]
	private float runSpeed = 3;
	[SerializeField]
	private float runStepLength = 1.2f;
	[SerializeField]
	private float sprintSpeed = 5;
	[SerializeField]
	private float sprintStepLength = 1;
	[SerializeField]
	private float stepInterval = 5;
	[SerializeField]
	private float rotateSpeed = 5;

	[SerializeField]
	private bool canCrouch = true;
	[SerializeField]
	private float crouchSpeed = 1.5f;
	[SerializeField]
	private float crouchStepLength = 2;

	[SerializeField]
	private float changePositionDelay = 3;

	/// <summary>
	/// Stopping distance for the agent while following. UpdateFollow also applies this value on
	/// every call.
	/// </summary>
	[SerializeField]
	private float stoppingFollowDistance = 3;
	/// <summary>
	/// Distance bands used by UpdateFollow. At or under followWalkDistance the boss walks, up to
	/// followRunDistance it runs, and up to followSprintDistance it sprints. Beyond that the agent
	/// keeps whatever speed it already had.
	/// </summary>
	[SerializeField]
	private float followWalkDistance = 5;
	[SerializeField]
	private float followRunDistance = 7;
	[SerializeField]
	private float followSprintDistance = 11;

	/// <summary>
	/// FixedUpdate sets these to 10 and 0 on each step that passes its gate, so the inspector
	/// values last only until then.
	/// </summary>
	[SerializeField]
	private float maxShoothingDistance = 10;
	[SerializeField]
	private float minShoothingDistance = 3;
	/// <summary>
	/// Downward speed in units per second while the body is not grounded. With a deltaTime of 0.02,
	/// one Move call drops the body 20 units.
	/// </summary>
	private float gravity=1000f;
	NavMeshAgent navMeshAgent;
	AudioSource audioSource;
	Animator anim;
	Transform enemyTarget;
	public AudioClip walkSound;
	public AudioClip swordSwingSound;
	public AudioClip blockSound;
	public AudioClip kickSound;
	public GameObject smokeEffect;
	public AudioClip footSound;
	public GameObject bladeEffect;
	public AudioClip dodgeSound;
	public GameObject bossBlade;
	public GameObject bossBlade2;
	public Material[] bossM1;
	public Material bossM2;
	public Material bossM3;
	public AudioClip effectSound;
	public MeshCollider meshC;
	public GameObject dodgeSystem;
	public GameObject crackEffect;
	public GameObject effectPoint;
	public GameObject swordMesh;
	float attackPoint=10f;
	private float playerAP;
	private float playerDP;
	private float maxHP;
	/// <summary>
	/// Set by the first hit taken and cleared by DamageOff or DamageDelay. While it is set,
	/// EnemyHit and EnemyHit2 ignore further hits.
	/// </summary>
	private bool damageOnce;
	GameObject player;
	/// <summary>
	/// Set when an attack trigger fires and cleared by AttackDelay. While set, it blocks most new
	/// actions and stops FixedUpdate from turning the boss toward its target.
	/// </summary>
	bool fireOK;
	float distance;
	GameObject sword;
	GameObject shield;
	bool shieldOK;
	
	BoxCollider swordB;
	bool backMove;
	GameObject sword2;
	BoxCollider swordB2;
	BoxCollider shieldB;
	bool deathOnce;
	private bool gameBegin;
	GameObject gameManager;
	private GameManager1 manager;
	bool deathOK;
	Vector3 bloodPos;
	
	bool walkOK;
	bool breakOn;
	bool dodgeOK;
	float nearDis;
	float tmpDis;
	Transform currentTarget;
	Transform aimTarget;
	GameObject objA;
	GameObject body;
	GameObject body2;
	Vector3 mov;
	float attackPoint2;
	AudioSource footS;
	bool gameOver;
	Transform aimTarget2;
	Transform enemyTarget2;
	/// <summary>
	/// Strafe and back-step flags. While any of them is set, FixedUpdate steers to the matching
	/// stored position and skips targeting and attack rolls. Each flag is cleared by its own End
	/// method or by BackA.
	/// </summary>
	bool rightWalk;
	bool leftWalk;
	bool backWalk;
	bool backWalkL;
	bool backWalkR;

	Vector3 rightPos;
	Vector3 leftPos;
	Vector3 backPos;
	Vector3 backPosR;
	Vector3 backPosL;

	/// <summary>
	/// Forward dash flag. UpdateAttack sets it; Dodge4, FowardDelay and DodgeA clear it.
	/// </summary>
	bool foward;

	CharacterController chara;
	bool attackOK;

	/// <summary>
	/// Side dodge flags. Together with dodgeOK and foward, they swap the boss to bossM2 and disable
	/// the CharacterController while set.
	/// </summary>
	bool dodgeLOK;
	bool dodgeROK;

	bool shieldState;
	GameObject foot;
	SphereCollider footB;
	bool killOnce;
	bool awake;
	bool rageSword;

	int statusP;
	int currentFloor;
	Vector3 playerPos;
	GameObject actor;
	float playerDistance;
	GameObject enemyObs;
	GameObject friend;
	float friendDistance;
	GameObject player2;
	bool kickOK;
	Transform friendTransform;

	bool equipOff;

	float realDamage;
	TrailsFX.TrailEffect trails;
	TrailsFX.TrailEffect trails2;
	bool fireState;
	PlayerAction playerA;

	private bool fireDamage;
	GameObject bodyFire;
	GameObject master;
	bool firstDamage1;
	bool firstDamage2;
	bool deathTime;

	bool rotationOnce;
	bool groundOn;

	bool bigDamage;
	float enemyAttackPoint;
	float enemyDP;
	bool enemyS;
	GameObject firePoint;
	SkinnedMeshRenderer skin1;
	SkinnedMeshRenderer skin2;
	SkinnedMeshRenderer skin3;
	SkinnedMeshRenderer skin4;
	SkinnedMeshRenderer skin5;
	MeshRenderer skin6;
	/// <summary>
	/// Turned on by Mat and off by DodgeA. Both update loops copy it onto dodgeSystem's active
	/// state.
	/// </summary>
	bool systemOn;
	/// <summary>
	/// Becomes true five seconds after enable, via Ready. Until then both update loops return
	/// before any AI logic runs.
	/// </summary>
	bool ready;
	EnemyAI.EnemyHealth ene;
	Vector3 dia;
	float diz;
	float enemyPos;
	Vector3 dia2;
	float diz2;
	float enemyPos2;
	Vector3 dia3;
	float diz3;
	float enemyPos3;
	GameObject rooter;
	/// <summary>
	/// True between BoxOn and BoxOff or AttackDelay. Update shows or hides the sword TrailEffect to
	/// match, and FixedUpdate disables the sword collider whenever it is false.
	/// </summary>
	bool colA;
	Transform p1;
	Transform p2;
	Transform p3;
	Transform p4;
	GameObject trailCollider;
	EnemyAI.EnemyHealth eneHealth1;
	float idleTime;
	float damOne;
	float deathAP;
	Tiny.Trail trailT;

	/// <summary>
	/// Starts the five-second Ready wait on every enable. A disable and re-enable restarts the
	/// coroutine, but it does not reset ready if ready was already true.
	/// </summary>
	private void OnEnable(){
		StartCoroutine("Ready");
	}
	protected virtual void Start () {
		bloodPos = transform.position+new Vector3 (0,0.5f,0);
		// Attack is a roll from 10 to 50 plus 1.5 times the static base. For example, a roll of 20
		// with a base of 10 gives 35. Defense is drawn from 0.2 to 1.
		enemyAttackPoint = Random.Range (10f, 50f) + GameManager1.enemyAttackPoint*1.5f;
		enemyDP = Random.Range (0.2f, 1f);
		// Gives each named child mesh its base material. bossM1 needs at least five entries, used
		// in the order armor, body, feet, head, leg. A missing child makes Find return null and
		// the GetComponent call throw.
		skin1 = transform.Find ("Sci_Fi_03_Armor").GetComponent<SkinnedMeshRenderer> ();
		skin1.material = bossM1 [0];
		skin2 = transform.Find ("Sci_Fi_03_Body").GetComponent<SkinnedMeshRenderer> ();
		skin2.material = bossM1 [1];
		skin3 = transform.Find ("Sci_Fi_03_Feet").GetComponent<SkinnedMeshRenderer> ();
		skin3.material = bossM1 [2];
		skin4 = transform.Find ("Sci_Fi_03_Head").GetComponent<SkinnedMeshRenderer> ();
		skin4.material = bossM1 [3];
		skin5 = transform.Find ("Sci_Fi_03_Leg").GetComponent<SkinnedMeshRenderer> ();
		skin5.material = bossM1 [4];
		chara = GetComponent <CharacterController> ();
		// The manager is found by object name. If it is absent, manager stays null, gameBegin
		// stays false, and both update loops return early every frame.
		gameManager = GameObject.Find ("GameManager");
		if (gameManager != null) {
			manager = gameManager.GetComponent<GameManager1> ();
		}
		anim = GetComponent<Animator> ();
		navMeshAgent = GetComponent<NavMeshAgent> ();
		audioSource = GetComponent<AudioSource> ();
		// Both fields hold the first AudioSource on this object, so footS and audioSource are the
		// same component.
		footS = GetComponent<AudioSource> ();
		dodgeSystem.SetActive (false);
		firePoint = transform.Find ("firePoint").gameObject;
		// The sword, shield, foot and trail parts are looked up only for Enemy-tagged objects.
		// With any other tag, swordB, shieldB, footB and trailT remain null.
		if(gameObject.CompareTag("Enemy")){
			sword = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordA").gameObject;
			swordB = sword.GetComponent<BoxCollider>();
			// The sword collider starts disabled so it deals no hits until BoxOn enables it.
			swordB.enabled=false;
			sword2 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordB").gameObject;
			p1=sword.transform.Find("P1").gameObject.transform;
			p2=sword.transform.Find("P2").gameObject.transform;
			p3=sword.transform.Find("P3").gameObject.transform;
			p4=sword.transform.Find("P4").gameObject.transform;
			trailT=sword2.GetComponent<Tiny.Trail> ();
			trailT.enabled = false;
			trails=sword2.GetComponent<TrailsFX.TrailEffect> ();
			shieldB = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_l/upperarm_l/lowerarm_l/hand_l/Shield").GetComponent<BoxCollider>();
			footB = transform.Find("root/pelvis/thigh_r/calf_r/foot_r").GetComponent<SphereCollider>();
		}
		// Looked up whatever the tag, so a SwordB child with a MeshRenderer must exist under the
		// right hand.
		skin6 = transform.Find("root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r/SwordB").GetComponent<MeshRenderer>();
		skin6.material = bossM3;
		eneHealth1 = GetComponent <EnemyAI.EnemyHealth> ();
		
	}

	private void Update(){
		// While airborne, the controller is pushed down by gravity and the agent is disabled,
		// which also makes FixedUpdate skip its navigation block.
		if (chara.isGrounded != true) {
			if (chara.isGrounded != true) {
				mov = Vector3.zero;
				mov.y -= gravity;
				chara.Move (mov * Time.deltaTime);
				navMeshAgent.enabled = false;
			}
			// This check sees the result of the Move just made. Once landed, the Rigidbody is made
			// kinematic and without gravity, and the agent is re-enabled. A Rigidbody component
			// must be present for this step.
			if (chara.isGrounded == true) {
				Rigidbody ri = GetComponent<Rigidbody> ();
				ri.useGravity = false;
				ri.isKinematic = true;
				navMeshAgent.enabled = true;
			}
		}
		if (manager != null) {
			gameBegin = manager.GameStart ();
			gameOver = manager.GameOverOK ();
		} 
		// The kill check runs before the start gate, so the Death trigger fires even before the
		// game starts or while ready is false.
		EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();
		killOnce = ene.KillOnce();
		if(killOnce == true) {
			anim.SetTrigger("Death");
			return;
		}
		// Refreshed every frame from the static value. EnemyHit passes it straight to TakeDamage.
		playerAP = GameManager1.currentAttackPoint;
		master = GameObject.FindGameObjectWithTag ("Player");
		if (master != null) {
			playerA = master.GetComponent<PlayerAction> ();
		}
			if (gameBegin == false || gameOver == true || ready==false) {
				return;
			}
		// attackOK mirrors whether the player's PlayerAction reports an attack. It gates the
		// reactive block and dodge choices in UpdateAttack.
		if (gameObject.CompareTag("Enemy")) {
			var playerObject = GameObject.FindGameObjectWithTag("Player");
			if (playerObject != null) {
				var pController = playerObject.GetComponent<PlayerAction>();
				if(pController != null) {
					attackOK = pController.AttackOK();
				}
			}
		}
		if (systemOn == true) {
			dodgeSystem.SetActive (true);
		} else {
			dodgeSystem.SetActive (false);
		}
		// Floors the computed damage at 5. For example, attackPoint2 of 3 against a defense of 8
		// gives -5, which becomes 5.
		realDamage = attackPoint2 - playerDP;
		if (realDamage <= 0) {
			realDamage = 5;
		}
		
		// Keeps the sword trail effect in step with colA each frame; the null check covers
		// non-Enemy tags.
		if (colA == true) {
			if (trails != null) {
				trails.enabled = true;
			}
		} else {
			if (trails != null) {
				trails.enabled = false;
			}
		}
		ene = GetComponent<EnemyAI.EnemyHealth>();
		killOnce = ene.KillOnce();
		playerDP = GameManager1.defensePoint;
		if (killOnce == true) {
			swordB.enabled = false;
		}
	}
	/// <summary>
	/// Returns the same flag as FireOK and Attack.
	/// </summary>
	public bool AttackR(){
		return fireOK;
	}
	public void AnimE(){
	}
	public void Reaction(){
		anim.SetTrigger ("React");
	}
	/// <summary>
	/// Coroutine started from OnEnable; it ends the warm-up by setting ready after five seconds.
	/// </summary>
	private IEnumerator Ready(){
		yield return new WaitForSeconds(5f);
		ready = true;
	}
	/// <summary>
	/// Main AI step. It gates on game state and ready, and runs any active strafe or back-step.
	/// Otherwise it measures distances to the player and friend, picks a target, chooses actions
	/// through UpdateAIStates and UpdateAttack, applies evasive movement and material swaps, and
	/// turns toward the target when not attacking.
	/// </summary>
	protected virtual void FixedUpdate () {
		if (manager != null) {
			gameBegin = manager.GameStart ();
			gameOver = manager.GameOverOK ();
		}
		EnemyAI.EnemyHealth ene = GetComponent<EnemyAI.EnemyHealth>();
		killOnce = ene.KillOnce();
		// Here the start gate comes before the kill check, the reverse of the order in Update.
		if (gameBegin == false || gameOver == true || ready==false) {
			return;
		}
			if (killOnce == true) {
				anim.SetTrigger("Death");
				return;
			}
		
		if (deathTime == true) {
			deathAP = 9999;
		} else {
			deathAP = 1;
		}
		if (navMeshAgent.isOnNavMesh == true) {
			if (rightWalk == true) {
			
				navMeshAgent.SetDestination (rightPos);
				if (player != null) {
					transform.LookAt (player.transform);
				}
				anim.SetBool ("Right", true);
				// Invoke is queued again on every fixed step while the flag stays set. The first
				// call clears the flag and cancels the later ones.
				Invoke ("RightEnd", 2f);
			}
			// Left strafe mirrors the right one with a 2-second end. Straight back-steps use 3
			// seconds. Diagonal back-steps draw a new delay between 2 and 3 seconds on every step,
			// so the earliest queued call ends them.
			if (leftWalk == true) {
			
				navMeshAgent.SetDestination (leftPos);
				if (player != null) {
					transform.LookAt (player.transform);
				}
				anim.SetBool ("Left", true);
				Invoke ("LeftEnd", 2f);
			}
			if (backWalk == true) {
			
				navMeshAgent.SetDestination (backPos);
				if (player != null) {
					transform.LookAt (player.transform);
				}
				anim.SetBool ("Back", true);
				Invoke ("BackEnd", 3f);
			}
			if (backWalkL == true) {
			
				navMeshAgent.SetDestination (backPosL);
				if (player != null) {
					transform.LookAt (player.transform);
				}
				anim.SetBool ("BackL", true);
				Invoke ("BackEndL", Random.Range (2f, 3f));
			}
			if (backWalkR == true) {
			
				navMeshAgent.SetDestination (backPosR);
				if (player != null) {
					transform.LookAt (player.transform);
				}
				anim.SetBool ("BackR", true);
				Invoke ("BackEndR", Random.Range (2f, 3f));
			}
		}
		// While any strafe or back-step runs, no new target or action is chosen this step.
		if (rightWalk == true || leftWalk == true || backWalkR == true || backWalkL == true || backWalk == true) {
			return;
		}
		// Computes distance as the square root of the squared length. When the tagged object is
		// missing, enemyPos or enemyPos3 keeps its previous value, which is 0 before any
		// measurement.
		actor = GameObject.FindGameObjectWithTag ("Player");
		if (actor != null) {
			dia = actor.transform.position - transform.position;
			diz = Vector3.SqrMagnitude (dia);
			enemyPos = Mathf.Sqrt (diz);
		}
		friend = GameObject.FindGameObjectWithTag("Friend");
		if (friend != null) {
			dia3 = friend.transform.position - transform.position;
			diz3 = Vector3.SqrMagnitude(dia3);
			enemyPos3 = Mathf.Sqrt(diz3);
		}
		// Falls back to a random pick whenever any of the three target references is empty.
		if ( enemyTarget == null || aimTarget == null ||player==null) {
			SearchEnemy2 ();
		}
		if (navMeshAgent.enabled == true) {
			if (gameObject.CompareTag ("Enemy") && navMeshAgent.isOnNavMesh == true) {
				if (enemyTarget != null) {
					// Chooses whichever of player and friend is nearer, if it is under 20 units.
					// For example, a player at 6 and a friend at 9 selects the player. Equal
					// distances select neither.
					if (enemyPos < enemyPos3 && enemyPos < 20) {
						player = null;
						player = actor;
						if (player != null) {
							aimTarget = actor.transform;
							enemyTarget = aimTarget;
						} 
						anim.SetBool ("Walk", true);
						navMeshAgent.SetDestination (enemyTarget.position);

						UpdateAttack ();
					}
					if (enemyPos > enemyPos3 && enemyPos3 < 20) {
						player = null;
						player = friend;
						if (player != null) {
							aimTarget = friend.transform;
							enemyTarget = aimTarget;
						} 
						anim.SetBool ("Walk", true);
						navMeshAgent.SetDestination (enemyTarget.position);

						UpdateAttack ();
					}
				}
			}
		}
		// Overwrites the serialized range every step, so UpdateAttack's first block always uses a
		// range of 0 to 10.
		maxShoothingDistance = 10f;
		minShoothingDistance = 0f;

		if (systemOn == true) {
			dodgeSystem.SetActive (true);
		} else {
			dodgeSystem.SetActive (false);
		}

		// Drops the target if it ever points at the boss itself.
		if (enemyTarget == gameObject.transform) {
			enemyTarget = null;
		}
		// A dash adds 0.06 units per step here. DFoward below adds 0.2 more when the player is
		// within 20, giving 0.26 per step, or 13 units a second at 50 steps per second.
		if (foward == true) {
			transform.position += transform.forward * 0.06f;
		}
		if (killOnce == true) {
			swordB.enabled = false;
			if (sword2 != null) {
				swordB2.enabled = false;
			}
		}
		if (colA == false) {
			if (swordB != null) {
				swordB.enabled = false;
			}
		}

		// Within 20 units of the player, the state update runs, then at most one evasive move
		// applies. Each move's block clears the other three flags, so if several are set, the back
		// dodge is checked first and wins.
		if (enemyPos < 20f) {
						UpdateAIStates ();
						anim.GetCurrentAnimatorClipInfo (0);

						// Restores the base materials and the controller only when no evasive flag
						// is set and skin6 still shows the swapped material, so the restore
						// happens once rather than every step.
						if (dodgeLOK != true && dodgeROK != true && dodgeOK != true && foward != true) {
							if (skin6.material != bossM3) {
								skin6.material = bossM3;
								skin1.material = bossM1 [0];
								skin2.material = bossM1 [1];
								skin3.material = bossM1 [2];
								skin4.material = bossM1 [3];
								skin5.material = bossM1 [4];
								chara.enabled = true;
							}
						}
						// A back dodge moves 0.5 units opposite the facing each step with the
						// controller off. For example, 10 steps move 5 units.
						if (dodgeOK == true) {
							skin1.material = bossM2;
							skin2.material = bossM2;
							skin3.material = bossM2;
							skin4.material = bossM2;
							skin5.material = bossM2;
							skin6.material = bossM2;
							dodgeROK = false;
							dodgeLOK = false;
							foward = false;
						
							chara.enabled = false;
							DBack ();
						}
						if (dodgeLOK == true) {
							skin1.material = bossM2;
							skin2.material = bossM2;
							skin3.material = bossM2;
							skin4.material = bossM2;
							skin5.material = bossM2;
							skin6.material = bossM2;
							dodgeROK = false;
							dodgeOK = false;
							foward = false;
						
							chara.enabled = false;
							DLeft ();
						}	
						if (dodgeROK == true) {
							skin1.material = bossM2;
							skin2.material = bossM2;
							skin3.material = bossM2;
							skin4.material = bossM2;
							skin5.material = bossM2;
							skin6.material = bossM2;
							dodgeLOK = false;
							dodgeOK = false;
							foward = false;
						
							chara.enabled = false;
							DRight ();
						}	
						if (foward == true) {
							skin1.material = bossM2;
							skin2.material = bossM2;
							skin3.material = bossM2;
							skin4.material = bossM2;
							skin5.material = bossM2;
							skin6.material = bossM2;
							dodgeLOK = false;
							dodgeROK = false;
							dodgeOK = false;
						
							chara.enabled = false;
							DFoward ();
						}	

				}
		// In FixedUpdate, deltaTime is the fixed step. With 0.02 and rotateSpeed 5, each step
		// covers a tenth of the remaining angle toward the target.
		if(fireOK == false && enemyTarget != null){
			Quaternion targetRotation = Quaternion.LookRotation (enemyTarget.position - transform.position);
			transform.rotation = Quaternion.Slerp (transform.rotation, targetRotation, Time.deltaTime * rotateSpeed);
		}
	}
	/// <summary>
	/// Enables the dodge system and puts every mesh on bossM2. DodgeA undoes both.
	/// </summary>
	public void Mat(){
		systemOn = true;
		skin1.material = bossM2;
		skin2.material = bossM2;
		skin3.material = bossM2;
		skin4.material = bossM2;
		skin5.material = bossM2;
		skin6.material = bossM2;
	}

	public GameObject Rooter(){
		return rooter;
	}
	/// <summary>
	/// Spawns the blade effect at firePoint and removes it after 0.6 seconds.
	/// </summary>
	public void BossBlade (){
		GameObject fp = Instantiate (bossBlade, firePoint.transform.position, firePoint.transform.rotation);
		Destroy (fp, 0.6f);
	}
	/// <summary>
	/// These four move the transform directly by a fixed amount, with no navigation or collision
	/// check, since FixedUpdate disables the controller first.
	/// </summary>
	private void DBack(){
		transform.position -= transform.forward * 0.5f;
	}
	private void DLeft(){
		transform.position -= transform.right * 0.5f;
	}
	private void DRight(){
		transform.position += transform.right * 0.5f;
	}
	private void DFoward(){
		transform.position += transform.forward * 0.2f;
	}
	private void Chara(){
		chara.enabled = true;
	}
	/// <summary>
	/// Same as BossBlade, but using the second blade prefab.
	/// </summary>
	public void Slash1 (){
		GameObject fp2 = Instantiate (bossBlade2, firePoint.transform.position, firePoint.transform.rotation);
		Destroy (fp2, 0.6f);
	}
	public void StaminaMinus(){
		
	}
	/// <summary>
	/// Cancels the copies queued on later steps and clears all five direction bools at once, but
	/// clears only its own flag.
	/// </summary>
	private void RightEnd(){
		CancelInvoke ("RightEnd");
		anim.SetBool ("Right", false);
		anim.SetBool ("Left", false);
		anim.SetBool ("Back", false);
		anim.SetBool ("BackL", false);
		anim.SetBool ("BackR", false);
		rightWalk = false;
	}
	private void LeftEnd(){
		CancelInvoke ("LeftEnd");
		anim.SetBool ("Right", false);
		anim.SetBool ("Left", false);
		anim.SetBool ("Back", false);
		anim.SetBool ("BackL", false);
		anim.SetBool ("BackR", false);
		leftWalk = false;
	}
	private void BackEnd(){
		CancelInvoke ("BackEnd");
		anim.SetBool ("Right", false);
		anim.SetBool ("Left", false);
		anim.SetBool ("Back", false);
		anim.SetBool ("BackL", false);
		anim.SetBool ("BackR", false);
		backWalk = false;
	}
	private void BackEndR(){
		CancelInvoke ("BackEndR");
		anim.SetBool ("Right", false);
		anim.SetBool ("Left", false);
		anim.SetBool ("Back", false);
		anim.SetBool ("BackL", false);
		anim.SetBool ("BackR", false);
		backWalkR = false;
	}
	private void BackEndL(){
		CancelInvoke ("BackEndL");
		anim.SetBool ("Right", false);
		anim.SetBool ("Left", false);
		anim.SetBool ("Back", false);
		anim.SetBool ("BackL", false);
		anim.SetBool ("BackR", false);
		backWalkL = false;
	}
	/// <summary>
	/// Fires the Block trigger only; it does not touch shieldOK or the shield collider.
	/// </summary>
	public void BlockAnim(){
		anim.SetTrigger ("Block");
	}
	public bool FireOK(){
		return fireOK;
	}
	public bool ShieldOK(){
		return shieldOK;
	}
	/// <summary>
	/// Plays the swing sound and spawns the same 0.6-second blade as BossBlade.
	/// </summary>
	public void SwordP(){
		audioSource.PlayOneShot (swordSwingSound);

		GameObject fp = Instantiate (bossBlade, firePoint.transform.position, firePoint.transform.rotation);
		Destroy (fp, 0.6f);
	}
	public void SwordP2(){
		audioSource.PlayOneShot (swordSwingSound);
	}
	public void FootP(){
		audioSource.PlayOneShot (footSound);
	}
	public void FootL(){
	}
	public void FootR(){
	}
	public void FootS(){
	}
	/// <summary>
	/// Null-checked because shieldB exists only for Enemy-tagged objects.
	/// </summary>
	public void SBoxOff(){
		if (shieldB != null) {
			shieldB.enabled = false;
		}
	}
	public void SBoxOn(){
		if(shieldB!=null){
			shieldB.enabled = true;
		}
	}
	/// <summary>
	/// Does nothing before the game starts, so colA, the trail and the collider keep their state
	/// until then. BoxOn has no such gate.
	/// </summary>
	public void BoxOff(){
		if (gameBegin == false) {
			return;
		}
		colA = false;
					if (trailT != null) {
						trailT.enabled = false;
					}
		swordB.enabled=false;
	}
	/// <summary>
	/// Needs swordB, which is assigned only for Enemy-tagged objects.
	/// </summary>
	public void BoxOn(){
		colA = true;
					if (trailT != null) {
						trailT.enabled = true;
					}
		swordB.enabled=true;
	}
	public bool Sword1(){
		return colA;
	}
	public void BoxOn2(){
		if (swordB2 != null) {
			swordB2.enabled=true;
		}
	}
	public void BoxOff2(){
		if (swordB2 != null) {
			swordB2.enabled=false;
		}
	}
	/// <summary>
	/// Spawns the crack effect at effectPoint and removes it after two seconds.
	/// </summary>
	public void Effect(){
		GameObject ce = Instantiate(crackEffect, effectPoint.transform.position, effectPoint.transform.rotation);
		Destroy (ce, 2f);
	}
	public void Land(){
	}
	private void ShieldDelay(){
		shieldOK = false;
	}
	private void KickDelay(){
		kickOK = false;
	}
	/// <summary>
	/// footB exists only for Enemy-tagged objects, so these two need that tag.
	/// </summary>
	public void FootBOff(){
		footB.enabled = false;
	}
	public void FootBOn(){
		footB.enabled = true;
	}
	/// <summary>
	/// r runs from 0 to 9. Values 0 to 2, three in ten, pick the player; values 3 to 9, seven in
	/// ten, pick the friend. With no friend, player becomes null and enemyTarget takes whatever
	/// aimTarget already held.
	/// </summary>
	private void SearchEnemy2(){
		int r = Random.Range(0, 10);
		if (r < 3) {
			player=actor;
			if (player != null) {
				aimTarget = player.transform;
				enemyTarget = aimTarget;
			}
			return;
		}
		if (r >= 3) {
			player = friend;
			if (friend != null) {
				aimTarget = player.transform;
			}
			enemyTarget = aimTarget;
			return;
		}
	}
	public float AttackReturn(){
		return enemyAttackPoint;
	}
	public float DefenseReturn(){
		return enemyDP;
	}
	/// <summary>
	/// Clears all five movement flags at once without resetting the Animator bools or cancelling
	/// queued End calls.
	/// </summary>
	public void BackA(){
		backWalk = false;
		backWalkL = false;
		backWalkR = false;
		leftWalk = false;
		rightWalk = false;
	}
	/// <summary>
	/// With a target and backMove false, it hands off to UpdateFollow. With no target, it only sets
	/// the agent to run speed. With a target and backMove true, it does nothing.
	/// </summary>
	protected virtual void UpdateAIStates() {
		if (killOnce == true) {
			anim.SetTrigger("Death");
			return;
		}
		if (enemyTarget == null || backMove == false) {
			if (enemyTarget != null) {
				UpdateFollow ();
				return;
			}
			navMeshAgent.speed = runSpeed;
		}
	}
	/// <summary>
	/// For example, a target 6 units away gives runSpeed 3, and one 12 units away, past
	/// followSprintDistance, leaves the speed unchanged. In every band it then goes on to
	/// UpdateAttack.
	/// </summary>
	protected virtual void UpdateFollow() {
			if (killOnce == true) {
				anim.SetTrigger("Death");
				return;
			}
		if (enemyTarget == null || backMove == true||navMeshAgent.enabled==false||deathOK==true) {
			return;
		}
		this.distance = Vector3.Distance(this.transform.position, enemyTarget.position);
		navMeshAgent.stoppingDistance = stoppingFollowDistance;
		if (this.distance <= followWalkDistance) { 
			navMeshAgent.speed = walkSpeed; 
		}
		else if (this.distance <= followRunDistance) { 
			navMeshAgent.speed = runSpeed; 
		}
		else if (this.distance <= followSprintDistance) { 
			navMeshAgent.speed = sprintSpeed; 
		}
		UpdateAttack();
	}

	/// <summary>
	/// Runs two action blocks, one within 0 to 10 units and one within 0.5 to 7, plus a dash roll
	/// between them. In each block, random from 0 to 109 maps to bands: under 40 attack, 40 to 44
	/// shield, 45 to 54 dodge if closer than 2, 55 to 59 right strafe, 65 to 69 left strafe, 75 to
	/// 79, 85 to 89 and 95 to 99 back-steps when close, and 100 and up a reaction roll. Gaps such
	/// as 60 to 64 do nothing. Flags set earlier in a call block later branches.
	/// </summary>
	private void UpdateAttack() {
			if (killOnce == true) {
				anim.SetTrigger("Death");
				return;
			}
		if (enemyTarget == null || navMeshAgent.enabled == false||navMeshAgent.isOnNavMesh==false) {
			return;
		}
		this.distance = Vector3.Distance(this.transform.position, enemyTarget.position);

		if (this.distance > 0 && this.distance < maxShoothingDistance) {
			int random = Random.Range (0, 110);
					// Attack branch: it requires that no attack, block, dodge or dash is already
					// running.
					if (random < 40 && fireOK == false && shieldOK == false && dodgeLOK != true && dodgeROK != true && dodgeOK != true && foward != true) {
				int random2 = Random.Range (1, 6);
				if (random2 < 6) {
					
							navMeshAgent.isStopped = true;
							anim.SetTrigger ("Fire");
							fireOK = true;
						
				} else if (random2 >= 6 && random2 <= 10) {
					fireOK = true;
					anim.SetTrigger ("Combo");
				} else {
					fireOK = true;
					anim.SetTrigger ("Combo2");
				}
					}
					if (random >= 40 && random < 45 && shieldOK == false && fireOK != true && dodgeOK != true && dodgeROK != true && dodgeLOK != true && foward != true) {
						
							navMeshAgent.isStopped = true;
							anim.SetTrigger ("Shield");
							shieldOK = true;
						
					}
					if (random >= 45 && random < 55 && dodgeOK==false&&distance<2f&&fireOK!=true&&shieldOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&foward!=true) {
						
							dodgeOK = true;
							anim.SetTrigger ("Dodge");
						
					}
					if (random >= 55 && random < 60&&rightWalk==false&&leftWalk==false&&fireOK!=true&&shieldOK!=true&&backWalk!=true&&backWalkL!=true&&backWalkR!=true){
						
							// Random.Range(1, 2) on ints returns 1, so the goal is 1 unit to the
							// right and 5 ahead of the boss.
							rightPos = transform.position + transform.right * 1 * Random.Range (1, 2) + transform.forward * 5;
							anim.SetBool ("Walk", false);
							walkOK = false;
							rightWalk = true;
						
					}
					if (random >= 65 && random < 70&&leftWalk==false&&rightWalk==false&&fireOK!=true&&shieldOK!=true&&backWalk!=true&&backWalkL!=true&&backWalkR!=true){
						
							leftPos = transform.position - transform.right * 1 * Random.Range (1, 2) + transform.forward * 5;
							anim.SetBool ("Walk", false);
							walkOK = false;
							leftWalk = true;
						
					}
					if (random >= 75 && random < 80&&leftWalk==false&&rightWalk==false&&fireOK!=true&&shieldOK!=true&&backWalk!=true&&distance<1.5f&&backWalkR!=true&&backWalkL!=true){
						
							// Range(2, 4) on ints yields 2 or 3, so the goal is 2 or 3 units
							// behind.
							backPos = transform.position - transform.forward * 1 * Random.Range (2, 4);
							anim.SetBool ("Walk", false);
							walkOK = false;
							backWalk = true;
						
					}
					if (random >= 85 && random < 90&&leftWalk==false&&rightWalk==false&&fireOK!=true&&shieldOK!=true&&backWalk!=true&&distance<1.5f&&backWalkL!=true&&backWalkR!=true){
						
							// The goal is 2 or 3 units back and 2 or 3 units left, each drawn
							// separately.
							backPosL = transform.position - transform.forward * 1 * Random.Range (2, 4) -transform.right * Random.Range (2, 4);
							anim.SetBool ("Walk", false);
							walkOK = false;
							backWalkL = true;
						
					}
					if (random >= 95 && random < 100&&leftWalk==false&&rightWalk==false&&fireOK!=true&&shieldOK!=true&&backWalk!=true&&distance<1.5f&&backWalkL!=true&&backWalkR!=true){
						
							backPosR = transform.position - transform.forward * 1 * Random.Range (1, 2) +transform.right * Random.Range (2, 4);
							anim.SetBool ("Walk", false);
							walkOK = false;
							backWalkR = true;
						
					}
			// Reaction roll with ranR from 0 to 7. Values 0 to 3 give a shield, back dodge, left
			// dodge or right dodge, but only while the player attacks. Values 4 and 5 give the two
			// combos, and 6 and 7 give Fire, whatever the player is doing.
			if (random >= 100) {
				int ranR = Random.Range (0, 8);
				
				if (attackOK == true && ranR == 0 &&shieldOK != true&&fireOK != true&&dodgeLOK != true&&dodgeROK != true&&dodgeOK != true&&foward != true) {
					
						navMeshAgent.isStopped = true;
						anim.SetTrigger ("Shield");
						shieldOK = true;
					
				}
				if (attackOK == true && ranR == 1 && dodgeOK == false&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&foward!=true) {
					
						dodgeOK = true;
						anim.SetTrigger ("Dodge");
					
				}
				if (attackOK == true && ranR == 2 && dodgeLOK == false&&shieldOK!=true&&fireOK!=true&&dodgeROK!=true&&dodgeOK!=true&&foward!=true) {
					
						dodgeLOK = true;
						anim.SetTrigger ("DodgeL");
					
				}
				if (attackOK == true && ranR == 3 && dodgeROK == false&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
					
						dodgeROK = true;
						anim.SetTrigger ("DodgeR");
					
				}
				
				if ( ranR == 4 && dodgeROK == false&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
					fireOK = true;
					anim.SetTrigger ("Combo");
				}
				if ( ranR == 5 && dodgeROK == false&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
					fireOK = true;
					anim.SetTrigger ("Combo2");
				}
				if ( ranR >= 6 && dodgeROK == false&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
						
						navMeshAgent.isStopped = true;
						anim.SetTrigger ("Fire");
						fireOK = true;
					
					
				}
			}
		}
		// randomB runs from 0 to 149, so a dash starts about 20 times in 150 when the target is
		// 4.5 to 10 units away and no action is active.
		int randomB = Random.Range (0, 150);
		if (randomB < 20&&foward==false&&fireOK!=true&&shieldOK!=true&&distance>4.5f&&distance<10f&&dodgeLOK!=true&&dodgeROK!=true&&dodgeOK!=true) {

			foward = true;
			anim.SetTrigger ("Foward");

		}
		// Second block with the same bands but a range of 0.5 to 7. Its shield branch also
		// requires the Enemy tag, and its straight back-step needs a distance under 1.
		if (distance <= 7f && distance > 0.5f) {
			int random = Random.Range (0, 110);
			if (random < 40&&dodgeROK!=true&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
				int random2 = Random.Range (1, 6);
				if (random2 < 6) {
					navMeshAgent.isStopped = true;
					anim.SetTrigger ("Fire");
					fireOK = true;
					
				} else if (random2 >= 6 && random2 <= 10) {
					fireOK = true;
					anim.SetTrigger ("Combo");
				} else {
					fireOK = true;
					anim.SetTrigger ("Combo2");
				}
			}
			if (gameObject.CompareTag ("Enemy")) {
				if (random >= 40 && random < 45 && dodgeROK != true && shieldOK != true 
					&& fireOK != true && dodgeLOK != true && dodgeOK != true && foward != true) {
					navMeshAgent.isStopped = true;
					anim.SetTrigger ("Shield");
					shieldOK = true;

				}
			}
			if (random >= 45 && random < 55 && dodgeOK == false 
				&& distance < 2 && fireOK != true && shieldOK != true && fireOK != true 
				&& dodgeLOK != true && dodgeROK != true && foward != true) {
				
					dodgeOK = true;
					anim.SetTrigger ("Dodge");
				
			}
			if (random >= 55 && random < 60 && rightWalk == false && leftWalk == false
				 && fireOK != true && shieldOK != true && backWalk != true && backWalkL != true && backWalkR != true) {
				
					rightPos = transform.position + transform.right * 1 * Random.Range (1, 2) + transform.forward * 5;
					anim.SetBool ("Walk", false);
					walkOK = false;
					rightWalk = true;
				
			}
			if (random >= 65 && random < 70 && leftWalk == false && rightWalk == false 
				&& fireOK != true && shieldOK != true && backWalk != true && backWalkL != true && backWalkR != true) {
				
					leftPos = transform.position - transform.right * 1 * Random.Range (1, 2) + transform.forward * 5;
					anim.SetBool ("Walk", false);
					walkOK = false;
					leftWalk = true;
				
			}
			if (random >= 75 && random < 80 && leftWalk == false && rightWalk == false 
				&& fireOK != true && shieldOK != true && backWalk != true && distance < 1&&backWalkR!=true&&backWalkL!=true) {
				
					backPos = transform.position - transform.forward * 1 * Random.Range (2, 4);
					anim.SetBool ("Walk", false);
					walkOK = false;
					backWalk = true;
				
			}
			if (random >= 85 && random < 90 && leftWalk == false && rightWalk == false 
				&& fireOK != true && shieldOK != true && backWalk != true && distance < 1.5f&&backWalkL!=true&&backWalkR!=true) {
				
					backPosL = transform.position - transform.forward * 1 * Random.Range (2, 4) - transform.right * Random.Range (2, 4);
					anim.SetBool ("Walk", false);
					walkOK = false;
					backWalkL = true;
				
			}
			if (random >= 95 && random < 100 && leftWalk == false && rightWalk == false 
				&& fireOK != true && shieldOK != true && backWalk != true && distance < 1.5f&&backWalkL!=true&&backWalkR!=true) {
				
					backPosR = transform.position - transform.forward * 1 * Random.Range (1, 2) + transform.right * Random.Range (2, 4);
					anim.SetBool ("Walk", false);
					walkOK = false;
					backWalkR = true;
				
			}
			if (random >= 100) {
				int ranR = Random.Range (0, 8);
				
				if (attackOK == true && ranR == 0&&dodgeROK!=true&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
					
						navMeshAgent.isStopped = true;
						anim.SetTrigger ("Shield");
						shieldOK = true;
					
				}
				if (attackOK == true && ranR == 1 && shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&dodgeOK!=true&&foward!=true) {
					
						dodgeOK = true;
						anim.SetTrigger ("Dodge");
					
				}
				if (attackOK == true && ranR == 2&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&dodgeOK!=true&&foward!=true) {
					
						dodgeLOK = true;
						anim.SetTrigger ("DodgeL");
					
				}
				if (attackOK == true && ranR == 3 && shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&dodgeOK!=true&&foward!=true) {
					
						dodgeROK = true;
						anim.SetTrigger ("DodgeR");
					
				}
				if ( ranR == 4 && fireOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&foward!=true&&shieldOK!=true&&dodgeOK!=true) {
					fireOK = true;
					anim.SetTrigger ("Combo");
				}
				if ( ranR == 5 && fireOK!=true&&dodgeLOK!=true&&dodgeROK!=true&&foward!=true&&shieldOK!=true&&dodgeOK!=true) {
					fireOK = true;
					anim.SetTrigger ("Combo2");
				}
				if ( ranR >= 6 && dodgeROK!=true&&shieldOK!=true&&fireOK!=true&&dodgeLOK!=true&&dodgeOK!=true&&foward!=true) {
					
						navMeshAgent.isStopped = true;
						anim.SetTrigger ("Fire");
						fireOK = true;
					
					
				}
			}
		}
	}
	/// <summary>
	/// Sets the flag that BigDamage reports; BigDOff clears it.
	/// </summary>
	public void BigDOn(){
		bigDamage = true;
	}

	public void BigDOff(){
		bigDamage = false;
	}
	public void EraseEnd(){
		
	}
	/// <summary>
	/// Dodge1 to Dodge4 each re-enable the controller and clear one evasive flag. Once no flag
	/// remains, FixedUpdate's restore block swaps the materials back.
	/// </summary>
	public void Dodge1(){
		chara.enabled = true;
		dodgeOK = false;
	}
	public void Dodge2(){
		chara.enabled = true;
		dodgeLOK = false;
	}
	public void Dodge3(){
		chara.enabled = true;
		dodgeROK = false;
	}
	public void Dodge4(){
		chara.enabled = true;
		foward = false;
	}
	public void BashReact(){
		anim.SetTrigger ("BashR");
	}
	public void BBoxOn(){
	}
	public void BBoxOff(){
	}
	/// <summary>
	/// Ends every evasive state at once and restores the base materials, null-checking each mesh so
	/// it is harmless before Start.
	/// </summary>
	public void DodgeA(){
		systemOn = false;
		if (skin6 != null) {
			skin6.material = bossM3;
		}
		if (skin1 != null) {
			skin1.material = bossM1[0];
		}
		if (skin2 != null) {
			skin2.material = bossM1[1];
		}
		if (skin3 != null) {
			skin3.material = bossM1[2];
		}
		if (skin4 != null) {
			skin4.material = bossM1[3];
		}
		if (skin5 != null) {
			skin5.material = bossM1[4];
		}
		dodgeROK = false;
		dodgeOK = false;
		dodgeLOK = false;
		foward = false;
	}
	public void ShieldE(){
		shieldOK = false;
	}
	private void DodgeDelayR(){
		dodgeROK = false;
	}
	private void DodgeDelayL(){
		dodgeLOK = false;
	}
	private void FowardDelay(){
		foward = false;
	}
	public bool Attack(){
		return fireOK;
	}
	private void DodgeDelay(){
		dodgeOK = false;
	}
	/// <summary>
	/// Clears colA directly because BoxOff returns early before the game starts.
	/// </summary>
	public void AttackDelay(){
		fireOK = false;
		colA = false;
		BoxOff ();
	}
	public bool Shield(){
		return shieldOK;
	}
	public void AttackMinus(){
		
	}
	public void DefenseMinus(){
		
	}
	public void AvoidanceMinus1(){
		
	}
	public void AvoidanceMinus2(){
		
	}
	public bool BigDamage(){
		return bigDamage;
	}
	public void AvoidanceMinus3(){
		
	}
	public void DodgeN(){
		
	}
	/// <summary>
	/// Only re-fires the Death trigger on contact after death; other contacts are ignored.
	/// </summary>
	private void OnTriggerEnter (Collider other) {
		if (killOnce == true) {
			anim.SetTrigger("Death");
			return;
		}
	}
	/// <summary>
	/// Makes the hitter's root object the new target. The first block sets damageOnce, so the
	/// second runs only when the shield is up. Unshielded hits pass playerAP and the hitter's
	/// BoxCollider to TakeDamage. Shielded ones spawn the blade effect, play the block sound and
	/// fire Break. No timer clears damageOnce here; only DamageOff or DamageDelay does.
	/// </summary>
	public void EnemyHit(GameObject other){
		if (damageOnce == false) {
			if (shieldOK == false) {
				damageOnce = true;
				player = null;
				enemyTarget = null;
				player = other.gameObject.transform.root.gameObject;
				enemyTarget = player.transform;
				if (player.tag == "Player") {
					PlayerAction pl = player.GetComponent<PlayerAction> ();
				}
				anim.SetTrigger ("Damage");
				// Blood is shown 0.5 above where the boss stands when hit.
				bloodPos = transform.position+new Vector3 (0,0.5f,0);
				eneHealth1.TakeDamage (bloodPos, bloodPos, playerAP, other.gameObject.GetComponent<BoxCollider> (), null);
			}
		}

		if (damageOnce == false) {
			if (shieldOK == true) {
				damageOnce = true;
				player = null;
				enemyTarget = null;
				player = other.gameObject.transform.root.gameObject;
				enemyTarget = player.transform;
				GameObject be = Instantiate (bladeEffect, other.gameObject.transform.position, transform.rotation);
				Destroy (be, 0.8f);
				anim.SetTrigger ("Break");
				audioSource.PlayOneShot (blockSound);
			}
		}
	}

	/// <summary>
	/// Requires a TrailCollider on other and uses its Rooter as the target. Damage is playerAP
	/// minus enemyDP: for example, 30 minus 0.5 gives 29.5, applied 0.5 above the hit point.
	/// damageOnce clears 0.25 seconds later through DamageDelay.
	/// </summary>
	public void EnemyHit2(Vector3 hitPoint, GameObject other){
		if (killOnce == true) {
			anim.SetTrigger("Death");
			return;
		}
		if (damageOnce == false) {
			if (shieldOK == false) {
				damageOnce = true;
				player = other.gameObject.GetComponent<TrailCollider>().Rooter();

					other.gameObject.GetComponent<TrailCollider>().Off();


				enemyTarget = player.transform;
					// playerA comes from Update's lookup of the Player-tagged object.
					playerA.SwordDamageGunStaminaPlus();
				anim.SetTrigger("Damage");
				GetComponent<EnemyAI.EnemyHealth>().TakeDamage(hitPoint+new Vector3(0f, 0.5f, 0f), hitPoint, playerAP-enemyDP, other.gameObject.GetComponent<MeshCollider>(), null);
				Invoke("DamageDelay", 0.25f);
			}
		}

		if (damageOnce == false) {
			if (shieldOK == true) {
				damageOnce = true;
				player = other.gameObject.GetComponent<TrailCollider>().Rooter();

				other.gameObject.GetComponent<TrailCollider>().Off();


				// The target taken from Rooter is replaced by the root of the hitting object two
				// lines later.
				enemyTarget = player.transform;
				player = other.gameObject.transform.root.gameObject;
				enemyTarget = player.transform;
				GameObject be = Instantiate (bladeEffect, other.gameObject.transform.position, transform.rotation);
				Destroy (be, 0.8f);
				anim.SetTrigger ("SDamage");
				audioSource.PlayOneShot (blockSound);
				Invoke("DamageDelay", 0.25f);
			}
		}
	}

	/// <summary>
	/// Touching a Friend-tagged body starts a back dodge unless one is already running. It stops
	/// the walk animation and plays effectSound with the pitch raised to 2 around the call.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (gameObject.CompareTag ("Enemy")) {
			if (collision.gameObject.CompareTag ("Friend") && dodgeOK != true) {
				dodgeOK = true;
				footS.pitch = 2f;
				footS.PlayOneShot (effectSound);
				footS.pitch = 1f;
				anim.SetBool ("Walk", false);
				anim.SetTrigger ("Dodge");
			}
		}
	}
	public void AttackNumberPlus(){
	}
	public void DodgeNumberPlus(){
		
	}
	/// <summary>
	/// Re-arms hit detection for EnemyHit and EnemyHit2.
	/// </summary>
	public void DamageOff(){
		damageOnce = false;
	}
	public void BreakOff(){
		breakOn = false;
	}
	private void BreakDelay(){
		breakOn = false;
	}
	/// <summary>
	/// Once the boss is dead, damageOnce stays set, so no further hits are accepted.
	/// </summary>
	private void DamageDelay(){
		if (killOnce == true) {
			anim.SetTrigger("Death");
			return;
		}
		damageOnce = false;
	}

	/// <summary>
	/// Null for objects not tagged Enemy, since Start only looks the shield up under that tag.
	/// </summary>
	public BoxCollider ShieldB(){
		return shieldB;
	}
}
