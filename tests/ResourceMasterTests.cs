/*
 * Checks how ResourceMaster fills itself with prefab clones as children, with its behaviour picked
 * by the GameObject name it is given. Gems top up at spawn points, and enemy and boss lists are
 * chosen by the manager's city number. Consoles stand at console points, crates and radars keep
 * off the player, and the dummy master relocates dummies on a timer. Each test places its tagged
 * points before the master, so they exist by the master's first frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResourceMasterTests : SceneTest
{
    private GameManager1 manager;

    public ResourceMasterTests()
    {
        // A 100-second start delay keeps the game from beginning during any test here.
        manager = Manager(100f);
    }

    /// <summary>
    /// Returns a live object with the given tag at the given position.
    /// </summary>
    private static GameObject Point(string tag, Vector3 position)
    {
        GameObject point = Make(tag, tag: tag);
        point.transform.position = position;
        return Live(point);
    }

    /// <summary>
    /// Single-list form, in which the second and third lists stay null.
    /// </summary>
    private static ResourceMaster Master(string name, params GameObject[] resources) => Master(name, resources, null, null);

    /// <summary>
    /// The lists are set inside Add, before Live activates the object, the way Unity fills
    /// serialized fields before a component wakes.
    /// </summary>
    private static ResourceMaster Master(string name, GameObject[] resources, GameObject[] resources2, GameObject[] resources3)
    {
        GameObject go = Make(name);
        ResourceMaster master = Add<ResourceMaster>(go, m =>
        {
            m.resources = resources;
            m.resources2 = resources2;
            m.resources3 = resources3;
        });
        Live(go);
        return master;
    }

    /// <summary>
    /// Returns the positions of the master's direct children in sibling order, since Transform
    /// enumerates its children.
    /// </summary>
    private static Vector3[] Children(ResourceMaster master) =>
        master.transform.Cast<Transform>().Select(t => t.position).ToArray();

    [Fact]
    public void TopsUpToItsCapOneAFrameAtSpawnPointsWithItsOffset()
    {
        Point("SpawnPoint", new Vector3(10f, 0f, 0f));
        Point("SpawnPoint", new Vector3(0f, 0f, 10f));
        ResourceMaster gems = Master("GemMaster", Host.Prefab("Gem"));

        // Ten frames give 10 gems and 110 frames give 60, so one clone is added per frame until a
        // cap of 60.
        Host.Run(10);
        Assert.Equal(10, gems.transform.childCount);
        Host.Run(100);
        Assert.Equal(60, gems.transform.childCount);
        // Each gem sits one unit above one of the two spawn points.
        Assert.All(Children(gems), p => Assert.Contains(p, new[] { new Vector3(10f, 1f, 0f), new Vector3(0f, 1f, 10f) }));
        Assert.Equal("Gem(Clone)", gems.transform.GetChild(0).name);
    }

    [Theory]
    [InlineData("EnemyMaster", 0, "A")]
    [InlineData("EnemyMaster", 2, "C")]
    [InlineData("BossMaster", 1, "B")]
    public void EnemyAndBossMastersTakeTheirListByCityNumber(string name, int city, string expected)
    {
        // EnemyMaster takes its first list for city 0 and its third for city 2, and BossMaster
        // takes its second list for city 1.
        manager.cityNumber = city;
        Point("SpawnPoint", Vector3.zero);
        Live(Make("Player", tag: "Player"));
        ResourceMaster master = Master(name, new[] { Host.Prefab("A") }, new[] { Host.Prefab("B") }, new[] { Host.Prefab("C") });

        Host.Run(20);

        // After 20 frames an enemy master holds 20 clones but a boss master stops at 10.
        Assert.Equal(name == "BossMaster" ? 10 : 20, master.transform.childCount);
        Assert.All(master.transform.Cast<Transform>(), t => Assert.Equal(expected + "(Clone)", t.name));
    }

    [Fact]
    public void ConsolesStandAtConsolePointsTurnedAround()
    {
        GameObject point = Point("ConsolePoint", new Vector3(5f, 0f, 5f));
        point.transform.rotation = Quaternion.Euler(0f, 30f, 0f);
        ResourceMaster consoles = Master("ConsoleMaster", Host.Prefab("Console"));

        Host.Run(1);

        Transform console = consoles.transform.GetChild(0);
        // The console stands half a unit above its point and faces 30 + 180 = 210 degrees.
        // Quaternion == allows a small tolerance, which is why it is used instead of exact
        // equality.
        Assert.Equal(new Vector3(5f, 0.5f, 5f), console.position);
        Assert.True(console.rotation == Quaternion.Euler(0f, 210f, 0f));
    }

    [Fact]
    public void CratesAndRadarsLandingNearThePlayerAreReplaced()
    {
        // The spawn point at x = 1 lies next to the player at the origin, and the one at x = 20
        // lies far from it.
        Point("SpawnPoint", new Vector3(1f, 0f, 0f));
        Point("SpawnPoint", new Vector3(20f, 0f, 0f));
        Live(Make("Player", tag: "Player"));
        ResourceMaster crates = Master("CrateMaster", Host.Prefab("Crate"));
        ResourceMaster radars = Master("RaderMaster", Host.Prefab("Rader"));

        Host.Run(40);

        // Every clone after the first ends at the far point half a unit up, so no later clone
        // stays at the near point.
        Assert.Equal(Enumerable.Repeat(new Vector3(20f, 0.5f, 0f), crates.transform.childCount - 1), Children(crates).Skip(1));
        Assert.Equal(Enumerable.Repeat(new Vector3(20f, 0.5f, 0f), radars.transform.childCount - 1), Children(radars).Skip(1));
    }

    [Fact]
    public void DummyMasterMovesEachDummyToASpawnPointEverySevenSeconds()
    {
        Point("SpawnPoint", new Vector3(30f, 0f, 0f));
        GameObject dummy = Make("Dummy", tag: "Dummy");
        dummy.transform.position = new Vector3(-5f, 0f, -5f);
        Live(dummy);
        Master("DummyMaster", Host.Prefab("Spawned"));

        // At 6.9 seconds the dummy is still where it was placed. By 7.1 seconds it has moved to
        // the spawn point without being raised.
        Host.RunSeconds(6.9f);
        Assert.Equal(new Vector3(-5f, 0f, -5f), dummy.transform.position);
        Host.RunSeconds(0.2f);
        Assert.Equal(new Vector3(30f, 0f, 0f), dummy.transform.position);
    }

    [Theory]
    [InlineData("EnemyMaster", 200f)]
    [InlineData("BossMaster", 300f)]
    public void ChildrenFarFromThePlayerAreSwitchedOffAndBackOnWithin(string name, float range)
    {
        // The player starts one unit beyond the range, 200 for enemies and 300 for bosses, so the
        // clones are switched off. Moving it one unit inside switches them back on within a frame.
        Point("SpawnPoint", Vector3.zero);
        GameObject player = Make("Player", tag: "Player");
        player.transform.position = new Vector3(0f, 1f, range + 1f);
        Live(player);
        ResourceMaster master = Master(name, new[] { Host.Prefab("A") }, null, null);

        Host.Run(3);
        Assert.All(master.transform.Cast<Transform>(), t => Assert.False(t.gameObject.activeSelf));
        player.transform.position = new Vector3(0f, 1f, range - 1f);
        Host.Run(1);
        Assert.All(master.transform.Cast<Transform>(), t => Assert.True(t.gameObject.activeSelf));
    }
}
