// The scripted input of the main scene, with the host's part: trigger contacts by nearness (with the
// player, and of the ally's claws with the enemy it targets), the sword trail's hits on the enemy
// fought, animation events, and a line for each hit on the player or by the ally, each change in
// the player's state and in the health of the enemy it fights.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Play
{
    private readonly GameObject player;
    private readonly GameManager1 manager;
    private readonly SimplePlayerHealth health;
    private readonly Transform trail;
    private readonly HashSet<Collider> touching = new HashSet<Collider>();
    private readonly HashSet<GameObject> clawing = new HashSet<GameObject>();
    private readonly DogController ally;

    /// <summary>How many of the ally's claw contacts have hurt the enemy it targets.</summary>
    public int AllyHits { get; private set; }
    private string last;
    private EnemyAI.EnemyHealth foe;
    private float foeHealth;

    public Play(GameObject player, GameManager1 manager, DogController ally = null)
    {
        this.player = player;
        this.manager = manager;
        this.ally = ally;
        health = player.GetComponent<SimplePlayerHealth>();
        trail = player.transform.Find("SwordTrail");
    }

    /// <summary>Runs a frame, delivers new trigger contacts, and reports changes.</summary>
    public void Frame()
    {
        Host.Run(1);
        if (ally != null)
            AllyHits += Claws(ally, clawing);
        if (player == null || !player.activeInHierarchy)
            return;
        foreach (Collider c in UnityEngine.Object.FindObjectsByType<Collider>(FindObjectsSortMode.None))
        {
            bool near = c.enabled && c.transform.root != player.transform &&
                        Vector3.Distance(c.transform.position, player.transform.position + Vector3.up) < 1.5f;
            if (near && touching.Add(c))
            {
                float before = health.PHealth();
                player.SendMessage("OnTriggerEnter", c);
                if (health.PHealth() < before)
                    Program.Say($"{Owner(c.transform).name}'s {c.name} hits the player");
            }
            else if (!near)
                touching.Remove(c);
        }
        // The swinging sword's trail hits the enemy the player fights when it is near.
        EnemyAI.EnemyHealth hit = foe;
        if (hit != null && Vector3.Distance(trail.position, hit.transform.position) < 2.5f && trail.GetComponent<Collider>().enabled && player.transform.Find(PlayerScene.Hand + "/Sword/Sword").GetComponent<Collider>().enabled)
            foreach (MonoBehaviour script in hit.GetComponents<MonoBehaviour>())
                script.GetType().GetMethod("EnemyHit2")?.Invoke(script, new object[] { trail.position, trail.gameObject });
        if (foe != null && foe.ReturnHealth() != foeHealth)
            Program.Say($"{foe.name} health {foeHealth = foe.ReturnHealth():F1}{(foe.KillOnce() ? ": it dies" : "")}");
        string now = $"health {health.PHealth():F0}, level {GameManager1.m_level} exp {manager.exp:F1}, gems {manager.gems}, kills {manager.kills.Sum()}";
        if (now != last)
            Program.Say(last = now);
    }

    /// <summary>The character that a part belongs to: its nearest parent with health, or its root.</summary>
    private static Transform Owner(Transform part) =>
        part.GetComponent<EnemyAI.EnemyHealth>() != null || part.parent == null ? part : Owner(part.parent);

    /// <summary>
    /// Delivers the contact of each of the ally's switched-on claws with the body of the enemy it
    /// targets, once a touch, when the claw is near; touching keeps the claws that touch. Returns
    /// how many of them hurt it.
    /// </summary>
    public static int Claws(DogController ally, HashSet<GameObject> touching)
    {
        int hits = 0;
        Transform target = ally.Enemytarget();
        foreach (GameObject claw in new[] { ally.clawL, ally.clawR, ally.clawU })
        {
            bool near = target != null && claw.GetComponent<Collider>().enabled &&
                        Vector3.Distance(claw.transform.position, target.position + Vector3.up) < 1.5f;
            if (!near)
                touching.Remove(claw);
            else if (touching.Add(claw))
            {
                EnemyAI.EnemyHealth body = target.GetComponent<EnemyAI.EnemyHealth>();
                float before = body.ReturnHealth();
                target.SendMessage("OnTriggerEnter", claw.GetComponent<Collider>());
                if (body.ReturnHealth() != before)
                {
                    hits++;
                    Program.Say($"the robot ally's {claw.name} hits {target.name}: health {body.ReturnHealth():F1}");
                }
            }
        }
        return hits;
    }

    public void Run(float seconds, Func<bool> until = null)
    {
        for (float t = 0f; t < seconds && !(until?.Invoke() ?? false); t += Time.deltaTime)
            Frame();
    }

    /// <summary>Pushes the stick toward a direction (the camera looks along +z) for a while.</summary>
    public void Walk(Vector3 direction, float seconds, Func<bool> until = null) => Walk(() => direction, seconds, until);

    /// <summary>Steers the stick toward a target each frame until it is reached.</summary>
    public void WalkTo(Transform target, float seconds, Func<bool> until) =>
        Walk(() => target.position - player.transform.position, seconds, until);

    private void Walk(Func<Vector3> direction, float seconds, Func<bool> until)
    {
        for (float t = 0f; t < seconds && !(until?.Invoke() ?? false); t += Time.deltaTime)
        {
            Vector3 d = direction();
            d = new Vector3(d.x, 0f, d.z).normalized;
            Host.Axis("Horizontal", d.x);
            Host.Axis("Vertical", d.z);
            Frame();
        }
        Host.Axis("Horizontal", 0f);
        Host.Axis("Vertical", 0f);
        Frame();
        Program.Say($"player walked to {player.transform.position}");
    }

    /// <summary>Whether the sword trail can hit an enemy: one of its scripts takes EnemyHit2.</summary>
    public static bool Hittable(Component enemy) => enemy.GetComponents<MonoBehaviour>().Any(s => s.GetType().GetMethod("EnemyHit2") != null);

    /// <summary>Walks at an enemy and swings until it dies, the player dies or time runs out.</summary>
    public void Fight(EnemyAI.EnemyHealth enemy, float seconds)
    {
        if (health.PHealth() <= 0f)
            return;
        foe = enemy;
        foeHealth = enemy.ReturnHealth();
        Program.Say($"the player fights {enemy.name} at {enemy.transform.position}, health {foeHealth:F1}");
        for (float end = Time.time + seconds; Time.time < end && enemy != null && !enemy.KillOnce() && health.PHealth() > 0f; )
        {
            WalkTo(enemy.transform, 0.3f, () => Vector3.Distance(enemy.transform.position, player.transform.position) < 2f);
            Attack();
        }
        Run(4f);
    }

    public void Jump()
    {
        Host.Press(KeyCode.Joystick1Button1);
        Host.Release(KeyCode.Joystick1Button1);
        float top = player.transform.position.y;
        for (int i = 0; i < 50; i++)
        {
            Frame();
            top = Mathf.Max(top, player.transform.position.y);
        }
        Program.Say($"player jumped {top:F1} high and landed at y {player.transform.position.y:F1}");
    }

    /// <summary>Presses attack; the swing's animation events switch the sword on and off.</summary>
    public void Attack()
    {
        Host.Press(KeyCode.Joystick1Button0);
        Host.Release(KeyCode.Joystick1Button0);
        Frame();
        player.SendMessage("BoxOn");
        player.SendMessage("SwordP");
        Program.Say("player swings the sword");
        Run(0.3f);
        player.SendMessage("BoxOff");
        Run(0.2f);
    }
}
