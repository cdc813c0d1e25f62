/*
 * Holds CreatureTest, the base class for the creature tests, and FriendControllerTests, which uses
 * it on Enemy prefabs. CreatureTest builds a scene with a GameManager1, a camera and a player at
 * the origin, and offers spawn, hit and frame-sampling helpers and shared assertions. Each shared
 * check spawns a prefab clone and drives it with the messages the engine would send (triggers,
 * particles, animation events) or with direct EnemyHit2 calls. It then runs frames through Host
 * and reads the NavMeshAgent, Animator, colliders or EnemyHealth. GameManager1's static points are
 * set before a spawn. Attacks both records and resets each attack it sees.
 */
using System.Collections.Generic;
using System.Linq;
using EnemyAI;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

/// <summary>The creature tests' scene: the GameManager, the camera and the player at the origin,
/// with the game started; the hits and contacts the engine delivers, and the checks that the three
/// creature scripts share.</summary>
public abstract class CreatureTest : SceneTest
{
    /// <summary>
    /// This is the player from Scene. Hit reaches its SwordTrail child through it, for AssertHit
    /// and AssertDeath.
    /// </summary>
    protected GameObject player;

    protected CreatureTest()
    {
        // Start delay 0.1 followed by 0.2 seconds of frames, so tests begin after the start. A
        // test that needs the time before the start calls Host.Reset and Scene again with a longer
        // delay.
        Scene(0.1f);
        Host.RunSeconds(0.2f);
    }

    protected void Scene(float startDelay)
    {
        Manager(startDelay);
        PlayerScene.Camera(Vector3.zero);
        player = PlayerScene.Player(Vector3.zero);
    }

    /// <summary>A clone of the prefab at (0, y, z), after its first frame.</summary>
    protected static GameObject Spawn(GameObject prefab, float z, float y = 0f)
    {
        // The height is a parameter so that AssertMovesOrWanders can spawn at y 5 and check that
        // the clone is at 0 after its first frame.
        GameObject enemy = Object.Instantiate(prefab, new Vector3(0f, y, z), Quaternion.identity);
        Host.Run(1);
        return enemy;
    }

    /// <summary>
    /// A live object, named and tagged with tag, with a BoxCollider; it is passed as the other
    /// collider in trigger messages.
    /// </summary>
    protected static Collider Touching(string tag) => Add<BoxCollider>(Live(Make(tag, tag: tag)));

    protected static float Health(GameObject enemy) => enemy.GetComponent<EnemyHealth>().ReturnHealth();

    /// <summary>A BSword or Mine touch, a BSword particle (from a shot that it destroys), or the
    /// player's gun trail hitting (EnemyHit2).</summary>
    protected void Hit(GameObject enemy, string kind)
    {
        // It is looked up for every kind, but only the gun branch uses it, as the trail passed to
        // EnemyHit2.
        GameObject trail = player.transform.Find("SwordTrail").gameObject;
        // Particle sends a BSword-tagged particle parented to a live Shot. Any kind other than Gun
        // becomes a trigger touch by an object with that tag. Gun calls EnemyHit2 on
        // FriendController if present, otherwise on FriendController1.
        if (kind == "Particle")
            enemy.SendMessage("OnParticleCollision", Make("Particle", Live(Make("Shot")).transform, "BSword"));
        else if (kind != "Gun")
            enemy.SendMessage("OnTriggerEnter", Touching(kind));
        else if (enemy.GetComponent<FriendController>() != null)
            enemy.GetComponent<FriendController>().EnemyHit2(enemy.transform.position, trail);
        else
            enemy.GetComponent<FriendController1>().EnemyHit2(enemy.transform.position, trail);
    }

    /// <summary>Two hits of a kind in one frame, with the sword's defense point at 25: only one
    /// counts, and a blocked touch or particle plays the block sound.</summary>
    protected void AssertHit(GameObject prefab, string kind, bool shield, float health)
    {
        GameManager1.defensePoint = 25f;
        GameObject enemy = Spawn(prefab, 10f);
        if (shield)
            enemy.SendMessage("ShieldOn");
        // Two hits in the same frame must leave health as if one landed: BSword takes 100 to 77 in
        // the tests' data, not to 54.
        Hit(enemy, kind);
        Hit(enemy, kind);
        Host.Run(1);
        Assert.Equal(health, Health(enemy));
        // The block sound is expected exactly when health stays at 100, except for the gun, which
        // never plays it even when the shield stops it (Enemy2B's Gun row).
        Assert.Equal(health == 100f && kind != "Gun", Host.Sounds.Any(s => s.name == "blockSound"));
    }

    protected static void AssertFreezes(GameObject prefab)
    {
        GameObject enemy = Spawn(prefab, 10f);
        // A TSword touch and one frame. The frozen z is recorded and must hold for 4.9 seconds. By
        // 5.1 seconds it must have moved toward the player (a smaller z), with StopEffect off and
        // the Animator enabled.
        enemy.SendMessage("OnTriggerEnter", Touching("TSword"));
        Host.Run(1);
        float z = enemy.transform.position.z;
        GameObject effect = enemy.transform.Find("StopEffect").gameObject;
        Assert.True(effect.activeSelf);
        Host.RunSeconds(4.9f);
        Assert.Equal(z, enemy.transform.position.z);
        Host.RunSeconds(0.2f);
        Assert.True(enemy.transform.position.z < z);
        Assert.False(effect.activeSelf);
        Assert.True(enemy.GetComponent<Animator>().enabled);
    }

    /// <summary>Killed by one gun hit, it sets Death again each frame and attacks no more.</summary>
    protected void AssertDeath(GameObject prefab)
    {
        // Both static attack points are set to 500 so that a single gun hit empties the 100
        // health.
        GameManager1.currentAttackPoint = GameManager1.attackPoint = 500f;
        GameObject enemy = Spawn(prefab, 10f);
        Hit(enemy, "Gun");
        Animator anim = enemy.GetComponent<Animator>();
        // Death is cleared and the body is moved to z 3, inside attack range. The check is then
        // that Death is set again and that no attack starts over 5 seconds.
        anim.SetBool("Death", false);
        enemy.transform.position = new Vector3(0f, 0f, 3f);
        Assert.Empty(Attacks(enemy, 5f));
        Assert.True(anim.GetBool("Death"));
    }

    /// <summary>In range (z 10) it heads for the player; out of it (z 30) it wanders within 10.</summary>
    protected static void AssertMovesOrWanders(GameObject prefab, float z, bool toPlayer)
    {
        // Spawned 5 units up; y must already be 0 after the spawn's frame.
        GameObject enemy = Spawn(prefab, z, 5f);
        Assert.Equal(0f, enemy.transform.position.y);
        Host.RunSeconds(0.5f);
        Vector3 goal = enemy.GetComponent<NavMeshAgent>().destination;
        // When heading for the player, the destination is the origin and the clone has closed more
        // than 1.5 units in half a second. When wandering, the goal is elsewhere, within 10 of the
        // clone, which has moved at most 1.5; for example, at z 30 the goal lies within 10.
        Assert.Equal(toPlayer, goal == Vector3.zero);
        Assert.InRange(Vector3.Distance(goal, enemy.transform.position), 0f, toPlayer ? z : 10f);
        Assert.Equal(toPlayer, enemy.transform.position.z < z - 1.5f);
    }

    /// <summary>Out of range it keeps one wander point until it gets there.</summary>
    protected static void AssertWandersToOnePoint(GameObject prefab)
    {
        NavMeshAgent agent = Spawn(prefab, 30f).GetComponent<NavMeshAgent>();
        // One more frame so that a wander goal exists. Ten frames later the goal must be unchanged
        // and the remaining path shorter than the goal's distance from the spawn point.
        Host.Run(1);
        Vector3 goal = agent.destination;
        Host.Run(10);
        Assert.Equal(goal, agent.destination);
        Assert.True(agent.remainingDistance < Vector3.Distance(goal, new Vector3(0f, 0f, 30f)));
    }

    /// <summary>Runs frame by frame, noting each attack (a trigger set, or a state played) with its
    /// time, and clearing it.</summary>
    protected static List<(float time, string attack)> Attacks(GameObject enemy, float seconds)
    {
        Animator anim = enemy.GetComponent<Animator>();
        var seen = new List<(float, string)>();
        // The loop runs seconds times 50 frames, rounded: 21 seconds is 1050 calls to Host.Run(1),
        // and 0.02 seconds is one.
        for (int frame = 0; frame < System.Math.Round(seconds * 50f); frame++)
        {
            Host.Run(1);
            foreach (string attack in Enumerable.Range(1, 5).Select(i => "Attack" + i))
            {
                // Attack1 to Attack5 are checked each frame, as a set bool or as the name of layer
                // 0's current clip. A match clears the bool and plays Idle, so the same attack is
                // not counted again on the next frame.
                if (anim.GetBool(attack) || anim.GetCurrentAnimatorClipInfo(0)[0].clip.name == attack)
                {
                    seen.Add((Time.time, attack));
                    anim.SetBool(attack, false);
                    anim.Play("Idle");
                }
            }
        }
        return seen;
    }
}

public class FriendControllerTests : CreatureTest
{
    [Fact]
    public void BeforeTheStartItRemovesItselfWithin3UnitsOfThePlayer()
    {
        // Reset, then a start delay of 1, so these spawns come before the start. The clone at 2.5
        // units is gone after a frame, the one at 3.5 stays, and a spawn at 2.5 one second later
        // stays.
        Host.Reset();
        Scene(1f);
        GameObject prefab = Creatures.Enemy("Enemy2B");
        GameObject near = Spawn(prefab, 2.5f);
        GameObject far = Spawn(prefab, 3.5f);
        Host.Run(1);
        Assert.True(near == null);
        Assert.False(far == null);

        Host.RunSeconds(1f);
        GameObject late = Spawn(prefab, 2.5f);
        Host.Run(1);
        Assert.False(late == null);
    }

    [Theory]
    [InlineData("Enemy", 20f, true)]
    [InlineData("Enemy", 4f, false)]
    [InlineData("Friend", 20f, false)]
    public void FallsThenChasesThePlayerFrom6To30UnitsWhenTaggedEnemy(string tag, float z, bool chases)
    {
        GameObject prefab = Creatures.Enemy("Enemy2B");
        // The tag is set on the prefab so the clone carries it. At z 20 an Enemy-tagged clone must
        // close more than 3 units in a second with Walk on; at z 4, or when tagged Friend, it does
        // neither.
        prefab.tag = tag;
        GameObject enemy = Spawn(prefab, z, 5f);
        Assert.Equal(0f, enemy.transform.position.y);
        Host.RunSeconds(1f);
        Assert.Equal(chases, enemy.transform.position.z < z - 3f);
        Assert.Equal(chases, enemy.GetComponent<Animator>().GetBool("Walk"));
    }

    [Fact]
    public void BeyondThirtyUnitsItHeadsForTheNearestDummyThenTheNextWhenItIsGone()
    {
        // Two Dummies at z 40, at x 20 and at -30. near keeps the first, which is 20 from the
        // spawn at (0, 0, 40) against 30 for the other.
        GameObject near = null;
        foreach (float x in new[] { 20f, -30f })
        {
            GameObject dummy = Make("Dummy", tag: "Dummy");
            dummy.transform.position = new Vector3(x, 0f, 40f);
            near ??= dummy;
            Live(dummy);
        }
        GameObject enemy = Spawn(Creatures.Enemy("Enemy5"), 40f);
        Host.RunSeconds(1f);
        Assert.Equal(new Vector3(20f, 0f, 40f), enemy.GetComponent<NavMeshAgent>().destination);
        // After a second it has moved 3 to 4 units in x toward the nearer dummy. Destroying that
        // dummy switches the destination to the other within two frames.
        Assert.InRange(enemy.transform.position.x, 3f, 4f);
        Object.Destroy(near);
        Host.Run(2);
        Assert.Equal(new Vector3(-30f, 0f, 40f), enemy.GetComponent<NavMeshAgent>().destination);
    }

    [Theory]
    [InlineData("Enemy2B", 2)]
    [InlineData("Enemy5", 3)]
    [InlineData("Enemy6", 5)]
    [InlineData("Enemy6B", 5)]
    [InlineData("Enemy6C", 5)]
    public void InAttackRangeItPlaysItsClonesAttacksEachAfterAttackDelay(string name, int kinds)
    {
        GameObject enemy = Spawn(Creatures.Enemy(name), 3f);
        // At z 3 exactly one attack is seen in the first half second. Each AttackDelay then lets
        // another start, and 40 rounds must show kinds distinct names, for example all five for
        // Enemy6.
        Assert.Single(Attacks(enemy, 0.5f));
        var seen = new HashSet<string>();
        for (int i = 0; i < 40; i++)
        {
            enemy.SendMessage("AttackDelay");
            seen.UnionWith(Attacks(enemy, 0.02f).Select(a => a.attack));
        }
        Assert.Equal(kinds, seen.Count);
    }

    [Theory]
    [InlineData("Enemy2B", false)]
    [InlineData("Enemy5", true)]
    public void Enemy5AttacksFrom7UnitsTheOthersFrom6(string name, bool attacks) =>
        Assert.Equal(attacks, Attacks(Spawn(Creatures.Enemy(name), 6.5f), 0.02f).Any());

    [Fact]
    public void AnimationEventsSwitchItsClaws()
    {
        GameObject enemy = Spawn(Creatures.Enemy("Enemy6"), 10f);
        // Each claw, L, R and U, is switched on, off and on again and left on. The final
        // AttackDelay must then turn every BoxCollider under the enemy off.
        foreach (string side in new[] { "L", "R", "U" })
        {
            BoxCollider claw = enemy.transform.Find("Claw" + side).GetComponent<BoxCollider>();
            Assert.False(claw.enabled);
            enemy.SendMessage(side + "BoxOn");
            Assert.True(claw.enabled);
            enemy.SendMessage(side + "BoxOff");
            Assert.False(claw.enabled);
            enemy.SendMessage(side + "BoxOn");
        }
        enemy.SendMessage("AttackDelay");
        Assert.All(enemy.GetComponentsInChildren<BoxCollider>(), c => Assert.False(c.enabled));
    }

    /// <summary>
    /// These are the same rows as for Creature1 except Gun with shield: on Enemy2B the shield keeps
    /// health at 100.
    /// </summary>
    [Theory]
    [InlineData("BSword", false, 77f)]
    [InlineData("BSword", true, 100f)]
    [InlineData("Mine", true, 77f)]
    [InlineData("Particle", false, 98f)]
    [InlineData("Particle", true, 100f)]
    [InlineData("Gun", false, 82f)]
    [InlineData("Gun", true, 100f)]
    public void HitsDamageItThroughEnemyHealthOrMeetItsShield(string kind, bool shield, float health) =>
        AssertHit(Creatures.Enemy("Enemy2B"), kind, shield, health);

    [Fact]
    public void ATimeSwordFreezesItForFiveSeconds() => AssertFreezes(Creatures.Enemy("Enemy2B"));

    [Fact]
    public void OnceDeadItPlaysDeathAndAttacksNoMore() => AssertDeath(Creatures.Enemy("Enemy6"));

    [Fact]
    public void ItsSwingSoundPlaysOnlyInsideARader()
    {
        // Swings sends SwordP and returns the number of swordSwingSound plays so far. The count
        // rises only while a Rader collider is staying, and not before or after.
        GameObject enemy = Spawn(Creatures.Enemy("Enemy2B"), 10f);
        Collider rader = Touching("Rader");
        int Swings()
        {
            enemy.SendMessage("SwordP");
            return Host.Sounds.Count(s => s.name == "swordSwingSound");
        }
        Assert.Equal(0, Swings());
        enemy.SendMessage("OnTriggerStay", rader);
        Assert.Equal(1, Swings());
        enemy.SendMessage("OnTriggerExit", rader);
        Assert.Equal(1, Swings());
    }
}
