// The melee enemies (EnemyA2 to EnemyA5), as prefabs for the main scene's masters: the enemy base
// with a Rigidbody to fall by, the script, and the weapons that the script finds, by the clone's
// name, at the bone paths of that prefab's rig. An enemy's weapons are tagged GSword and its shields
// EShield, as the player takes them; a friend's weapons SwordF, as the enemies take them.
using System;
using System.Collections.Generic;
using System.Linq;
using Tiny;
using UnityEngine;

public static class MeleeEnemies
{
    private const string Orc = "ORK_Reference/ORK_Hips/ORK_Spine/ORK_Spine1/ORK_Spine2/";
    private const string Arm = "root/pelvis/spine_01/spine_02/spine_03/clavicle_";
    private const string R = Arm + "r/upperarm_r/lowerarm_r/hand_r/";
    private const string L = Arm + "l/upperarm_l/lowerarm_l/hand_l/";
    private const string Blader = "Blader_Body_003_SKEL/Bip001/Bip001_Pelvis/Bip001_Spine/Bip001_Spine1/Bip001_Spine2/Bip001_Spine3/Bip001_";

    /// <summary>
    /// The weapon parts of each rig by prefab name: a hit box, "#" a hit box with the P1 to P4
    /// markers under it, "~" a Tiny trail.
    /// </summary>
    private static readonly Dictionary<string, string[]> Rigs = new Dictionary<string, string[]>
    {
        ["OrcEnemy"] = new[] { "#" + Orc + "ORK_RightShoulder/ORK_RightArm/ORK_RightForeArm/ORK_RightHand/Sword/Sword", Orc + "ORK_LeftShoulder/ORK_LeftArm/ORK_LeftForeArm/ORK_LeftHand/Shield" },
        ["Juggernaut"] = new[] { "#Juggernaut_Reference/Juggernaut_Hips/Juggernaut_Spine/Juggernaut_Spine1/Juggernaut_Spine2/Juggernaut_RightShoulder/Juggernaut_RightArm/Juggernaut_RightForeArm/Juggernaut_RightHand/transform1/Juggernaut_Club1/Juggernaut_Club2/Cube" },
        ["EnemyWarriorA"] = new[] { "#" + R + "Sword/Box", L + "Shield", "~" + R + "SwordD/SwordD2" },
        ["EnemyWarriorAD"] = new[] { "#" + R + "Sword/Box", L + "Shield", "~" + R + "SwordD/SwordD2" },
        ["EnemyWarriorAC"] = new[] { "#" + R + "Sword/Box", "~" + R + "SwordD/Box" },
        ["Enemy1"] = new[] { R + "Sword/Sword", "~" + R + "SwordD/Sword", L + "Sword/Sword", "~" + L + "SwordD/Sword" },
        ["Enemy1B"] = new[] { R + "Sword/Sword", "~" + R + "SwordD/Sword" },
        ["BossA"] = new[] { "#" + R + "SwordA", "~" + R + "SwordB" },
        ["Boss3"] = new[] { "#" + R + "Sword", "~" + R + "HalberdB" },
        ["Boss52"] = new[] { "#" + R + "Sword", "~" + R + "Sword2" },
        ["Friend"] = new[] { "#" + Blader + "R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/Sword", Blader + "L_Clavicle/Bip001_L_UpperArm/Bip001_L_Forearm/Bip001_L_Hand/Shield", "~" + Blader + "R_Clavicle/Bip001_R_UpperArm/Bip001_R_Forearm/Bip001_R_Hand/SwordD" },
        ["BossEnemy"] = Claws("Gasterobrach"),
        ["BossEnemy2"] = new[] { "R", "L" }.Select(s => $"root/Onyscidus_Pelvis/Onyscidus_Pelvis2/Onyscidus_UpperSpine1/{Leg(s, 1)}/{Leg(s, 2)}/{Leg(s, 3)}/Cube").Append("root/Onyscidus_Pelvis/Cube").ToArray(),
    };

    /// <summary>The two hand cubes of the bosses' "rig_" skeletons.</summary>
    private static string[] Claws(string rig) => new[] { "R", "L" }
        .Select(s => $"root/{rig}_/{rig}_ Pelvis/{rig}_ Spine/{rig}_ Spine1/{rig}_ Spine2/{rig}_ {s} Clavicle/{rig}_ {s} UpperArm/{rig}_ {s} Forearm/{rig}_ {s} Hand/Cube").ToArray();

    private static string Leg(string side, int i) => $"Onyscidus_LegFont{(side == "R" ? "Right" : "Left")}{i}";

    private static string Tongue() =>
        "root/Gorhorrid_/Gorhorrid_ Pelvis/Gorhorrid_ Spine/Gorhorrid_ Spine1/Gorhorrid_ Spine2/Gorhorrid_ Neck/Gorhorrid_ Neck1/Gorhorrid_ Neck2/Gorhorrid_ Head/" +
        string.Join("/", Enumerable.Range(1, 8).Select(i => $"Gorhorrid_Tongue_{i}")) + "/Cube";

    /// <summary>What the main scene's EnemyMaster spawns: one of each name that the scripts set up.</summary>
    public static GameObject[] Prefabs() =>
        new[] { A2("OrcEnemy"), A2("Boss"), A3("Juggernaut"), A4("Enemy1B"), A5("BossEnemy") };

    /// <summary>EnemyA2 on OrcEnemy, Juggernaut or Boss, with the claws it switches while attacking and its fire.</summary>
    public static GameObject A2(string name, string tag = "Enemy") =>
        Enemy<EnemyA2>(name, tag, name == "Boss" ? Claws("Crassorrid") : Rigs[name], (a, t) =>
        {
            a.clawL = Part(t, "ClawL", Weapon(tag));
            a.clawR = Part(t, "ClawR", Weapon(tag));
            Placeholders.Path(t, "firePoint").SetActive(false);
        });

    /// <summary>EnemyA3 on OrcEnemy or Juggernaut, or on Boss with its claw fields.</summary>
    public static GameObject A3(string name, string tag = "Enemy") =>
        Enemy<EnemyA3>(name, tag, name == "Boss" ? new string[0] : Rigs[name], (a, t) =>
        {
            a.leftClaw = Part(t, "ClawL", Weapon(tag));
            a.rightClaw = Part(t, "ClawR", Weapon(tag));
        });

    /// <summary>EnemyA4 on one of its named rigs; tagged Friend, on the friend's rig.</summary>
    public static GameObject A4(string name, string tag = "Enemy") =>
        Enemy<EnemyA4>(name, tag, Rigs[tag == "Friend" ? "Friend" : name], (a, t) =>
        {
            a.stopEffect = Placeholders.Path(t, "StopEffect");
            a.effectPoint = Placeholders.Path(t, "EffectPoint");
        });

    /// <summary>EnemyA5 on BossEnemy, BossEnemy2, Boss (with its tongue), OrcEnemy or Juggernaut.</summary>
    public static GameObject A5(string name) =>
        Enemy<EnemyA5>(name, "Enemy", name == "Boss" ? Claws("Gorhorrid").Append(Tongue()).ToArray() : Rigs[name], (a, t) =>
        {
            a.stopEffect = Placeholders.Path(t, "StopEffect");
            a.groundImage = Placeholders.Path(t, "GroundImage");
            a.groundHit = Placeholders.Path(t, "GroundHit");
            if (name == "BossEnemy2")
                t.gameObject.AddComponent<BoxCollider>();
            else if (name.StartsWith("Boss"))
                t.gameObject.AddComponent<CapsuleCollider>();
        });

    private static string Weapon(string tag) => tag == "Friend" ? "SwordF" : "GSword";

    private static GameObject Part(Transform parent, string path, string tag)
    {
        GameObject part = Placeholders.Path(parent, path);
        part.tag = tag;
        part.AddComponent<BoxCollider>().isTrigger = true;
        return part;
    }

    private static GameObject Enemy<T>(string name, string tag, string[] parts, Action<T, Transform> set) where T : MonoBehaviour
    {
        GameObject prefab = EnemyParts.Prefab(name, tag);
        prefab.AddComponent<Rigidbody>();
        foreach (string part in parts)
        {
            string path = part.TrimStart('#', '~');
            if (part[0] == '~')
                Placeholders.Path(prefab.transform, path).AddComponent<Trail>();
            else if (path.EndsWith("Shield"))
                Part(prefab.transform, path, tag == "Friend" ? "Untagged" : "EShield");
            else
                Part(prefab.transform, path, Weapon(tag));
            if (part[0] == '#')
                foreach (string marker in new[] { "P1", "P2", "P3", "P4" })
                    Placeholders.Path(prefab.transform, path + "/" + marker);
        }
        T script = prefab.AddComponent<T>();
        set(script, prefab.transform);
        Placeholders.Fill(script);
        return prefab;
    }
}
