/*
 * Keeps the player's health, refreshing a bar after each change, playing hurt feedback and
 * awarding experience on hits, and running the death sequence once health reaches zero. Start must
 * run first, because it wires up the audio, the game manager and the HUD that the other methods
 * use. The maximum is a static value synced from GameManager1 at start and in HPRegain and Bed.
 */
using System;
using System.Collections;
using UnityEngine;

public class SimplePlayerHealth : HealthManager
{
	private void Start()
	{
		voiceSound = transform.Find("Voice").gameObject.GetComponent<AudioSource>();
		gameManager = GameObject.Find("GameManager");
		manager = gameManager.GetComponent<GameManager1>();
		HPMax = GameManager1.HPMax;
		health = HPMax;
		hpBar.UpdateBar(health, HPMax);
		anim = GetComponent<Animator>();
		AudioListener.pause = false;
		hurtUI = gameObject.AddComponent<HurtHUD>();
		hurtUI.Setup(canvas, hurtPrefab, decayFactor, transform);
		audioSource = GetComponent<AudioSource>();
	}

	public override void TakeDamage(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin)
	{
		audioSource.PlayOneShot(damageSound);
		// Random.Range with ints excludes the upper bound, so every index is valid, but
		// damageVoice must hold at least one clip.
		int voiceIndex = UnityEngine.Random.Range(0, damageVoice.Length);
		voiceSound.PlayOneShot(damageVoice[voiceIndex]);
		Destroy(Instantiate(damageEffect, location, transform.rotation), 0.6f);
		// Damage is not clamped here, so health can go below zero, and Update then starts the
		// death sequence.
		health -= damage;
		// For example, an m_levelE of 10 gives between 5 and 15 experience.
		float experience = GameManager1.m_levelE * UnityEngine.Random.Range(0.5f, 1.5f);
		manager.AddExpEnemy(experience);
		hpBar.UpdateBar(health, HPMax);
	}

	public override void TakeDamage2(Vector3 location, Vector3 direction, float damage, Collider bodyPart, GameObject origin)
	{
		Destroy(Instantiate(damageEffect, location, transform.rotation), 0.6f);
		health -= damage;
		hpBar.UpdateBar(health, HPMax);
	}

	private void Update()
	{
		if (health > 0f)
		{
			hpBar.UpdateBar(health, HPMax);
		}
		else
		{
			// This runs every frame while health is zero or less, so several coroutines can be
			// started, and deathOnce makes sure Death1 is scheduled only once.
			StartCoroutine("ReloadScene");
		}
	}

	private IEnumerator ReloadScene()
	{
		yield return new WaitForSeconds(0.5f);
		anim.SetTrigger("Death");
		if (!deathOnce)
		{
			deathOnce = true;
			Invoke("Death1", 3f);
		}

		yield return new WaitForSeconds(1f);
	}

	private void Death1()
	{
		GetComponent<PlayerAction>().DeathAnim();
		manager.GCountPlus();
	}

	public void HealthMinus()
	{
		Regain();
	}

	private void Regain()
	{
		healthFull = true;
		// When called each frame, this lowers health by one point per second.
		health -= 1f * Time.deltaTime;
		hpBar.UpdateBar(health, HPMax);
	}

	public void HPMaxPlus(int plus)
	{
		// HPMax and healthFMax are static, so this raises them for every instance.
		HPMax += plus;
		healthFMax += plus;
		health = HPMax;
		hpBar.UpdateBar(health, HPMax);
	}

	public void HealthZero()
	{
		health = 0f;
	}

	private void Death()
	{
		Invoke("RealDeath", 2f);
	}

	private void RealDeath()
	{
		gameObject.tag = "Finish";
		gameObject.SetActive(false);
	}

	public void HPMaxSet(float hp)
	{
		HPMax = hp;
		health = HPMax;
		hpBar.UpdateBar(health, HPMax);
	}

	public float PHealth()
	{
		return health;
	}

	public float THealth()
	{
		return healthF;
	}

	public void SetHealthF(float he)
	{
		healthF = he;
	}

	public void SetPHealth(float hel)
	{
		health = hel;
		hpBar.UpdateBar(health, HPMax);
	}

	public float HPMaxTo()
	{
		return HPMax;
	}

	public void HPPlus(float he)
	{
		health += he;
		if (health >= HPMax)
		{
			health = HPMax;
			hpBar.UpdateBar(health, HPMax);
		}

		hpBar.UpdateBar(health, HPMax);
	}

	public void HPMinus(float he)
	{
		health -= he;
		if (health <= 0f)
		{
			health = 0f;
			hpBar.UpdateBar(health, HPMax);
		}

		hpBar.UpdateBar(health, HPMax);
	}

	public void HPRegain()
	{
		HPMax = GameManager1.HPMax;
		health = HPMax;
		hpBar.UpdateBar(health, HPMax);
	}

	public void InElectric()
	{
		health -= 0.01f;
		hpBar.UpdateBar(health, HPMax);
	}

	public void InWolf()
	{
		// The check comes before the add, so 99.99 becomes 100.02 and can end slightly above the
		// maximum.
		if (health < HPMax)
		{
			health += 0.03f;
		}

		hpBar.UpdateBar(health, HPMax);
	}

	public void Bed(float he)
	{
		// Reloads the maximum from GameManager1 before healing, then clamps health to it.
		HPMax = GameManager1.HPMax;
		health += he;
		if (health >= HPMax)
		{
			health = HPMax;
		}

		hpBar.UpdateBar(health, HPMax);
	}

	private float health;

	public Transform canvas;

	public GameObject hurtPrefab;

	public SimpleHealthBar hpBar;

	public AudioClip deathSound;

	public AudioClip damageSound;

	public GameObject damageEffect;

	public AudioClip[] damageVoice;

	private bool fontStyle;
	public static float healthFMax = 100f;
	/// <summary>
	/// Set from healthFMax when the instance is created, so later changes to healthFMax leave it
	/// unchanged.
	/// </summary>
	private float healthF = healthFMax;

	private AudioSource voiceSound;

	private Animator anim;

	private HurtHUD hurtUI;

	private bool healthFull;

	private GameObject gameManager;

	public static float HPMax = 100f;

	public float decayFactor = 0.8f;

	private GameObject gameManager2;

	private GameManager1 manager;

	private bool deathOnce;

	private AudioSource audioSource;

	private float eraseTime;
}
