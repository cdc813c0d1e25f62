/*
 * Tracks an enemy or friendly NPC's hit points, reacts to hits with sounds and effects, and runs a
 * timed death that ends in a dissolve and destruction. Start sets health from GameManager1 values
 * by tag and prefab name, spawns the health HUD and sets each body material's _BurnAmount to zero.
 * The TakeDamage variants subtract damage only on Enemy-tagged objects, award experience through
 * GameManager1 and call Kill once health reaches zero. Kill or Kill2 schedule RealDeath, which
 * reports the kill and sets erasing. Update then raises _BurnAmount every frame until it reaches
 * 1, may drop a battery, and destroys the object.
 */
using UnityEngine;

namespace EnemyAI
{
    /// <summary>
    /// Enemy Health class.
    /// This class represents a NPC's hitpoints and weak points.
    /// 
    /// It provides functions for taking different damage and death.
    /// </summary>
    public class EnemyHealth : HealthManager
    {
        #region Fields

        
        /// <summary>
        /// Scaled in Start by tag and prefab name. It is lowered only by the TakeDamage variants on
        /// Enemy-tagged objects, and reset by LevelUp, HouseMaxHealth and LoadHouseSet.
        /// </summary>
        [Tooltip("The current NPC health.")]
        private float health;

        
        [Tooltip("The NPC health HUD prefab.")]
        public GameObject healthHUD;

        /// <summary>
        /// Spawned as a child of this NPC on every hit and never destroyed on its own, so the
        /// copies last until the NPC object is destroyed.
        /// </summary>
        [Tooltip("The game object particle emitted when hit.")]
        public GameObject bloodSample;

        [Tooltip("Use headshot damage multiplier?")]
        public bool headshot;

        #endregion Fields

        #region Private Fields

        /// <summary>
        /// The maximum health of the NPC.
        /// </summary>
        private float houseMaxHealth;

        /// <summary>
        /// The total health of the NPC, used for tracking percentage of current health.
        /// </summary>
        private float totalHealth;

        /// <summary>
        /// The NPC's weapon.
        /// </summary>
        private Transform weapon;

        /// <summary>
        /// The transform of the HUD used when taking damage.
        /// </summary>
        private Transform hud;

        /// <summary>
        /// The transform of the healthbar.
        /// </summary>
        private RectTransform healthBar;

        /// <summary>
        /// The original scale of the health bar UI when health was maximum.
        /// </summary>
        private float originalBarScale;

        /// <summary>
        /// The healthbar UI.
        /// </summary>
        private HealthBillboardManager healthUI;

        /// <summary>
        /// Reference to the NPCs animator.
        /// </summary>
        private Animator anim;

        /// <summary>
        /// Reference to the StateController.
        /// </summary>
        private StateController controller;
        private GameObject gameManager;
        private GameObject gameManager2;
        private GameManager1 manager;
        private AudioSource audioSource;
        public AudioClip damageSound, damageSound2;
        public GameObject damageEffect2;
        public AudioClip damageSoundGun;
        public AudioClip[] deathSound;
        public GameObject deathEffect;
        public GameObject damageEffect, damageEffectGun;
        /// <summary>
        /// Start and Update refill these slots from the first material of each body's
        /// SkinnedMeshRenderer. The enemyMat2 and enemyBody2 pair is only touched for Enemy1(Clone)
        /// and Enemy2B(Clone).
        /// </summary>
        public Material[] enemyMat, enemyMat2;
        public GameObject[] enemyBody, enemyBody2;
        public GameObject battery;
        /// <summary>
        /// Set by the first Kill or Kill2 call. Once it is true, every TakeDamage variant returns
        /// at once and later Kill calls skip their effects and scheduling.
        /// </summary>
        private bool killOnce;
        private bool awake;
        private bool rageSword;
        private int playerAP, playerDP;
        private int currentFloor;

        private GameObject player;
        private bool awakePlayer;

        private bool deathOnce;
        private bool whichMode;

        private bool deathTime;
        /// <summary>
        /// Set by EraseBegin or RealDeath. While it is true on an Enemy-tagged object, Update
        /// drives the dissolve through eraseNumber.
        /// </summary>
        private bool erasing;
        private float eraseNumber;

        /// <summary>
        /// Holds this NPC's own GameObject from Start onward and is returned by Rooter(). It is
        /// null if read before Start runs.
        /// </summary>
        private GameObject rooter;

        private GameObject hPoint;

        private CharacterController chara;

        public GameObject bloodEffect;

        #endregion Private Fields

        #region Functions

        // Use this for initialization
        private void Start()
        {
            

            // Enemy3 clones and objects not tagged Enemy skip the material reset entirely, so
            // their _BurnAmount is left as authored.
            if ((gameObject.tag == "Enemy"&&name!="Enemy3(Clone)"))
            {
                // Enemy1 and Enemy2B clones use a second set of body meshes, handled in the else
                // branch.
                if (name != "Enemy1(Clone)" && name != "Enemy2B(Clone)")
                {
                    for (int i = 0; i < enemyBody.Length; i++)
                    {
                        for (int j = 0; j < enemyMat.Length; j++)
                        {
                            // Reading materials from the renderer gives this renderer's own
                            // material instances. Setting _BurnAmount to 0 makes each body start
                            // fully visible before any dissolve.
                            enemyMat[j] = enemyBody[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];


                            enemyMat[j].SetFloat("_BurnAmount", 0f);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < enemyBody.Length; i++)
                    {
                        for (int j = 0; j < enemyMat.Length; j++)
                        {
                            enemyMat[j] = enemyBody[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];
                            enemyMat[j].SetFloat("_BurnAmount", 0f);
                        }
                    }

                    for (int i = 0; i < enemyBody2.Length; i++)
                    {
                        for (int j = 0; j < enemyMat2.Length; j++)
                        {
                            enemyMat2[j] = enemyBody2[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];
                            enemyMat2[j].SetFloat("_BurnAmount", 0f);
                        }
                    }
                }
            }

            rooter = this.gameObject;
            
            chara = GetComponent<CharacterController>();


            if (gameObject.CompareTag("Enemy"))
            {
                // Health scales with the current level, for example enemyHPMax 100 at m_level 3
                // gives 300.
                health = GameManager1.enemyHPMax * GameManager1.m_level;
            }

            // Applied after the level scaling, so the example's 300 becomes 360 for an Enemy6
            // clone.
            if (name == "Enemy6(Clone)")
            {
                health *= 1.2f;
            }

            if (gameObject.tag == "Friend")
            {
                // Friends get a very large pool. The TakeDamage variants only subtract on
                // Enemy-tagged objects anyway, so a friend never reaches zero through them.
                health = 1000000000f;
            }



            audioSource = GetComponent<AudioSource>();
            // The scene needs an object named GameManager carrying GameManager1. Without it, the
            // next line throws and the rest of Start never runs.
            gameManager = GameObject.Find("GameManager");
            manager = gameManager.GetComponent<GameManager1>();
            // Spawn the HUD prefab
            hud = Instantiate(healthHUD, transform).transform;
            // Captured after all scaling above, so UpdateHealthBar's ratio starts at 1.
            totalHealth = health;
            healthBar = hud.transform.Find("Bar").GetComponent<RectTransform>();
            healthUI = hud.GetComponent<HealthBillboardManager>();
            // Width of the bar at full health. LevelUp keeps this value even after it spawns a new
            // HUD.
            originalBarScale = healthBar.sizeDelta.x;
            anim = GetComponent<Animator>();
        }

        private void Update()
        {
           
            player = GameObject.FindGameObjectWithTag("Player");

            

            if (gameObject.tag=="Enemy"&&erasing==true)
            {
                // At 0.3 per second, eraseNumber goes from 0 to 1 in about 3.3 seconds.
                eraseNumber += 0.3f * Time.deltaTime;
               

                if (name != "Enemy3(Clone)")
                {
                    if (name != "Enemy1(Clone)" && name != "Enemy2B(Clone)")
                    {
                        for (int i = 0; i < enemyBody.Length; i++)
                        {
                            for (int j = 0; j < enemyMat.Length; j++)
                            {
                                enemyMat[j] = enemyBody[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];


                                enemyMat[j].SetFloat("_BurnAmount", eraseNumber);
                            }
                        }
                    }
                    else
                    {
                        for (int i = 0; i < enemyBody.Length; i++)
                        {
                            for (int j = 0; j < enemyMat.Length; j++)
                            {
                                enemyMat[j] = enemyBody[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];
                                enemyMat[j].SetFloat("_BurnAmount", eraseNumber);
                            }
                        }

                        for (int i = 0; i < enemyBody2.Length; i++)
                        {
                            for (int j = 0; j < enemyMat2.Length; j++)
                            {
                                enemyMat2[j] = enemyBody2[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];
                                enemyMat2[j].SetFloat("_BurnAmount", eraseNumber);
                            }
                        }
                    }
                }


                // Once the dissolve is complete, the value is clamped and the object is removed.
                if (eraseNumber>=1f)
                {
                    eraseNumber = 1;

                    // The integer overload excludes the upper bound, so values 0 to 4 are possible
                    // and a battery drops one time in five, half a unit above the NPC.
                    if (Random.Range(0, 5) == 0)
                    {
                        Instantiate(battery, this.transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity);
                    }

                    if (name != "Enemy3(Clone)")
                    {
                        if (name != "Enemy1(Clone)" && name != "Enemy2B(Clone)")
                        {
                            for (int i = 0; i < enemyBody.Length; i++)
                            {
                                for (int j = 0; j < enemyMat.Length; j++)
                                {
                                    enemyMat[j] = enemyBody[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];


                                    enemyMat[j].SetFloat("_BurnAmount", 1f);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < enemyBody.Length; i++)
                            {
                                for (int j = 0; j < enemyMat.Length; j++)
                                {
                                    enemyMat[j] = enemyBody[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];
                                    enemyMat[j].SetFloat("_BurnAmount", 0f);
                                }
                            }

                            for (int i = 0; i < enemyBody2.Length; i++)
                            {
                                for (int j = 0; j < enemyMat2.Length; j++)
                                {
                                    enemyMat2[j] = enemyBody2[i].gameObject.GetComponent<SkinnedMeshRenderer>().materials[0];
                                    enemyMat2[j].SetFloat("_BurnAmount", 0f);
                                }
                            }
                        }
                    }

                    // Destroy takes effect at the end of the frame, so this Update does not run
                    // again and the battery roll happens only once.
                    Destroy(this.gameObject);
                }
            }


            

        }

        public GameObject Rooter()
        {
            return rooter;
        }
        public bool DeathOnce()
        {
            return deathOnce;
        }

        /// Called by bullets and other weapons to subtract their damage from the total health of the NPC.
        /// <param name="location">Location (Vector3).</param>
        /// <param name="direction">Direction (Vector3).</param>
        /// <param name="damage">Damage (float).</param>
        /// <param name="bodyPart">Body part (Collider).</param>
        /// <param name="origin">The GameObject that dealt the damage (optional).</param>
        public override void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
        {
            

            // After Kill or Kill2 has run, further hits make no sound, effect or experience.
            if (killOnce)
            {
                return;
            }

            if (name != "Enemy3(Clone)")
            {
                // Enemy3 clones get no blood effect but still get the damage sound and effect
                // below. Both effects are removed after 0.6 seconds.
                Destroy(Instantiate(bloodEffect, location, transform.rotation), 0.6f);
            }

            audioSource.PlayOneShot(damageSound);

            Destroy(Instantiate(damageEffect, location, transform.rotation), 0.6f);

            // Instantiate the blood/damage particles at the hit location.
            var blood = Instantiate(bloodSample, location, Quaternion.LookRotation(-direction), transform);
                           
         
            // Subtract the damage value from the health value.
            if (gameObject.CompareTag("Enemy"))
            {
                // Experience is granted per hit, not per point of damage. At m_level 4, each hit
                // adds between 2 and 6.
                health -= damage;
                float exp = GameManager1.m_level * Random.Range(0.5f, 1.5f);
                manager.AddExp(exp);
            }

            // If the NPC is still alive...
            if (!dead && gameObject.tag != "Friend")
            {
                // Show the HUD.
                healthUI.SetVisible();
                // Update the health bar UI.
                UpdateHealthBar();
            }

            // If the NPC isn't dead and his health is less than or equal to 0...
            if (health <= 0 && !dead)
            {
                // Kill sets dead, so later hits that still arrive before killOnce is checked
                // cannot call it twice.
                Kill();

            }
        }

        /// <summary>
        /// Same flow as TakeDamage, but it uses damageSound2 and damageEffect2, has no blood
        /// effect, and gives less experience per hit: 0.1 to 0.5 times m_level, for example 0.4 to
        /// 2 at level 4.
        /// </summary>
        public override void TakeDamage2(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
        {
            
            if (killOnce)
            {
                return;
            }

            audioSource.PlayOneShot(damageSound2);

            Destroy(Instantiate(damageEffect2, location, transform.rotation), 0.6f);

            // Instantiate the blood/damage particles at the hit location.
            var blood = Instantiate(bloodSample, location, Quaternion.LookRotation(-direction), transform);

            
            // Subtract the damage value from the health value.
            if (gameObject.CompareTag("Enemy"))
            {
                health -= damage;
                float exp = GameManager1.m_level * Random.Range(0.1f, 0.5f);
                manager.AddExp(exp);
            }

            // If the NPC is still alive...
            if (!dead && gameObject.tag != "Friend")
            {
                // Show the HUD.
                healthUI.SetVisible();
                // Update the health bar UI.
                UpdateHealthBar();
            }

            // If the NPC isn't dead and his health is less than or equal to 0...
            if (health <= 0 && !dead)
            {
                Kill();

            }
        }

        /// <summary>
        /// Identical to TakeDamage2 in sound, effect, experience range and death check.
        /// </summary>
        public override void TakeDamage3(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin = null)
        {
            

            if (killOnce)
            {
                return;
            }

            audioSource.PlayOneShot(damageSound2);

            Destroy(Instantiate(damageEffect2, location, transform.rotation), 0.6f);

            // Instantiate the blood/damage particles at the hit location.
            var blood = Instantiate(bloodSample, location, Quaternion.LookRotation(-direction), transform);

            
            // Subtract the damage value from the health value.
            if (gameObject.CompareTag("Enemy"))
            {
                health -= damage;
                float exp = GameManager1.m_level * Random.Range(0.1f, 0.5f);
                manager.AddExp(exp);
            }

            // If the NPC is still alive...
            if (!dead && gameObject.tag != "Friend")
            {
                // Show the HUD.
                healthUI.SetVisible();
                // Update the health bar UI.
                UpdateHealthBar();
            }

            // If the NPC isn't dead and his health is less than or equal to 0...
            if (health <= 0 && !dead)
            {
                Kill();

            }
        }

        /// Indicate that he is dead.
        public bool KillOnce()
        {
            return killOnce;
        }

        /// <summary>
        /// First call only: it triggers the Death animation, hides the child Canvas, plays death
        /// feedback for Enemy-tagged objects and schedules RealDeath. dead is set on every call.
        /// </summary>
        public void Kill()
        {
            
            if (killOnce == false)
            {
                killOnce = true;

                // Needs an Animator with a Death trigger. anim is fetched in Start, so Kill must
                // not run before Start.
                anim.SetTrigger("Death");
                
                // Find only searches direct children by name. If no child is named Canvas, this
                // throws before RealDeath is scheduled.
                transform.Find("Canvas").gameObject.SetActive(false);

                if (this.gameObject.CompareTag("Enemy"))
                {
                    if (manager != null)
                    {
                        // Every branch below plays a random clip from deathSound and spawns
                        // deathEffect for 0.6 seconds, so the name and manager checks do not
                        // change what happens.
                        if (name == "EnemyWarriorA(Clone)" || name == "EnemyWarriorAB(Clone)" || name == "EnemyWarriorAC(Clone)" || gameObject.tag == "Friend")
                        {
                            int i;
                            // The integer overload excludes the upper bound, so the index is
                            // always valid as long as deathSound has at least one clip.
                            i = UnityEngine.Random.Range(0, this.deathSound.Length);
                            audioSource.PlayOneShot(deathSound[i]);
                            Destroy(Instantiate(deathEffect, transform.position, transform.rotation), 0.6f);
                        }
                        else
                        {
                            int i;
                            i = UnityEngine.Random.Range(0, this.deathSound.Length);
                            audioSource.PlayOneShot(deathSound[i]);
                            Destroy(Instantiate(deathEffect, transform.position, transform.rotation), 0.6f);
                        }
                    }
                    else
                    {
                        int i;
                        i = UnityEngine.Random.Range(0, this.deathSound.Length);
                        audioSource.PlayOneShot(deathSound[i]);
                        Destroy(Instantiate(deathEffect, transform.position, transform.rotation), 0.6f);
                    }
                }
                


                
                // The 3-second delay gives the Death animation time to play before the kill is
                // reported and the dissolve starts.
                Invoke("RealDeath", 3.0f);
              
                
            }
            // Sits outside the guard so repeated calls still leave the NPC marked dead.
            dead = true;
        }

        /// <summary>
        /// A quieter death path with no animation trigger, sound or effect. It only hides the
        /// Canvas and schedules RealDeath.
        /// </summary>
        public void Kill2()
        {

            if (killOnce == false)
            {
                killOnce = true;

                transform.Find("Canvas").gameObject.SetActive(false);

                // Enemy3 clones are reported and destroyed after 1 second, while others wait 4
                // seconds before dissolving.
                if (name != "Enemy3(Clone)")
                {
                    Invoke("RealDeath", 4.0f);
                }
                else
                {
                    Invoke("RealDeath", 1.0f);
                }




                
            }
            dead = true;
        }

        public void EraseBegin(){
            erasing = true;    
        }

        /// <summary>
        /// Runs once per NPC through Invoke from Kill or Kill2. It grants the kill reward, reports
        /// the enemy type and starts the dissolve.
        /// </summary>
        private void RealDeath(){

            // The integer overload returns 5 to 14, so the reward is a whole number converted to
            // float.
            float exp = Random.Range(5, 15);

            manager.AddExp(exp);
            manager.GetKilledExp(exp);

            // Starts the _BurnAmount fade in Update, which destroys the object when it finishes.
            erasing = true;

            // Maps prefab names to kill-category indexes 0 to 4 for GameManager1.KilledEnemy.
            // Names not listed here report no category.
            if (name == "Enemy1(Clone)" || name == "Enemy1B(Clone)" || name == "BossA(Clone)")
            {
                manager.KilledEnemy(0);
            }
            if (name == "Enemy2B(Clone)")
            {
                manager.KilledEnemy(1);
            }
            if (name == "Enemy3(Clone)")
            {
                manager.KilledEnemy(2);
            }
            if (name == "BossEnemy(Clone)" || name == "Enemy5(Clone)" || name == "Boss(Clone)")
            {
                manager.KilledEnemy(3);
            }
            if (name == "Enemy6(Clone)" || name == "Enemy6B(Clone)" || name == "Enemy6C(Clone)")
            {
                manager.KilledEnemy(4);
            }


            // Enemy3 clones have no dissolve materials handled in Update, so they are removed here
            // instead.
            if (name == "Enemy3(Clone)")
            {
                Destroy(gameObject);
            }

        }

        /// Update the health bar's scale.
        private void UpdateHealthBar()
        {
            // The bar width follows the remaining fraction, for example 150 of 300 health draws
            // the bar at half of originalBarScale.
            float barScale = health / totalHealth;
            healthBar.sizeDelta = new Vector2(barScale * originalBarScale, healthBar.sizeDelta.y);
        }

        /// <summary>
        /// Removes all velocity and rotation from the Rigidbody.
        /// </summary>
        private void RemoveAllForces()
        {
            // GetComponentsInChildren also includes a Rigidbody on this object itself.
            Rigidbody[] bodies = this.GetComponentsInChildren<Rigidbody>();

            foreach (Rigidbody body in bodies)
            {
                // Each body is made non-kinematic so physics moves it, and its linear velocity is
                // cleared.
                body.isKinematic = false;
                body.linearVelocity = Vector3.zero;
            }
        }

        /// <summary>
        /// Adds 50 and caps the result at 500, so 480 becomes 500. The cap does not depend on
        /// totalHealth.
        /// </summary>
        public void HealthUP()
        {
            health += 50;
            if (health > 500f)
            {
                health = 500f;
            }
        }

        /// <summary>
        /// Replaces the HUD with a fresh copy and refills health. The old HUD is destroyed at the
        /// end of the frame, while the new bar and UI references are picked up at once.
        /// </summary>
        public void LevelUp()
        {
            if (gameObject.CompareTag("Enemy"))
            {
                Destroy(hud.gameObject);
                hud = Instantiate(healthHUD, transform).transform;
                // Unlike Start, this value is not multiplied by m_level or by the Enemy6 factor.
                totalHealth = GameManager1.enemyHPMax;
                health = totalHealth;
                healthBar = hud.transform.Find("Bar").GetComponent<RectTransform>();
                healthUI = hud.GetComponent<HealthBillboardManager>();
            }

            if (gameObject.CompareTag("Friend"))
            {
                Destroy(hud.gameObject);
                hud = Instantiate(healthHUD, transform).transform;
                // Friends keep their existing totalHealth and are simply healed to full.
                health = totalHealth;
                healthBar = hud.transform.Find("Bar").GetComponent<RectTransform>();
                healthUI = hud.GetComponent<HealthBillboardManager>();
            }
         
        }

        public float ReturnHealth()
        {
            return health;
        }

        public float ReturnHealthMax()
        {
            return totalHealth;
        }

        /// <summary>
        /// Resets both current and maximum health to the stored value. That value stays 0 until
        /// LoadHouseSet is called.
        /// </summary>
        public void HouseMaxHealth()
        {
            health = houseMaxHealth;
            totalHealth = houseMaxHealth;
        }

        public float ReturnMaxHealth()
        {
            return houseMaxHealth;
        }

        /// <summary>
        /// Stores hel as the maximum and sets both health and totalHealth to it, so the bar ratio
        /// starts at 1.
        /// </summary>
        public void LoadHouseSet(float hel)
        {
            houseMaxHealth = hel;
            health = houseMaxHealth;
            totalHealth = health;
        }

        #endregion Functions
    }
}
