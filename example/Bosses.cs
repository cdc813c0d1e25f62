// The bosses (BossKnight with EnemyA4, EnemyParent and a StateController; the spider), as prefabs for the main scene's masters.
using System.Linq;
using EnemyAI;
using Tiny;
using TrailsFX;
using UnityEngine;

public static class Bosses
{
    /// <summary>
    /// Bone paths inside the knight's rig. Guns is the shared root of the spider's two gun arms,
    /// and GunA and GunB extend it. Because of that, the Animators added at Guns + "/Dummy180" and
    /// Guns + "/Dummy192" in BattleMech sit above FirePointA and FirePointB.
    /// </summary>
    public const string RightHand = "root/pelvis/spine_01/spine_02/spine_03/clavicle_r/upperarm_r/lowerarm_r/hand_r";
    public const string LeftHand = "root/pelvis/spine_01/spine_02/spine_03/clavicle_l/upperarm_l/lowerarm_l/hand_l";
    public const string Foot = "root/pelvis/thigh_r/calf_r/foot_r";
    public const string Guns = "BH-Mech_Root/Dummy090/Dummy092/Dummy091/Dummy175";
    public const string GunA = Guns + "/Dummy180/Dummy181/Dummy182/Dummy183/FirePointA";
    public const string GunB = Guns + "/Dummy192/Dummy196/Dummy193/Dummy194/FirePointB";
    /// <summary>
    /// One order serves both lists. The renderer "Sci_Fi_03_" + Skins[i] and knight.bossM1[i] get
    /// the same name, so "Armor" pairs the renderer Sci_Fi_03_Armor with a material named Armor.
    /// </summary>
    private static readonly string[] Skins = { "Armor", "Body", "Feet", "Head", "Leg" };

    /// <summary>The boss master's prefabs.</summary>
    public static GameObject[] Prefabs() => new[] { BossA(), BattleMech() };

    /// <summary>
    /// Adds T to the object at path under the prefab. The enabled flag is applied only when T is a
    /// Collider and is ignored otherwise, so Part&lt;BoxCollider&gt;(boss, path, false) gives a
    /// switched-off box.
    /// </summary>
    private static T Part<T>(GameObject prefab, string path, bool enabled = true) where T : Component
    {
        T part = Placeholders.Path(prefab.transform, path).AddComponent<T>();
        if (part is Collider collider)
            collider.enabled = enabled;
        return part;
    }

    /// <summary>BossKnight's body: its armour skins, sword with its tip points and trails, shield,
    /// foot, fire and effect points, and the dodge ghost system.</summary>
    public static GameObject Knight()
    {
        GameObject boss = EnemyParts.Prefab("BossA");
        boss.AddComponent<Rigidbody>();
        // One skinned renderer for each entry of Skins, five in all.
        foreach (string skin in Skins)
            Part<SkinnedMeshRenderer>(boss, "Sci_Fi_03_" + skin);
        // The sword box is live and tagged GSword. The shield and foot colliders below start
        // switched off.
        Part<BoxCollider>(boss, RightHand + "/SwordA").tag = "GSword";
        // The P1 to P4 markers are only created under SwordA; no field holds them.
        foreach (string point in new[] { "P1", "P2", "P3", "P4" })
            Placeholders.Path(boss.transform, RightHand + "/SwordA/" + point);
        Part<MeshRenderer>(boss, RightHand + "/SwordB");
        Part<Trail>(boss, RightHand + "/SwordB");
        // The trail effect starts disabled.
        Part<TrailEffect>(boss, RightHand + "/SwordB").enabled = false;
        Part<BoxCollider>(boss, LeftHand + "/Shield", false).tag = "EShield";
        Part<SphereCollider>(boss, Foot, false);
        Placeholders.Path(boss.transform, "firePoint");
        BossKnight knight = boss.AddComponent<BossKnight>();
        knight.bossM1 = Skins.Select(skin => new Material { name = skin }).ToArray();
        knight.dodgeSystem = Placeholders.Path(boss.transform, "DodgeSystem");
        knight.effectPoint = Placeholders.Path(boss.transform, "EffectPoint");
        // Called after the fields above are assigned.
        Placeholders.Fill(knight);
        return boss;
    }

    /// <summary>The BossA prefab: the knight with EnemyA4, a StateController and EnemyParent.</summary>
    public static GameObject BossA()
    {
        GameObject boss = Knight();
        EnemyA4 enemy = boss.AddComponent<EnemyA4>();
        // Relies on Knight having made a direct child named EffectPoint. Without it, Find returns
        // null and .gameObject throws.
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
        // EnemyShow reports the spider's landing when this body object becomes active.
        Placeholders.Path(mech.transform, "BH_Mech-LP");
        Part<AudioSource>(mech, "Foot");
        // Creates six homing points, HFirePoint1 through HFirePoint6.
        for (int i = 1; i <= 6; i++)
            Placeholders.Path(mech.transform, "BH-Mech_Root/Dummy090/HFirePoint" + i);
        Placeholders.Path(mech.transform, GunA);
        Placeholders.Path(mech.transform, GunB);
        SpiderController spider = mech.AddComponent<SpiderController>();
        spider.mechBody = Placeholders.Path(mech.transform, "BH-Mech_Root/Dummy090/Dummy092");
        // EnemyShow reads the Animator on leftHand for its "Fire" trigger and plays the gun clip
        // from it.
        spider.leftHand = Part<Animator>(mech, Guns + "/Dummy180").gameObject;
        spider.rightHand = Part<Animator>(mech, Guns + "/Dummy192").gameObject;
        spider.shield = Part<MeshRenderer>(mech, "Shield").gameObject;
        // Gets the renderer added on the line above and gives it a material named Shield.
        spider.shield.GetComponent<MeshRenderer>().material = new Material { name = "Shield" };
        spider.jumpSound = Placeholders.Path(mech.transform, "JumpSound");
        Placeholders.Fill(spider);
        return mech;
    }
}
