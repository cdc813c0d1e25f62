// The game's main scene: the GameManager, spawn and console points, and the masters that fill the
// level with their (blank placeholder) prefabs.
using System.Linq;
using UnityEngine;

public static class MainScene
{
    /// <summary>
    /// Used both for the spawn report and for the final check.
    /// </summary>
    private static readonly string[] Masters =
        { "GemMaster", "CrateMaster", "BatteryMaster", "HealMaster", "RaderMaster", "ConsoleMaster", "DummyMaster", "EnemyMaster", "BossMaster" };

    /// <summary>An object made inactive at a position, to get its components before it starts.</summary>
    public static GameObject Object(string name, string tag = "Untagged", Vector3 position = default, Transform parent = null)
    {
        var go = new GameObject(name);
        // Left inactive unless given a parent; callers activate it once its components are set.
        go.SetActive(parent != null);
        go.tag = tag;
        if (parent != null)
            go.transform.SetParent(parent, false);
        // Set after parenting, so the position is in world space.
        go.transform.position = position;
        return go;
    }

    public static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.tag = tag;
        // Every pickup prefab gets a trigger sphere.
        prefab.AddComponent<SphereCollider>().isTrigger = true;
        return prefab;
    }

    /// <summary>A master; the enemy and boss masters get the same prefabs for every city, with the
    /// engine's part for their animations.</summary>
    private static void Master(string name, params GameObject[] resources)
    {
        // An empty list makes no master at all.
        if (resources.Length == 0)
            return;
        // Only prefabs carrying EnemyHealth (the enemy bases) get EnemyShow, which drives their
        // animation events.
        foreach (GameObject prefab in resources.Where(r => r.GetComponent<EnemyAI.EnemyHealth>() != null))
            prefab.AddComponent<EnemyShow>();
        GameObject go = Object(name);
        ResourceMaster master = go.AddComponent<ResourceMaster>();
        // The same array goes into all three resource lists.
        master.resources = master.resources2 = master.resources3 = resources;
        go.SetActive(true);
    }

    public static bool Run()
    {
        Host.Reset();
        // The engine seeds its random numbers anew each run; this seed puts a knight among the bosses.
        Random.InitState(1);
        Program.Say("main scene");
        GameObject managerObject = Object("GameManager");
        GameManager1 manager = managerObject.AddComponent<GameManager1>();
        managerObject.SetActive(true);
        for (int i = 0; i < 12; i++)
        {
            Quaternion around = Quaternion.Euler(0f, i * 30f, 0f);
            // Places 12 spawn points every 30 degrees at radius 30, 40 or 50 by i % 3; for
            // example, i = 4 lies at 120 degrees, radius 40. Console points go at i = 0, 3, 6 and
            // 9, four of them at radius 15.
            Object("SpawnPoint", "SpawnPoint", around * new Vector3(0f, 0f, 30f + 10f * (i % 3))).SetActive(true);
            if (i % 3 == 0)
                Object("ConsolePoint", "ConsolePoint", around * new Vector3(0f, 0f, 15f)).SetActive(true);
        }

        GameObject crate = Prefab("Crate", "Crate");
        crate.AddComponent<Crate>();
        GameObject heal = Host.Prefab("HealBox");
        GameObject healBox = Prefab("Box", "Heal");
        // The tagged trigger box is a child under the HealBox root.
        healBox.transform.SetParent(heal.transform, false);
        healBox.AddComponent<HealBox>();
        GameObject rader = Prefab("Rader", "Rader");
        rader.AddComponent<RaderCol>();
        GameObject dummy = Host.Prefab("Dummy");
        dummy.tag = "Dummy";
        dummy.AddComponent<DummyRobo>();
        Master("GemMaster", Prefab("Gem", "Gem"));
        Master("CrateMaster", crate);
        Master("BatteryMaster", Prefab("Battery", "Bat"));
        Master("HealMaster", heal);
        Master("RaderMaster", rader);
        Master("ConsoleMaster", Prefab("Console", "Console"));
        Master("DummyMaster", dummy);
        // The EnemyMaster holds the melee, creature and robot prefabs together.
        Master("EnemyMaster", MeleeEnemies.Prefabs().Concat(Creatures.Prefabs()).Concat(Robots.Prefabs()).ToArray());
        Master("BossMaster", Bosses.Prefabs().Concat(Creatures.Bosses()).ToArray());

        PlayerScene.Camera(Vector3.zero);
        GameObject player = PlayerScene.Player(Vector3.zero);
        GameObject allyPrefab = Robots.Ally();
        allyPrefab.AddComponent<EnemyShow>();
        // The ally spawns 3 units to the player's side.
        GameObject ally = UnityEngine.Object.Instantiate(allyPrefab, new Vector3(3f, 0f, 0f), Quaternion.identity);

        // Steps one frame at a time until the manager reports the start, with no frame limit.
        while (!manager.GameStart())
            Host.Run(1);
        Program.Say("the game starts");
        foreach (string name in Masters.Where(name => GameObject.Find(name) != null))
        {
            Transform master = GameObject.Find(name).transform;
            // Counts the master's children by name into entries of the form "count name".
            string kinds = string.Join(", ", master.Cast<Transform>().GroupBy(t => t.name).Select(g => $"{g.Count()} {g.Key}"));
            Program.Say($"{name} spawned {kinds}");
        }

        var play = new Play(player, manager, ally.GetComponent<DogController>());
        play.Walk(new Vector3(0f, 0f, 1f), 0.5f);
        // A heal box or battery at the same spot would be picked up first and hold the gem off.
        GameObject[] others = GameObject.FindGameObjectsWithTag("Heal").Concat(GameObject.FindGameObjectsWithTag("Bat")).ToArray();
        // Up to three attempts, ending as soon as a gem is counted.
        for (int tries = 0; tries < 3 && manager.gems == 0; tries++)
        {
            // Picks the nearest gem lying more than 3 units from every heal box and battery. If no
            // gem qualifies, First throws.
            Transform gem = GameObject.FindGameObjectsWithTag("Gem")
                .Where(g => others.All(o => Vector3.Distance(o.transform.position, g.transform.position) > 3f))
                .OrderBy(g => Vector3.Distance(g.transform.position, player.transform.position)).First().transform;
            Program.Say($"heads for the gem at {gem.position}");
            // Stops on a collected gem or when this gem is destroyed (Unity's null check).
            play.WalkTo(gem, 3f, () => manager.gems > 0 || gem == null);
        }
        play.Jump();
        play.Attack();
        foreach (string master in new[] { "EnemyMaster", "BossMaster" })
            play.Fight(GameObject.Find(master).GetComponentsInChildren<EnemyAI.EnemyHealth>().Where(Play.Hittable)
                .OrderBy(e => Vector3.Distance(e.transform.position, player.transform.position)).First(), 25f);
        // The robot ally fights on until its claws hurt the enemy it goes after.
        play.Run(20f, () => play.AllyHits > 0);
        Transform allyTarget = ally.GetComponent<DogController>().Enemytarget();
        Program.Say($"the robot ally is at {ally.transform.position}, after {(allyTarget != null ? allyTarget.name : "nothing")}");
        // Passes on the masters' child check together with at least one collected gem.
        return Masters.All(name => GameObject.Find(name)?.transform.childCount != 0) && manager.gems > 0;
    }
}
