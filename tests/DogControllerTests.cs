/*
 * Exercises DogController, the ally, cloned from its prefab beside a game manager, camera and
 * player all placed at the origin. Each ally is spawned after setting the manager's robotType,
 * which decides its mesh material, animator controller, hand weapon and attack range. The tests
 * follow it from trailing the player to chasing and attacking the nearest Enemy, and to wandering
 * near the player when none is left. They also check the blades, missiles, mines and effects its
 * animation events fire, its claw boxes, healing, sword-damage timing, shield and its reaction to
 * the player's trail.
 */
using System.Collections.Generic;
using System.Linq;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class DogControllerTests : SceneTest
{
    /// <summary>
    /// Kept so Ally can set robotType before each clone is made.
    /// </summary>
    private readonly GameManager1 manager;
    private readonly GameObject player;

    public DogControllerTests()
    {
        manager = Manager(0.1f);
        PlayerScene.Camera(Vector3.zero);
        player = PlayerScene.Player(Vector3.zero);
    }

    /// <summary>The ally cloned from its prefab, once the game has started.</summary>
    private DogController Ally(Vector3 position, int type = 1)
    {
        // Set before instantiating, so the clone takes this type from the manager when it starts.
        manager.robotType = type;
        GameObject ally = Object.Instantiate(Robots.Ally(), position, Quaternion.identity);
        Host.RunSeconds(0.2f);
        return ally.GetComponent<DogController>();
    }

    private static GameObject Enemy(float z)
    {
        GameObject enemy = Make("Enemy", tag: "Enemy");
        enemy.transform.position = new Vector3(0f, 0f, z);
        return Live(enemy);
    }

    /// <summary>
    /// Indexes 1 to 5 whose Attack bool is set; the tests expect at most one at a time.
    /// </summary>
    private static int[] Attacks(DogController dog) =>
        Enumerable.Range(1, 5).Where(i => dog.GetComponent<Animator>().GetBool("Attack" + i)).ToArray();

    [Fact]
    public void FollowsThePlayerThenChasesTheNearestEnemyAndAttacksIt()
    {
        // Enemies sit 10 and 16 ahead of the player, and the ally starts 10 behind it.
        GameObject near = Enemy(10f);
        Enemy(16f);
        DogController dog = Ally(new Vector3(0f, 0f, -10f));

        // In the first 0.5 s it heads for the player at the origin rather than the enemies,
        // reaching a z between -9 and -7.
        Host.RunSeconds(0.5f);
        Assert.InRange(dog.transform.position.z, -9f, -7f);
        Assert.Equal(Vector3.zero, dog.GetComponent<NavMeshAgent>().destination);

        // By 5.5 s it has taken the nearer enemy, come within 7 of it and raised exactly one
        // attack.
        Host.RunSeconds(5f);
        Assert.Equal(near.transform, dog.Enemytarget());
        Assert.InRange(Vector3.Distance(dog.transform.position, near.transform.position), 0f, 7f);
        Assert.Single(Attacks(dog));
    }

    [Fact]
    public void AfterKillingACreatureItGoesAfterTheNextOneAndHurtsIt()
    {
        // Creature health maximum is 10, the level the second creature's health must drop below.
        GameManager1.enemyHPMax = 10f;
        GameObject creature = Robots.Creature();
        EnemyHealth first = Object.Instantiate(creature, new Vector3(0f, 0f, 4f), Quaternion.identity).GetComponent<EnemyHealth>();
        EnemyHealth second = Object.Instantiate(creature, new Vector3(8f, 0f, 4f), Quaternion.identity).GetComponent<EnemyHealth>();
        // A type 0 ally, 1 unit behind the first creature.
        DogController dog = Ally(new Vector3(0f, 0f, 3f), 0);
        dog.gameObject.AddComponent<EnemyShow>();
        // Shared by both fights and kept across frames, so claw contacts carry over from the first
        // fight into the second.
        var touching = new HashSet<GameObject>();
        // Runs up to 2000 frames, calling Play.Claws after each, until the condition holds, and
        // returns whether it finally did.
        bool Fight(System.Func<bool> until)
        {
            for (int i = 0; i < 2000 && !until(); i++)
            {
                Host.Run(1);
                Play.Claws(dog, touching);
            }
            return until();
        }

        // The first creature must die; the ally must then move on and hurt the second, which is 8
        // units to the side.
        Assert.True(Fight(first.KillOnce));
        Assert.True(Fight(() => second.ReturnHealth() < 10f));
    }

    [Fact]
    public void WithNoEnemyItWandersNearThePlayer()
    {
        DogController dog = Ally(new Vector3(0f, 0f, 3f));

        // With no enemy it walks toward a point other than the origin and stays between 1 and 6
        // from the player.
        Host.RunSeconds(1f);

        Assert.True(dog.GetComponent<Animator>().GetBool("Walk"));
        Assert.NotEqual(Vector3.zero, dog.GetComponent<NavMeshAgent>().destination);
        Assert.InRange(Vector3.Distance(dog.transform.position, player.transform.position), 1f, 6f);
    }

    [Fact]
    public void WhenItsTargetDiesMidChaseItWandersNearThePlayerAgain()
    {
        GameObject enemy = Enemy(6f);
        DogController dog = Ally(new Vector3(0f, 0f, 3f), 0);
        // Destroying the enemy right after the ally starts removes its target mid-chase; 8 s later
        // the ally is back within 6 of the player.
        Object.Destroy(enemy);

        Host.RunSeconds(8f);

        Assert.InRange(Vector3.Distance(dog.transform.position, player.transform.position), 0f, 6f);
    }

    [Fact]
    public void AfterThePlayerDiesItStillTakesTheNearestEnemy()
    {
        // The player is dead before the enemy and the ally are made, yet the ally still targets
        // the enemy 2 units ahead of it.
        player.SendMessage("RealDeath");
        GameObject enemy = Enemy(5f);

        DogController dog = Ally(new Vector3(0f, 0f, 3f));

        Assert.Equal(enemy.transform, dog.Enemytarget());
    }

    [Theory]
    [InlineData(0, true, 0.4f)]
    [InlineData(1, false, 7f)]
    [InlineData(3, true, 0.4f)]
    public void TakesItsLookAndWeaponByTheRobotType(int type, bool weapon, float range)
    {
        DogController dog = Ally(Vector3.zero, type);

        Assert.Equal("Robot" + type, dog.transform.Find("BotMesh").GetComponent<SkinnedMeshRenderer>().material.name);
        Assert.Equal("Robot" + type, dog.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal(weapon, dog.transform.Find("RightHandWeapon").gameObject.activeSelf);
        Assert.Equal(range, dog.attackRange);
    }

    [Fact]
    public void InRangeItAttacksWithOneOfFiveTriggersOnACooldown()
    {
        // The enemy is 3 ahead of a type 1 ally, already inside its range of 7.
        Enemy(13f);
        DogController dog = Ally(new Vector3(0f, 0f, 10f));

        Host.RunSeconds(1.2f);
        Assert.Single(Attacks(dog));
        // Clearing the raised bool lets the cooldown show: no attack returns within 1.1 s, and one
        // is back by 1.4 s.
        foreach (int i in Attacks(dog))
            dog.GetComponent<Animator>().SetBool("Attack" + i, false);
        Host.RunSeconds(1.1f);
        Assert.Empty(Attacks(dog));
        Host.RunSeconds(0.3f);
        Assert.Single(Attacks(dog));
    }

    [Fact]
    public void EventsFireABladeAMissileMinesAndTheGroundEffectAtTheirPoints()
    {
        DogController dog = Ally(Vector3.zero);
        Vector3 at = dog.transform.position;

        // All five events are sent in one frame, before any spawned object can expire.
        foreach (string e in new[] { "SwordP", "Homing", "Mine", "GroundSound", "FootP" })
            dog.SendMessage(e);

        Assert.Equal(dog.transform.Find("FirePoint").position, GameObject.Find("Blade2(Clone)").transform.position);
        Assert.Equal(dog.transform.Find("HomingPoint").position, GameObject.Find("homingMissle(Clone)").transform.position);
        Assert.Equal(dog.transform.Find("GroundPos").position, GameObject.Find("groundEffect(Clone)").transform.position);
        // The four mines land one unit left, right, forward and back of the ally, in that order.
        Assert.Equal(new[] { Vector3.left, Vector3.right, Vector3.forward, Vector3.back }.Select(v => at + v),
            GameObject.FindGameObjectsWithTag("Mine").Select(m => m.transform.position));
        // Four sounds in this order; SwordP adds none for this type 1 ally outside a Rader.
        Assert.Equal(new[] { "homingSound", "mineSound", "groundSound", "footSound" }, Host.Sounds.Select(s => s.name));

        // By 1.3 s the blade and missile are gone while the ground effect remains; it and the
        // mines are gone by 5.1 s.
        Host.RunSeconds(1.3f);
        Assert.Null(GameObject.Find("Blade2(Clone)"));
        Assert.Null(GameObject.Find("homingMissle(Clone)"));
        Assert.NotNull(GameObject.Find("groundEffect(Clone)"));
        Host.RunSeconds(3.8f);
        Assert.Null(GameObject.Find("groundEffect(Clone)"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Mine"));
    }

    [Fact]
    public void TypeZeroFiresTheFirstBladeAndSwingsAloudOnlyInARader()
    {
        DogController dog = Ally(Vector3.zero, 0);
        // A live Rader-tagged sphere, handed to the trigger methods directly.
        Collider rader = Add<SphereCollider>(Live(Make("Rader", tag: "Rader")));

        // SwordP is sent before, inside and after the Rader. Each send fires a Blade, but only the
        // middle one plays the swing sound.
        dog.SendMessage("SwordP");
        dog.SendMessage("OnTriggerStay", rader);
        dog.SendMessage("SwordP");
        dog.SendMessage("OnTriggerExit", rader);
        dog.SendMessage("SwordP");

        Assert.Equal(3, GameObject.FindGameObjectsWithTag("BSword").Count(b => b.name == "Blade(Clone)"));
        Assert.Single(Host.Sounds, s => s.name == "swordSwingSound");
    }

    [Fact]
    public void ClawEventsSwitchItsThreeClawBoxes()
    {
        DogController dog = Ally(Vector3.zero);
        BoxCollider[] boxes = new[] { "ClawR", "ClawL", "ClawU" }.Select(n => dog.transform.Find(n).GetComponent<BoxCollider>()).ToArray();
        Assert.All(boxes, b => Assert.False(b.enabled));

        foreach (string e in new[] { "BoxOn", "LBoxOn", "UBoxOn" })
            dog.SendMessage(e);
        Assert.All(boxes, b => Assert.True(b.enabled));

        foreach (string e in new[] { "BoxOff", "LBoxOff", "UBoxOff" })
            dog.SendMessage(e);
        Assert.All(boxes, b => Assert.False(b.enabled));
    }

    [Fact]
    public void Heal1GivesThePlayerTen()
    {
        SimplePlayerHealth health = player.GetComponent<SimplePlayerHealth>();
        DogController dog = Ally(Vector3.zero);
        // Health is set to 50 after the ally starts, and Heal1 adds 10.
        health.SetPHealth(50f);

        dog.SendMessage("Heal1");

        Assert.Equal(60f, health.PHealth());
    }

    [Fact]
    public void SwordTouchesReachItsHealthOnceAFifthOfASecondUnlessShielded()
    {
        DogController dog = Ally(Vector3.zero);
        Collider sword = Add<BoxCollider>(Live(Make("Sword", tag: "BSword")));

        // Two touches in one frame count once, a touch 0.2 s later counts again, and the shielded
        // touch does not count, so the damage sound plays twice.
        dog.SendMessage("OnTriggerEnter", sword);
        dog.SendMessage("OnTriggerEnter", sword);
        Host.RunSeconds(0.2f);
        dog.SendMessage("OnTriggerEnter", sword);
        Host.RunSeconds(0.2f);
        dog.ShieldOn();
        dog.SendMessage("OnTriggerEnter", sword);

        Assert.Equal(2, Host.Sounds.Count(s => s == dog.GetComponent<EnemyHealth>().damageSound2));
    }

    [Fact]
    public void EnemyHit2FromThePlayersTrailReachesItsHealthAndTurnsItOnThePlayer()
    {
        DogController dog = Ally(new Vector3(0f, 0f, 3f));
        Collider trail = player.transform.Find("SwordTrail").GetComponent<Collider>();
        trail.enabled = true;

        // The hit switches the trail off, makes the player the target and plays the damage sound.
        dog.EnemyHit2(dog.transform.position, trail.gameObject);

        Assert.False(trail.enabled);
        Assert.Equal(player.transform, dog.Enemytarget());
        Assert.Contains(dog.GetComponent<EnemyHealth>().damageSound, Host.Sounds);
    }
}
