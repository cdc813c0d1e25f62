using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EnemyAI;
using UnityEngine;

/// <summary>
/// The engine's part for an enemy or the ally of the main scene: its animators' state machines take
/// each trigger, and each attack state that a script cross-fades to, and send the clip's events to
/// the scripts that have them; an animator switched off plays nothing. What a boss does that shows
/// is printed.
/// </summary>
public class EnemyShow : MonoBehaviour
{
    /// <summary>An attack clip's weapon events: claw and sword boxes, swing and shot at its start.</summary>
    private static readonly string[] AttackStart = { "BoxOn", "BoxOn2", "RBoxOn", "LBoxOn", "UBoxOn", "SwordP", "Shoot" };
    private static readonly string[] AttackEnd = { "BoxOff", "BoxOff2", "RBoxOff", "LBoxOff", "UBoxOff", "AttackDelay" };

    /// <summary>A trigger's clip: the events at its start, and those at its end after seconds.</summary>
    private static readonly Dictionary<string, (string[] start, string[] end, float seconds)> Clips =
        new Dictionary<string, (string[], string[], float)>
        {
            ["Fire"] = (new[] { "BoxOn", "SwordP" }, new[] { "BoxOff", "AttackDelay" }, 0.6f),
            ["Combo"] = (new[] { "BoxOn", "SwordP" }, new[] { "BoxOff", "AttackDelay" }, 0.8f),
            ["Combo2"] = (new[] { "BoxOn", "Slash1" }, new[] { "BoxOff", "AttackDelay" }, 0.8f),
            ["Shield"] = (new[] { "SBoxOn" }, new[] { "SBoxOff", "ShieldE" }, 1f),
            ["Dodge"] = (new[] { "Mat" }, new[] { "Dodge1", "DodgeA" }, 0.2f),
            ["DodgeL"] = (new[] { "Mat" }, new[] { "Dodge2", "DodgeA" }, 0.2f),
            ["DodgeR"] = (new[] { "Mat" }, new[] { "Dodge3", "DodgeA" }, 0.2f),
            ["Foward"] = (new[] { "Mat" }, new[] { "Dodge4", "DodgeA" }, 0.4f),
            ["Attack1"] = (AttackStart, AttackEnd, 0.6f),
            ["Attack2"] = (AttackStart, AttackEnd, 0.6f),
            ["Attack3"] = (AttackStart, AttackEnd, 0.6f),
            ["Attack4"] = (AttackStart, AttackEnd, 0.6f),
            ["Attack5"] = (AttackStart, AttackEnd, 0.6f),
            ["Damage"] = (new string[0], new[] { "DamageOff" }, 0.3f),
            ["SDamage"] = (new string[0], new[] { "DamageOff" }, 0.3f),
            ["Break"] = (new string[0], new[] { "DamageOff" }, 0.3f),
            ["Jump"] = (new string[0], new string[0], 0f),
            ["Jump3"] = (new string[0], new[] { "JumpDelay" }, 0.5f),
            ["Gun"] = (new[] { "Fire" }, new[] { "FireDelay" }, 0.5f),
            ["Death"] = (new string[0], new string[0], 0f),
        };

    private readonly List<(float due, string[] events)> pending = new List<(float, string[])>();
    private EnemyHealth health;
    private bool ready, dead;
    private string state;
    private float stateTime;

    private void Start() => health = GetComponent<EnemyHealth>();

    private void Say(string line)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (transform.parent?.name == "BossMaster" && player != null && Vector3.Distance(player.transform.position, transform.position) < 40f)
            Program.Say($"{name} at {transform.position}: {line}");
    }

    private void Take(Animator anim, string trigger, string clip)
    {
        if (!anim.enabled || !anim.GetBool(trigger))
            return;
        anim.SetBool(trigger, false);
        Play(trigger, clip);
    }

    private void Play(string trigger, string clip)
    {
        (string[] start, string[] end, float seconds) = Clips[clip];
        foreach (string e in start)
            gameObject.SendMessage(e, null, SendMessageOptions.DontRequireReceiver);
        pending.Add((Time.time + seconds, end));
        if (clip != "Jump3" && clip != "Death")
            Say(clip == "Gun" ? "fires its guns" : trigger);
    }

    private void LateUpdate()
    {
        Animator anim = GetComponent<Animator>();
        foreach (string trigger in Clips.Keys.Where(k => k != "Gun"))
            Take(anim, trigger, trigger);
        SpiderController spider = GetComponent<SpiderController>();
        if (spider != null)
            Take(spider.leftHand.GetComponent<Animator>(), "Fire", "Gun");
        // An attack state that a script cross-fades to plays its clip when it is entered.
        AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
        string now = anim.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        if (anim.enabled && (now == "Attack1" || now == "Attack2") && (now != state || info.normalizedTime < stateTime))
            Play(now, now);
        (state, stateTime) = (now, info.normalizedTime);
        foreach ((float due, string[] events) clip in pending.Where(p => p.due <= Time.time).ToArray())
        {
            pending.Remove(clip);
            foreach (string e in clip.events)
                gameObject.SendMessage(e, null, SendMessageOptions.DontRequireReceiver);
        }
        BossKnight knight = GetComponent<BossKnight>();
        if (knight != null && !ready && (ready = (bool)typeof(BossKnight).GetField("ready", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(knight)))
            Say("Ready");
        if (spider != null && !ready && (ready = transform.Find("BH_Mech-LP").gameObject.activeSelf))
            Say("lands and shows its body");

        if (health.KillOnce() && !dead && (dead = true))
            Say("dies");
    }
}
