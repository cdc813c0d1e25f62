// The creature enemies (FriendController, FriendController1, FriendController2), as prefabs for the main scene's masters.
// One shape serves all three: the enemy base with a Rigidbody, the three claw hit boxes that the
// animation events switch, and the effect points that the scripts hold.
using System.Linq;
using UnityEngine;

public static class Creatures
{
    /// <summary>FriendController's prefabs; its attacks are picked by these clone names.</summary>
    private static readonly string[] Enemies = { "Enemy2B", "Enemy5", "Enemy6", "Enemy6B", "Enemy6C" };

    /// <summary>The parts that a script holds in the field named, as children by name; the claws
    /// are the enemy's sword (GSword) to the player, and the stop effect shows only while frozen.</summary>
    private static readonly (string field, string child)[] Parts =
    {
        ("clawL", "ClawL"), ("clawR", "ClawR"), ("clawU", "ClawU"),
        ("stopEffect", "StopEffect"), ("groundPos", "GroundPos"), ("shield", "Shield"), ("firePos", "FirePos")
    };

    /// <summary>What the EnemyMaster spawns: FriendController's enemies and FriendController1's Creature1.</summary>
    public static GameObject[] Prefabs() => Enemies.Select(Enemy).Append(Creature("Creature1")).ToArray();

    /// <summary>What the BossMaster spawns: FriendController2's Boss.</summary>
    public static GameObject[] Bosses() => new[] { Boss("Boss") };

    public static GameObject Enemy(string name) => Build<FriendController>(name);

    public static GameObject Creature(string name) => Build<FriendController1>(name);

    public static GameObject Boss(string name) => Build<FriendController2>(name);

    private static GameObject Build<T>(string name) where T : MonoBehaviour
    {
        GameObject prefab = EnemyParts.Prefab(name);
        prefab.AddComponent<Rigidbody>();
        T script = prefab.AddComponent<T>();
        foreach ((string field, string child) in Parts)
        {
            var info = typeof(T).GetField(field);
            if (info == null)
                continue;
            GameObject part = Placeholders.Path(prefab.transform, child);
            if (field.StartsWith("claw"))
            {
                part.tag = "GSword";
                part.AddComponent<BoxCollider>().isTrigger = true;
            }
            part.SetActive(field != "stopEffect");
            info.SetValue(script, info.FieldType == typeof(Transform) ? part.transform : part);
        }
        Placeholders.Fill(script);
        return prefab;
    }
}
