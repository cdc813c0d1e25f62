/*
 * Runs the shared CreatureTest checks on the Creature1 prefab, and on Creature2 for the claw hold:
 * falling then approaching or wandering, wandering to one point, attacking once per cooldown,
 * claws shut after a hold, hit damage or shield blocks, freezing and death. Each test spawns a
 * clone in the scene CreatureTest builds, runs frames through Host and reads the clone's
 * NavMeshAgent, Animator, colliders or EnemyHealth.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class FriendController1Tests : CreatureTest
{
    [Theory]
    [InlineData(10f, true)]
    [InlineData(30f, false)]
    public void FallsThenMovesToThePlayerWithin17UnitsElseWanders(float z, bool toPlayer) =>
        AssertMovesOrWanders(Creatures.Creature("Creature1"), z, toPlayer);

    [Fact]
    public void WithNoPlayerItWanders()
    {
        // The player is destroyed and a frame is run before the spawn. A destination other than
        // the origin, where the player stood, can then only come from wandering.
        Object.Destroy(player);
        Host.Run(1);
        GameObject creature = Spawn(Creatures.Creature("Creature1"), 10f);
        Host.RunSeconds(0.5f);
        Assert.NotEqual(Vector3.zero, creature.GetComponent<NavMeshAgent>().destination);
    }

    [Fact]
    public void OutOfRangeItWandersToOnePointAtATime() => AssertWandersToOnePoint(Creatures.Creature("Creature1"));

    [Fact]
    public void InRangeItCrossFadesToAttack1OrAttack2OncePerCooldown()
    {
        // At z 3 it is in range. Over 21 seconds both Attack1 and Attack2 must appear, the first
        // with a Time.time of 4 to 4.1, and each later one 4 to 4.1 seconds after the one before.
        GameObject creature = Spawn(Creatures.Creature("Creature1"), 3f);
        var attacks = Attacks(creature, 21f);
        Assert.Equal(new[] { "Attack1", "Attack2" }, attacks.Select(a => a.attack).Distinct().OrderBy(a => a));
        Assert.InRange(attacks[0].time, 4f, 4.1f);
        Assert.All(attacks.Zip(attacks.Skip(1)), p => Assert.InRange(p.Second.time - p.First.time, 4f, 4.1f));
    }

    [Theory]
    [InlineData("Creature1", 3f)]
    [InlineData("Creature2", 1.5f)]
    public void AnAttackHoldsUntilAttackDelayShutsItsClaws(string name, float hold)
    {
        GameObject creature = Spawn(Creatures.Creature(name), 3f);
        // The loop body is empty because the condition does the work: it runs one frame at a time,
        // up to 300, and stops at the first attack seen.
        for (int i = 0; i < 300 && Attacks(creature, 0.02f).Count == 0; i++)
        {
        }
        // RBoxOn turns on the right claw. It must still be on just under hold seconds later and
        // off 0.1 seconds after that; for Creature1 it is on at 2.9 seconds and off by 3.1.
        creature.SendMessage("RBoxOn");
        BoxCollider claw = creature.transform.Find("ClawR").GetComponent<BoxCollider>();
        Host.RunSeconds(hold - 0.1f);
        Assert.True(claw.enabled);
        Host.RunSeconds(0.2f);
        Assert.False(claw.enabled);
    }

    /// <summary>
    /// Health left from 100 after two hits in one frame: 77 for a sword or a mine, 98 for a
    /// particle and 82 for the gun, or 100 when the shield stops it. The shield does not stop a
    /// mine, nor, for Creature1, the gun.
    /// </summary>
    [Theory]
    [InlineData("BSword", false, 77f)]
    [InlineData("BSword", true, 100f)]
    [InlineData("Mine", true, 77f)]
    [InlineData("Particle", false, 98f)]
    [InlineData("Particle", true, 100f)]
    [InlineData("Gun", true, 82f)]
    public void HitsDamageItThroughEnemyHealthOrMeetItsShield(string kind, bool shield, float health) =>
        AssertHit(Creatures.Creature("Creature1"), kind, shield, health);

    [Fact]
    public void ATimeSwordFreezesItForFiveSeconds() => AssertFreezes(Creatures.Creature("Creature1"));

    [Fact]
    public void OnceDeadItPlaysDeathAndAttacksNoMore() => AssertDeath(Creatures.Creature("Creature1"));
}
