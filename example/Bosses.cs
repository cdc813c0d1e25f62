// The bosses (BossKnight with EnemyA4, EnemyParent and a StateController; the spider), as prefabs for the main scene's masters.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EnemyAI;
using Tiny;
using TrailsFX;
using UnityEngine;

public static class Bosses
{
    public const string RightHand = "root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r";
    public const string LeftHand = "root/pelvis/spine_01/spine_02/spine_03/clavicle_l/upperarm_l/lowerarm_l/hand_l";
    public const string Foot = "root/pelvis/thigh_r/calf_r/foot_r";
    public const string Guns = "BH-Mech_Root/Dummy090/Dummy092/Dummy091/Dummy175";
    public const string GunA = Guns + "/Dummy180/Dummy181/Dummy182/Dummy183/FirePointA";
    public const string GunB = Guns + "/Dummy192/Dummy196/Dummy193/Dummy194/FirePointB";
    private static readonly string[] Skins = { "Armor", "Body", "Feet", "Head", "Leg" };

    /// <summary>The boss master's prefabs, with the host's part of their show.</summary>
    public static GameObject[] Prefabs()
    {
        GameObject[] prefabs = { BossA(), BattleMech() };
        foreach (GameObject prefab in prefabs)
            prefab.AddComponent<BossShow>();
        return prefabs;
    }

    private static T Part<T>(GameObject prefab, string path, bool enabled = true) where T : Component
    {
        T part = Placeholders.Path(prefab.transform, path).AddComponent<T>();
        if (part is Collider collider)
            collider.enabled = enabled;
        return part;
    }

    /// <summary>The player fights the nearest BossA, walking at it and swinging until it dies or
    /// time runs out; true if it died.</summary>
    public static bool Fight(Play play, GameObject player, float seconds)
    {
        EnemyHealth boss = Object.FindObjectsByType<EnemyHealth>(FindObjectsSortMode.None).Where(h => h.name == "BossA(Clone)")
            .OrderBy(h => Vector3.Distance(h.transform.position, player.transform.position)).First();
        Program.Say($"the player fights {boss.name}");
        SimplePlayerHealth health = player.GetComponent<SimplePlayerHealth>();
        for (float t = Time.time + seconds; Time.time < t && !boss.KillOnce() && health.PHealth() > 0f; )
        {
            play.WalkTo(boss.transform, 0.3f, () => Vector3.Distance(boss.transform.position, player.transform.position) < 2f);
            play.Attack();
        }
        return boss == null || boss.KillOnce();
    }

    /// <summary>BossKnight's body: its armour skins, sword with its tip points and trails, shield,
    /// foot, fire and effect points, and the dodge ghost system.</summary>
    public static GameObject Knight()
    {
        GameObject boss = EnemyParts.Prefab("BossA");
        boss.AddComponent<Rigidbody>();
        foreach (string skin in Skins)
            Part<SkinnedMeshRenderer>(boss, "Sci_Fi_03_" + skin);
        Part<BoxCollider>(boss, RightHand + "/SwordA").tag = "GSword";
        foreach (string point in new[] { "P1", "P2", "P3", "P4" })
            Placeholders.Path(boss.transform, RightHand + "/SwordA/" + point);
        Part<MeshRenderer>(boss, RightHand + "/SwordB");
        Part<Trail>(boss, RightHand + "/SwordB");
        Part<TrailEffect>(boss, RightHand + "/SwordB").enabled = false;
        Part<BoxCollider>(boss, LeftHand + "/Shield", false).tag = "EShield";
        Part<SphereCollider>(boss, Foot, false);
        Placeholders.Path(boss.transform, "firePoint");
        BossKnight knight = boss.AddComponent<BossKnight>();
        knight.bossM1 = Skins.Select(skin => new Material { name = skin }).ToArray();
        knight.dodgeSystem = Placeholders.Path(boss.transform, "DodgeSystem");
        knight.effectPoint = Placeholders.Path(boss.transform, "EffectPoint");
        Placeholders.Fill(knight);
        return boss;
    }

    /// <summary>The BossA prefab: the knight with EnemyA4, a StateController and EnemyParent.</summary>
    public static GameObject BossA()
    {
        GameObject boss = Knight();
        EnemyA4 enemy = boss.AddComponent<EnemyA4>();
        enemy.effectPoint = boss.transform.Find("EffectPoint").gameObject;
        Placeholders.Fill(enemy);
        boss.AddComponent<StateController>();
        Placeholders.Fill(boss.AddComponent<EnemyParent>());
        return boss;
    }

    /// <summary>The spider: its hidden body, foot, homing points, guns on animated hands, shield
    /// with its rim material, and jump indicator.</summary>
    public static GameObject BattleMech()
    {
        GameObject mech = EnemyParts.Prefab("BattleMech");
        mech.AddComponent<Rigidbody>();
        Placeholders.Path(mech.transform, "BH_Mech-LP");
        Part<AudioSource>(mech, "Foot");
        for (int i = 1; i <= 6; i++)
            Placeholders.Path(mech.transform, "BH-Mech_Root/Dummy090/HFirePoint" + i);
        Placeholders.Path(mech.transform, GunA);
        Placeholders.Path(mech.transform, GunB);
        SpiderController spider = mech.AddComponent<SpiderController>();
        spider.mechBody = Placeholders.Path(mech.transform, "BH-Mech_Root/Dummy090/Dummy092");
        spider.leftHand = Part<Animator>(mech, Guns + "/Dummy180").gameObject;
        spider.rightHand = Part<Animator>(mech, Guns + "/Dummy192").gameObject;
        spider.shield = Part<MeshRenderer>(mech, "Shield").gameObject;
        spider.shield.GetComponent<MeshRenderer>().material = new Material { name = "Shield" };
        spider.jumpSound = Placeholders.Path(mech.transform, "JumpSound");
        Placeholders.Fill(spider);
        return mech;
    }
}

/// <summary>
/// The engine's part for a boss of the main scene: its animators' state machines take each trigger
/// and send the clip's events, the player's swinging sword trail hits it when near, and what it
/// does that shows is printed.
/// </summary>
public class BossShow : MonoBehaviour
{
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
            ["Damage"] = (new string[0], new[] { "DamageOff" }, 0.3f),
            ["Break"] = (new string[0], new[] { "DamageOff" }, 0.3f),
            ["Jump"] = (new string[0], new string[0], 0f),
            ["Jump3"] = (new string[0], new[] { "JumpDelay" }, 0.5f),
            ["Gun"] = (new[] { "Fire" }, new[] { "FireDelay" }, 0.5f),
            ["Death"] = (new string[0], new string[0], 0f),
        };

    private readonly List<(float due, string[] events)> pending = new List<(float, string[])>();
    private EnemyHealth health;
    private float shown = 100f;
    private bool ready, dead;

    private void Start() => health = GetComponent<EnemyHealth>();

    private void Say(string line)
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null && Vector3.Distance(player.transform.position, transform.position) < 40f)
            Program.Say($"{name} at {transform.position}: {line}");
    }

    private void Take(Animator anim, string trigger, string clip)
    {
        if (!anim.GetBool(trigger))
            return;
        anim.SetBool(trigger, false);
        (string[] start, string[] end, float seconds) = Clips[clip];
        foreach (string e in start)
            SendMessage(e);
        pending.Add((Time.time + seconds, end));
        if (clip != "Jump3" && clip != "Death")
            Say(clip == "Gun" ? "fires its guns" : trigger);
    }

    private static bool Swinging(Transform player) => player.Find(PlayerScene.Hand + "/Sword/Sword").GetComponent<Collider>().enabled;

    private void LateUpdate()
    {
        Animator anim = GetComponent<Animator>();
        foreach (string trigger in Clips.Keys.Where(k => k != "Gun"))
            Take(anim, trigger, trigger);
        SpiderController spider = GetComponent<SpiderController>();
        if (spider != null)
            Take(spider.leftHand.GetComponent<Animator>(), "Fire", "Gun");
        foreach ((float due, string[] events) clip in pending.Where(p => p.due <= Time.time).ToArray())
        {
            pending.Remove(clip);
            foreach (string e in clip.events)
                SendMessage(e);
        }
        BossKnight knight = GetComponent<BossKnight>();
        if (knight != null && !ready && (ready = (bool)typeof(BossKnight).GetField("ready", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(knight)))
            Say("Ready");
        if (spider != null && !ready && (ready = transform.Find("BH_Mech-LP").gameObject.activeSelf))
            Say("lands and shows its body");

        GameObject trail = GameObject.Find("Player/SwordTrail");
        if (trail != null && trail.GetComponent<Collider>().enabled && Swinging(trail.transform.root) &&
            Vector3.Distance(trail.transform.position, transform.position) < 2.5f)
        {
            knight?.EnemyHit2(trail.transform.position, trail);
            spider?.EnemyHit2(trail.transform.position, trail);
        }
        if (health.ReturnHealth() < shown)
            Say($"takes {shown - health.ReturnHealth():F1} damage, health {shown = health.ReturnHealth():F1}");
        if (health.KillOnce() && !dead && (dead = true))
            Say("dies");
    }
}
